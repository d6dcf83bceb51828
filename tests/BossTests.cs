/*
 * Covers the daily, weekly and activity bosses. Each test loads the scene, can rewrite the server
 * account in server.json, opens the boss windows from the HUD, then fights or collects and checks
 * HUD text, saved values and the server's stats and item list. Window chains these steps, with
 * Account editing the first account in the data file before any window opens. Drop sets up a chain
 * of empty stat queries that runs a command inside a reply and switches GameServer.Down on and
 * off, so requests made in between fail. GameServer.Shift moves server time forward for refills
 * and date windows.
 */
using System;
using System.IO;
using SimpleJSON;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	public class BossTests
	{
		/// <summary>
		/// Path prefixes of the weekly and activity panels, and the name of the results window.
		/// </summary>
		const string Week = "WeekBossWindow/WeekBossPanel/", Activity = "ActivityBossWindow/ActivityBossPanel/", Results = "WeekBossChallengeResults";
		static PxTapGameControl Game { get { return PxTapGameControl.instance; } }
		static UI_Control Hud { get { return PxTapGameControl.instance.m_Clontrol; } }

		/// <summary>The server account as given, the level's first monster arrived, then the HUD's boss button and a tab of the boss windows.</summary>
		static Play Window(string tab, Action<JSONNode> account = null)
		{
			Play play = new Play().Loaded();
			// The account file is edited after the scene loads but before the first arrival and
			// any boss window click.
			if (account != null) Account(play, account);
			Arrive(play);
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			play.Do("click DailyBossWindow/" + tab);
			return play;
		}

		static void Arrive(Play play)
		{
			for (int i = 0; i < 300 && !Game.m_TouchPanel.activeSelf; i++) play.Do("wait 0.1");
		}

		static void Account(Play play, Action<JSONNode> change)
		{
			string file = Path.Combine(play.Data, "server.json");
			// Reads the whole server state, lets change edit the first account in place, and
			// writes it all back as JSON text.
			JSONNode state = JSON.Parse(File.ReadAllText(file));
			change(state["accounts"][0]);
			File.WriteAllText(file, state.ToString());
		}

		/// <summary>Runs command as a reply comes in (its requests wait for that reply's end); the connection drops at the reply
		/// after its first and comes back at the one after the requests that first reply sends.</summary>
		static void Drop(Play play, string command)
		{
			// Earning 0 coin changes nothing; these queries only supply replies to hook. command
			// runs in the first reply, the second reply sets Down, and the third query, sent from
			// there, clears Down when it answers.
			StatsQuery none = new StatsQuery(StatsAction.earn, "coin", 0);
			GameServer.statsQuery(none, (e, m) =>
			{
				play.Do(command);
				GameServer.statsQuery(none, (e2, m2) =>
				{
					GameServer.Down = true;
					GameServer.statsQuery(none, (e3, m3) => GameServer.Down = false);
				});
			});
		}

		static void Gems(Play play, int gems)
		{
			// The save and the server account both get the count, so client and server agree on
			// gems.
			PXSave.instance.gem = gems;
			Account(play, a => a["stats"]["gem"].AsInt = gems);
		}

		[Fact]
		public void TheDailyBossBeatenRaisesTheDailyCountAndItsTrophyPaysOnce()
		{
			Play play = Window("DailyTab");
			// The daily task's first trophy pays 20 gems and starts at 0 of 1.
			Assert.Contains("buttons[0]/m_RewardTxt: gem x20\nDailyBossWindow/DailyBossTask/buttons[0]/m_StateTxt: 0/1", play.Do("show DailyBossWindow"));
			play.Do("click DailyBossWindow/DailyBossTask/BossBtn");
			Arrive(play);
			// The daily fight puts the daily boss's name, Boss and Daily on the HUD. Beating it
			// raises the daily count to 1 locally and on the server, and play returns to level 1
			// at 0 points.
			Assert.Equal("DailyBoss1 Boss Daily", Hud.m_BakemonoName.text + " " + Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			HeroForm.instance.m_AttackDamage = 1e9;
			play.Do("tap m_TouchPanel");
			Arrive(play);
			Assert.Equal(1, (int)PXSave.instance.DailyBoss);
			Assert.Equal("0 / 10 1", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			Assert.Equal(1, GameServer.playerStats["DailyBoss"].AsInt);

			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			Assert.Contains("buttons[0]/m_StateTxt: Collect", play.Do("show DailyBossWindow"));
			// Collect is sent twice, yet gems rise by only 20, so the trophy pays once. It then
			// reads Collected and the daily boss button is hidden.
			play.Do("send DailyBossWindow/DailyBossTask Collect");
			play.Do("send DailyBossWindow/DailyBossTask Collect");
			Assert.Equal(20, (double)PXSave.instance.gem);
			Assert.Equal(20, GameServer.playerStats["gem"].AsInt);
			play.Do("click DailyBossWindow/Close");
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			Assert.Contains("buttons[0]/m_StateTxt: Collected", play.Do("show DailyBossWindow"));
			Assert.False(Game.m_DailyBossUI.BossBtn.activeSelf);
		}

		[Fact]
		public void ACollectThatFailsHidesTheOverlayAndSaysSo()
		{
			Play play = Window("DailyTab", a => a["stats"]["DailyBoss"].AsInt = 1);
			PXSave.instance.DailyBoss = 1;
			GameServer.Down = true;
			// With the server down, a collect hides the loading overlay and shows the failure
			// text.
			play.Do("send DailyBossWindow/DailyBossTask Collect");
			Assert.False(Loading.isShowing);
			Assert.Equal("TextEffect/m_Label: The connection failed. Try again?\n", play.Do("show TextEffect"));
			GameServer.Down = false;
			play.Do("wait 3");
			Drop(play, "send DailyBossWindow/DailyBossTask Collect"); // the trophy's request fails
			Assert.False(Loading.isShowing);
			Assert.Equal("TextEffect/m_Label: The connection failed. Try again?\n", play.Do("show TextEffect"));
			// Neither failed collect adds gems.
			Assert.Equal(0, (double)PXSave.instance.gem);
		}

		[Fact]
		public void TheCashItemThatTheSecondDailyTrophyBuysIsOneItemShownAndUsed()
		{
			Play play = Window("DailyTab", a => a["stats"]["DailyBoss"].AsInt = 2);
			PXSave.instance.DailyBoss = 2;
			UnityEngine.Random.InitState(1); // it buys 111s, the second row's
			play.Do("send DailyBossWindow/DailyBossTask Collect");
			play.Do("click DailyBossWindow/Close");
			play.Do("click PxTapGameControl/m_Clontrol/m_OtUIMenuBut");
			const string row = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_OtherItemField/m_CashItem[1]";
			// The bought item shows x1 in the second cash row. Clicking the row uses it, so the
			// count and the server item both drop to 0.
			Assert.Equal(row + "/m_Count: x1\n", play.Do("show " + row + "/m_Count"));
			play.Do("click " + row);
			Assert.Equal(row + "/m_Count: x0\n", play.Do("show " + row + "/m_Count"));
			Assert.Equal(0, GameServer.ItemList["111s"].AsInt);
		}

		[Fact]
		public void TheWeeklyPanelShowsTheBossesAndPointsLocksBigAttacksAndRefusesARefillWithoutGems()
		{
			Play play = Window("WeekTab", a => a["cp"]["cp"].AsInt = 0);
			string panel = play.Do("show WeekBossWindow");
			// With 0 challenge points, WB001 shows 39K HP and the sixth boss 120M. The counter
			// reads 0 / 1 with a countdown starting 01:0, and the base attack is 50.
			Assert.Contains("m_WBBossDate[0]/Name: WB001\nWeekBossWindow/WeekBossPanel/m_Panel/m_BossScrollView/m_WBBossDate[0]/HPValue: 39K / 39K", panel);
			Assert.Contains("m_WBBossDate[5]/HPValue: 120M / 120M", panel);
			Assert.Contains("m_CPValue: 0 / 1\nWeekBossWindow/WeekBossPanel/m_CPCd: 01:0", panel);
			Assert.Contains("m_WBAttack: Attack: 50", panel);
			// The three-point attack is refused, and the chosen use stays 1.
			play.Do("click " + Week + "m_Panel/m_UseCP3Btn");
			Assert.Equal("TextEffect/m_Label: Not enough challenge points.\n", play.Do("show TextEffect"));
			Assert.Equal(1, Game.m_WeekBossUI.m_UseCP);

			// A refill costs 50 gems; with none it is refused and the counter stays 0 / 1. After
			// scrolling the list by 21, the item count reads x50.
			play.Do("click " + Week + "m_AddCPValue");
			Assert.Contains("m_Cost: 50 gem", play.Do("show ConfirmationWindow"));
			play.Do("click ConfirmationWindow/m_YesButton");
			Assert.Equal("TextEffect/m_Label: Not enough gems\n", play.Do("show TextEffect"));
			Assert.Equal("0 / 1", Game.m_WeekBossUI.m_CPValue.text);
			play.Do("send " + Week + "m_Panel/m_BossScrollView Scroll 21");
			play.Do("wait 1");
			Assert.Contains("m_WBItemTcCount: x50", play.Do("show WeekBossWindow"));
		}

		[Fact]
		public void ChallengePointsComeBackHourlyBuyWithGemsAndOpenBiggerAttacksAtTheirLevel()
		{
			// With a maximum of 3, the 50-gem refill takes the points from 0 to 3 and leaves 60 −
			// 50 = 10 gems both locally and on the server.
			Play play = Window("WeekTab", a => { a["cp"]["cp"].AsInt = 0; a["cp"]["cpmax"].AsInt = 3; });
			Gems(play, 60);
			play.Do("click " + Week + "m_AddCPValue");
			play.Do("click ConfirmationWindow/m_YesButton");
			Assert.Equal("3 / 3", Game.m_WeekBossUI.m_CPValue.text);
			Assert.Equal(10, (double)PXSave.instance.gem);
			Assert.Equal(10, GameServer.playerStats["gem"].AsInt);

			// Three points raise the attack to 250, five times the one-point 50. The five-point
			// button is refused at a maximum of 3, so the use stays 3.
			play.Do("click " + Week + "m_Panel/m_UseCP3Btn");
			Assert.Equal("Attack: 250", Game.m_WeekBossUI.m_WBAttack.text);
			play.Do("click " + Week + "m_Panel/m_UseCP5Btn");
			Assert.Equal(3, Game.m_WeekBossUI.m_UseCP);

			// The server now holds 1 point stamped at the current time, so reopening shows 1 / 3.
			// Moving server time 2.1 hours ahead refills the other two points and hides the
			// countdown.
			Account(play, a => { a["cp"]["cp"].AsInt = 1; a["cp"]["t"] = DateTime.Now.ToString("o"); });
			play.Do("click WeekBossWindow/Close");
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			play.Do("click DailyBossWindow/WeekTab");
			Assert.Equal("1 / 3", Game.m_WeekBossUI.m_CPValue.text);
			GameServer.Shift = TimeSpan.FromHours(2.1);
			play.Do("wait 1");
			Assert.Equal("3 / 3", Game.m_WeekBossUI.m_CPValue.text);
			Assert.False(Game.m_WeekBossUI.m_CPCd.gameObject.activeSelf);
		}

		[Fact]
		public void BeatingAWeeklyBossTakesItsHpOnTheServerSpendsThePointAndCreditsTheReward()
		{
			Play play = Window("WeekTab");
			play.Do("click " + Week + "m_Panel/m_EnterWeekBut");
			Arrive(play);
			Assert.Equal("WB001 39K HP Week", Hud.m_BakemonoName.text + " " + Hud.m_BakemonoHP.text + " " + Hud.m_LevelLabel.text);
			Assert.False(Hud.m_DailyBossBtn.activeSelf);
			// The weekly damage is above the 39K HP, so one tap ends the fight. The results show
			// 39K total, 0 HP left, five crystals and 0 / 1 points; the save gains 5 crystals and
			// WBNHP becomes 0.
			Game.m_WeekBossUI.m_DMG = 1e6;
			play.Do("tap m_TouchPanel");
			play.Do("wait 0.1");
			string results = play.Do("show " + Results);
			Assert.Contains("m_TotalDMGTxt: Total damage: 39K\nWeekBossChallengeResults/m_WBLeftHPTxt: Boss HP left: 0 / 39K\nWeekBossChallengeResults/m_TCItemCount: x5", results);
			Assert.Contains("m_CPValueTxt: 0 / 1", results);
			Assert.Equal(5, (double)PXSave.instance.TransCrystal);
			Assert.Equal(0, GameServer.ItemList["WBNHP"].AsInt);

			// Back returns to level 1 and shows the daily boss button again, which was hidden
			// during the weekly fight.
			play.Do("click " + Results + "/m_BackBtn");
			Arrive(play);
			Assert.Equal("0 / 10 1", Hud.m_LevelPointLabel.text + " " + Hud.m_LevelLabel.text);
			Assert.True(Hud.m_DailyBossBtn.activeSelf);
			Assert.False(Game.m_WeekBossResultsUI.gameObject.activeSelf);
		}

		[Fact]
		public void TheActivityBossOpensInItsDatesKeepsItsRosterAndFightsTheSameWay()
		{
			Play play = Window("ActivityTab");
			Assert.Equal(new[] { "WB001", "WB002", "WB003", "WB004", "WB005", "WB006" }, PXSave.instance.AB_Number);
			Assert.Equal(new DateTime(2099, 12, 31, 23, 59, 59), PXSave.instance.ActivityBossOverTime);
			Assert.Contains("m_ABBossDate[1]/HPValue: 420K / 420K", play.Do("show ActivityBossWindow"));
			// Scrolling by 7 leads to WB002 with 420K HP. One tap and the 31 s run-out leave
			// 419,950 HP (50 damage), shown in the results and stored as ABRHP.
			play.Do("send " + Activity + "m_Panel/m_BossScrollView Scroll 7");
			play.Do("click " + Activity + "m_Panel/m_EnterActivityBut");
			Arrive(play);
			Assert.Equal("WB002 420K HP", Hud.m_BakemonoName.text + " " + Hud.m_BakemonoHP.text);
			play.Do("tap m_TouchPanel");
			play.Do("wait 31");
			Assert.Contains("Boss HP left: 419.95K / 420K", play.Do("show " + Results));
			Assert.Equal(419950, GameServer.ItemList["ABRHP"].AsInt);

			// Moving server time past the end date makes the tab refuse with a message and keep
			// the panel hidden.
			GameServer.Shift = new DateTime(2100, 1, 2) - DateTime.Now;
			play.Do("click " + Results + "/m_BackBtn");
			play.Do("wait 8");
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			play.Do("click DailyBossWindow/ActivityTab");
			Assert.Equal("TextEffect/m_Label: This boss is not open now.\n", play.Do("show TextEffect"));
			Assert.False(Game.m_ActivityBossUI.m_Panel.activeSelf);
		}

		[Fact]
		public void AnActivityBossOfLevel25OrMoreHasTwiceTheHpAndAFailedHpRequestIsReportedNotSentAgain()
		{
			Play play = new Play().Loaded();
			Arrive(play);
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			// The tab is opened inside Drop, so its HP request meets the outage. The failure is
			// reported, and ABNHP stays 0.
			Drop(play, "click DailyBossWindow/ActivityTab");
			Assert.Equal("TextEffect/m_Label: Could not reach the server.\n", play.Do("show TextEffect"));
			Assert.Equal(0, GameServer.ItemList["ABNHP"].AsInt);

			play.Do("click ActivityBossWindow/Close");
			// HP values are stored directly. Only the boss at level 25 or more shows its maximum
			// doubled (39K of 78K); the level-3 one shows 420K of 420K.
			Play.Own("ABNHP", 39000);
			Play.Own("ABRHP", 420000);
			PXSave.instance.AB_Number[0] = "WB301"; // level 30, the first boss
			PXSave.instance.AB_Number[1] = "WB032"; // level 3, the second
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			play.Do("click DailyBossWindow/ActivityTab");
			string panel = play.Do("show ActivityBossWindow");
			Assert.Contains("m_ABBossDate[0]/HPValue: 39K / 78K", panel);
			Assert.Contains("m_ABBossDate[1]/HPValue: 420K / 420K", panel);
		}

		[Fact]
		public void AFightOutOfTimeOrPointsEndsWithoutWinAndContinueBringsTheFledBossBack()
		{
			Play play = Window("DailyTab");
			play.Do("click DailyBossWindow/DailyBossTask/BossBtn");
			// 36 s outlasts the daily fight, so it ends unbeaten: the daily count stays 0 and the
			// points read 0 / 10.
			play.Do("wait 36");
			Assert.Equal(0, (int)PXSave.instance.DailyBoss);
			Assert.Equal("0 / 10", Hud.m_LevelPointLabel.text);

			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBossBtn");
			play.Do("click DailyBossWindow/WeekTab");
			play.Do("send " + Week + "m_Panel/m_BossScrollView Scroll 21");
			Game.m_ActivityBossUI.m_SelectBoss = 3; // the activity boss last looked at keeps its window
			play.Do("click " + Week + "m_Panel/m_EnterWeekBut");
			Arrive(play);
			// Entering the weekly boss sets its SSR time three days ahead by date and leaves the
			// activity boss's time unset, even though an activity boss was chosen.
			Assert.Equal(GameServer.ServerTime.AddDays(3).Date, PXSave.instance.WeekBoss_SSRTime.Date);
			Assert.Equal(default(DateTime), PXSave.instance.ActivityBoss_SSRTime);
			Bakemono boss = Game.m_NowBakemono;
			play.Do("tap m_TouchPanel");
			play.Do("wait 31");
			// A fight that runs out of time shows neither reward, and the server keeps 19,199,950
			// HP as WBSSRHP.
			Assert.False(Game.m_WeekBossResultsUI.m_TCItem.activeSelf || Game.m_WeekBossResultsUI.m_EquipmentItem.activeSelf);
			Assert.Equal(19199950, GameServer.ItemList["WBSSRHP"].AsInt);

			// Continue first asks for a refill. After paying 50 gems, Continue brings back the
			// same boss object with the HP the server kept.
			play.Do("click " + Results + "/m_ContinueBtn");
			Assert.Contains("Refill challenge points", play.Do("show ConfirmationWindow"));
			Gems(play, 50);
			play.Do("click ConfirmationWindow/m_YesButton");
			play.Do("click " + Results + "/m_ContinueBtn");
			Arrive(play);
			Assert.Same(boss, Game.m_NowBakemono);
			Assert.Equal(19199950, boss.HP);
		}

		[Fact]
		public void TheServerRefusesADrawWithoutPointsAndGivesSoulItemsForTheTopBosses()
		{
			Play play = new Play().Loaded();
			string error = null, message = null;
			// Calls the server query directly. A draw on WB004 with one point spends it, gives one
			// SOL004 (type 1) and one challenge xp; a second draw with no points is refused.
			GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WB004", 1), (e, m) => { error = e; message = m; });
			JSONNode info = JSON.Parse(message)["info"];
			Assert.Equal("1 SOL004 0 1", info["reward"][0]["type"].Value + " " + info["reward"][0]["result"].Value + " " + info["cpInfo"]["cp"].Value + " " + info["cpInfo"]["cpxp"].Value);
			Assert.Equal(1, GameServer.ItemList["SOL004"].AsInt);
			GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", 1), (e, m) => { error = e; message = m; });
			Assert.Equal("not enough challenge points", error);

			// With 10 points and 9 xp, the draw's one xp reaches the next level: cpmax becomes 2,
			// xp resets to 0 and the next level needs 20. WBnull gives no reward.
			Account(play, a => { a["cp"]["cp"].AsInt = 10; a["cp"]["cpxp"].AsInt = 9; });
			GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.draw, "WBnull", 1), (e, m) => message = m);
			info = JSON.Parse(message)["info"];
			Assert.Equal("2 0 20", info["cpInfo"]["cpmax"].Value + " " + info["cpInfo"]["cpxp"].Value + " " + info["cpInfo"]["cpnext"].Value);
			Assert.True(info["reward"] == null);
		}
	}
}
