/*
 * Shows the first VIP trophy's reward amount and claim state, and lets the player claim it through
 * the game server. Start and Refresh apply the same three-way rule. A collected trophy shows the
 * localized "collected" text with a grey, unclickable button. An achieved one shows its progress
 * with a white, clickable button. Any other state shows progress with a grey, unclickable button.
 * Collect shows a loading indicator and sends the trophy name, and OnCollect hides it and, on
 * success, marks the trophy collected, grants and announces the reward, then redraws.
 */
using System;
using UnityEngine;

public class VIPButt : MonoBehaviour
{
	public UILabel Value;

	public UILabel Progress;

	public GameObject Btn;

	public UILabel ButtonTxt;

	/// <summary>
	/// Set only at the end of Start, so OnEnable skips Refresh on the first enable, which Unity
	/// runs before Start.
	/// </summary>
	private bool inited;

	private void Start()
	{
		this.Value.text = NewAtvice.VIPTrophy[0].reward.amount.ToString();
		if (NewAtvice.VIPTrophy[0].collected)
		{
			this.Progress.text = TextLocalization.Language.text("collected");
			this.Btn.GetComponent<UISprite>().color = Color.gray;
			this.ButtonTxt.color = Color.gray;
			this.Btn.GetComponent<BoxCollider>().enabled = false;
		}
		else if (NewAtvice.VIPTrophy[0].achieved)
		{
			this.Progress.text = NewAtvice.VIPTrophy[0].progress;
			this.Btn.GetComponent<UISprite>().color = Color.white;
			this.ButtonTxt.color = Color.white;
			this.Btn.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			this.Progress.text = NewAtvice.VIPTrophy[0].progress;
			this.Btn.GetComponent<UISprite>().color = Color.gray;
			this.ButtonTxt.color = Color.gray;
			this.Btn.GetComponent<BoxCollider>().enabled = false;
		}
		this.inited = true;
	}

	private void Refresh()
	{
		this.Value.text = NewAtvice.VIPTrophy[0].reward.amount.ToString();
		if (NewAtvice.VIPTrophy[0].collected)
		{
			this.Progress.text = TextLocalization.Language.text("collected");
			this.Btn.GetComponent<UISprite>().color = Color.gray;
			this.ButtonTxt.color = Color.gray;
			this.Btn.GetComponent<BoxCollider>().enabled = false;
		}
		else if (NewAtvice.VIPTrophy[0].achieved)
		{
			this.Progress.text = NewAtvice.VIPTrophy[0].progress;
			this.Btn.GetComponent<UISprite>().color = Color.white;
			this.ButtonTxt.color = Color.white;
			this.Btn.GetComponent<BoxCollider>().enabled = true;
		}
		else
		{
			this.Progress.text = NewAtvice.VIPTrophy[0].progress;
			this.Btn.GetComponent<UISprite>().color = Color.gray;
			this.ButtonTxt.color = Color.gray;
			this.Btn.GetComponent<BoxCollider>().enabled = false;
		}
	}

	private void OnDisable()
	{
		// Hides any tooltip shown for this panel when it goes away.
		UITooltip.Hide();
	}

	/// <summary>
	/// Redraws on each later re-enable, since the trophy state may have changed while hidden.
	/// </summary>
	private void OnEnable()
	{
		if (this.inited)
		{
			this.Refresh();
		}
	}

	public void Collect()
	{
		Loading.WaitShow();
		ZallaDexLogin.GameServer.dailyQuery(NewAtvice.VIPTrophy[0].TrophyName, new ZallaDexLogin.ZallaDexProfileCallback(this.OnCollect));
	}

	private void OnCollect(string error, string message)
	{
		Loading.Hide();
		ZallaDexLogin.GameServer.Achieve["vip"].AsDouble -= 1.0;
		if (error == null)
		{
			NewAtvice.VIPTrophy[0].collected = true;
			ZallaDexLogin.Reward reward = NewAtvice.VIPTrophy[0].reward;
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get", 1f, null, 0f, null);
			// rewardType 0 is currency: rewardEnum is cast to InGameCurrency and also indexes
			// currencyString for the label; other types announce the localized item name after a
			// colour tag.
			if (reward.rewardType == 0)
			{
				PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
				if (reward.rewardEnum == 0)
				{
					TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' ' + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
				}
				else
				{
					TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' ' + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));
				}
			}
			else
			{
				TextEffect.Notice(TextLocalization.Language.text("earn") + " [0000D4]" + TextLocalization.Language.text(reward.item));
			}
			// Redraws so the button turns grey and disabled now that collected is true.
			this.Refresh();
		}
		// Runs whether or not the server reported an error.
		PXSave.save(true);
	}
}
