/*
 * Handles entering and leaving the weekly/activity boss fight and the daily boss fight inside the
 * tapping game. LoadActivityBossScene and LoadDailyBossScene each start only when neither of the
 * two scene flags is set. They hide the main UI and start an entry coroutine. That coroutine fades
 * or slides the boss in, sets its HP on the shared m_NowBakemono and then starts BossTime. A
 * weekly or activity fight ends with a server draw query whose reply goes to OnKillWeekBoss; that
 * method spends HP items and opens the results through WBLeftHP or ABLeftHP. OnExitWeekClick and
 * OnExitDailyClick then restore the stage. m_WeekOrActivity (0 = week, otherwise activity) and
 * m_WBKill choose the branches in nearly every method.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

using System.Collections.Generic;

using ZallaDexLogin;
using SimpleJSON;
using System;
using System.IO;

using System.Security.Cryptography;
using UnityEngine.UI;


using TextLocalization;

public partial class PxTapGameControl : MonoBehaviour 
{
	/// <summary>
	/// Sets m_isType to 2, which EnterWeekBoss passes on to SetData. The coroutine it starts serves
	/// both week and activity bosses, because EnterWeekBoss branches on m_WeekOrActivity.
	/// </summary>
	void LoadActivityBossScene()
	{
		if(m_WeekOrActivityBossScene == false && m_DailyBossScene == false)
		{
			m_isType = 2;
			m_isPlayBoss = false;
			m_WeekOrActivityBossScene = true;
			m_isReward = false;
			m_TouchPanel.SetActive(false);
			m_Clontrol.m_BossBut.SetActive(false);
			m_HeroChange.SkillOrBuffStop(false);
			if(m_Clontrol.m_RankBtn.activeInHierarchy) {
				m_Clontrol.m_RankBtn.SetActive(false);
			}
			m_Clontrol.m_DailyBossBtn.SetActive(false);
			m_Clontrol.m_ServerBuffBtn.SetActive(false);
			m_Clontrol.m_PetWeaponBtn.SetActive(false);
			m_Clontrol.m_FriendBtn.SetActive(false);
			m_Clontrol.m_DailyBtn.SetActive(false);
			m_Clontrol.m_TrophyBtn.SetActive(false);
			m_Clontrol.m_SettingBtn.SetActive(false);
			for(int buffG = 0;buffG < m_Clontrol.m_HeroSkill.Length;buffG++) {
				m_Clontrol.m_HeroSkill[buffG].SkillOrBuffStop(false);
			}
			// Only activity selections 3, 4 and 5 have a timer. If the stored time has already
			// passed, it becomes server time plus 3 days; a time still in the future is left
			// alone.
			if(m_ActivityBossUI.m_SelectBoss == 3) {//SSR
				if(GameServer.ServerTime > PXSave.instance.ActivityBoss_SSRTime) {
					PXSave.instance.ActivityBoss_SSRTime = GameServer.ServerTime.AddDays(3);
				}
			} else if(m_ActivityBossUI.m_SelectBoss == 4) {//UR
				if(GameServer.ServerTime > PXSave.instance.ActivityBoss_URTime) {
					PXSave.instance.ActivityBoss_URTime = GameServer.ServerTime.AddDays(3);
				}
			} else if(m_ActivityBossUI.m_SelectBoss == 5) {//LG
				if(GameServer.ServerTime > PXSave.instance.ActivityBoss_LGTime) {
					PXSave.instance.ActivityBoss_LGTime = GameServer.ServerTime.AddDays(3);
				}
			}
			StartCoroutine(EnterWeekBoss(m_isType));
		}
	}
	/// <summary>
	/// Runs one frame-spread sequence: clear effects and pets, fade to black, set up the boss, then
	/// fade back in or slide the boss in, then start BossTime and re-enable touch.
	/// </summary>
	IEnumerator EnterWeekBoss(int i_type)
	{
		// Clears any earlier server reply so OnKillWeekBoss never mixes in data from a previous
		// fight.
		m_WBKillinfoJSON = new JSONClass ();
		
		//清除畫面上的主角攻擊特效
		for(int i = 0;i < 10;i ++) {
			NewAttackTouchEffect _newAttackEffect1 = ObjectPool.instance.GetObj<NewAttackTouchEffect> ("TouchAttack1");
			NewAttackTouchEffect _newAttackEffect2 = ObjectPool.instance.GetObj<NewAttackTouchEffect> ("TouchAttack2");
			_newAttackEffect1.Close ();
			_newAttackEffect2.Close ();
		}
		//關閉所有開啟中寵物
		for(int i = 0;i < m_Pet.Length;i ++) {
			if(m_Pet[i].gameObject.activeSelf) {
				m_Pet[i].ClosePet();
				// Waits one frame after each pet that was closed, so closing several pets is
				// spread over frames.
				yield return new WaitForEndOfFrame();
			}
		}
		//關閉最後一隻怪
		if(m_NowBakemono != null) {
			m_NowBakemono.Close();
		}
		//將畫面漸變為黑底
		float _color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
		if(m_WBKill)
		{
			while(_color != 1)
			{
				_color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
				m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);	
				yield return new WaitForFixedUpdate();	
			}
		}
		//關閉下方按鈕介面
		m_Clontrol.m_BotUI.gameObject.SetActive(false);
		if(m_WeekBossResultsUI.gameObject.activeInHierarchy){
			m_WeekBossResultsUI.Close();
		}
		int _bossIndex = 0;
		if(m_WeekOrActivity == 0)
		{
			m_WeekBossUI.transform.parent.gameObject.SetActive(false);
			m_BossTimeCount = (float)m_WeekBossUI.m_ChallengeBossTime;
			// Boss prefab index is 6 times the two digits at positions 2–3 of BossName, plus the
			// selection. A name whose digits there are "03" with selection 2 gives 6*3+2 = 20. A
			// name shorter than four characters, or non-numeric there, makes Substring or Parse
			// throw.
			_bossIndex = 6 * int.Parse(m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName.Substring(2,2)) + m_WeekBossUI.m_SelectBoss;
			//開啟週Boss怪物
			if(m_WBKill)
			{
				yield return new WaitForEndOfFrame();
				// A new boss is instantiated only when m_WBKill is set. Otherwise the
				// m_NowBakemono already referenced is reused, so it must not be null for SetData
				// below.
				Bakemono _NowWeekliBoss = Instantiate(m_LevelBakemono.m_WeekBoss[_bossIndex]);
				_NowWeekliBoss.transform.parent = m_LevelBakemono.transform;
				_NowWeekliBoss.Init();
				m_NowBakemono = _NowWeekliBoss;
			}
			
			m_Clontrol.m_BakemonoName.text = Language.text(m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName);
			// m_BossHP is the remaining HP and m_AllBossHP is the full HP from the server JSON.
			// The bar shows their ratio, so 250 left of 1000 gives 0.25.
			m_BossHP = m_WeekBossUI.GetWeekBossHP(m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName);
			m_AllBossHP = m_WeekBossUI.m_WBInfoJSON["wbInfo"][m_WeekBossUI.m_SelectBoss]["bossHP"].AsDouble;
			// These bosses give no money reward.
			m_BossMoney = 0;
			m_NowBakemono.SetData(i_type,m_BossHP,m_BossMoney);
			m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(m_BossHP) + " HP";
			m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(m_BossHP / m_WeekBossUI.m_WBInfoJSON["wbInfo"][m_WeekBossUI.m_SelectBoss]["bossHP"].AsDouble);
		}
		else if(m_WeekOrActivity == 1)
		{
			m_ActivityBossUI.transform.parent.gameObject.SetActive(false);
			m_BossTimeCount = (float)m_ActivityBossUI.m_ChallengeBossTime;
			_bossIndex = 6 * int.Parse(m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName.Substring(2,2)) + m_ActivityBossUI.m_SelectBoss;
			//開啟週Boss怪物
			if(m_WBKill)
			{
				yield return new WaitForEndOfFrame();
				Bakemono _NowWeekliBoss = Instantiate(m_LevelBakemono.m_WeekBoss[_bossIndex]);
				_NowWeekliBoss.transform.parent = m_LevelBakemono.transform;
				_NowWeekliBoss.Init();
				m_NowBakemono = _NowWeekliBoss;
			}
			
			m_Clontrol.m_BakemonoName.text = Language.text(m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName);
			m_BossHP = m_ActivityBossUI.GetActivityBossHP(m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName);
			m_AllBossHP = m_ActivityBossUI.m_ABInfoJSON["wbInfo"][m_ActivityBossUI.m_SelectBoss]["bossHP"].AsDouble;
			m_BossMoney = 0;
			m_NowBakemono.SetData(i_type,m_BossHP,m_BossMoney);
			m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(m_BossHP) + " HP";
			m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(m_BossHP / m_ActivityBossUI.m_ABInfoJSON["wbInfo"][m_ActivityBossUI.m_SelectBoss]["bossHP"].AsDouble);
		}
		
		m_isPlayBoss = true;

		m_TotalDMG = 0;
		m_Clontrol.m_BossTimeBar.fillAmount = 1;
		m_Clontrol.m_BossTimeTxtObj.SetActive(true);
		
		// Uses the same background loader as the daily boss.
		m_LevelSceneBG.LoadDailyBoss();
		if(m_WBKill)
		{
			m_NowBakemono.transform.localPosition = m_NowBakemono.m_FixedPos;
		}
		m_NowBakemono.Open();
		
		m_Clontrol.m_LevelPointLabel.text = "Boss";
		// The label reads "Week" for activity bosses too.
		m_Clontrol.m_LevelLabel.text = "Week";
		
		m_BossAttackCount = 0;
		
		//關閉漸黑畫面
		if(m_WBKill)
		{
			while(_color != 0)
			{
				_color = Mathf.Max(m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime,0);
				m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);		
				yield return new WaitForFixedUpdate();
			}
		}
		else
		{
			if(m_Clontrol.m_EquipmentField.m_EmStockUI.gameObject.activeInHierarchy != true && HeroForm.m_1xx != null)
			{
				HeroForm.m_1xx.SetOpen(m_NowCharacter.transform.position);
			}
			if(m_Clontrol.m_EquipmentField.m_EmStockUI.gameObject.activeInHierarchy != true && HeroForm.m_3xx != null)
			{
				HeroForm.m_3xx.SetOpen(m_NowCharacter.transform.position);
			}
			m_LevelSceneBG.SetSpeed(40,0.5f);
			yield return new WaitForSeconds(1.5f);
			m_NowBakemono.transform.position = new Vector3(m_BossBirthPos.transform.position.x,m_BossBirthPos.transform.position.y,0);
			float _X = 0;
			float _y = 900;
			yield return new WaitForSeconds(0.1f);
			// Each step clamps x to at most, and y to at least, the fixed position, then moves 25%
			// of the remaining gap, so a gap of 100 becomes 75, then 56.25. The loop stops once y
			// is within 1 unit. _y starts at 900 only so the first check passes.
			while(_y > m_NowBakemono.m_FixedPos.y + 1)
			{
				_X = Mathf.Min(m_NowBakemono.transform.localPosition.x,m_NowBakemono.m_FixedPos.x);
				_y = Mathf.Max(m_NowBakemono.transform.localPosition.y,m_NowBakemono.m_FixedPos.y);
				m_NowBakemono.transform.localPosition = Vector3.Lerp(new Vector3(_X,_y),m_NowBakemono.m_FixedPos,0.25f);
				yield return new WaitForFixedUpdate();
			}
			if(HeroForm.m_1xx != null)
			{
				HeroForm.m_1xx.SetClose();
			}
			if(HeroForm.m_3xx != null)
			{
				HeroForm.m_3xx.SetClose();
			}
			// Speed 0 stops the scrolling started for the slide-in.
			m_LevelSceneBG.SetSpeed(0,0.2f);
		}
		MasterAudio.PlaySoundAndForget("BossShow");
		yield return new WaitForFixedUpdate();
		// Touch input comes back only after BossTime has started.
		StartCoroutine(BossTime());
		m_TouchPanel.SetActive(true);
	}
	/// <summary>
	/// Server reply to a draw query. The boss is destroyed on the kill path or runs away otherwise,
	/// before the error is even checked. On error, the confirmation window retries through
	/// WBReconnect, which sends its reply back here.
	/// </summary>
	void OnKillWeekBoss(string err,string message)
	{
		m_isType = 0;
		if(m_WBKill)
		{
			if(m_NowBakemono != null)
			{
				Destroy(m_NowBakemono.gameObject);
			}
		}
		else 
		{
			StartCoroutine(WBNigeru());
		}
		if(err != null)
		{
			Loading.Hide();
			ConfirmationWindow.Create(Language.text("confirmResumeGame"),WBReconnect);
			return;
		}
		
		// The reply is parsed twice: the outer message first, then its "info" field re-parsed from
		// text. m_WBKillinfoJSON keeps only the inner object.
		m_WBKillinfoJSON = JSONNode.Parse (message)as JSONClass;
		m_WBKillinfoJSON = JSONNode.Parse (m_WBKillinfoJSON ["info"].ToString())as JSONClass;
		
		// The HP item key follows the selection: 0 N, 1 R, 2 SR, 3 SSR, 4 UR, any other value LG.
		// The prefix is WB for week and AB for activity. WBLeftHP and ABLeftHP repeat this
		// mapping, so change all three together.
		string _HP = "WBNHP";
		if(m_WeekOrActivity == 0)
		{
			if(m_WeekBossUI.m_SelectBoss == 0)
			{
				_HP = "WBNHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 1)
			{
				_HP = "WBRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 2)
			{
				_HP = "WBSRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 3)
			{
				_HP = "WBSSRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 4)
			{
				_HP = "WBURHP";
			}
			else
			{
				_HP = "WBLGHP";
			}
		}
		else
		{
			if(m_ActivityBossUI.m_SelectBoss == 0)
			{
				_HP = "ABNHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 1)
			{
				_HP = "ABRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 2)
			{
				_HP = "ABSRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 3)
			{
				_HP = "ABSSRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 4)
			{
				_HP = "ABURHP";
			}
			else
			{
				_HP = "ABLGHP";
			}
		}
		
		// Amount to spend is the damage truncated to int, capped at the owned item count. Damage
		// 1500.7 with 1200 owned gives 1200.
		int _FixHP = Mathf.Min((int)m_TotalDMG,GameServer.ItemList[_HP].AsInt);
		// With damage, results open only after the item-use call returns. With no damage, they
		// open at once from the current item count.
		if(m_TotalDMG > 0)
		{
			if(m_WeekOrActivity == 0)
			{
				GameServer.itemQuery (new ItemQuery (ItemAction.use, _HP, _FixHP),WBLeftHP);
			}
			else
			{
				GameServer.itemQuery (new ItemQuery (ItemAction.use, _HP, _FixHP),ABLeftHP);
			}
		}
		else
		{
			Loading.Hide();
			if(m_WeekOrActivity == 0)
			{
				m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName,GameServer.ItemList[_HP].AsDouble,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossHP,(int)m_WeekBossUI.m_CPMax,m_WeekBossUI.m_UseCP);
				// OpenUI gets the old cap; only then is the new cpmax from the reply stored.
				m_WeekBossUI.m_CPMax = m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;
			}
			else
			{
				m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName,GameServer.ItemList[_HP].AsDouble,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossHP,(int)m_ActivityBossUI.m_CPMax,m_ActivityBossUI.m_UseCP);
				m_ActivityBossUI.m_CPMax = m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;
			}
		}
	}
	/// <summary>
	/// Callback for the week item use. On error it only hides the loading indicator and shows no
	/// results.
	/// </summary>
	void WBLeftHP(string err,string message)
	{
		Loading.Hide();
		if(err == null)
		{
			string _HP = "WBNHP";
			if(m_WeekBossUI.m_SelectBoss == 0)
			{
				_HP = "WBNHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 1)
			{
				_HP = "WBRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 2)
			{
				_HP = "WBSRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 3)
			{
				_HP = "WBSSRHP";
			}
			else if(m_WeekBossUI.m_SelectBoss == 4)
			{
				_HP = "WBURHP";
			}
			else
			{
				_HP = "WBLGHP";
			}
			m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName,GameServer.ItemList[_HP].AsDouble,m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossHP,(int)m_WeekBossUI.m_CPMax,m_WeekBossUI.m_UseCP);
			m_WeekBossUI.m_CPMax = m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;
		}
	}
	/// <summary>
	/// Activity counterpart of WBLeftHP. It reads the AB keys and the activity UI's boss data and
	/// CP fields.
	/// </summary>
	void ABLeftHP(string err,string message)
	{
		Loading.Hide();
		if(err == null)
		{
			string _HP = "ABNHP";
			if(m_ActivityBossUI.m_SelectBoss == 0)
			{
				_HP = "ABNHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 1)
			{
				_HP = "ABRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 2)
			{
				_HP = "ABSRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 3)
			{
				_HP = "ABSSRHP";
			}
			else if(m_ActivityBossUI.m_SelectBoss == 4)
			{
				_HP = "ABURHP";
			}
			else
			{
				_HP = "ABLGHP";
			}
			m_WeekBossResultsUI.OpenUI(m_WBKillinfoJSON,m_TotalDMG,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName,GameServer.ItemList[_HP].AsDouble,m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossHP,(int)m_ActivityBossUI.m_CPMax,m_ActivityBossUI.m_UseCP);
			m_ActivityBossUI.m_CPMax = m_WBKillinfoJSON["cpInfo"]["cpmax"].AsInt;
		}
	}
	/// <summary>
	/// The bool argument is ignored. It resends the same kind of draw query: with the real boss
	/// name on the kill path, or "WBnull" otherwise, matching OnGetAwayWeekClick.
	/// </summary>
	void WBReconnect(bool value)
	{
		Loading.WaitShow();
		if(m_WBKill)
		{
			if(m_WeekOrActivity == 0){
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, m_WeekBossUI.m_WBBossDate[m_WeekBossUI.m_SelectBoss].BossName,m_WeekBossUI.m_UseCP),OnKillWeekBoss);
			}else {
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, m_ActivityBossUI.m_ABBossDate[m_ActivityBossUI.m_SelectBoss].BossName,m_ActivityBossUI.m_UseCP),OnKillWeekBoss);
			}

		}
		else 
		{
			if(m_WeekOrActivity == 0) {
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, "WBnull",m_WeekBossUI.m_UseCP),OnKillWeekBoss);
			} else {
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, "WBnull",m_ActivityBossUI.m_UseCP),OnKillWeekBoss);
			}
		}
	}
	/// <summary>
	/// Calls Nigeru, then eases the boss toward m_BossBirthPos by 5% of the gap per fixed step.
	/// That is slower than the 25% slide-in. The loop stops within 1 unit in y, or when
	/// m_NowBakemono becomes null, and then snaps the boss exactly onto the birth position.
	/// </summary>
	IEnumerator WBNigeru()
	{
		m_NowBakemono.Nigeru();
		float _X = m_NowBakemono.transform.localPosition.x;
		float _y = m_NowBakemono.transform.localPosition.y;
		while(_y < m_BossBirthPos.transform.localPosition.y - 1 && m_NowBakemono != null)
		{
			_X = Mathf.Max(m_NowBakemono.transform.localPosition.x,m_BossBirthPos.transform.localPosition.x);
			_y = Mathf.Min(m_NowBakemono.transform.localPosition.y,m_BossBirthPos.transform.localPosition.y);
			m_NowBakemono.transform.localPosition = Vector3.Lerp(new Vector3(_X,_y),m_BossBirthPos.transform.localPosition,0.05f);
			yield return new WaitForFixedUpdate();
		}
		if(m_NowBakemono != null)
		{
			m_NowBakemono.transform.position = m_BossBirthPos.transform.position;
		}
	}
	/// <summary>
	/// Works only during a week/activity fight. Clearing m_WBKill makes OnKillWeekBoss take the
	/// run-away path and report "WBnull" as the boss.
	/// </summary>
	void OnGetAwayWeekClick(GameObject go)
	{
		if(m_WeekOrActivityBossScene == true)
		{
			go.SetActive(false);
			m_TouchPanel.SetActive(false);
			m_WeekOrActivityBossScene = false;
			m_WBKill = false;
			m_isPlayBoss = false;
			StopCoroutine(BossTime());
			Loading.WaitShow();
			if(m_WeekOrActivity == 0)
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, "WBnull",m_WeekBossUI.m_UseCP),OnKillWeekBoss);
			}
			else
			{
				GameServer.weeklyBossQuery(new WeeklyBossQuery (WeeklyBossAction.draw, "WBnull",m_ActivityBossUI.m_UseCP),OnKillWeekBoss);
			}
		}
	}
	/// <summary>
	/// m_isType becomes 2 (a boss) when the level points are full, otherwise 0. The background
	/// index is NowLevel/5 modulo the background count, so level 23 with 4 backgrounds gives 4 % 4
	/// = 0.
	/// </summary>
	public void OnExitWeekClick(GameObject go)
	{
		m_isKillPet = false;
		m_WeekOrActivityBossScene = false;
		m_isReward = true;
		m_TouchPanel.SetActive(false);
		m_isPlayBoss = false;
		if(m_LevelPoint == m_LevelPointMax)
			m_isType = 2;
		else
			m_isType = 0;
		int _scenes = ((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length;
		StartCoroutine(ExitWeekBoss(_scenes));
	}
	/// <summary>
	/// Mirrors EnterWeekBoss: fade to black, remove the boss and results, restore the buttons and
	/// pets, spawn the next monster, set the labels, fade back, then show rewards.
	/// </summary>
	IEnumerator ExitWeekBoss(int i_scenes)
	{
		float _color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
		while(_color != 1)
		{
			_color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
			m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);	
			yield return new WaitForFixedUpdate();	
		}
		if(m_NowBakemono != null)
		{
			Destroy(m_NowBakemono.gameObject);
		}
		m_WeekBossResultsUI.Close();
		
		m_Clontrol.m_BotUI.gameObject.SetActive(true);
		
		m_HeroChange.SkillOrBuffStop(true);
		m_Clontrol.m_DailyBossBtn.SetActive(true);
		m_Clontrol.m_ServerBuffBtn.SetActive(true);
		// The pet weapon button returns only while m_ItemPetUPWeapon is positive.
		if(m_ItemPetUPWeapon > 0)
		{
			m_Clontrol.m_PetWeaponBtn.SetActive(true);
		}
		m_Clontrol.m_FriendBtn.SetActive(true);
		m_Clontrol.m_DailyBtn.SetActive(true);
		m_Clontrol.m_TrophyBtn.SetActive(true);
		m_Clontrol.m_SettingBtn.SetActive(true);
		for(int buffG = 0;buffG < m_Clontrol.m_HeroSkill.Length;buffG++) {
			m_Clontrol.m_HeroSkill[buffG].SkillOrBuffStop(true);
		}
		for(int i = 0;i < m_Pet.Length;i ++)
		{
			// Pet states 1 and 2 both reopen the pet. State 3 shows a countdown instead and starts
			// RebornPet.
			if(PetForm.instance.GetPetState(i) == 1)
			{
				m_Pet[i].OpenPet(1);
				yield return new WaitForEndOfFrame();
			}
			else if(PetForm.instance.GetPetState(i) == 2)
			{
				m_Pet[i].OpenPet(1);
				yield return new WaitForEndOfFrame();
			}
			else if(PetForm.instance.GetPetState(i) == 3)
			{
				DateTime reborntime = Convert.ToDateTime(PetForm.instance.GetRebornTime(i));
				// Only the hours, minutes and seconds parts are used, unpadded, so 1 h 5 min 9 s
				// shows as "1:5:9". Whole days are dropped.
				TimeSpan left = reborntime.Subtract(DateTime.Now);
				int hh = left.Hours;
				int mm = left.Minutes;
				int ss = left.Seconds;
				
				m_Clontrol.m_SummonPetField.m_Item[m_petnumber].SetItem(PetForm.instance.GetLv(m_petnumber),PetForm.instance.GetPetState(m_petnumber),PXSave.instance.coin,PetForm.instance.GetEvolution(m_petnumber));
				m_Clontrol.m_SummonPetField.m_Item[i].m_BtnText.text = hh + ":" + mm + ":" + ss;
				StartCoroutine(RebornPet());
				yield return new WaitForEndOfFrame();
			}
		}
		
		if(m_NowBakemono != null)
		{
			m_NowBakemono.Close();
		}
		// Spawns with the m_isType chosen in OnExitWeekClick.
		StartCoroutine(NextBakemono(m_isType));
		m_LevelSceneBG.ExitDailyBoss(i_scenes);
		if(PXSave.instance.IsKillBoss == true)
		{
			m_Clontrol.m_BossBut.SetActive(true);
		}
		// _level is the displayed level. For a boss, multiples of 5 show POWER and others MINI, so
		// NowLevel 9 gives 10 and POWER, while NowLevel 7 gives 8 and MINI.
		int _level = (int)PXSave.instance.NowLevel + 1;
		if(m_isType != 2)
		{
			m_Clontrol.m_LevelPointLabel.text = m_LevelPoint + " / " + m_LevelPointMax;
			m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString();
		}
		else
		{
			if(m_isType == 2 && _level % 5 != 0)
			{
				m_Clontrol.m_LevelPointLabel.text = "BOSS";
				m_Clontrol.m_LevelLabel.text = "MINI";
			}
			else if(m_isType == 2 && _level % 5 == 0)
			{
				m_Clontrol.m_LevelPointLabel.text = "BOSS";
				m_Clontrol.m_LevelLabel.text = "POWER";
			}
		}
		// _color is still 1 from the first loop, so the fade-out always runs.
		while(_color != 0)
		{
			_color = Mathf.Max(m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime,0);
			m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);		
			yield return new WaitForFixedUpdate();
		}
		
		// Rewards fly and the battle is reported only after the screen is visible again.
		StartCoroutine(FlyRewardShow());
		BeforeReportBattle();
	}
	/// <summary>
	/// The scene loads only through the connection check's callback.
	/// </summary>
	void OnEnterDailyClick(GameObject i_go)
	{
		GameServer.Internetconnection (LoadDailyBossScene);
	}
	void LoadDailyBossScene()
	{
		if(m_DailyBossScene == false && m_WeekOrActivityBossScene == false)
		{
			m_isType = 2;
			m_isPlayBoss = false;
			m_DailyBossScene = true;
			m_TouchPanel.SetActive(false);
			m_Clontrol.m_BossBut.SetActive(false);
			m_DailyBossUI.transform.parent.gameObject.SetActive(false);
			StartCoroutine(EnterDailyBoss(m_isType));

		}
	}
	/// <summary>
	/// Closes the current monster without a null check, so m_NowBakemono must be set. The magic
	/// array shows for one second before the fade.
	/// </summary>
	IEnumerator EnterDailyBoss(int i_type)
	{
		//關閉最後一隻怪
		m_NowBakemono.Close();
		
		m_LevelSceneBG.m_MagicArray.SetActive(true);
		yield return new WaitForSeconds(1);
		//將畫面漸變為黑底
		float _color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
		while(_color != 1)
		{
			_color = Mathf.Min(m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime,1);
			m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);	
			yield return new WaitForFixedUpdate();	
		}
		m_isPlayBoss = true;
		// Boss time grows by the artifact percentage: 30 with 20 gives 36.
		m_BossTimeCount = m_BossTim * (1 + ArtifactForm.instance.m_BossTime_AD / 100f);
		m_Clontrol.m_BossTimeBar.fillAmount = 1;
		m_Clontrol.m_BossTimeTxtObj.SetActive(true);
		
		// Picks an existing daily boss object by DailyBoss modulo the array length. It is not
		// instantiated, so the array element itself is opened and modified.
		m_NowBakemono = m_LevelBakemono.m_DailyBoss[(int)PXSave.instance.DailyBoss % m_LevelBakemono.m_DailyBoss.Length];
		m_Clontrol.m_BakemonoName.text = Language.text(m_NowBakemono.name);
		// Language.text returning the key itself means there is no entry, so the multiplier stays
		// 1. A value that fails to parse makes TryParse write 0.
		if(Language.text("MonsterHpX") != "MonsterHpX") {
			double.TryParse(Language.text("MonsterHpX"),out m_BakemonoHpX);
		} else {
			m_BakemonoHpX = 1;
		}
		if(Language.text("MonsterHpY") != "MonsterHpY") {
			double.TryParse(Language.text("MonsterHpY"),out m_BakemonoHpY);
		} else {
			m_BakemonoHpY = 1;
		}
		if(Language.text("MonsterHpZ") != "MonsterHpZ") {
			double.TryParse(Language.text("MonsterHpZ"),out m_BakemonoHpZ);
		} else {
			m_BakemonoHpZ = 1;
		}
		
		// With n = DailyBossHP, HP = 18.5·X·(1.57Y)^min(n+11,156)·(1.17Z)^max(0,n−145). For n = 0
		// and all multipliers 1, this is 18.5·1.57^11 ≈ 2643. The first exponent stops at n = 145,
		// just where the second starts growing.
		m_BossHP = 18.5 * m_BakemonoHpX * Math.Pow(1.57 * m_BakemonoHpY,Math.Min((int)PXSave.instance.DailyBossHP-152+163,156)) * Math.Pow(1.17 * m_BakemonoHpZ,Math.Max(0,(int)PXSave.instance.DailyBossHP-145));
		m_AllBossHP = m_BossHP;
		// The money rate is 0.02 + 0.00045·min(n+1,150), and the result is rounded up. For n = 0
		// this gives 2643·0.02045 ≈ 54.05, which becomes 55. The rate caps at 0.0875 from n = 149.
		m_BossMoney = Math.Ceiling(m_AllBossHP * (0.02 + 0.00045 * Mathf.Min((int)PXSave.instance.DailyBossHP + 1,150)));
		m_NowBakemono.SetData(i_type,m_BossHP,m_BossMoney);
		m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString(m_BossHP) + " HP";
		// Full bar, because the boss starts at full HP.
		m_Clontrol.m_BakemonoHPBar.fillAmount = 1;
		
		m_LevelSceneBG.LoadDailyBoss();
		m_NowBakemono.transform.localPosition = m_NowBakemono.m_FixedPos;
		m_NowBakemono.Open();
		
		// Daily fights leave through this button instead of the results window used for week
		// bosses.
		m_Clontrol.m_ExitDailyBut.SetActive(true);
		m_LevelSceneBG.m_MagicArray.SetActive(false);
		
		m_Clontrol.m_LevelPointLabel.text = "Boss";
		m_Clontrol.m_LevelLabel.text = "Daily";
		m_BossAttackCount = 0;
		//關閉漸黑畫面
		while(_color != 0)
		{
			_color = Mathf.Max(m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime,0);
			m_LevelSceneBG.m_Reflective.color = new Color(_color,_color,_color,_color);		
			yield return new WaitForFixedUpdate();
		}
		MasterAudio.PlaySoundAndForget("BossShow");
		// BossTime starts half a second before touch input returns.
		StartCoroutine(BossTime());
		yield return new WaitForSeconds(0.5f);
		m_TouchPanel.SetActive(true);
	}
	/// <summary>
	/// Outside a daily fight it only hides the exit button. Otherwise it picks m_isType and the
	/// background index the same way as OnExitWeekClick.
	/// </summary>
	void OnExitDailyClick(GameObject i_go)
	{
		if(m_DailyBossScene == true)
		{
			m_isKillPet = false;
			m_DailyBossScene = false;
			m_TouchPanel.SetActive(false);
			m_isPlayBoss = false;
			m_Clontrol.m_ExitDailyBut.SetActive(false);
			if(m_LevelPoint == m_LevelPointMax)
				m_isType = 2;
			else
				m_isType = 0;
			int _scenes = ((int)PXSave.instance.NowLevel / 5) % m_LevelSceneBG.m_BGList.Length;
			
			StopCoroutine(BossTime());
			StartCoroutine(ExitDailyBoss(_scenes));
		}
		else
		{
			m_Clontrol.m_ExitDailyBut.SetActive(false);
		}
	}
}
