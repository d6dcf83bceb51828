/*
 * Tests that drive the game through a Play harness with text commands ("click", "show", "send"),
 * then check the save in PXSave.instance and the server's figures in GameServer.playerStats or in
 * server.json under play.Data. Each test starts from a freshly loaded Play. Some tests restart and
 * reload it to check that state survives. Where a click is expected to be refused, the test sends
 * it through Host.Execute and asserts on the refusal text instead of using play.Do.
 */
using System.IO;
using SimpleJSON;
using Start;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	public class ServerJobTests
	{
		[Fact]
		public void TheMissionsButtonClaimsAFinishedMissionAndShowsTheNext()
		{
			Play play = new Play().Loaded();
			// No battles are reported yet, so the mission is unfinished and its receive button is
			// inactive.
			Assert.Contains("is not active", Host.Execute("click P5UI_310_Mission/m_ReceiveButton"));
			Assert.Equal(0, (double)PXSave.instance.coin);
			for (int i = 0; i < 3; i++) GameServer.reportBattle(new JSONClass(), (e, m) => { }); // three hands, as MjScoring reports them

			// The panel is reloaded after the three reports, and it then reads (3/3).
			play.Restart();
			play.Loaded();
			Assert.Contains("(3/3)", play.Do("show P5UI_310_Mission/m_MissionInfo"));
			play.Do("click P5UI_310_Mission/m_ReceiveButton");
			// Claiming pays 500 coin and moves the panel to the next mission at (0/1), which
			// offers 800 coin and 150 exp.
			Assert.Equal(500, (double)PXSave.instance.coin);
			Assert.Equal("P5UI_310_Mission/m_MissionInfo: Win mahjong games\n(0/1)\nP5UI_310_Mission/CoinValue: 800\nP5UI_310_Mission/ExpValue: 150\n",
				play.Do("show P5UI_310_Mission"));
		}

		[Fact]
		public void InvitingNobodyEarnsNothingAndTheShareCarriesThePlayersFigures()
		{
			Play play = new Play().Loaded();
			// These three figures appear in that order, comma-joined, in the share description
			// checked below.
			PXSave.instance.MaxLevel = 120;
			PXSave.instance.ReincarnCount = 3;
			PXSave.instance.MaxPetLv = 45;
			play.Do("click P5UI_200/m_InviteButton");
			Assert.Equal(0, (double)PXSave.instance.coin);
			// Both the local coin and the server's coin stay at zero.
			Assert.Equal(0, GameServer.playerStats["coin"].AsInt);

			play.Do("click P5UI_200/m_ShareButton");
			// The share is read from the first account in the server.json kept in the play's data
			// folder.
			JSONNode share = JSON.Parse(File.ReadAllText(Path.Combine(play.Data, "server.json")))["accounts"][0]["share"];
			Assert.Equal("Top level: 120,Reincarnations: 3,Top pet level: 45", (string)share["description"]);
		}

		[Fact]
		public void AnAchievedTrophyIsCreditedOnceAndTheNextTierShowsAnUnachievedOneIsRefused()
		{
			Play play = new Play().Loaded();
			PXSave.instance.MaxLevel = 10;
			// This is called after MaxLevel is set to 10 and before the trophy panel opens, and
			// the assertions below expect the panel to reflect that level.
			PxTapGameControl.instance.BeforeReportBattle();
			play.Do("click PxTapGameControl/m_Clontrol/m_TrophyBtn");
			// Row 1 is at 0/100, so it is not achieved, its button is refused and no gem is paid.
			Assert.Contains("TrophyButt[1]/collectLabel: 0/100\n", play.Do("show NewAtvice/m_TrophyPanel/TrophyButt[1]"));
			Assert.Contains("its collider is off", Host.Execute("click NewAtvice/m_TrophyPanel/TrophyButt[1]/collectButton"));
			Assert.Equal(0, (double)PXSave.instance.gem);

			// Row 0 is achieved. Claiming credits 10 gems both locally and in playerStats. The row
			// then shows the next tier, "Reach level 50" at 10/50 for x20, which is not yet
			// claimable.
			play.Do("click NewAtvice/m_TrophyPanel/TrophyButt[0]/collectButton");
			Assert.Contains("its collider is off", Host.Execute("click NewAtvice/m_TrophyPanel/TrophyButt[0]/collectButton")); // the next tier
			Assert.Equal(10, (double)PXSave.instance.gem);
			Assert.Equal(10, GameServer.playerStats["gem"].AsInt);
			Assert.Equal("NewAtvice/m_TrophyPanel/TrophyButt[0]/rewardSprite/qtyLabel: x20\nNewAtvice/m_TrophyPanel/TrophyButt[0]/desLabel: Reach level 50\n" +
				"NewAtvice/m_TrophyPanel/TrophyButt[0]/collectLabel: 10/50\n", play.Do("show NewAtvice/m_TrophyPanel/TrophyButt[0]"));
		}

		[Fact]
		public void TheVipDailyIsClaimedWhenAchievedAndNotOtherwise()
		{
			Play play = new Play().Loaded();
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBtn");
			// Without a VIP day the button is refused and isVIP stays 0.
			Assert.Contains("its collider is off", Host.Execute("click NewAtvice/m_DailyPanel/VIPButt/Btn"));
			Assert.Equal(0, (int)PXSave.instance.isVIP);
			play.Do("click NewAtvice/m_DailyPanel/Close");

			// The account in server.json is edited directly to grant the VIP achievement.
			string file = Path.Combine(play.Data, "server.json");
			JSONNode server = JSON.Parse(File.ReadAllText(file));
			server["accounts"][0]["achieve"]["vip"].AsInt = 1; // a VIP day bought
			File.WriteAllText(file, server.ToString());
			play.Do("send NewMail CheckMail"); // a request brings the day; the panel shows it when it opens again
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBtn");
			Assert.Contains("VIPButt/Progress: 1/1\n", play.Do("show NewAtvice/m_DailyPanel"));
			// After a restart, isVIP is still 1.
			play.Restart();
			play.Loaded();
			Assert.Equal(1, (int)PXSave.instance.isVIP);
			play.Do("click PxTapGameControl/m_Clontrol/m_DailyBtn");
			// The first click pays 50 gems. A second click is refused, and the row then reads
			// Collected.
			play.Do("click NewAtvice/m_DailyPanel/VIPButt/Btn");
			Assert.Contains("its collider is off", Host.Execute("click NewAtvice/m_DailyPanel/VIPButt/Btn"));
			Assert.Equal(50, (double)PXSave.instance.gem);
			Assert.Contains("VIPButt/Progress: Collected\n", play.Do("show NewAtvice/m_DailyPanel"));
		}
	}
}
