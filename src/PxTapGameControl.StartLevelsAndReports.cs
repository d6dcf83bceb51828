/*
 * Runs the tap battle's startup and its level loop. OnEnable reads the cash-skill timers from the
 * save. Start brings out the hero and pets, settles an offline auto-clear, loads the map for the
 * saved level and starts the long-running coroutines. Each knocked-out monster goes through
 * OnNextLevel, which moves m_LevelPoint and m_isType (0 for a normal monster, 2 for a boss) and
 * raises PXSave.instance.NowLevel. Taps go through TouchDamage. The rest opens the week and
 * activity boss challenges, sends stats to the server and refreshes the HUD.
 */
using UnityEngine;
using System.Collections;
using ZallaDexLogin;
using TextLocalization;

public partial class PxTapGameControl : MonoBehaviour
{
	public enum ScreenRatio
	{
		Mobile,
		NewMobile
	}

	// 離線戰果的結算畫面
	public OfflineAttack m_OfflineAttackUI;

	// 現金技能的結束時間存於存檔 (PXSave.save), 開場時讀回
	void OnEnable()
	{
		PXSave _save = PXSave.instance;
		m_CashSkillAutoClearanceTime = _save.CashSkillAutoClearanceTime;
		// CashSkillTime slots 0, 1 and 2 feed the touch, pet-not-death and TonTon timers in that
		// order.
		m_CashSkillTouchOverTime = _save.CashSkillTime[0];
		m_CashSkillPetNotDeathOverTime = _save.CashSkillTime[1];
		m_CashSkillBakemonoTonTonOverTime = _save.CashSkillTime[2];
	}

	// 付款, 收入, 用掉或穿上東西之後: 稍後存檔 (Update 倒數 saveTimer)
	public static void SaveSoon()
	{
		// Before the controller exists, the request is dropped.
		if (instance == null) return;
		instance.toSave = true;
		// Each call starts the one-second countdown again.
		instance.saveTimer = 1f;
	}

	// 進入戰鬥: 主角, 目前關卡的地圖與魔物
	void Start()
	{
		PXSave.Hero(true);
		BakemonoInit();
		GetHero();
		AFItem.LoadHave(m_Clontrol.m_ArtifactField.m_AFItem);
		// 存檔中的夥伴出戰, 死亡的等復活
		for (int i = 0; i < m_Pet.Length; i++)
		{
			// Any non-zero state counts toward m_PetCount, but only states 1 and 2 open the pet on
			// the field.
			if (PetForm.instance.GetPetState(i) != 0) m_PetCount++;
			if (PetForm.instance.GetPetState(i) == 1 || PetForm.instance.GetPetState(i) == 2) m_Pet[i].OpenPet(1);
		}
		StartCoroutine(RebornPet());
		// 離開前買的自動通關仍在進行: 先算出夥伴的 DPS, 結算離線戰果 (改變目前關卡)
		if (m_CashSkillAutoClearanceTime > PXSave.instance.OfflineTime)
		{
			m_Clontrol.m_SummonPetField.UpdateUI();
			m_OfflineAttackUI.Init();
			StartCoroutine(OfflineReport());
		}
		// Every 5 levels use the next background, wrapping at the end of the list: with 10
		// backgrounds, NowLevel 23 gives 4 and NowLevel 57 gives 11 % 10 = 1.
		int _scenes = ((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length;
		m_LevelSceneBG.LoadLevel(_scenes);
		// Integer Random.Range excludes its upper bound, so the type is 0 to 5.
		m_BakemonoType = Random.Range(0, 6);
		m_LevelBakemono.BakamonoInit(m_LevelSceneBG.m_NowBGT.m_MapNumber, m_BakemonoType);
		m_isType = 0;
		SetLevelLabel();
		m_LoginPanel.SetActive(false);
		StartCoroutine(NextBakemono(m_isType));
		StartCoroutine(FlyRewardShow());
		StartCoroutine(ServerSave());
		StartCoroutine(DpsUpdate());
		StartCoroutine(UIUpdate());
	}

	// 結算畫面下一格才開: 它回報伺服器後存檔 (OfflineTime), 離線金幣 (OfflineCoin.Start) 先讀離開的時間
	IEnumerator OfflineReport()
	{
		yield return null;
		m_OfflineAttackUI.Open(true);
	}

	void SetLevelLabel()
	{
		// NowLevel is 0-based, so the label shows one more: NowLevel 4 shows 5, and its boss reads
		// "POWER" (5 % 5 == 0), while NowLevel 3 gives 4 and "MINI".
		int _level = (int)PXSave.instance.NowLevel + 1;
		if (m_isType != 2)
		{
			m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
			m_Clontrol.m_LevelLabel.text = _level.ToString();
		}
		else
		{
			m_Clontrol.m_LevelPointLabel.text = "BOSS";
			m_Clontrol.m_LevelLabel.text = _level % 5 != 0 ? "MINI" : "POWER";
		}
	}

	// 魔物被擊倒後: 關卡點數滿了換魔王, 擊倒魔王進入下一關, 每 5 關換地圖
	void OnNextLevel()
	{
		m_TouchPanel.SetActive(false);
		m_Clontrol.m_BossBut.SetActive(false);
		bool _newMap = false;
		if (m_isType == 2)
		{
			// A boss was beaten: advance the level and raise MaxLevel if the new level passes it.
			PXSave.instance.NowLevel = (int)PXSave.instance.NowLevel + 1;
			if (PXSave.instance.MaxLevel < (int)PXSave.instance.NowLevel)
			{
				PXSave.instance.MaxLevel = (int)PXSave.instance.NowLevel;
			}
			m_LevelPoint = 0;
			m_isType = 0;
			// The new level starts a new map when it is a multiple of 5: beating the boss at
			// NowLevel 4 gives 5, so the map changes to index 1.
			_newMap = (int)PXSave.instance.NowLevel % 5 == 0;
			BeforeReportBattle();
		}
		else
		{
			// The clamp keeps the point at the maximum; with a maximum of 10, going from 9 to 10
			// sets type 2, so the next monster is the boss.
			m_LevelPoint = Mathf.Min(m_LevelPoint + 1, m_LevelPointMax);
			m_isType = m_LevelPoint == m_LevelPointMax ? 2 : 0;
		}
		// The label is set before the next monster or map change begins, so a boss already shows
		// "BOSS".
		SetLevelLabel();
		if (_newMap)
		{
			StartCoroutine(ExChangeWait(((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length, (int)PXSave.instance.NowLevel));
		}
		else
		{
			StartCoroutine(NextBakemono(m_isType));
		}
	}

	void ExChangeLevel(int i_scenes)
	{
		m_LevelSceneBG.ExchangeLevel(i_scenes);
	}

	// 點擊畫面攻擊魔物
	void TouchDamage(string i_name, bool i_auto)
	{
		// Only taps on the touch panel against a monster that still has HP count.
		if (i_name != m_TouchPanel.name || m_NowBakemono == null || m_NowBakemono.HP <= 0)
		{
			return;
		}
		// The HP is read before the damage, so the difference is what the hit actually removed.
		double _hp = m_NowBakemono.HP;
		if (m_WeekOrActivityBossScene)
		{
			// Boss challenges use the panel's fixed damage times its multiple and add to
			// m_TotalDMG instead of m_Dps.
			double _damage = m_WeekOrActivity == 0 ? m_WeekBossUI.m_DMG * m_WeekBossUI.m_DmgMultiple : m_ActivityBossUI.m_DMG * m_ActivityBossUI.m_DmgMultiple;
			m_NowBakemono.Damage(0, _damage, 1, false, false, false, false);
			m_TotalDMG += _hp - m_NowBakemono.HP;
		}
		else
		{
			m_NowBakemono.Damage(0, HeroForm.instance.GetAllTouchDamage(), 1, true, false, false, false);
			m_Dps += _hp - m_NowBakemono.HP;
			// 觸控新攻擊: 集氣
			if (HeroForm.instance.m_TouchAttackState > 0 && m_isType < 2)
			{
				m_NewAttackTouchCount += 1;
				// An effect is spawned only while the counter is zero, and the counter rises only
				// when the pool returns one, so an empty pool lets a later tap try again.
				if (m_NewAttackTouchEffectMax <= 0)
				{
					NewAttackTouchEffect _effect = ObjectPool.instance.GetObj<NewAttackTouchEffect>(HeroForm.instance.m_TouchAttackState == 1 ? "TouchAttack1" : "TouchAttack2");
					if (_effect != null)
					{
						UIWidget _area = m_Clontrol.m_BakemonoNewAttackUI[Random.Range(0, m_Clontrol.m_BakemonoNewAttackUI.Length)];
						_effect.Setup(_area.transform.position);
						m_NewAttackTouchEffectMax += 1;
					}
				}
			}
		}
		PXSave.instance.TouchCount += 1;
		GFX _touch = ObjectPool.instance.GetObj<GFX>(i_auto ? "Touch_Ton" : "Touch_Tap");
		if (_touch != null)
		{
			_touch.Setup(m_NowBakemono.transform.position);
		}
		// m_BossHP is updated before the death check reads it.
		m_BossHP = m_NowBakemono.HP;
		BakemonoisDeath(m_BossHP);
	}

	void OnEmMenuButClick(GameObject i_go)
	{
		// Menu 4 is the equipment tab. The first click switches to it and closes the other fields,
		// a click while the panel is open closes it, and any other click reopens the panel on the
		// same tab.
		if (m_NowMenu != 4)
		{
			m_NowMenu = 4;
			m_Clontrol.m_FeaturesPanelUI.SetActive(true);
			m_Clontrol.m_CharacterSkillField.CloseUI();
			m_Clontrol.m_SummonPetField.CloseUI();
			m_Clontrol.m_ArtifactField.CloseUI();
			m_Clontrol.m_OtherItemField.CloseUI();
			m_Clontrol.m_EquipmentField.OpenUI();
			// The info panel is pushed to x 1000 while the features panel is open; OffUI moves it
			// back to (0, -100).
			m_Clontrol.m_info.transform.localPosition = new Vector3(1000, this.transform.localPosition.y, this.transform.localPosition.z);
		}
		else if (m_Clontrol.m_FeaturesPanelUI.activeSelf)
		{
			OffUI(i_go);
		}
		else
		{
			m_Clontrol.m_FeaturesPanelUI.SetActive(true);
			m_Clontrol.m_info.transform.localPosition = new Vector3(1000, this.transform.localPosition.y, this.transform.localPosition.z);
		}
	}

	// 關閉功能頁
	void OffUI(GameObject i_go)
	{
		m_Clontrol.m_FeaturesPanelUI.SetActive(false);
		m_Clontrol.m_info.transform.localPosition = new Vector3(0, -100, this.transform.localPosition.z);
	}

	// 挑戰週魔王 / 活動魔王: 魔王血量歸零時先補滿 (OnUpdateBossHP), 再進入戰鬥
	void OnEnterWeekClick(GameObject i_go)
	{
		m_WeekOrActivity = 0;
		// Without enough CP, offer the CP item and do not enter.
		if (m_WeekBossUI.m_CP < m_WeekBossUI.m_UseCP)
		{
			m_WeekBossUI.TipBuyCPItem();
			return;
		}
		m_WBKill = true;
		m_WeekBossUI.ResetBossHP();
	}

	void OnEnterActivityClick(GameObject i_go)
	{
		m_WeekOrActivity = 1;
		if (m_ActivityBossUI.m_CP < m_ActivityBossUI.m_UseCP)
		{
			m_ActivityBossUI.TipBuyCPItem();
			return;
		}
		m_WBKill = true;
		m_ActivityBossUI.ResetBossHP();
	}

	// 結算畫面 "繼續挑戰": 擊倒後換新的魔王, 逃走的魔王再回來
	public void OnKeepEnterWeekClick(GameObject i_go)
	{
		// The results screen's CP is checked for both week and activity retries.
		if (m_WeekBossResultsUI.m_CP < m_WeekBossResultsUI.m_UseCP)
		{
			m_WeekBossResultsUI.TipBuyCPItem();
		}
		else if (m_WeekOrActivity == 0)
		{
			m_WeekBossUI.ResetBossHP();
		}
		else
		{
			m_ActivityBossUI.ResetBossHP();
		}
	}

	public void OnUpdateBossHP(string err, string message)
	{
		Loading.Hide();
		// On a server error, show a notice and stay put.
		if (err != null)
		{
			TextEffect.Notice(Language.text("reportFail"));
			return;
		}
		GameServer.Internetconnection(m_WeekOrActivity == 0 ? (System.Action)LoadWeekBossScene : LoadActivityBossScene);
	}

	// 週魔王: SSR/UR/LG 的 3 天挑戰期由第一次挑戰開始, 其餘同活動魔王 (LoadActivityBossScene 依活動魔王的選擇開始它的挑戰期: 此時不開始)
	void LoadWeekBossScene()
	{
		System.DateTime _now = GameServer.ServerTime;
		PXSave _save = PXSave.instance;
		int _select = m_WeekBossUI.m_SelectBoss;
		// The 3-day period is set only once the previous one has ended, so a challenge inside the
		// period does not extend it.
		if (_select == 3 && _now > _save.WeekBoss_SSRTime) _save.WeekBoss_SSRTime = _now.AddDays(3);
		if (_select == 4 && _now > _save.WeekBoss_URTime) _save.WeekBoss_URTime = _now.AddDays(3);
		if (_select == 5 && _now > _save.WeekBoss_LGTime) _save.WeekBoss_LGTime = _now.AddDays(3);
		_select = m_ActivityBossUI.m_SelectBoss;
		m_ActivityBossUI.m_SelectBoss = 0;
		LoadActivityBossScene();
		// The activity choice is zero only for that one call, then restored.
		m_ActivityBossUI.m_SelectBoss = _select;
	}

	// 取得新主角: 換成擁有的主角中最後一位
	public void GetHero()
	{
		int _hero = 0;
		// Keeps the highest owned index, starting at 1: with Heros {T, T, F, T, F} the hero is 3,
		// and with no other hero owned it stays 0.
		for (int i = 1; i < m_AllCharacter.Length; i++)
		{
			if (PXSave.instance.Heros[i])
			{
				_hero = i;
			}
		}
		if (m_NowCharacter != null)
		{
			// The previous character is closed before the new one opens.
			m_NowCharacter.CloseCharacter();
		}
		m_Character = _hero;
		m_NowCharacter = m_AllCharacter[m_Character];
		m_NowCharacter.OpenCharacter();
		for (int i = 0; i < m_Clontrol.m_HeroSkill.Length; i++)
		{
			m_Clontrol.m_HeroSkill[i].SetSkill(m_Character);
		}
	}

	// 回報戰鬥進度: 金幣, 轉生水晶與統計 (伺服器的成就由這些數值達成)
	public void BeforeReportBattle()
	{
		// Nothing is reported while the flag is off.
		if (!m_isBeforeReportBattle)
		{
			return;
		}
		PXSave _save = PXSave.instance;
		Report("coin", _save.coin);
		Report("TransCrystal", _save.TransCrystal);
		Report("TeachProgress", _save.TeachProgress);
		Report("MaxLevel", _save.MaxLevel);
		Report("KillBakemonoCount", _save.KillBakemonoCount);
		Report("KillBossCount", _save.KillBossCount);
		Report("KillMoneyBakemonoCount", _save.KillMoneyBakemonoCount);
		Report("TouchCount", _save.TouchCount);
		Report("CritCount", _save.CritCount);
		Report("SkillCount", _save.SkillCount);
		Report("ReincarnCount", _save.ReincarnCount);
		Report("MaxCoin", _save.MaxCoin);
		Report("TcCount", _save.TcCount);
		Report("MaxPetLv", _save.MaxPetLv);
		Report("MaxPetDps", _save.MaxPetDps);
		Report("AllPetDeathCount", _save.AllPetDeathCount);
		Report("DailyBoss", _save.DailyBoss);
	}

	void Report(string i_stat, double i_value)
	{
		// The "set" action sends the current total, not a change.
		GameServer.statsQuery(new StatsQuery(StatsAction.set, i_stat, i_value), GameServer.EmptyCallback);
	}

	// 回報購買: 付的金額 (依幣別) 與買到的寶石
	public void BeforeReportBattleIAP(string i_id, string i_name, string i_currency, string i_pay, string i_get)
	{
		// Each currency gets its own stat: "USD" becomes "payUSD". If the text is not a number,
		// double.Parse throws and neither stat is sent.
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, "pay" + i_currency, double.Parse(i_pay)), GameServer.EmptyCallback);
		GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gemBought", double.Parse(i_get)), GameServer.EmptyCallback);
	}

	// 伺服器回應後更新介面
	public void UpdateUI(string err, string message)
	{
		// The error and message are ignored; the HUD is refreshed either way.
		UIUpdateNOW();
	}

	public void NowUpdateUI(string err, string message)
	{
		UIUpdateNOW();
	}

	// 介面每 m_WaitTime 秒更新
	IEnumerator UIUpdate()
	{
		// Runs for as long as the coroutine lives, refreshing every m_WaitTime seconds.
		while (true)
		{
			UIUpdateNOW();
			yield return new WaitForSeconds(m_WaitTime);
		}
	}

	public void UIUpdateNOW()
	{
		m_Clontrol.m_CoinTxt.text = ACValue.instance.SetString(PXSave.instance.coin);
		m_Clontrol.m_GemTxt.text = ACValue.instance.SetString(PXSave.instance.gem);
		m_Clontrol.m_TCTxt.text = ACValue.instance.SetString(PXSave.instance.TransCrystal);
		m_Clontrol.m_SummonPetField.UpdateUI();
		m_Clontrol.m_CharacterSkillField.SetItem();
	}

	// 夥伴隨機升級: 出戰中的一隻夥伴升 i_amount 級
	public void ShowPetUP(int i_amount)
	{
		// Candidates are pets in state 1 or 2, the same test Start uses to put them on the field.
		ArrayList _pets = new ArrayList();
		for (int i = 0; i < m_Pet.Length; i++)
		{
			if (PetForm.instance.GetPetState(i) == 1 || PetForm.instance.GetPetState(i) == 2)
			{
				_pets.Add(i);
			}
		}
		if (_pets.Count == 0)
		{
			return;
		}
		// Integer Random.Range excludes Count, so any candidate can be picked.
		int _pet = (int)_pets[Random.Range(0, _pets.Count)];
		// The level in PetForm is raised before the pet plays its level-up.
		PetForm.instance.m_Lv[_pet] += i_amount;
		m_Pet[_pet].PetLevelUP();
		UIUpdateNOW();
	}

	// 夥伴全部復活時通知
	public void PetTip(int i_seconds)
	{
		// The notice is scheduled i_seconds from now.
		UM_NotificationController.Instance.ScheduleLocalNotification(Language.text("PetTip"), i_seconds);
	}
}
