/*
 * Simulates fights for the offline time covered by an auto-clearance period, then shows and
 * reports the result. Init must run first. It turns character level, artifacts, equipment and pets
 * into damage per second, multiplies that by the covered seconds, and spends the total monster by
 * monster while advancing level and points and summing coins, kills and TransCrystal. Open fills
 * the labels, starts the report chain OnGetCoin then OnGetTC, and animates the items with Show.
 * OnCollect plays the reward effects and closes the window.
 */
using UnityEngine;
using System;
using System.Collections;
using DungeonStuff;
using DarkTonic.MasterAudio;

public class OfflineAttack : MonoBehaviour {
	public UILabel m_LevelUpCount;
	public UILabel m_GetCoinTxt;
	public UILabel m_GetTransCrystalTxt;
	public UILabel m_LevelUpTxt;
	public GameObject m_CollectBtn;
	public GameObject m_CoinObj;
	public GameObject m_TransCrystalObj;
	public GameObject[] m_ItemObj;
	public GameObject[] m_ItemTxt;

	int m_OldLevel;
	int m_NowLevel;
	int m_NowPoint;
	int m_NowPointMax;

	int m_KillBakemono;
	double m_NowBakemonoHP;
	double m_NowBakemonoMoney;
	double m_NowOfflineDPS;
	double m_AllOfflineDamage;
	double m_GetCoin;
	double m_GetTransCrystal;
	 
	void Awake () {
		UIEventListener.Get (m_CollectBtn).onClick = OnCollect;
	}

	public void Init() {
		// Nothing is simulated when clearance ended before the player went offline. Otherwise
		// seconds run from OfflineTime to the earlier of server time and clearance end. For
		// example, offline at t, clearance ending at t+2h and server time t+1h give 3600.
		if (PxTapGameControl.instance.m_CashSkillAutoClearanceTime < PXSave.instance.OfflineTime) return;
		int seconds = 0;
		if (PxTapGameControl.instance.m_CashSkillAutoClearanceTime > ZallaDexLogin.GameServer.ServerTime) {
			seconds = (int)ZallaDexLogin.GameServer.ServerTime.Subtract (PXSave.instance.OfflineTime).TotalSeconds;
		} else {
			seconds = (int)PxTapGameControl.instance.m_CashSkillAutoClearanceTime.Subtract (PXSave.instance.OfflineTime).TotalSeconds;
		}
		
		int sum = 0;
		// For each owned artifact, number = GetAFData column 5 + (level + slot points + shared
		// points − 1) × column 7, e.g. 10 + (3 + 0 + 0 − 1) × 5 = 20. Entries whose column 3 is
		// 9000 or more also add the hero buff level. Each value is scaled by m_AFAddDPS_On percent
		// and truncated.
		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++) {
			int number = 0;
			if (int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)), 3)) < 9000) {
				number = int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)), 5)) +
					(int.Parse(ArtifactForm.instance.GetAFHave(i, 2)) + (int)EquipmentForm.instance.m_AFPoints[i] +
						(int)EquipmentForm.instance.m_AllAFPoints - 1) * int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)), 7));
			} else {
				number = int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)), 5)) + 
					(int.Parse(ArtifactForm.instance.GetAFHave(i, 2)) + (int)EquipmentForm.instance.m_AFPoints[i] + 
					(int)EquipmentForm.instance.m_AllAFPoints + (int)HeroForm.instance.m_ChangeBuffAFLeveUp - 1) * int.Parse(ArtifactForm.instance.GetAFData(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)), 7));
			}
			sum += (int)(number * (1 + ArtifactForm.instance.m_AFAddDPS_On / 100f));
		}
		
		double petSkillAllAtk = (1 + PetForm.instance.GetPetSkillAllAtk() / 100f) * (1 + PetForm.instance.m_DDMGpasu / 100f);
		double ArtifactDPS = (1 + sum / 100f) * (1 + ArtifactForm.instance.m_TouchDamage / 100f);
		double TouchDamage = (1f + ((int)EquipmentForm.GetAllDamage() + (int)SoulEquipmentForm.GetAllDamage()) / 100f) * 
			(1f + ((int)EquipmentForm.GetTouchDamage() + (int)SoulEquipmentForm.GetTouchDamage()) / 100f);
		
		// The character part is level × 1.05^level, e.g. about 16.29 at level 10 before the
		// percentage factors. Pet DPS is added after raising it by its passive percentage.
		m_NowOfflineDPS = (float)PxTapGameControl.instance.m_CharacterLV * Math.Pow(1.05f, (float)PxTapGameControl.instance.m_CharacterLV) * petSkillAllAtk * ArtifactDPS * TouchDamage +
			(PetForm.instance.GetAllDPS() * (PetForm.instance.GetPetSkillDMGPasu() / 100f) + PetForm.instance.GetAllDPS());
		m_AllOfflineDamage = m_NowOfflineDPS * seconds;

		m_OldLevel = (int)PXSave.instance.NowLevel;
		m_NowLevel = (int)PXSave.instance.NowLevel;
		m_NowPoint = PxTapGameControl.instance.m_LevelPoint;
		// Gives the points needed per level; m_Level_SD 250 gives 10 − 2 = 8.
		m_NowPointMax = 10 - (int)(ArtifactForm.instance.m_Level_SD / 100f);

		// On a fresh instance m_NowBakemonoHP is 0, so the first pass runs. After that, the loop
		// goes on while the remaining damage covers the last monster's HP.
		while (m_AllOfflineDamage >= m_NowBakemonoHP) {
			// Type 2 is taken once points reach the maximum. Type 1 is a roll for other monsters
			// above level 10; for example, m_MoneyShow 50 needs a 1–100 roll of at most 3.
			// Otherwise the type is 0.
			int nowType = 0;
			if (m_NowPoint >= m_NowPointMax) {
				nowType = 2;
				m_NowPoint = m_NowPointMax;
			} else {
				nowType = 0;
			}

			if (UnityEngine.Random.Range(1, 101) <= 2 * (1f + ArtifactForm.instance.m_MoneyShow / 100f) && nowType != 2 && m_NowLevel > 10)
				nowType = 1;

			// HP grows by 1.57 per level up to index 156 and by 1.17 beyond it; at saved level 0
			// it is 18.5 × 1.57 ≈ 29.05.
			m_NowBakemonoHP = 18.5 * Math.Pow(1.57, Mathf.Min (m_NowLevel + 1, 156)) * Math.Pow(1.17, Mathf.Max(0, m_NowLevel + 1 - 156));
			if (nowType == 2) {
				// Type 2 HP is multiplied by 10, 2, 4, 6 or 7 according to the last digit of
				// level+1, then reduced by m_BossHP_SD percent.
				switch ((m_NowLevel + 1) % 10) {
				case 0:
					m_NowBakemonoHP = m_NowBakemonoHP * 10d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 1:
					m_NowBakemonoHP = m_NowBakemonoHP * 2d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 2:
					m_NowBakemonoHP = m_NowBakemonoHP * 4d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 3:
					m_NowBakemonoHP = m_NowBakemonoHP * 6d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 4:
					m_NowBakemonoHP = m_NowBakemonoHP * 7d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 5:
					m_NowBakemonoHP = m_NowBakemonoHP * 10d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 6:
					m_NowBakemonoHP = m_NowBakemonoHP * 2d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 7:
					m_NowBakemonoHP = m_NowBakemonoHP * 4d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 8:
					m_NowBakemonoHP = m_NowBakemonoHP * 6d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				case 9:
					m_NowBakemonoHP = m_NowBakemonoHP * 7d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
					break;
				}
			}
			switch (nowType) {
			case 0:
				// Integer division turns the 10–10000 roll into 0–100, and a result at or under
				// m_AF10Coin_Ordinary makes the coins ten-fold. Base coins are ceil(HP × (0.02 +
				// 0.00045 × min(level+1, 150))), e.g. ceil(29.05 × 0.02045) = 1 at level 0.
				if (UnityEngine.Random.Range(10, 10001) / 100 <= ArtifactForm.instance.m_AF10Coin_Ordinary)
					m_NowBakemonoMoney = System.Math.Ceiling(m_NowBakemonoHP * 10d * (0.02 + 0.00045 * Mathf.Min (m_NowLevel + 1, 150))) * 
						(1 + (ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary
			              + (float)EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100d);
				else
					m_NowBakemonoMoney = System.Math.Ceiling(m_NowBakemonoHP * (0.02 + 0.00045 * Mathf.Min (m_NowLevel + 1, 150))) * 
						(1 + (ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary 
			              + (float)EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100d);
				break;
			case 1:
				// Type 1 is always ten-fold and adds the money bonuses from artifacts, pets and
				// both equipment forms.
				m_NowBakemonoMoney = System.Math.Ceiling(m_NowBakemonoHP * 10d * (0.02 + 0.00045 * Mathf.Min (m_NowLevel + 1, 150))) * 
					(1 + (ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Money + PetForm.instance.GetPetSkillMoneyCoin()
			          + (float)EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + (float)EquipmentForm.GetMoneyCoin()
			          + (float)SoulEquipmentForm.GetMoneyCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100d);
				break;
			case 2:
				m_NowBakemonoMoney = System.Math.Ceiling(m_NowBakemonoHP * (0.02 + 0.00045 * Mathf.Min (m_NowLevel + 1, 150))) *
					(1 + (ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Boss
			          + (float)EquipmentForm.GetAddCoin() + (float)SoulEquipmentForm.GetAddCoin() + HeroForm.instance.m_AddCoinServerBuff) / 100d);
				break;
			}

			if (nowType == 2) {
				// A type 2 monster counts only if 30 seconds of DPS, extended by m_BossTime_AD
				// percent, reaches its HP. Otherwise the simulation stops without spending damage.
				if (m_NowOfflineDPS * 30d * (1 + ArtifactForm.instance.m_BossTime_AD / 100f) >= m_NowBakemonoHP) {
					m_AllOfflineDamage -= m_NowBakemonoHP;
				} else {
					break;
				}
			} else {
				m_AllOfflineDamage -= m_NowBakemonoHP;
			}

			// Coins were computed before this check but are only added when the damage was enough;
			// a shortfall ends the loop.
			if (m_AllOfflineDamage >= 0) {
				m_GetCoin += m_NowBakemonoMoney;
				m_KillBakemono++;

				// Gives one TransCrystal per type 2 kill at saved levels 79, 89, 99 and so on.
				if (m_NowLevel >= 79 && (m_NowLevel - 79) % 10 == 0 && nowType == 2) {
					m_GetTransCrystal++;
				}

				// Full points advance the level and reset the points; the level caps at 3499 with
				// points 0.
				if (m_NowPoint >= m_NowPointMax && m_NowLevel < 3499) {
					m_NowLevel++;
					m_NowPoint = 0;
				} else if (m_NowPoint < m_NowPointMax && m_NowLevel < 3499) {
					m_NowPoint++;
				} else {
					m_NowLevel = 3499;
					m_NowPoint = 0;
				}
			} else {
				break;
			}
		}

		PXSave.instance.NowLevel = m_NowLevel;
		PxTapGameControl.instance.m_LevelPoint = m_NowPoint;
	}

	public void Open(bool i_Active) {
		if (!i_Active) return;
		// Labels show saved levels plus one, so saved 4 reads as 5.
		m_LevelUpCount.text = TextLocalization.Language.text("cohtap111a").Replace("[killbakemono]", "[AA7090][b]" + m_KillBakemono + "[/b][-]");
		m_GetCoinTxt.text = ACValue.instance.SetString(m_GetCoin);
		m_GetTransCrystalTxt.text = ACValue.instance.SetString(m_GetTransCrystal);
		m_LevelUpTxt.text = m_KillBakemono > 0 ? TextLocalization.Language.text("cohtap111").Replace("[oldlevel]", (m_OldLevel + 1) + "").Replace
			("[newlevel]", (m_NowLevel + 1) + "") : TextLocalization.Language.text("cohtap111b");

		// Coins are reported first, OnGetCoin reports TransCrystal, and OnGetTC saves. A failed
		// step shows a notice and ends the chain.
		ZallaDexLogin.GameServer.statsQuery (new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "coin", m_GetCoin), OnGetCoin);

		// Target positions come from the first item and text before everything is pushed to x −500
		// or 1000 and made transparent. Show slides them back.
		Vector3 objPos = m_ItemObj [0].transform.position;
		Vector3 txtPos = m_ItemTxt [0].transform.position;
		for (int i = 0; i < m_ItemObj.Length; i++) {
			NguiUtil.SetColor (m_ItemObj [i].GetComponent<UISprite> (), new Color (1, 1, 1, 0));
			m_ItemObj [i].transform.localPosition = new Vector3 (-500, m_ItemObj [i].transform.localPosition.y, 0);
		}
		for (int i = 0; i < m_ItemTxt.Length; i++) {
			NguiUtil.SetColor (m_ItemTxt [i].GetComponent<UILabel> (), new Color (1, 1, 1, 0));
			m_ItemTxt [i].transform.localPosition = new Vector3 (1000, m_ItemTxt [i].transform.localPosition.y, 0);
		}
		gameObject.SetActive (true);
		StartCoroutine (Show (objPos, txtPos));
	}

	void OnGetCoin(string err, string message) {
		if (err != null) {
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}

		ZallaDexLogin.GameServer.statsQuery (new ZallaDexLogin.StatsQuery (ZallaDexLogin.StatsAction.earn, "TransCrystal", m_GetTransCrystal), OnGetTC);
	}

	void OnGetTC(string err, string message) {
		if (err != null) {
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}

		PXSave.save(true);
		PxTapGameControl.instance.BeforeReportBattle();
	}

	IEnumerator Show(Vector3 i_obj, Vector3 i_txt) {
		m_LevelUpCount.SetActive (true);

		// Alpha rises in steps of 0.1 with 0.03 s pauses during each 0.3 s move. Items and texts
		// appear in turn, so at least three items and two texts must exist.
		m_ItemObj [0].MoveTo (new Vector3 (i_obj.x, m_ItemObj [0].transform.position.y), 0.3f);
		for (var i = 0f; i < 1; i += 0.1f) {
			NguiUtil.SetColor (m_ItemObj [0].GetComponent<UISprite> (), new Color (1, 1, 1, i));
			yield return new WaitForSeconds (0.03f);
		}

		m_ItemTxt [0].MoveTo (new Vector3 (i_txt.x, m_ItemTxt [0].transform.position.y), 0.3f);
		for (var i = 0f; i < 1; i += 0.1f) {
			NguiUtil.SetColor (m_ItemTxt [0].GetComponent<UILabel> (), new Color (1, 1, 1, i));
			yield return new WaitForSeconds (0.03f);
		}

		m_ItemObj [1].MoveTo (new Vector3 (i_obj.x, m_ItemObj [1].transform.position.y), 0.3f);
		for (var i = 0f; i < 1; i += 0.1f) {
			NguiUtil.SetColor (m_ItemObj [1].GetComponent<UISprite> (), new Color (1, 1, 1, i));
			yield return new WaitForSeconds (0.03f);
		}

		m_ItemTxt [1].MoveTo (new Vector3 (i_txt.x, m_ItemTxt [1].transform.position.y), 0.3f);
		for (var i = 0f; i < 1; i += 0.1f) {
			NguiUtil.SetColor (m_ItemTxt [1].GetComponent<UILabel> (), new Color (1, 1, 1, i));
			yield return new WaitForSeconds (0.03f);
		}

		m_ItemObj [2].MoveTo (new Vector3 (i_obj.x, m_ItemObj [2].transform.position.y), 0.3f);
		for (var i = 0f; i < 1; i += 0.1f) {
			NguiUtil.SetColor (m_ItemObj [2].GetComponent<UISprite> (), new Color (1, 1, 1, i));
			yield return new WaitForSeconds (0.03f);
		}

		m_LevelUpCount.GetComponent<TextFx.TextFxNGUI> ().AnimationManager.PlayAnimation ();
	}

	void OnCollect(GameObject i_go) {
		if (m_GetCoin > 0) {
			MasterAudio.PlaySoundAndForget("OffCoin");
		}
		// Flying icons are capped at 15 for coins and 10 for crystals; 7 coins give 7 icons and
		// 1000 give 15.
		int _1coinShowObjNum = m_GetCoin < 15 ? (int) m_GetCoin : 15;
		if (m_GetCoin > 0) {
			SprayCGValue.instance.SetCoin(_1coinShowObjNum, m_GetCoin, m_CoinObj);
		}
		int _1tcShowObjNum = m_GetTransCrystal < 10 ? (int) m_GetTransCrystal : 10;
		if (m_GetTransCrystal > 0) {
			SprayCGValue.instance.SetTC(_1tcShowObjNum, m_GetTransCrystal, m_TransCrystalObj);
		}
		gameObject.SetActive (false);
	}
}
