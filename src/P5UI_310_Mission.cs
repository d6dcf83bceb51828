/*
 * Shows the player's current server mission with its progress and rewards, and lets the reward be
 * claimed once progress reaches the target. Collect reports the mission to the server, and
 * OnMissionReport credits the coins and requests the next mission with ID 0. OnMissionLoaded then
 * redraws by running OnDisable and OnEnable.
 */
using UnityEngine;
using System;
using System.Text;

public class P5UI_310_Mission : MonoBehaviour {
  public UIWidget myButton;
  public UILabel m_MissionInfo;
  public UILabel CoinValue;
  public UILabel ExpValue;
	public GameObject m_DailyButton;
	public GameObject m_ReceiveButton;
	private void OnDisable() {
		// Enable and disable tween the button between scale 1.25 and 1 and raise or lower its
		// depth by one, so they must stay paired; OnMissionLoaded calls both for that reason.
		NguiUtil.TweenSize(myButton, 1, 8);
		myButton.depth--;
  }

  private void OnEnable() {
		NguiUtil.TweenSize(myButton, 1.25f, 8);
		myButton.depth++;
    // Mission ID 0 means there is no mission: the info is cleared and the coin and claim controls
    // are hidden.
    if (ZallaDexLogin.GameServer.LastMission.missionID == 0) {
      m_MissionInfo.text = string.Empty;
      CoinValue.SetActive(false);
			m_ReceiveButton.SetActive(false);
      return;
    }
    CoinValue.SetActive(true);
		m_ReceiveButton.SetActive(true);
    ZallaDexLogin.Mission msn = ZallaDexLogin.GameServer.LastMission;
    // Clamps progress, so 7 done of 5 shows as (5/5).
    if (msn.complete > msn.count) {
      msn.complete = msn.count;
    }
    StringBuilder b = new StringBuilder();
    // The localization key is the mission name up to its first '-'.
    b.Append(TextLocalization.Language.text(msn.mName.Split('-')[0])).Append("\n(").Append(msn.complete).Append('/').Append(msn.count).Append(')');
    m_MissionInfo.text = b.ToString();
		CoinValue.text = msn.coin.ToString("N0");
     ExpValue.text = msn.xp.ToString("N0");
		m_ReceiveButton.SetActive(msn.complete >= msn.count);
  }

	/// <summary>
	/// Both guards match the claim button's visibility: a mission must exist and be complete.
	/// </summary>
	public void Collect() {
		if (ZallaDexLogin.GameServer.LastMission.missionID == 0) return;
		if (ZallaDexLogin.GameServer.LastMission.complete < ZallaDexLogin.GameServer.LastMission.count) return;
		Loading.WaitShow();
		ZallaDexLogin.GameServer.missionQuery(ZallaDexLogin.GameServer.LastMission.missionID,OnMissionReport);
	}
	/// <summary>
	/// On error the mission stays claimable and nothing is credited.
	/// </summary>
	private void OnMissionReport(string error, string message) {
		if (error != null) {
			Loading.Hide();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		PXSave.earnCurrency(InGameCurrency.coin, ZallaDexLogin.GameServer.LastMission.coin);
		ZallaDexLogin.Mission msn = ZallaDexLogin.GameServer.LastMission;
    TextEffect.Notice(TextLocalization.Language.text("earn") + "[0000D4]" + msn.xp.ToString("N0") + " [FF0000]XP");
    TextEffect.Notice(TextLocalization.Language.text("earn") + "[0000D4]" + msn.coin.ToString("N0") + "[-] " + TextLocalization.Language.text("coin"));
    ZallaDexLogin.GameServer.missionQuery(0, OnMissionLoaded);
	}
	private void OnMissionLoaded(string error, string message) {
		Loading.Hide();
		OnDisable();
		OnEnable();
	}
}
