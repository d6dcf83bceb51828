/*
 * Offers one tap to collect the coins pets earn during offline time outside auto-clearance, the
 * span that OfflineAttack does not simulate.
 */
using UnityEngine;
using System;
using DungeonStuff;
using DarkTonic.MasterAudio;

public class OfflineCoin : MonoBehaviour {
	double m_OfflineMoney;

	void Start () {
		UIEventListener.Get (gameObject).onClick = Receive;
		double nowBakemonoHP = 18.5f * Math.Pow(1.57f, Mathf.Min ((float)PXSave.instance.NowLevel + 1, 156)) * Math.Pow(1.17f, Mathf.Max(0, (float)PXSave.instance.NowLevel + 1 - 156));
		double nowBakemonoMoney = System.Math.Ceiling(nowBakemonoHP * (0.02f + 0.00045f * Mathf.Min ((float)PXSave.instance.NowLevel + 1, 150)));
		
		double petDPS = PetForm.instance.GetAllDPS();
		double offlineTimeLimit = 3*3600*24; // 3 days
		TimeSpan offlineTime = new TimeSpan();
		// If clearance ended before going offline, the whole span counts. If clearance is still
		// running, the span is zero. If clearance ended meanwhile, only the time after it counts.
		// Equal times match no branch and keep the zero default.
		if (PxTapGameControl.instance.m_CashSkillAutoClearanceTime < PXSave.instance.OfflineTime) {
			offlineTime = ZallaDexLogin.GameServer.ServerTime.Subtract(PXSave.instance.OfflineTime);
		} else if (PxTapGameControl.instance.m_CashSkillAutoClearanceTime > PXSave.instance.OfflineTime &&
		           PxTapGameControl.instance.m_CashSkillAutoClearanceTime > ZallaDexLogin.GameServer.ServerTime) {
			offlineTime = PXSave.instance.OfflineTime.Subtract(PXSave.instance.OfflineTime);
		} else if (PxTapGameControl.instance.m_CashSkillAutoClearanceTime > PXSave.instance.OfflineTime &&
		           PxTapGameControl.instance.m_CashSkillAutoClearanceTime < ZallaDexLogin.GameServer.ServerTime) {
			offlineTime = ZallaDexLogin.GameServer.ServerTime.Subtract(PxTapGameControl.instance.m_CashSkillAutoClearanceTime);
		}
		// Kills are whole seconds-per-kill periods within the limit; 7200 s with HP/petDPS of 4
		// gives 1800. A pet DPS of 0 makes the ratio infinite, so no kills count and the button
		// hides.
		m_OfflineMoney = System.Math.Ceiling(System.Math.Floor(System.Math.Min(offlineTime.TotalSeconds, offlineTimeLimit) / System.Math.Max(nowBakemonoHP / petDPS, 1)) * nowBakemonoMoney
		                                     * (1 + ArtifactForm.instance.m_AFAddCoin_On / 100f));
		if (m_OfflineMoney <= 0) {
			gameObject.SetActive(false);
		}
	}

	void Receive(GameObject i_go) {
		int _1coinShowObjNum = m_OfflineMoney < 10 ? (int) m_OfflineMoney : 10;
		MasterAudio.PlaySoundAndForget("OffCoin");
		SprayCGValue.instance.SetCoin(_1coinShowObjNum, m_OfflineMoney, gameObject);
		TextEffect.Notice(TextLocalization.Language.text("cohtap126") + " " + ACValue.instance.SetString(m_OfflineMoney) + " " + 
            TextLocalization.Language.text("coin"));
		gameObject.SetActive (false);
	}
}
