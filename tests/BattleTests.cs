/*
 * Drives the main tap battle through Play commands and checks HUD text, saved counters and server
 * stats. Battle loads the scene and uses Arrive to wait until the touch panel is active, which the
 * tests treat as a monster being ready. Kill raises the hero's attack damage, taps once and waits
 * for the next arrival; ToBoss sets the level points to 9 so the next kill brings the boss. Timed
 * parts, such as the boss timer, the flying chest and the floating damage text, are moved on with
 * wait commands.
 */
using System;
using UnityEngine;
using ZallaDexLogin;
using Xunit;

namespace Tests
{
	public class BattleTests
	{
		static PxTapGameControl Game { get { return PxTapGameControl.instance; } }
		static UI_Control Hud { get { return PxTapGameControl.instance.m_Clontrol; } }

		/// <summary>The scene loaded and the first monster arrived.</summary>
		static Play Battle()
		{
			Play play = new Play().Loaded();
			Arrive(play);
			return play;
		}

		static void Arrive(Play play)
		{
			// Polls in 0.1 s steps for at most 300 steps (30 s of play time). It returns without
			// failing if the panel never shows, leaving later asserts to catch that.
			for (int i = 0; i < 300 && !Game.m_TouchPanel.activeSelf; i++) play.Do("wait 0.1");
		}

		static void Kill(Play play)
		{
			// 1e9 is far above the 29 and 58 HP seen here, so one tap kills.
			HeroForm.instance.m_AttackDamage = 1e9;
			play.Do("tap m_TouchPanel");
			Arrive(play);
		}

		static void ToBoss(Play play)
		{
			// With 9 of 10 points, the next kill fills the count.
			Game.m_LevelPoint = 9;
			Kill(play);
		}

		[Fact]
		public void BattleStartsWithTheFirstMonsterOnTheFirstMap()
		{
			Play play = Battle();
			string hud = play.Do("show PxTapGameControl/m_Clontrol");
			Assert.Matches("m_BakemonoName: Bakemono0[1-3]\n", hud);
			Assert.Contains("m_BakemonoHP: 29 HP\n", hud);
			Assert.Contains("m_LevelPointLabel: 0 / 10\n", hud);
			Assert.Contains("m_LevelLabel: 1\n", hud);
			Assert.Equal(1f, Hud.m_BakemonoHPBar.fillAmount);
			Assert.Equal("plain_1(Clone)", Game.m_LevelSceneBG.m_NowBGT.name);
		}

		[Fact]
		public void TapsTakeTheTapDamageCritsMultiplyAndAKillBringsTheNextMonster()
		{
			Play play = Battle();
			// With crit chance 0 the tap does plain damage: the starting 18.5 × 1.57 = 29.045 HP
			// (shown as 29) loses 1.05.
			Game.m_Crit = 0;
			play.Do("tap m_TouchPanel");
			Assert.Equal(18.5 * 1.57 - 1.05f, Game.m_NowBakemono.HP, 6); // the hero's level 1: 1 × 1.05^1
			// The bar fill is HP left over max HP, compared to four places.
			Assert.Equal((float)(Game.m_NowBakemono.HP / (18.5 * 1.57)), Hud.m_BakemonoHPBar.fillAmount, 4);

			// Crit chance 1 forces a crit. The total loss of 11 × 1.05 means the crit dealt 10 ×
			// 1.05, ten times the plain tap.
			Game.m_Crit = 1;
			play.Do("tap m_TouchPanel");
			Assert.Equal(18.5 * 1.57 - 11 * 1.05f, Game.m_NowBakemono.HP, 6);
			Assert.Equal(1, (double)PXSave.instance.CritCount);

			Kill(play);
			// The kill adds one coin, one kill and a third touch, and the next monster arrives at
			// the full 29 HP.
			Assert.Equal(1, (double)PXSave.instance.coin);
			Assert.Equal(1, (double)PXSave.instance.KillBakemonoCount);
			Assert.Equal(3, (double)PXSave.instance.TouchCount);
			Assert.Equal("1 / 10", Hud.m_LevelPointLabel.text);
			Assert.Equal("29 HP", Hud.m_BakemonoHP.text);
		}

		[Fact]
		public void TenKillsBringTheBossAndBeatingItAdvancesTheLevel()
		{
			Play play = Battle();
			for (int i = 0; i < 10; i++) Kill(play);
			Assert.True(Game.m_NowBakemono.m_isBoss);
			// During the boss the two labels read BOSS and MINI, the boss has 58 HP (twice 29),
			// and the Exit button and timer show.
			Assert.Equal("BOSS MINI", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			Assert.Equal("58 HP", Hud.m_BakemonoHP.text);
			Assert.Equal("Exit", Hud.m_BossButtxt.text);
			Assert.True(Hud.m_BossTimeTxtObj.activeSelf);

			Kill(play);
			// Beating the boss resets the points to 0, raises the level to 2 and the server's
			// MaxLevel to 1, and hides the boss button.
			Assert.Equal("0 / 10 2", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			Assert.Equal(1, (double)PXSave.instance.KillBossCount);
			Assert.Equal(1, GameServer.playerStats["MaxLevel"].AsInt);
			Assert.False(Hud.m_BossBut.activeSelf);
		}

		[Fact]
		public void ABossNotBeatenInTimeLeavesTheBossButtonBringsItBackAndExitFlees()
		{
			Play play = Battle();
			ToBoss(play);
			Bakemono boss = Game.m_NowBakemono;
			// The 31 s wait outlasts the boss timer. The boss leaves, the points stay at 9 and the
			// button offers the boss again.
			play.Do("wait 31");
			Assert.Equal("[FF0000]Time over[-]", Game.m_LevelSceneBG.m_LevelMassageTxt.text);
			Arrive(play);
			Assert.False(Game.m_NowBakemono.m_isBoss);
			Assert.Equal("9 / 10", Hud.m_LevelPointLabel.text);
			Assert.Equal("Boss", Hud.m_BossButtxt.text);

			// Kills while the boss is away do not fill the count: it stays 9 / 10 at level 1.
			Kill(play);
			Assert.Equal("9 / 10 1", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			play.Do("click PxTapGameControl/m_Clontrol/m_BossBut");
			Arrive(play);
			// The boss brought back is the same object that left.
			Assert.Same(boss, Game.m_NowBakemono);
			Assert.Equal("BOSS", Hud.m_LevelPointLabel.text);
			Assert.Equal("Exit", Hud.m_BossButtxt.text);

			// A second click, now labelled Exit, flees. An ordinary monster comes, the points stay
			// 9 / 10 and IsKillBoss is set.
			play.Do("click PxTapGameControl/m_Clontrol/m_BossBut");
			Arrive(play);
			Assert.False(Game.m_NowBakemono.m_isBoss);
			Assert.Equal("9 / 10", Hud.m_LevelPointLabel.text);
			Assert.True(PXSave.instance.IsKillBoss);
		}

		[Fact]
		public void ABroughtBackBossNotBeatenInTimeGivesWayToAnOrdinaryMonster()
		{
			Play play = Battle();
			ToBoss(play);
			play.Do("wait 31");
			Arrive(play);
			play.Do("click PxTapGameControl/m_Clontrol/m_BossBut");
			Arrive(play);
			play.Do("wait 31");
			Arrive(play);
			Assert.False(Game.m_NowBakemono.m_isBoss);
			Assert.Matches("m_BakemonoName: Bakemono0[1-3]\n", play.Do("show PxTapGameControl/m_Clontrol"));
		}

		[Fact]
		public void TheFifthLevelsBossLeadsToTheNextMap()
		{
			Play play = new Play().Loaded();
			// NowLevel 4 is saved and reloaded, so play starts on map 0. That level's boss label
			// reads POWER, and beating it shows the Forest message, loads forest_2 and moves to
			// level 6.
			PXSave.instance.NowLevel = 4;
			PXSave.save(true);
			play.Restart();
			play.Loaded();
			Arrive(play);
			Assert.Equal(0, Game.m_LevelSceneBG.m_NowBGT.m_MapNumber);
			ToBoss(play);
			Assert.Equal("POWER", Hud.m_LevelLabel.text);
			Kill(play);
			Assert.Equal("[FF0000]Forest[-]  [000000]1[-]", Game.m_LevelSceneBG.m_LevelMassageTxt.text);
			Assert.Equal("forest_2(Clone)", Game.m_LevelSceneBG.m_NowBGT.name);
			Assert.Equal("0 / 10 6", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
		}

		[Fact]
		public void TheFlyingChestComesOnItsTimerAndGivesItsReward()
		{
			Play play = Battle();
			// 90 s is too soon for chest 0; Chest then waits up to 140 more seconds in one-second
			// steps.
			play.Do("wait 90");
			Assert.False(Game.m_FlyReward[0].gameObject.activeSelf);
			Chest(play, 0);
			// A chest pays the ceiling of ten times the boss money. With the double-rewards time a
			// day ahead the second chest pays twice that, so the total gain is 3 × reward.
			double coin = PXSave.instance.coin, reward = Math.Ceiling(Game.m_BossMoney * 10);
			play.Do("click PxTapGameControl/m_FlyReward[0]");
			Assert.Equal(coin + reward, (double)PXSave.instance.coin);
			Assert.False(Game.m_FlyReward[0].gameObject.activeSelf);

			Game.m_DoubleRewardsOverTime = GameServer.ServerTime.AddDays(1);
			Chest(play, 1);
			play.Do("click PxTapGameControl/m_FlyReward[1]");
			Assert.Equal(coin + 3 * reward, (double)PXSave.instance.coin);
		}

		static void Chest(Play play, int i)
		{
			for (int s = 0; s < 140 && !Game.m_FlyReward[i].gameObject.activeSelf; s++) play.Do("wait 1");
		}

		[Fact]
		public void MenuTabsOpenTheirFieldAndTheSameTabOrCloseShutsThePanel()
		{
			Play play = Battle();
			GameObject panel = Hud.m_FeaturesPanelUI;
			play.Do("click PxTapGameControl/m_Clontrol/m_PetUIMenuBut");
			// Each menu button opens the shared features panel with only its own field active;
			// clicking the same button again closes it.
			Assert.True(panel.activeSelf && Hud.m_SummonPetField.gameObject.activeSelf && !Hud.m_CharacterSkillField.gameObject.activeSelf);
			play.Do("click PxTapGameControl/m_Clontrol/m_PetUIMenuBut");
			Assert.False(panel.activeSelf);
			play.Do("click PxTapGameControl/m_Clontrol/m_EmUIMenuBut");
			Assert.Contains("m_EquipmentField/m_AllEMLevel: Total equipment level : 0", play.Do("show PxTapGameControl/m_Clontrol/m_FeaturesPanelUI"));
			Assert.False(Hud.m_SummonPetField.gameObject.activeSelf);
			play.Do("click PxTapGameControl/m_Clontrol/m_AFUIMenuBut");
			Assert.True(Hud.m_ArtifactField.gameObject.activeSelf && !Hud.m_EquipmentField.gameObject.activeSelf);
			play.Do("click PxTapGameControl/m_Clontrol/m_CloseFeaturesBtn");
			Assert.False(panel.activeSelf);
		}

		[Fact]
		public void DamageNumbersFloatUpAndFade()
		{
			Play play = Battle();
			Game.m_Crit = 0;
			play.Do("tap m_TouchPanel");
			// One damage label is active. After 0.3 s it has risen and faded, and after 1.1 s in
			// all it is gone.
			Assert.Equal("FloatTextPanel/m_TextObj: 1\n", play.Do("show FloatTextPanel"));
			UILabel number = FloatTextPanel.instance.m_TextObj.GetComponent<UILabel>();
			float y = number.transform.localPosition.y, alpha = number.alpha;
			play.Do("wait 0.3");
			Assert.True(number.transform.localPosition.y > y && number.alpha < alpha);
			play.Do("wait 0.8");
			Assert.Equal("", play.Do("show FloatTextPanel"));
		}

		[Fact]
		public void TheVideoSwitchNeedsVip()
		{
			Play play = Battle();
			play.Do("click VideoSwitch");
			Assert.Equal("TextEffect/m_Label: Only VIP players can switch this.\n", play.Do("show TextEffect"));
			Assert.False(Game.m_VIPvodeo);
			// Marking the first VIP trophy achieved lets the second click set m_VIPvodeo and
			// change the label to the localized videoff text.
			NewAtvice.VIPTrophy[0].achieved = true;
			play.Do("click VideoSwitch");
			Assert.True(Game.m_VIPvodeo);
			Assert.Equal("VideoSwitch/m_txt: " + TextLocalization.Language.text("videoff") + "\n", play.Do("show VideoSwitch"));
		}
	}
}
