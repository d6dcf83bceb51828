/*
 * Checks what the game credits and shows after time away: the offline auto-clear report, offline
 * coins, the statistics page and the news badges. Away runs a setup, moves GameServer.Shift back
 * by the time away, saves, then restarts and loads, so the restart sees the save as made that long
 * ago. Pet and AutoClear set the pet level and the cash skill's auto-clear end time, which these
 * figures depend on.
 */
using System;
using System.IO;
using SimpleJSON;
using Start;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	public class OfflineTests
	{
		static UI_Control Hud { get { return PxTapGameControl.instance.m_Clontrol; } }

		/// <summary>The player saved after `left` and left `away` ago; the next start.</summary>
		static Play Away(TimeSpan away, Action left)
		{
			Play play = new Play().Loaded();
			left();
			GameServer.Shift = -away;
			PXSave.save();
			play.Restart();
			play.Loaded().Do("wait 0.1"); // the report opens a frame after the scene's Start
			return play;
		}

		static void Pet() { PXSave.instance.PetLv[0] = 20; PXSave.instance.PetState[0] = 1; } // DPS above the first monster's HP

		/// <summary>
		/// Sets when the auto-clear ends, in hours from the current server time; a negative value
		/// means it ended that long ago.
		/// </summary>
		static void AutoClear(double hours) { PxTapGameControl.instance.m_CashSkillAutoClearanceTime = GameServer.ServerTime.AddHours(hours); }

		[Fact]
		public void TheOfflineAutoClearReportIsCreditedOnceWhenCollected()
		{
			// An auto-clear lasting 24 hours covers the whole two hours away.
			Play play = Away(TimeSpan.FromHours(2), () => { Pet(); AutoClear(24); });
			string report = play.Do("show PxTapGameControl/m_OfflineAttackUI");
			Assert.Matches("While you were away you beat .*[1-9].* monsters.", report);
			// NowLevel counts from 0, so the level shown is NowLevel + 1.
			Assert.Contains("m_LevelUpTxt: Level 1 → level " + (PXSave.instance.NowLevel + 1), report);
			Assert.True(PXSave.instance.NowLevel > 0);
			Assert.False(Hud.m_OfflineCoinBtn.activeSelf); // the auto-clear ran all the time away
			Assert.Equal(0, (double)PXSave.instance.coin);

			play.Do("click PxTapGameControl/m_OfflineAttackUI/m_CollectBtn");
			// report was read before collecting, so this checks that the coins it showed are the
			// coins credited.
			Assert.Contains("m_GetCoinTxt: " + ACValue.instance.SetString(PXSave.instance.coin) + "\n", report);
			Assert.False(PxTapGameControl.instance.m_OfflineAttackUI.gameObject.activeSelf);

			play.Restart();
			play.Loaded();
			// After another restart the report shows 0 monsters, because the time away was counted
			// only once.
			Assert.Contains("beat [AA7090][b]0[/b][-] monsters", play.Do("show PxTapGameControl/m_OfflineAttackUI"));
		}

		[Fact]
		public void TheHerosOfflineDamageCountsAnEquipmentBonusUnderAHundredPercent()
		{
			Play play = Away(TimeSpan.FromSeconds(135), () => { AutoClear(1); Play.Own("WP101", 1); }); // 135 × 1.05 × 1.05 = 5 × 29 HP
			Assert.Contains("beat [AA7090][b]5[/b][-] monsters", play.Do("show PxTapGameControl/m_OfflineAttackUI"));
		}

		[Fact]
		public void OfflineCoinsPayThePetsCoinsForAtMostThreeDaysOnce()
		{
			Play play = Away(TimeSpan.FromDays(5), Pet);
			// Five days away with a pet and no auto-clear; collecting pays at most three days and
			// hides the button.
			play.Do("click PxTapGameControl/m_Clontrol/m_OfflineCoinBtn");
			Assert.Equal(3 * 86400, (double)PXSave.instance.coin); // a monster of 1 coin a second for the pet
			Assert.False(Hud.m_OfflineCoinBtn.activeSelf);
		}

		[Fact]
		public void OfflineCoinsCountOnlyTheTimeAfterTheAutoClearRanOut()
		{
			// AutoClear(−1) ends an hour before now, which, with three hours away, is two hours
			// after the save.
			Play play = Away(TimeSpan.FromHours(3), () => { Pet(); AutoClear(-1); });
			play.Do("show PxTapGameControl/m_OfflineAttackUI"); // the auto-clear's two hours are reported
			play.Do("click PxTapGameControl/m_Clontrol/m_OfflineCoinBtn"); // the last hour's coins
			Assert.True(PXSave.instance.coin > 0);
		}

		[Fact]
		public void OfflineCoinsStayHiddenWithNoPetsOrNoTimeAway()
		{
			Away(TimeSpan.FromDays(1), () => { });
			Assert.False(Hud.m_OfflineCoinBtn.activeSelf);
			Away(TimeSpan.FromSeconds(-30), Pet); // no time away (a restart's own seconds don't count)
			Assert.False(Hud.m_OfflineCoinBtn.activeSelf);
		}

		[Fact]
		public void TheStatisticsPageShowsTheSavesFiguresAndSharesThem()
		{
			Play play = new Play().Loaded();
			PXSave.instance.KillBakemonoCount = 1234;
			PXSave.instance.MaxLevel = 57;
			PXSave.instance.ReincarnCount = 2;
			PxTapGameControl.instance.m_CharacterLV = 12;
			play.Do("click PxTapGameControl/m_Clontrol/m_TrophyBtn");
			string page = play.Do("show NewAtvice/m_TrophyPanel/AllStatistics");
			// 1234 kills show abbreviated as 1.23K.
			Assert.Contains("m_KillBakemonoCount: 1.23K\n", page);
			Assert.Contains("m_MaxLevel: 57\n", page);
			Assert.Contains("m_ReincarnCount: 2\n", page);
			Assert.Contains("m_GameTimeTotal: 1 d \n", page);

			play.Do("click NewAtvice/m_TrophyPanel/AllStatistics/m_ShareBtn");
			JSONNode share = JSON.Parse(File.ReadAllText(Path.Combine(play.Data, "server.json")))["accounts"][0]["share"];
			Assert.StartsWith(" hero level:12,Pets:0,Tap damage:", (string)share["description"]);
		}

		[Fact]
		public void AnAchievedTrophyOrDailyOrAFriendRequestLightsItsBadgeUntilOpened()
		{
			Play play = Away(TimeSpan.Zero, () =>
			{
				PXSave.instance.MaxLevel = 10; // M1001
				PXSave.instance.TouchCount = 500; // D1003
				PxTapGameControl.instance.BeforeReportBattle();
				const string key = "GameServer.account"; // a new player on the server invites this one
				int me = PlayerPrefs.GetInt(key);
				// Account 0 is used only for the friend request; the player's own id is put back
				// straight after.
				PlayerPrefs.SetInt(key, 0);
				GameServer.friendQuery(FriendAction.add, me.ToString(), null);
				PlayerPrefs.SetInt(key, me);
			});
			NewAtvice atvice = NewAtvice.instance;
			foreach (string badge in new[] { "Trophy", "Daily", "Friend" })
			{
				string btn = "PxTapGameControl/m_Clontrol/m_" + badge + "Btn";
				// The mask shows as active before the click; after the click the same path answers
				// that it is not active.
				play.Do("show " + btn + "/m_New" + badge + "Mask"); // lit
				play.Do("click " + btn);
				Assert.Contains("is not active", Host.Execute("show " + btn + "/m_New" + badge + "Mask"));
			}
			Assert.True(atvice.m_TrophyPanel.activeSelf && atvice.m_DailyPanel.activeSelf && atvice.m_FriendPanel.activeSelf && atvice.m_FriendPanel.name == "Friends");
			Assert.Equal(0, (int)PXSave.instance.isVIP);
		}

		[Fact]
		public void NothingAchievedLightsNoBadge()
		{
			new Play().Loaded();
			// A fresh save lights none of the three masks.
			Assert.False(NewAtvice.instance.m_NewTrophyMask.gameObject.activeSelf || NewAtvice.instance.m_NewDailyMask.gameObject.activeSelf
				|| NewAtvice.instance.m_NewFriendMask.gameObject.activeSelf);
		}
	}
}
