/*
 * Exercises the hero field: level-ups, skill learning and casting, attack modes, reincarnation and
 * the crystals it credits. Hero seeds PXSave before the scene loads, waits for the touch panel and
 * opens the hero tab; Text and On read a label or a button's collider under the field root F. Tap
 * measures the HP one tap takes from the current monster, and most damage checks are multiples of
 * that measurement. Skill durations and cooldowns are driven by setting GameServer.Shift, and
 * Restart plus Loaded checks what was saved.
 */
using System;
using UnityEngine;
using UnityEngine.StandIn;
using ZallaDexLogin;
using Xunit;

namespace Tests
{
	public class HeroTests
	{
		const string F = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_CharacterSkillField/";
		static PxTapGameControl Game { get { return PxTapGameControl.instance; } }
		static HeroSkillForm Skills { get { return HeroSkillForm.instance; } }

		/// <summary>The battle with the save seeded, the first monster arrived and the hero field open.</summary>
		static Play Hero(Action<PXSave> seed = null)
		{
			Play play = new Play();
			// Seeding comes before Loaded so the scene loads with these save values.
			if (seed != null) seed(PXSave.instance);
			play.Loaded();
			// Waits at most 300 × 0.1 s for the touch panel to show.
			for (int i = 0; i < 300 && !Game.m_TouchPanel.activeSelf; i++) play.Do("wait 0.1");
			play.Do("click PxTapGameControl/m_Clontrol/m_ChUIMenuBut");
			// m_Crit is zeroed after loading, so the damage multiples below start from no crit
			// chance.
			Game.m_Crit = 0;
			return play;
		}

		static string Text(string path) { return Runtime.Find(F + path, true).GetComponent<UILabel>().text; }

		/// <summary>
		/// An enabled collider means the button can be clicked.
		/// </summary>
		static bool On(string path) { return Runtime.Find(F + path, true).GetComponent<BoxCollider>().enabled; }

		static double Coin { get { return PXSave.instance.coin; } }

		/// <summary>Clicks the button and checks that what it took is the price it showed.</summary>
		static void Buy(Play play, string button, string price)
		{
			string shown = Text(price);
			double coin = Coin;
			play.Do("click " + F + button);
			// The coins taken, formatted by ACValue.SetString, must equal the price label read
			// before the click.
			Assert.Equal(shown, ACValue.instance.SetString(coin - Coin));
		}

		static double Tap(Play play)
		{
			double hp = Game.m_NowBakemono.HP;
			play.Do("tap m_TouchPanel");
			return hp - Game.m_NowBakemono.HP;
		}

		/// <summary>Waits for the slash's mark (it comes in a boss fight).</summary>
		static void Slash(Play play)
		{
			// Gives up after 200 × 0.1 s.
			for (int i = 0; i < 200 && !Runtime.Find("ObjectPool/SlideAttack1", true).activeSelf; i++) play.Do("wait 0.1");
		}

		static void Reincarnate(Play play)
		{
			// Opens the reincarnation dialog, then confirms it.
			play.Do("click " + F + "m_ReincarnItem/m_ReBtn");
			play.Do("click " + F + "m_ReincarnItem/m_Re/m_Confirm");
		}

		[Fact]
		public void LevelUpByOneTenAHundredOrMaxPaysThePriceShownRaisesTheTapDamageAndIsOffWithoutTheCoins()
		{
			Play play = Hero(s => s.coin = 2e6);
			// 0 stands for the max step; with the coins left after 1 + 10 + 100 levels it buys 8.
			foreach (int n in new[] { 1, 10, 100, 0 })
			{
				// OnLvUpxN only chooses the step; the purchase is the click inside Buy.
				play.Do("send " + F.TrimEnd('/') + " OnLvUpxN " + n);
				int lv = Game.m_CharacterLV;
				double damage = HeroForm.instance.GetAllTouchDamage();
				Buy(play, "m_HeroItem/m_LvBtn", "m_HeroItem/m_SpendCoinTxt");
				Assert.Equal(n > 0 ? n : 8, Game.m_CharacterLV - lv);
				Assert.True(HeroForm.instance.GetAllTouchDamage() > damage);
			}
			// After the max purchase the coins run short, so the button says so and is disabled.
			Assert.Equal("Not enough coins", Text("m_HeroItem/m_BtnText"));
			Assert.False(On("m_HeroItem/m_LvBtn"));
		}

		[Fact]
		public void ASkillUnlocksAtItsHeroLevelIsLearnedAndLevelledForItsPriceAndItsInfoShowsLevelDurationAndCooldown()
		{
			Play play = Hero(s => { s.coin = 1e9; s.CharacterLV = 49; });
			// At hero level 49 the first skill is still locked.
			Assert.Equal("Unlocks at 50 hero level", Text("m_SkillItem[0]/m_BtnText"));
			Assert.False(On("m_SkillItem[0]/m_Btn"));
			Game.m_CharacterLV = 50;
			// The short wait lets the panel pick up the new level.
			play.Do("wait 0.2");
			Assert.Equal("Learn +140", Text("m_SkillItem[0]/m_BtnTitle") + " " + Text("m_SkillItem[0]/m_BtnText"));
			// The skill's HUD button appears only once it is learned.
			Assert.False(Game.m_Clontrol.m_HeroSkill[0].gameObject.activeSelf);
			Buy(play, "m_SkillItem[0]/m_Btn", "m_SkillItem[0]/m_SpendCoinTxt");
			Assert.True(Game.m_Clontrol.m_HeroSkill[0].gameObject.activeSelf);
			// A second purchase raises the skill to level 2.
			Buy(play, "m_SkillItem[0]/m_Btn", "m_SkillItem[0]/m_SpendCoinTxt");
			Assert.Equal(2, Skills.GetSkillLv(0));

			play.Do("click " + F + "m_SkillItem[0]/m_InOfBtn");
			Assert.Equal("m_SkillInOf/m_inofName: Sword Strike\nm_SkillInOf/m_Lv: Lv [00cfff]2[-]\nm_SkillInOf/m_R: Deals tap damage ×210\n" +
				"m_SkillInOf/m_Ud: Lasts: 3 sec\nm_SkillInOf/m_Cd: Cooldown: 600 sec\n", play.Do("show " + F + "m_SkillInOf").Replace(F, ""));
			play.Do("click " + F + "m_ReincarnItem/m_ReInOfBtn");
			string all = F + "m_ReincarnItem/m_ReInOf";
			Assert.Contains(all + "/m_SkillText[0]: Deals tap damage ×210\n" + all + "/m_SkillText[1]: Taps by itself 4 times a second\n", play.Do("show " + all));
			// Unlock level, duration and cooldown of skill 0 in the reincarnation summary.
			Assert.Equal("50 3 600", Text("m_ReincarnItem/m_ReInOf/m_HeroLv") + " " + Text("m_ReincarnItem/m_ReInOf/m_SkillUD[0]") + " " + Text("m_ReincarnItem/m_ReInOf/m_SkillCD[0]"));
		}

		[Fact]
		public void ACastSkillHoldsItsEffectForItsDurationThenCoolsDownAndIsReadyAgain()
		{
			// Skill 4 is learned and in state 1, ready to cast.
			Play play = Hero(s => { s.SkillLv[4] = 1; s.SkillState[4] = 1; });
			double damage = Tap(play);
			play.Do("click PxTapGameControl/m_Clontrol/m_HeroSkill[4]");
			// While the skill runs a tap does 1.7 × the plain tap.
			Assert.Equal(1.7 * damage, Tap(play), 6);
			Assert.Matches("m_TimeTxt: 00:(28|29|30)", play.Do("show PxTapGameControl/m_Clontrol/m_HeroSkill[4]"));

			// 31 s later the effect is over: taps are back to normal, the state is 3 and a click
			// does not recast.
			GameServer.Shift = TimeSpan.FromSeconds(31);
			play.Do("wait 0.1");
			Assert.Equal(damage, Tap(play), 6);
			Assert.Equal(3, Skills.GetSkillState(4));
			play.Do("click PxTapGameControl/m_Clontrol/m_HeroSkill[4]");
			Assert.Equal(3, Skills.GetSkillState(4));

			// After 3601 s the cooldown is over: state 1, an empty timer, and a click casts it
			// into state 2; so 1 is ready, 2 running, 3 cooling down.
			GameServer.Shift = TimeSpan.FromSeconds(3601);
			play.Do("wait 0.1");
			Assert.Equal(1, Skills.GetSkillState(4));
			Assert.Equal("", play.Do("show PxTapGameControl/m_Clontrol/m_HeroSkill[4]"));
			play.Do("click PxTapGameControl/m_Clontrol/m_HeroSkill[4]");
			Assert.Equal(2, Skills.GetSkillState(4));
		}

		[Fact]
		public void ReincarnationCreditsTheCrystalsAndResetsLevelCoinsPetsAndSkills()
		{
			Play play = Hero(s => { s.coin = 1000; s.CharacterLV = 600; s.NowLevel = 104; s.SkillLv[0] = 1; s.SkillState[0] = 1; });
			// Pet 0 at level 1500 in state 1 feeds the crystal count worked out below.
			PetForm.instance.m_Lv[0] = 1500;
			PetForm.instance.m_State[0] = 1;
			Reincarnate(play);
			// 1500 pet levels: 1, level 105: round(2^1.7) = 3; doubled while no pet is dead
			Assert.Equal(8, (double)PXSave.instance.TransCrystal);
			Assert.Equal(8, GameServer.playerStats["TransCrystal"].AsInt);
			// The reset values are only checked after this wait.
			play.Do("wait 20");
			Assert.Equal("1 0 0 0 0 1", Game.m_CharacterLV + " " + Coin + " " + PXSave.instance.NowLevel + " " + PetForm.instance.m_Lv[0] + " " + Skills.GetSkillLv(0) + " " + PXSave.instance.ReincarnCount);
			Assert.False(Game.m_Clontrol.m_HeroSkill[0].gameObject.activeSelf);
			// Hero level 1 is below 600 again, so the button shows the unlock level.
			Assert.Equal("Unlocks at 600", Text("m_ReincarnItem/m_ReBtnTxt"));
		}

		[Theory]
		[InlineData(PxTapGameControl.ScreenRatio.Mobile)]
		[InlineData(PxTapGameControl.ScreenRatio.NewMobile)]
		public void TheTwentiethReincarnationUnlocksAHeroWhoseCutInGivesItWhenClosed(PxTapGameControl.ScreenRatio screen)
		{
			// ReincarnCount 19 makes this reincarnation the twentieth.
			Play play = Hero(s => { s.CharacterLV = 600; s.ReincarnCount = 19; });
			Game.m_Screen = screen; // the scene's ratio: on the new mobile type the HUD comes back to 100 from the edges
			Reincarnate(play);
			play.Do("wait 20");
			Assert.Equal(screen == PxTapGameControl.ScreenRatio.NewMobile ? 100 : 0, (int)Game.m_Clontrol.m_TopUI.localPosition.y);
			Assert.True(HeroCharacter.instance.m_HeroPic[4].gameObject.activeSelf);
			// The new hero is only taken when the cut-in is closed: 0 before, 4 after.
			Assert.Equal(0, Game.m_Character);
			play.Do("click HeroCharacter/m_BlackBG/m_CloseBtn");
			Assert.Equal(4, Game.m_Character);
			play.Do("wait 2");
			Assert.False(HeroCharacter.instance.m_BlackBG.activeSelf);
			// Skill 0's name changes with the hero.
			Assert.Equal("Shadow Strike", Text("m_SkillItem[0]/m_NameTxt"));
		}

		[Fact]
		public void AnUnlockedAttackModeIsChosenAndSavedALockedOneSaysSo()
		{
			// The flags read as three touch modes then three slide modes; touch mode 1 is
			// unlocked, slide mode 1 (flag 4) is not.
			Play play = Hero(s => s.NewAttack = new[] { true, true, false, true, false, false });
			play.Do("click " + F + "m_TouchAttack/m_ItemListBtn");
			play.Do("wait 0.3");
			play.Do("click " + F + "m_TouchAttack/m_ItemList/m_ItemBtns[1]");
			Assert.Equal("Combo II", Text("m_TouchAttack/m_ItemName"));
			play.Do("click " + F + "m_SlideAttack/m_ItemListBtn");
			play.Do("wait 0.3");
			play.Do("click " + F + "m_SlideAttack/m_ItemList/m_ItemBtns[1]");
			Assert.Equal("TextEffect/m_Label: Unlock Slash I first.\n", play.Do("show TextEffect"));
			Assert.Equal("Slash I", Text("m_SlideAttack/m_ItemName"));

			play.Restart();
			play.Loaded();
			Assert.Equal("2 1", HeroForm.instance.m_TouchAttackState + " " + HeroForm.instance.m_SlideAttackState);
		}

		[Fact]
		public void TheComboChargeOfTwentyTapsAndTheSlashDamageTheMonster()
		{
			Play play = Hero(s => { s.NewAttack = new[] { true, true, false, true, true, false }; s.TouchAttackState = 2; s.SlideAttackState = 2; });
			// High HP keeps the monster alive through the twenty taps.
			Game.m_NowBakemono.HP = 1e6;
			double damage = Tap(play);
			for (int i = 1; i < 20; i++) Tap(play);
			double hp = Game.m_NowBakemono.HP;
			// After twenty taps the Combo II charge is clicked and takes 12 × the single tap.
			play.Do("click ObjectPool/TouchAttack2");
			Assert.Equal(12 * damage, hp - Game.m_NowBakemono.HP, 6);

			// Level point 9 and 1 HP: the killing tap brings a boss, where the slash mark shows.
			Game.m_LevelPoint = 9;
			Game.m_NowBakemono.HP = 1;
			play.Do("tap m_TouchPanel");
			Slash(play);
			Assert.True(Game.m_NowBakemono.m_isBoss);
			hp = Game.m_NowBakemono.HP;
			// A swipe that stays on the mark does nothing; it must end on m_Aims.
			play.Do("swipe ObjectPool/SlideAttack1 ObjectPool/SlideAttack1");
			Assert.Equal(hp, Game.m_NowBakemono.HP);
			play.Do("swipe ObjectPool/SlideAttack1 ObjectPool/SlideAttack1/m_Aims");
			// The slash deals 52 × the current tap damage.
			Assert.Equal(52 * HeroForm.instance.GetAllTouchDamage(), hp - Game.m_NowBakemono.HP, 6);
		}

		[Fact]
		public void TapDamageIsLevelTimesOnePointOFiveToTheLevelByTheBonusesAndPricesGrowByLevelThenBySevenPointFourPercent()
		{
			Play play = Hero(s => s.CharacterLV = 10);
			// Each percentage set here enters the formula as a factor 1 + p/100, in order 1.5,
			// 1.2, 2, 1.1, 1.5 and 1.3; the pet's 1000 DPS at 5% adds 50.
			PetForm.instance.m_AllAtkBuff[0] = 50;
			PetForm.instance.m_DDMGpasu = 20;
			PetForm.instance.m_State[0] = 1;
			PetForm.instance.m_Dps[0] = 1000;
			PetForm.instance.m_DMGpasu[0] = 5;
			ArtifactForm.instance.m_AFDPS = 100;
			ArtifactForm.instance.m_TouchDamage = 10;
			EquipmentForm.instance.m_AllDamage = 50;
			EquipmentForm.instance.m_TouchDamage = 30;
			// Selects ×10 without buying, so the level stays 10 for the formula and the price
			// covers levels 11 to 20.
			play.Do("send " + F.TrimEnd('/') + " OnLvUpxN 10");
			Assert.Equal(10 * Math.Pow(1.05, 10) * 1.5 * 1.2 * 2 * 1.1 * 1.5 * 1.3 + 50, HeroForm.instance.GetAllTouchDamage(), 2);
			// ×10 from level 10 at 5 coins: each next level costs 0.8 × its level more
			double price = 5, all = 0;
			for (int lv = 11; lv <= 20; lv++)
			{
				all += price;
				// Example: after level 11 the price becomes floor(11 × 0.8 + 5) = 13.
				price = Math.Floor(lv * 0.8f + price);
			}
			Assert.Equal(all.ToString(), Text("m_HeroItem/m_SpendCoinTxt"));
			// from 1000 coins on, 7.4% more each; the artifact's discount takes 10% off each level
			HeroForm.instance.m_SpendCoin = 2000;
			ArtifactForm.instance.m_Upgrade_SD = 10;
			play.Do("wait 0.2");
			all = 0;
			price = 2000;
			// Example: the first level costs floor(2000 × 0.9) = 1800, the next floor(2148 × 0.9)
			// = 1933.
			for (int i = 0; i < 10; i++, price = Math.Floor(price * 1.074f)) all += Math.Floor(price * 0.9f);
			Assert.Equal(ACValue.instance.SetString(all), Text("m_HeroItem/m_SpendCoinTxt"));
		}

		[Fact]
		public void EachSkillsEffectGrowsWithItsLevelAndBonusPointsAndTheArtifactsLengthenItAndShortenTheCooldown()
		{
			Play play = Hero(s => { s.SkillLv = new[] { 2, 2, 2, 2, 2, 2 }; s.SkillState = new[] { 1, 1, 1, 1, 1, 1 }; });
			// One bonus point for every skill, shown in brackets in the summary.
			EquipmentForm.instance.m_AllSkillPoints = 1;
			// the summary shows level 2 and the bonus level apart, adding up to the effects below
			play.Do("click " + F + "m_ReincarnItem/m_ReInOfBtn");
			Assert.Equal("Pet attack speed +200(+50)% Tap damage +100(+30)% Coins +20(+5)%", string.Join(" ",
				Text("m_ReincarnItem/m_ReInOf/m_SkillText[3]"), Text("m_ReincarnItem/m_ReInOf/m_SkillText[4]"), Text("m_ReincarnItem/m_ReInOf/m_SkillText[5]")));
			ArtifactForm.instance.m_Skill3_HT = 100;
			ArtifactForm.instance.m_Skill3_CD = 50;
			// HP large enough that no cast kills the monster.
			Game.m_NowBakemono.HP = 1e9;
			double tap = HeroForm.instance.GetAllTouchDamage(), hp = 1e9;
			// level 3: one hit of 70 × 4 taps, then 3 × 3 + 4 taps a second; crit +23%, pets +250%, taps +130%, coins +25%
			play.Do("click PxTapGameControl/m_Clontrol/m_HeroSkill[0]");
			Assert.Equal(280 * tap, hp - Game.m_NowBakemono.HP, 6);
			for (int i = 1; i < 6; i++) play.Do("click PxTapGameControl/m_Clontrol/m_HeroSkill[" + i + "]");
			Assert.Equal("0.23 True 130 25", Game.m_Crit + " " + Game.m_PetASaddSkill + " " + HeroForm.instance.m_DamageBuff + " " + HeroForm.instance.m_AddCoinServerBuff);
			// With crit damage at 1 the 23% crit chance adds nothing, so one second is 13 taps ×
			// 2.3.
			Game.m_CritDamage = 1;
			hp = Game.m_NowBakemono.HP;
			play.Do("wait 1");
			Assert.Equal(13 * 2.3 * tap, hp - Game.m_NowBakemono.HP, 4);

			// At 31 s the pet, tap and coin buffs have ended while the crit buff lasts until 61 s.
			GameServer.Shift = TimeSpan.FromSeconds(31);
			play.Do("wait 0.1");
			Assert.Equal("0.23 False 0 0", Game.m_Crit + " " + Game.m_PetASaddSkill + " " + HeroForm.instance.m_DamageBuff + " " + HeroForm.instance.m_AddCoinServerBuff);
			GameServer.Shift = TimeSpan.FromSeconds(61);
			play.Do("wait 0.1");
			Assert.Equal(0, Game.m_Crit, 6);
			// At 901 s skills 0–2 are ready again and 3–5 still cool down.
			GameServer.Shift = TimeSpan.FromSeconds(901);
			play.Do("wait 0.1");
			Assert.Equal("1 1 1 3 3 3", string.Join(" ", Skills.m_SkillState));
			// the price of level 3 of skill 2: 25 × 1.075^(200 + 2 × 140) × 3
			Assert.Equal(ACValue.instance.SetString(75 * Math.Pow(1.075, 480)), Text("m_SkillItem[2]/m_SpendCoinTxt"));
		}

		[Fact]
		public void CrystalsAreAThousandthOfThePetLevelsAndTheClearedLevelsDoubledWithoutADeadPetAndAgainByAPeelingPotion()
		{
			// Level 89 cleared at hero level 600 with one peeling potion.
			Play play = Hero(s => { s.CharacterLV = 600; s.NowLevel = 89; s.Peeling = 1; });
			PetForm.instance.m_Lv[0] = 2500;
			// Pet 1 in state 3 blocks the doubling, so the preview totals 3.
			PetForm.instance.m_State[1] = 3;
			play.Do("click " + F + "m_ReincarnItem/m_ReBtn");
			Assert.Equal("2 1 + 0 3", Text("m_ReincarnItem/m_Re/m_HeroAF") + " " + Text("m_ReincarnItem/m_Re/m_ClearanceAF") + " " + Text("m_ReincarnItem/m_Re/m_PetAF") + " " + Text("m_ReincarnItem/m_Re/m_AllAF"));
			play.Do("click " + F + "m_ReincarnItem/m_Re/m_Cancel");
			// With pet 1 back in state 1 and the potion toggled on, 3 is doubled twice to 12 and
			// the potion is used up.
			PetForm.instance.m_State[1] = 1;
			Runtime.Find(F + "m_ReincarnItem/m_Re/m_IsToggle", true).GetComponent<UIToggle>().value = true;
			Reincarnate(play);
			Assert.Equal("12 0", PXSave.instance.TransCrystal + " " + PXSave.instance.Peeling);
		}

		[Fact]
		public void AReincarnationTheServerRefusesLeavesEverythingAsItWas()
		{
			Play play = Hero(s => { s.coin = 1000; s.CharacterLV = 600; s.NowLevel = 104; });
			// The server is made to refuse the request.
			GameServer.Down = true;
			Reincarnate(play);
			Assert.Equal("TextEffect/m_Label: The connection failed. Try again?\n", play.Do("show TextEffect"));
			play.Do("wait 20");
			Assert.Equal("600 1000 104 0 0", Game.m_CharacterLV + " " + Coin + " " + PXSave.instance.NowLevel + " " + PXSave.instance.TransCrystal + " " + PXSave.instance.ReincarnCount);
			Assert.True(Game.m_isBeforeReportBattle);
		}

		[Fact]
		public void TheFirstSlashChargesFiveCutsAndTheFirstComboFiresByItself()
		{
			Play play = Hero(s => { s.NewAttack = new[] { true, false, false, true, false, false }; s.TouchAttackState = 1; s.SlideAttackState = 1; });
			Game.m_NowBakemono.HP = 1e6;
			double tap = Tap(play), hp = Game.m_NowBakemono.HP;
			for (int i = 1; i < 20; i++) Tap(play);
			Assert.Equal(19 * tap + 10 * tap, hp - Game.m_NowBakemono.HP, 4);

			// A kill at level point 9 brings the boss and its slash mark.
			Game.m_LevelPoint = 9;
			Game.m_NowBakemono.HP = 1;
			play.Do("tap m_TouchPanel");
			for (int cut = 1; cut <= 5; cut++)
			{
				Slash(play);
				// After the first mark the boss gets high HP so all five cuts can be measured.
				if (cut == 1) Game.m_NowBakemono.HP = 1e6;
				hp = Game.m_NowBakemono.HP;
				play.Do("swipe ObjectPool/SlideAttack1 ObjectPool/SlideAttack1/m_Aims");
				// Cuts 1 to 4 only charge; the fifth deals 250 × the tap damage.
				Assert.Equal(cut < 5 ? 0 : 250 * HeroForm.instance.GetAllTouchDamage(), hp - Game.m_NowBakemono.HP, 4);
			}
		}
	}
}
