/*
 * Shows the result panel after a weekly or activity boss fight: damage dealt, boss HP left, any
 * reward, and the player's CP level and experience. OpenUI fills the labels from the server JSON,
 * grants the reward locally, saves, and starts the experience-bar and level-up coroutines. The
 * continue and back buttons call the shared game controller. Buying a CP item takes a
 * confirmation, a local gem check, an item purchase query and then a weekly boss "cpup" query. The
 * gem cost is paid locally only after both queries succeed. The controller's m_WeekOrActivity
 * picks whether the activity boss UI or the weekly boss UI supplies the gem price.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

public class WeekBossChallengeResults : MonoBehaviour
{
	public UISprite m_TitleTexture;

	public UILabel m_TotalDMGTxt;

	public UILabel m_WBLeftHPTxt;

	public GameObject m_EquipmentItem;

	public UISprite m_EquipmentIcon;

	public UISprite m_EquipmentForm;

	public GameObject m_TCItem;

	public UILabel m_TCItemCount;

	public UILabel m_CPLvTxt;

	public UILabel m_CPValueTxt;

	public UISprite m_CPExp;

	public UISprite m_CPLvUP;

	public GameObject m_ContinueBtn;

	public GameObject m_BackBtn;

	public int m_CP;

	public int m_CPMax;

	public int m_UseCP;

	public float Speed = 1.5f;

	private void Start()
	{
		UIEventListener.Get(this.m_ContinueBtn).onClick = new UIEventListener.VoidDelegate(PxTapGameControl.instance.OnKeepEnterWeekClick);
		UIEventListener.Get(this.m_BackBtn).onClick = new UIEventListener.VoidDelegate(PxTapGameControl.instance.OnExitWeekClick);
	}

	public void OpenUI(JSONClass i_Json, double i_TotalDMG, string i_WBName, double i_WBLeftHP, double i_WBHPMax, int i_CPMax, int i_UseCP)
	{
		// A reward counts as present only when reward[0] has a type and a positive qty; the same
		// test drives the title sprite, the item display and the sound at the end.
		if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
		{
			// The no-reward title uses a narrower sprite size than the reward title, and both
			// share the same height.
			this.m_TitleTexture.spriteName = "H008";
			this.m_TitleTexture.width = 0xB7;
			this.m_TitleTexture.height = 0x46;
		}
		else
		{
			this.m_TitleTexture.spriteName = "H008B";
			this.m_TitleTexture.width = 0x135;
			this.m_TitleTexture.height = 0x46;
		}
		this.m_TotalDMGTxt.text = TextLocalization.Language.text("cohtap816").Replace("[dmg]", ACValue.instance.SetString(i_TotalDMG));
		this.m_WBLeftHPTxt.text = TextLocalization.Language.text("cohtap817").Replace("[hp]", ACValue.instance.SetString(i_WBLeftHP) + " / " + ACValue.instance.SetString(i_WBHPMax));
		if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
		{
			this.m_EquipmentItem.SetActive(false);
			this.m_TCItem.SetActive(false);
		}
		else if (i_Json["reward"][0]["type"].AsInt == 0)
		{
			this.m_EquipmentItem.SetActive(false);
			this.m_TCItem.SetActive(true);
			// Type 0 is a TransCrystal reward: the count label shows "x" plus qty, and the same
			// qty is added to the player's currency.
			this.m_TCItemCount.text = "x" + (string)i_Json["reward"][0]["qty"];
			PXSave.earnCurrency(InGameCurrency.TransCrystal, i_Json["reward"][0]["qty"].AsInt);
		}
		else
		{
			this.m_EquipmentItem.SetActive(true);
			this.m_TCItem.SetActive(false);
			// Any other type is an equipment piece whose icon is derived from the result id and
			// whose frame from the boss name.
			this.m_EquipmentIcon.spriteName = this.SetItemIconName(i_Json["reward"][0]["result"]);
			this.m_EquipmentForm.spriteName = this.SetItemFormName(i_WBName);
			string item = i_Json["reward"][0]["result"];
			SoulEquipmentForm.AddSolEm(item);
			// Marks the item as new once; a repeat drop of the same id is not listed twice.
			if (!SoulEquipmentForm.instance.m_NewSolEmItem.Contains(item))
			{
				SoulEquipmentForm.instance.m_NewSolEmItem.Add(item);
			}
		}
		this.m_CP = i_Json["cpInfo"]["cp"].AsInt;
		this.m_CPMax = i_Json["cpInfo"]["cpmax"].AsInt;
		this.m_UseCP = i_UseCP;
		this.m_CPLvTxt.text = "Lv." + (string)i_Json["cpInfo"]["cpmax"];
		this.m_CPValueTxt.text = (string)i_Json["cpInfo"]["cp"] + " / " + (string)i_Json["cpInfo"]["cpmax"];
		this.m_CPExp.fillAmount = 0f;
		// The object is activated before the coroutines start, because a coroutine cannot be
		// started on an inactive object.
		base.gameObject.SetActive(true);
		PXSave.save(true);
		// The bar fills to cpxp / cpnext, for example 30 / 120 animates the bar to 0.25.
		base.StartCoroutine(this.ExpUp(i_Json["cpInfo"]["cpxp"].AsFloat / i_Json["cpInfo"]["cpnext"].AsFloat));
		// A level-up is detected when the server's cpmax exceeds the i_CPMax value passed in by
		// the caller.
		if (this.m_CPMax > i_CPMax)
		{
			this.m_CPLvUP.enabled = true;
			base.StartCoroutine(this.CPLvUpAnimation());
		}
		else
		{
			this.m_CPLvUP.enabled = false;
		}
		if (i_Json["reward"][0]["type"] == null || i_Json["reward"][0]["qty"].AsInt <= 0)
		{
			return;
		}
		if (i_Json["reward"][0]["type"].AsInt == 0)
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get", 1f, null, 0f, null);
			// Each reward type plays the same sound but spawns its own pooled effect over its own
			// item.
			ObjectPool.instance.GetObj<GFX>("BuyItem").Setup(this.m_TCItem.transform.position);
		}
		else if (i_Json["reward"][0]["type"].AsInt == 1)
		{
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Get", 1f, null, 0f, null);
			ObjectPool.instance.GetObj<GFX>("EMEranA").Setup(this.m_EquipmentItem.transform.position);
		}
	}

	/// <summary>
	/// Loops without end, sliding the level-up marker from y -44 up to 0 and then snapping it back;
	/// it stops only when the object is deactivated, as Close does.
	/// </summary>
	private IEnumerator CPLvUpAnimation()
	{
		float _y = 0f;
		for (;;)
		{
			if (_y >= 0f)
			{
				_y = -44f;
				this.m_CPLvUP.transform.localPosition = new Vector3(-60f, -44f, 0f);
			}
			else
			{
				// Rises Speed units per second, so at the default 1.5 one 44-unit climb takes
				// about 29 seconds; Mathf.Min keeps any overshoot past 0 from showing.
				_y += Time.deltaTime * this.Speed;
				this.m_CPLvUP.transform.localPosition = new Vector3(-60f, Mathf.Min(0f, _y), 0f);
			}
			yield return new WaitForFixedUpdate();
		}
	}

	/// <summary>
	/// Fills at 0.2 per second, so a target of 0.5 takes about 2.5 seconds; the last line sets the
	/// exact target after any overshoot.
	/// </summary>
	private IEnumerator ExpUp(float i_Fill)
	{
		float _expv = 0f;
		while (_expv < i_Fill)
		{
			_expv += 0.2f * Time.deltaTime;
			this.m_CPExp.fillAmount = _expv;
			yield return new WaitForFixedUpdate();
		}
		this.m_CPExp.fillAmount = i_Fill;
		yield break;
	}

	public void Close()
	{
		base.gameObject.SetActive(false);
	}

	public void TipBuyCPItem()
	{
		// The price shown is m_PayGem from the activity boss UI when m_WeekOrActivity is nonzero,
		// and from the weekly boss UI otherwise.
		ConfirmationWindow.Create(TextLocalization.Language.text("cohtap809").Replace("[CP]", this.m_CPMax.ToString()), new ItemCost(InGameCurrency.gem, (float)((PxTapGameControl.instance.m_WeekOrActivity != 0) ? PxTapGameControl.instance.m_ActivityBossUI.m_PayGem : PxTapGameControl.instance.m_WeekBossUI.m_PayGem)), new GenericCallback<bool>(this.CheckBuyCPItem));
	}

	private void CheckBuyCPItem(bool value)
	{
		if (!value)
		{
			return;
		}
		// Affordability is checked again after confirmation, with the same price rule, before any
		// server call.
		if (!PXSave.canAfford(new ItemCost(InGameCurrency.gem, (float)((PxTapGameControl.instance.m_WeekOrActivity != 0) ? PxTapGameControl.instance.m_ActivityBossUI.m_PayGem : PxTapGameControl.instance.m_WeekBossUI.m_PayGem))))
		{
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			return;
		}
		Loading.WaitShow();
		ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, "cpup", 1), new ZallaDexLogin.ZallaDexProfileCallback(this.OnBuyCPItem));
	}

	private void OnBuyCPItem(string err, string message)
	{
		if (err != null)
		{
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
		}
		else
		{
			// A successful item purchase is followed by the boss "cpup" request; the loading
			// indicator stays up until OnBuyCP hides it.
			ZallaDexLogin.GameServer.weeklyBossQuery(new ZallaDexLogin.WeeklyBossQuery(ZallaDexLogin.WeeklyBossAction.cpup, null, 1), new ZallaDexLogin.ZallaDexProfileCallback(this.OnBuyCP));
		}
	}

	private void OnBuyCP(string err, string message)
	{
		Loading.Hide();
		if (err != null)
		{
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		if (message != null)
		{
			// Gems are deducted locally only when both requests succeeded and the reply is not
			// null.
			PXSave.pay(new ItemCost(InGameCurrency.gem, (float)((PxTapGameControl.instance.m_WeekOrActivity != 0) ? PxTapGameControl.instance.m_ActivityBossUI.m_PayGem : PxTapGameControl.instance.m_WeekBossUI.m_PayGem)));
			JSONClass json = (JSONClass)JSONNode.Parse(message);
			// cpInfo is re-parsed from its own text under info, and the labels then show the new
			// cp and cpmax.
			JSONClass cpInfo = (JSONClass)JSONNode.Parse(json["info"]["cpInfo"].ToString());
			this.m_CP = cpInfo["cp"].AsInt;
			this.m_CPMax = cpInfo["cpmax"].AsInt;
			this.m_CPExp.fillAmount = cpInfo["cpxp"].AsFloat / cpInfo["cpnext"].AsFloat;
			NguiUtil.SetText(this.m_CPLvTxt, "Lv." + this.m_CPMax);
			this.m_CPValueTxt.text = string.Concat(new object[]
			{
				this.m_CP,
				" / ",
				this.m_CPMax
			});
		}
	}

	public string SetItemIconName(string i_name)
	{
		// For example "SOL12345" becomes "WB12345", is cut to "WB12", and ends as "WB121"; fewer
		// than four characters after the replacement would throw.
		return i_name.Replace("SOL", "WB").Substring(0, 4) + "1";
	}

	public string SetItemFormName(string i_name)
	{
		// The fifth character must be a digit, or int.Parse throws: 1 gives PICCmn53, 2 or 3 give
		// PICCmn52, and any other digit gives PICCmn51.
		switch (int.Parse(i_name.Substring(4, 1)) - 1)
		{
		case 0:
			return "PICCmn53";
		case 1:
			return "PICCmn52";
		case 2:
			return "PICCmn52";
		case 3:
			return "PICCmn51";
		case 4:
			return "PICCmn51";
		default:
			return "PICCmn51";
		}
	}
}
