/*
 * Drives the monster cycle of the tap battle: it chooses and spawns each monster with level-scaled
 * HP and coin reward, handles its death, and moves between ordinary monsters, money monsters,
 * bosses and the daily, weekly or activity boss scenes. Control passes mostly through coroutines.
 * BakemonoisDeath routes a kill to ExitDailyBoss, the weekly server query, OverBoss or
 * OnNextLevel. ExitDailyBoss and TimeOverBoss start NextBakemono, which computes the new monster's
 * stats and slides it into place. Shared state ties the steps together: m_isType (0 ordinary, 1
 * money monster, 2 boss), m_NowBakemono, m_BossHP, m_AllBossHP, and the saved IsKillBoss flag,
 * which is set when the player leaves a boss and cleared when they go back to it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using DarkTonic.MasterAudio;
using ZallaDexLogin;

public partial class PxTapGameControl : MonoBehaviour
{
	/// <summary>
	/// Hides the switch back from the daily boss behind the reflective overlay. Alpha rises by
	/// Time.deltaTime per fixed step until it reaches 1, the monster and scene are swapped while
	/// hidden, the labels are rewritten, then alpha falls back to 0. The start value is read from
	/// the current alpha, so an overlay that is already opaque skips the fade-in.
	/// </summary>
	private System.Collections.IEnumerator ExitDailyBoss (int i_scenes)
	{
		var _color = Mathf.Min (this.m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1);
		while (_color != 1) {
			_color = Mathf.Min (this.m_LevelSceneBG.m_Reflective.color.a + Time.deltaTime, 1);
			this.m_LevelSceneBG.m_Reflective.color = new Color (_color, _color, _color, _color);
			yield return new WaitForFixedUpdate ();
		}
		// NextBakemono runs as its own coroutine, so the lines below continue while the new
		// monster is still spawning; BakemonoisDeath chose m_isType before starting this
		// coroutine.
		this.m_NowBakemono.Close ();
		StartCoroutine (NextBakemono (this.m_isType));
		this.m_LevelSceneBG.ExitDailyBoss (i_scenes);
		if (PXSave.instance.IsKillBoss) {
			this.m_Clontrol.m_BossBut.SetActive (true);
		}
		// Type 2 means a boss is next. The labels read BOSS with POWER when the displayed level is
		// a multiple of 5, and MINI otherwise: NowLevel 9 gives POWER because 10 % 5 == 0, while
		// NowLevel 7 gives MINI. Other types show progress such as 3 / 10 and the one-based level.
		int _level = (int)PXSave.instance.NowLevel + 1;
		if (m_isType != 2) {
			this.m_Clontrol.m_LevelPointLabel.text = this.m_LevelPoint + " / " + this.m_LevelPointMax;
			this.m_Clontrol.m_LevelLabel.text = ((int)PXSave.instance.NowLevel + 1).ToString ();
		} else if (m_isType == 2 && _level % 5 != 0) {
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "MINI";
		} else if (m_isType == 2 && _level % 5 == 0) {
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "POWER";
		}
		while (_color != 0) {
			_color = Mathf.Max (this.m_LevelSceneBG.m_Reflective.color.a - Time.deltaTime, 0);
			this.m_LevelSceneBG.m_Reflective.color = new Color (_color, _color, _color, _color);
			yield return new WaitForFixedUpdate ();
		}
		// Reached only after the overlay is fully transparent again.
		BeforeReportBattle ();
	}


	/// <summary>
	/// Leaves the boss fight. The background scrolls, touches are blocked, the next monster type is
	/// set to ordinary, and the progress counter is left one below m_LevelPointMax, so the label
	/// reads for example 9 / 10.
	/// </summary>
	private void OverBoss ()
	{
		this.m_LevelSceneBG.SetSpeed (40, 0.5f);
		this.m_TouchPanel.SetActive (false);
		this.m_LevelPoint = this.m_LevelPointMax - 1;
		this.m_isType = 0;
		// Groups five levels per background and wraps around the list: NowLevel 23 with 3
		// backgrounds gives 23 / 5 = 4, then 4 % 3 = 1.
		int _scenes = (int)PXSave.instance.NowLevel / 5 % this.m_LevelSceneBG.m_BGList.Length;
		StartCoroutine (TimeOverBoss (_scenes));
	}


	/// <summary>
	/// Only a monster marked m_isBoss slides from its fixed spot toward m_BossExitPos. The timer
	/// grows by 0.7 × deltaTime, so the move takes about 1.4 seconds, and touches are switched off
	/// on every step. Afterwards the next monster starts with the type OverBoss set, the labels
	/// refresh and the boss button is shown again.
	/// </summary>
	private System.Collections.IEnumerator TimeOverBoss (int i_scenes)
	{
		if (this.m_NowBakemono.m_isBoss) {
			var timer = 0f;
			while (timer <= 1) {
				this.m_NowBakemono.transform.localPosition = Vector3.Lerp(new Vector3(m_NowBakemono.m_FixedPos.x, m_NowBakemono.m_FixedPos.y),this.m_BossExitPos.transform.localPosition,timer);
				this.m_TouchPanel.SetActive (false);
				yield return new WaitForFixedUpdate ();
				timer += Time.deltaTime * 0.7f;
			}
		}
		
		this.m_NowBakemono.Close ();
		StartCoroutine (NextBakemono (this.m_isType));


		
		int _level = (int)PXSave.instance.NowLevel + 1;
		if (m_isType != 2) {
			this.m_Clontrol.m_LevelPointLabel.text = this.m_LevelPoint + " / " + this.m_LevelPointMax;
			this.m_Clontrol.m_LevelLabel.text =  ((int)PXSave.instance.NowLevel + 1).ToString ();
		} else if (m_isType == 2 && _level % 5 != 0) {
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "MINI";
		} else if (m_isType == 2 && _level % 5 == 0) {
			this.m_Clontrol.m_LevelPointLabel.text = "BOSS";
			this.m_Clontrol.m_LevelLabel.text = "POWER";
		}
		this.m_Clontrol.m_BossBut.SetActive(true);
	}


	/// <summary>
	/// Uses the same exit slide as TimeOverBoss, but when it finishes the monster closes and
	/// OnNextLevel takes over instead of a new spawn here.
	/// </summary>
	private System.Collections.IEnumerator BossGo ()
	{
		var timer = 0f;
		while (timer <= 1) {
			this.m_NowBakemono.transform.localPosition = Vector3.Lerp(new Vector3(m_NowBakemono.m_FixedPos.x, m_NowBakemono.m_FixedPos.y),this.m_BossExitPos.transform.localPosition,timer);
			this.m_TouchPanel.SetActive (false);
			yield return new WaitForFixedUpdate ();
			timer += Time.deltaTime * 0.7f;
		}
		this.m_NowBakemono.Close ();
		OnNextLevel ();
	}


	/// <summary>
	/// Toggles between leaving a boss and returning to it, based on the saved IsKillBoss flag. When
	/// the flag is set, the player returns: the flag is cleared and m_isReturnBoss makes the next
	/// NextBakemono reuse the stored boss. Otherwise the current monster is stored in
	/// m_NotKillBoss, the boss state flags are cleared, IsKillBoss is set and OverBoss walks away
	/// from it.
	/// </summary>
	private void OnBossButClick (GameObject go)
	{
		// SetOpen is called on whichever of HeroForm.m_1xx and m_3xx exist, and touches and the
		// button are hidden during either transition.
		if (HeroForm.m_1xx != null) {
			HeroForm.m_1xx.SetOpen (this.m_NowCharacter.transform.position);
		}
		if (HeroForm.m_3xx != null) {
			HeroForm.m_3xx.SetOpen (this.m_NowCharacter.transform.position);
		}
		this.m_TouchPanel.SetActive (false);
		m_Clontrol.m_BossBut.SetActive(false);
		if (PXSave.instance.IsKillBoss) {
			this.m_isReturnBoss = true;
			PXSave.instance.IsKillBoss = false;
			this.m_LevelSceneBG.SetSpeed (40, 0.5f);
			StartCoroutine (BossGo ());
		} else {
			this.m_NotKillBoss = m_NowBakemono;
			this.m_isKillPet = false;
			this.m_isPlayBoss = false;
			this.m_isReturnBoss = false;
			PXSave.instance.IsKillBoss = true;
			OverBoss ();
		}
	}


	/// <summary>
	/// Moves to a new map. The daily button is hidden and the effect shows for 1.5 s, then
	/// ExChangeLevel switches the scene. A monster set from 0 to 5 is drawn (int Random.Range
	/// excludes its upper bound), and one second later the first monster spawns. The map banner
	/// then fades in, holds 0.5 s and fades out before the daily button returns.
	/// </summary>
	private System.Collections.IEnumerator ExChangeWait (int i_scenes, int i_level)
	{
        m_Clontrol.m_EnterDailyBut.SetActive(false);
		this.m_LevelSceneBG.m_Effect.SetActive (true);
		this.m_LevelSceneBG.SetSpeed (40, 0.5f);
		yield return new WaitForSeconds (1.5f);
		ExChangeLevel (i_scenes);
		this.m_BakemonoType = UnityEngine.Random.Range (0, 6);
		this.m_LevelBakemono.BakamonoInit (m_LevelSceneBG.m_NowBGT.m_MapNumber, this.m_BakemonoType);
		yield return new WaitForSeconds (1.0f);
		StartCoroutine (NextBakemono (this.m_isType));
		var _BGName = string.Empty;
		// Map numbers 0 to 8 have their own name keys; any other number falls back to the Map9
		// key.
		switch (this.m_LevelSceneBG.m_NowBGT.m_MapNumber) {
		case 0:
			_BGName = TextLocalization.Language.text ("Map0");
			break;
		case 1:
			_BGName = TextLocalization.Language.text ("Map1");
			break;
		case 2:
			_BGName = TextLocalization.Language.text ("Map2");
			break;
		case 3:
			_BGName = TextLocalization.Language.text ("Map3");
			break;
		case 4:
			_BGName = TextLocalization.Language.text ("Map4");
			break;
		case 5:
			_BGName = TextLocalization.Language.text ("Map5");
			break;
		case 6:
			_BGName = TextLocalization.Language.text ("Map6");
			break;
		case 7:
			_BGName = TextLocalization.Language.text ("Map7");
			break;
		case 8:
			_BGName = TextLocalization.Language.text ("Map8");
			break;
		default:
			_BGName = TextLocalization.Language.text ("Map9");
			break;
		}
		// The stage number counts blocks of 50 levels starting from 1: i_level 120 gives 120 / 50
		// + 1 = 3. The bracketed codes are colour markup inside the label text.
		this.m_LevelSceneBG.m_LevelMassageTxt.text = "[FF0000]" + _BGName + "[-]  [000000]" + (i_level / 50 + 1) + "[-]";
		var _color = Mathf.Min (this.m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1);
		while (_color != 1) {
			_color = Mathf.Min (this.m_LevelSceneBG.m_LevelMassageFrom.color.a + Time.deltaTime, 1);
			this.m_LevelSceneBG.m_LevelMassageFrom.color = new Color (_color, _color, _color, _color);
			yield return new WaitForFixedUpdate ();
		}
		this.m_LevelSceneBG.m_Effect.SetActive (false);
		yield return new WaitForSeconds (0.5f);
		while (_color != 0) {
			_color = Mathf.Max (this.m_LevelSceneBG.m_LevelMassageFrom.color.a - Time.deltaTime, 0);
			this.m_LevelSceneBG.m_LevelMassageFrom.color = new Color (_color, _color, _color, _color);
			yield return new WaitForFixedUpdate ();
		}
        m_Clontrol.m_EnterDailyBut.SetActive(true);
	}


	/// <summary>
	/// Spawns the next monster and sets its HP and coin reward. Pending pet deaths are reported
	/// once and the flag is cleared. The pause before the spawn is 1 s with a warning before a boss
	/// on every fifth displayed level, and 0.1 s otherwise.
	/// </summary>
	private System.Collections.IEnumerator NextBakemono (int i_type)
	{
		if (m_isDeathPet) {
			MasterAudio.PlaySoundAndForget ("ShowPetDeathUI");
			m_Clontrol.m_PetDeathPanel.OpenUI(m_PetDeathList.Count, m_PetDeathList);
		}
		m_isDeathPet = false;
		if (m_isType != 2) {
			yield return new WaitForSeconds (0.1f);
		} else if (m_isType == 2 && ((int)PXSave.instance.NowLevel + 1) % 5 != 0) {
			yield return new WaitForSeconds (0.1f);
		} else if (m_isType == 2 && ((int)PXSave.instance.NowLevel + 1) % 5 == 0) {
			MasterAudio.PlaySoundAndForget ("Warning");
			this.m_LevelSceneBG.m_BossShow.Setup (this.m_LevelSceneBG.m_BossShow.transform.position);
			yield return new WaitForSeconds (1.0f);
            
		}
		// Selection order: first a left boss the player chose to return to. Next, a money monster
		// with a chance of m_MoneyBossShow × (1 + m_MoneyShow / 100) percent, never on a boss
		// spawn and only above NowLevel 10; for example, 5 and 20 give 6, so rolls 1–6 out of
		// 1–100 win. Otherwise the level's regular pick. A money pick changes m_isType, which the
		// reward switch reads, while the i_type passed to SetData is unchanged.
		if (this.m_isReturnBoss && this.m_NotKillBoss != null) {
			this.m_NowBakemono = this.m_NotKillBoss;
		} else if (UnityEngine.Random.Range (1, 101) <= this.m_MoneyBossShow * (1 + ArtifactForm.instance.m_MoneyShow / 100f) && i_type != 2 && (int)PXSave.instance.NowLevel > 10) {
			this.m_isType = 1;
			this.m_NowBakemono = this.m_LevelBakemono.m_MoneyBoss;
		} else {
			this.m_NowBakemono = this.m_LevelBakemono.SetBakemono ();
		}

		
		m_Clontrol.m_BakemonoName.text = TextLocalization.Language.text (this.m_NowBakemono.name);
		// A localization entry that returns its own key has no value, so the factor becomes 1;
		// otherwise its text is parsed as the factor. The money factors further down follow the
		// same pattern.
		if (TextLocalization.Language.text ("MonsterHpX") != "MonsterHpX") {
			double.TryParse (TextLocalization.Language.text ("MonsterHpX"), out m_BakemonoHpX);
		} else {
			m_BakemonoHpX = 1;
		}
		if (TextLocalization.Language.text ("MonsterHpY") != "MonsterHpY") {
			double.TryParse (TextLocalization.Language.text ("MonsterHpY"), out m_BakemonoHpY);
		} else {
			m_BakemonoHpY = 1;
		}
		if (TextLocalization.Language.text ("MonsterHpZ") != "MonsterHpZ") {
			double.TryParse (TextLocalization.Language.text ("MonsterHpZ"), out m_BakemonoHpZ);
		} else {
			m_BakemonoHpZ = 1;
		}
		// HP grows by 1.57 × Y per level up to displayed level 156, and by 1.17 × Z per level
		// after that. With all factors at 1, NowLevel 9 gives 18.5 × 1.57^10 ≈ 1,683, and NowLevel
		// 160 gives 18.5 × 1.57^156 × 1.17^5.
		this.m_BossHP = 18.5 * this.m_BakemonoHpX * Math.Pow (1.57 * this.m_BakemonoHpY, Mathf.Min ((int)PXSave.instance.NowLevel + 1, 156)) * Math.Pow (1.17 * this.m_BakemonoHpZ, Mathf.Max (0, (int)PXSave.instance.NowLevel + 1 - 156));
		
		// The boss multiplier depends on the last digit of the displayed level: 1 and 6 give ×2, 2
		// and 7 give ×4, 3 and 8 give ×6, 4 and 9 give ×7, and 5 and 0 give ×10. Each is reduced
		// by m_BossHP_SD percent, so level 15 with SD 20 gives ×8.
		if (i_type == 2) {
			switch (((int)PXSave.instance.NowLevel + 1) % 10) {
			case 0:
				this.m_BossHP = this.m_BossHP * 10d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 1:
				this.m_BossHP = this.m_BossHP * 2d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 2:
				this.m_BossHP = this.m_BossHP * 4d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 3:
				this.m_BossHP = this.m_BossHP * 6d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 4:
				this.m_BossHP = this.m_BossHP * 7d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 5:
				this.m_BossHP = this.m_BossHP * 10d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 6:
				this.m_BossHP = this.m_BossHP * 2d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 7:
				this.m_BossHP = this.m_BossHP * 4d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 8:
				this.m_BossHP = this.m_BossHP * 6d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			case 9:
				this.m_BossHP = this.m_BossHP * 7d * (1 - ArtifactForm.instance.m_BossHP_SD / 100f);
				break;
			
			}
		}
		// Keeps the full HP as the denominator of the HP bar in BakemonoisDeath.
		m_AllBossHP = m_BossHP;

		if (TextLocalization.Language.text ("MonsterMyX") != "MonsterMyX") {
			double.TryParse (TextLocalization.Language.text ("MonsterMyX"), out m_BakemonoMyX);
		} else {
			m_BakemonoMyX = 1;
		}
		if (TextLocalization.Language.text ("MonsterMyY") != "MonsterMyY") {
			double.TryParse (TextLocalization.Language.text ("MonsterMyY"), out m_BakemonoMyY);
		} else {
			m_BakemonoMyY = 1;
		}
		if (TextLocalization.Language.text ("MonsterMyZ") != "MonsterMyZ") {
			double.TryParse (TextLocalization.Language.text ("MonsterMyZ"), out m_BakemonoMyZ);
		} else {
			m_BakemonoMyZ = 1;
		}

		// The coin base uses the same level curve as HP, with the money factors in place of the HP
		// factors.
		var _bossMoney = 18.5 * m_BakemonoMyX * Math.Pow (1.57 * m_BakemonoMyY, Mathf.Min ((int)PXSave.instance.NowLevel + 1, 156)) * Math.Pow (1.17 * m_BakemonoMyZ, Mathf.Max (0, (int)PXSave.instance.NowLevel + 1 - 156));
		switch (this.m_isType) {
		case 0:
			// int Random.Range(10, 10001) yields 10–10000, and integer division by 100 makes
			// 0–100. So m_AF10Coin_Ordinary works as a percent chance of ×10 coins on an ordinary
			// monster.
			if (UnityEngine.Random.Range (10, 10000 + 1) / 100 <= ArtifactForm.instance.m_AF10Coin_Ordinary) {
				// Reward = ceil(base × (0.02 + 0.00045 × min(level, 150))) × (1 + bonus percent /
				// 100). At displayed level 100 the rate is 0.02 + 0.045 = 0.065, and from level
				// 150 it stays at 0.0875.
				this.m_BossMoney = Math.Ceiling (_bossMoney * 10 * (0.02 + 0.00045 * Mathf.Min ((int)PXSave.instance.NowLevel + 1, 150))) * (1 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary + (float)EquipmentForm.GetAddCoin () + (float)SoulEquipmentForm.GetAddCoin () + HeroForm.instance.m_AddCoinServerBuff) / 100d);
			} else {
				this.m_BossMoney = Math.Ceiling (_bossMoney * (0.02 + 0.00045 * Mathf.Min ((int)PXSave.instance.NowLevel + 1, 150))) * (1 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Ordinary + (float)EquipmentForm.GetAddCoin () + (float)SoulEquipmentForm.GetAddCoin () + HeroForm.instance.m_AddCoinServerBuff) / 100d);
			}
			break;
		// Money monsters always get the ×10 and add their money-specific artifact, pet and
		// equipment bonuses; bosses add the boss artifact bonus instead.
		case 1:
			this.m_BossMoney = Math.Ceiling (_bossMoney * 10 * (0.02 + 0.00045 * Mathf.Min ((int)PXSave.instance.NowLevel + 1, 150))) * (1 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Money + PetForm.instance.GetPetSkillMoneyCoin () + (float)EquipmentForm.GetAddCoin () + (float)SoulEquipmentForm.GetAddCoin () + (float)EquipmentForm.GetMoneyCoin () + (float)SoulEquipmentForm.GetMoneyCoin () + HeroForm.instance.m_AddCoinServerBuff) / 100d);
			break;
		case 2:
			this.m_BossMoney = Math.Ceiling (_bossMoney * (0.02 + 0.00045 * Mathf.Min ((int)PXSave.instance.NowLevel + 1, 150))) * (1 + (ArtifactForm.instance.m_AFAddCoin_Off + ArtifactForm.instance.m_AFAddCoin_On + ArtifactForm.instance.m_AFAddCoin_Boss + (float)EquipmentForm.GetAddCoin () + (float)SoulEquipmentForm.GetAddCoin () + HeroForm.instance.m_AddCoinServerBuff) / 100d);
			break;
		}

		this.m_BossMoney *= OtherSkillForm.GetSkillUtility (0);
		this.m_NowBakemono.SetData (i_type, m_BossHP, m_BossMoney);
		// The HP text and a full bar are set before the monster appears.
		this.m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString (m_BossHP) + " HP";
		this.m_Clontrol.m_BakemonoHPBar.fillAmount = 1f;

		// The monster appears at m_BossBirthPos and moves 15% of the remaining distance to
		// m_FixedPos on each fixed step. x is capped at the fixed x and y is floored at the fixed
		// y. The slide ends once y is within 1 unit above the fixed y.
		this.m_NowBakemono.transform.position = new Vector3(m_BossBirthPos.transform.position.x, m_BossBirthPos.transform.position.y, 0);
		this.m_NowBakemono.Open ();
		var _X = Mathf.Min (this.m_NowBakemono.transform.localPosition.x, this.m_NowBakemono.m_FixedPos.x);
		var _y = Mathf.Max (this.m_NowBakemono.transform.localPosition.y, this.m_NowBakemono.m_FixedPos.y);
		yield return new WaitForSeconds (0.1f);
		while (_y > this.m_NowBakemono.m_FixedPos.y + 1) {
			_X = Mathf.Min (this.m_NowBakemono.transform.localPosition.x, this.m_NowBakemono.m_FixedPos.x);
			_y = Mathf.Max (this.m_NowBakemono.transform.localPosition.y, this.m_NowBakemono.m_FixedPos.y);
			this.m_NowBakemono.transform.localPosition = Vector3.Lerp (new Vector3 (_X, _y), this.m_NowBakemono.m_FixedPos, 0.15f);
			yield return new WaitForFixedUpdate ();
		}
		if (i_type == 2) {
			MasterAudio.PlaySoundAndForget ("BossShow");
			m_isPlayBoss = true;
			// The boss timer and Exit button appear only once tutorial trophy 2 is achieved. The
			// time is m_BossTim lengthened by m_BossTime_AD percent.
			if (NewAtvice.TeachTrophy [2].achieved) {
				this.m_Clontrol.m_BossBut.SetActive (true);
				this.m_Clontrol.m_BossButtxt.text = "Exit";
				m_BossTimeCount = m_BossTim * (1 + ArtifactForm.instance.m_BossTime_AD / 100f);
				this.m_Clontrol.m_BossTimeTxtObj.SetActive (true);
				this.m_Clontrol.m_BossTimeBar.fillAmount = 1;
				m_BossAttackCount = 0;
				StartCoroutine (BossTime ());
			}
		} else if (i_type != 2 && PXSave.instance.IsKillBoss) {
			this.m_Clontrol.m_BossBut.SetActive (true);
			this.m_Clontrol.m_BossButtxt.text = "Boss";
		}
		this.m_TouchPanel.SetActive (true);
		// BakemonoisDeath sets m_FastLevel on a regular kill. If that happens during the 0.2 s
		// wait, the hero forms stay open and the background keeps moving.
		m_FastLevel = false;
		yield return new WaitForSeconds (0.2f);
		if (!m_FastLevel) {
			if (HeroForm.m_1xx != null) {
				HeroForm.m_1xx.SetClose ();
			}
			if (HeroForm.m_3xx != null) {
				HeroForm.m_3xx.SetClose ();
			}
			this.m_LevelSceneBG.SetSpeed (0, 0.2f);

		}
	}


	/// <summary>
	/// Shakes the panels sideways for about 0.35 s. Setting 1 uses offsets from −5 to 4, and any
	/// other nonzero setting uses −15 to 14, because int Random.Range excludes its maximum.
	/// Afterwards every panel is reset to zero. Setting 0 only yields once.
	/// </summary>
	public System.Collections.IEnumerator Wobble ()
	{
		if (SystemSettings.SettingData.instance.shake == 0) {
			yield return null;
		} else {
			float _timecount = 0;
			int _area = SystemSettings.SettingData.instance.shake == 1 ? 5 : 15;
			while (_timecount <= 0.35f) {
				for (int i = 0; i < this.m_WobblePanel.Length; i++) {
					this.m_WobblePanel [i].transform.localPosition = new Vector3 ((float)UnityEngine.Random.Range (0 - _area, _area), 0);
				}
				_timecount += Time.deltaTime;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			for (int i = 0; i < this.m_WobblePanel.Length; i++) {
				this.m_WobblePanel [i].transform.localPosition = Vector3.zero;
			}
		}
	}


	/// <summary>
	/// Receives the monster's HP after damage. BakemonoisDeathRepeat makes a call that arrives
	/// while one is running return at once. HP below 1 counts as a kill, and in every case the HP
	/// text and the bar (HP / m_AllBossHP) are refreshed.
	/// </summary>
	public void BakemonoisDeath (double i_BossHP)
	{
		if (BakemonoisDeathRepeat) {
			return;
		}
		BakemonoisDeathRepeat = true;
		if (Math.Floor (i_BossHP) <= 0) {
			MasterAudio.PlaySoundAndForget ("KillBakemono");
			m_isPlayBoss = false;
			this.m_Clontrol.m_BossTimeBar.fillAmount = 1;
			StopCoroutine (BossTime ());
			// A reward under 15 sprays one piece per coin, truncated. Larger rewards use 9 + 2 ×
			// (type + 1), which is 11, 13 or 15 pieces for types 0, 1 and 2.
			int _pieces = this.m_BossMoney < 15 ? (int)this.m_BossMoney : 9 + 2 * (this.m_isType + 1);
			if (!m_DailyBossScene && !m_WeekOrActivityBossScene) {
				SprayCGValue.instance.SetCoin (_pieces, this.m_BossMoney, this.m_NowBakemono.gameObject);
				// Bosses at NowLevel 79, 89, 99 and so on also drop one TC item.
				if ((int)PXSave.instance.NowLevel >= 79 && ((int)PXSave.instance.NowLevel - 79) % 10 == 0 && m_NowBakemono.m_isBoss) {
					SprayCGValue.instance.SetTC (1, 1, this.m_NowBakemono.gameObject);
				}
			}
			// Kill counters increase only when the type and the monster's kind agree; a money kill
			// counts toward both the money and general totals.
			if (this.m_isType == 0 && !this.m_NowBakemono.m_isMoneybakemono) {
				PXSave.instance.KillBakemonoCount += 1;
				PXSave.instance.Daily_KillBakemonoCount += 1;
			} else if (this.m_isType == 1 && this.m_NowBakemono.m_isMoneybakemono) {
				PXSave.instance.KillMoneyBakemonoCount += 1;
				PXSave.instance.Daily_KillMoneyBakemonoCount += 1;
				PXSave.instance.KillBakemonoCount += 1;
				PXSave.instance.Daily_KillBakemonoCount += 1;
			} else if (this.m_isType == 2 && this.m_NowBakemono.m_isBoss) {
				PXSave.instance.KillBossCount += 1;
				PXSave.instance.Daily_KillBossCount += 1;
			}
			// After a daily boss, the next type is boss if progress is at its maximum and ordinary
			// otherwise; ExitDailyBoss then restores the normal scene.
			if (m_DailyBossScene) {
				m_DailyBossScene = false;
				this.m_TouchPanel.SetActive (false);
                this.m_Clontrol.m_ExitDailyBut.SetActive(false);
				PXSave.instance.DailyBoss += 1;
				m_DailyBossUpdate = 1;

				if (this.m_LevelPoint == this.m_LevelPointMax) {
					this.m_isType = 2;
				} else {
					this.m_isType = 0;
				}
				int _scenes = (int)PXSave.instance.NowLevel / 5 % this.m_LevelSceneBG.m_BGList.Length;
				StartCoroutine (ExitDailyBoss (_scenes));
			} else if (m_WeekOrActivityBossScene) {
				this.m_TouchPanel.SetActive (false);
                this.m_Clontrol.m_ExitWeekBut.SetActive(false);
				// m_TotalDMG takes the selected weekly or activity boss's full HP. The draw is
				// then requested from the server behind the loading indicator, and OnKillWeekBoss
				// handles the reply.
				m_TotalDMG = this.m_WeekOrActivity == 0 ? this.m_WeekBossUI.m_WBBossDate [this.m_WeekBossUI.m_SelectBoss].BossHP : this.m_ActivityBossUI.m_ABBossDate [this.m_ActivityBossUI.m_SelectBoss].BossHP;

				m_WeekOrActivityBossScene = false;
				m_WBKill = true;
				Loading.WaitShow ();
				if (m_WeekOrActivity == 0) {
					GameServer.weeklyBossQuery (new WeeklyBossQuery (WeeklyBossAction.draw, m_WeekBossUI.m_WBBossDate [m_WeekBossUI.m_SelectBoss].BossName, m_WeekBossUI.m_UseCP), new ZallaDexProfileCallback (this.OnKillWeekBoss));
				} else {
					GameServer.weeklyBossQuery (new WeeklyBossQuery (WeeklyBossAction.draw, m_ActivityBossUI.m_ABBossDate [m_ActivityBossUI.m_SelectBoss].BossName, m_ActivityBossUI.m_UseCP), new ZallaDexProfileCallback (this.OnKillWeekBoss));
				}
			} else {
				// Regular kill: while a left boss is pending, OverBoss spawns another ordinary
				// monster. Otherwise OnNextLevel runs once tutorial trophy 1 is collected, and
				// until then touches stay off.
				m_FastLevel = true;
				// Hero forms open only while the equipment stock UI is hidden.
				if (!m_Clontrol.m_EquipmentField.m_EmStockUI.gameObject.activeInHierarchy && HeroForm.m_1xx != null) {
					HeroForm.m_1xx.SetOpen (this.m_NowCharacter.transform.position);
				}
				if (!m_Clontrol.m_EquipmentField.m_EmStockUI.gameObject.activeInHierarchy && HeroForm.m_3xx != null) {
					HeroForm.m_3xx.SetOpen (this.m_NowCharacter.transform.position);
				}
				this.m_isReturnBoss = false;
				if (PXSave.instance.IsKillBoss) {
					OverBoss ();
				} else if (NewAtvice.TeachTrophy [1].collected) {
					OnNextLevel ();
				} else {
					this.m_TouchPanel.SetActive (false);
				}
			}
			// HP is forced to 0 so the display below shows an empty bar, then progress is saved.
			this.m_NowBakemono.Death ();
			this.m_NowBakemono.HP = 0;
			this.m_BossHP = this.m_NowBakemono.HP;
			PXSave.save ();
		}
		
		this.m_Clontrol.m_BakemonoHP.text = ACValue.instance.SetString (Math.Max (this.m_NowBakemono.HP, 0)) + " HP";
		this.m_Clontrol.m_BakemonoHPBar.fillAmount = (float)(this.m_NowBakemono.HP / m_AllBossHP);

		BakemonoisDeathRepeat = false;
	}
}
