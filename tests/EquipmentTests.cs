/*
 * Drives the equipment tab through Play's text commands (click, wait, show, tap) and checks both
 * what the UI reports and the state kept in EquipmentForm, PXSave and GameServer. Show returns a
 * panel as name/value lines, which the tests match with Contains or Matches. Own writes owned
 * items straight into EquipmentForm's pages, and the assertions right after it expect the totals
 * already updated by that call. Time-based behaviour is driven by setting GameServer.Shift, and
 * Restart followed by Loaded checks what survives a reload.
 */
using System;
using UnityEngine;
using ZallaDexLogin;
using Xunit;

namespace Tests
{
	public class EquipmentTests
	{
		/// <summary>
		/// Root path under which the clicks and Show address the equipment panels.
		/// </summary>
		const string Field = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_EquipmentField";
		static EquipmentField Tab { get { return PxTapGameControl.instance.m_Clontrol.m_EquipmentField; } }

		/// <summary>The scene loaded, the equipment tab open.</summary>
		static Play Open(Play play)
		{
			play.Loaded();
			play.Do("click PxTapGameControl/m_Clontrol/m_EmUIMenuBut");
			// The short wait gives the tab time to open before any click inside it.
			play.Do("wait 0.2");
			return play;
		}

		/// <summary>An owned item at a level, as the start puts the server's.</summary>
		static void Own(string id, int level)
		{
			// The id's first digit picks the page: "101" is page 0, "201" page 1.
			string[,] have = EquipmentForm.Page(id[0] - '1');
			// n is the count before the increment, so the item goes into the first free row and
			// the page's quantity grows by one.
			int n = EquipmentForm.instance.m_EquipmentQuantity[id[0] - '1']++;
			// Copies the first four columns of the catalogue row whose column 0 equals the id; an
			// unknown id leaves columns 0–3 of the row as they were.
			for (int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i++)
				if (EquipmentForm.GetEMData(i, 0) == id)
					for (int j = 0; j < 4; j++) have[n, j] = EquipmentForm.GetEMData(i, j);
			// Column 4 is the level, which the total equipment level in the tests below reads
			// back.
			have[n, 4] = level.ToString();
			EquipmentForm.SetEMAby();
		}

		/// <summary>
		/// An empty path shows the equipment field itself.
		/// </summary>
		static string Show(Play play, string path) { return play.Do("show " + Field + (path == "" ? "" : "/" + path)); }

		[Fact]
		public void TheDailyShopSellsEachItemOnceADayAndABoxShowsWhatItGave()
		{
			Play play = new Play();
			// Shift is set so that now plus the shift is 10:00 today, which makes the restock
			// countdown below read just under four hours.
			GameServer.Shift = DateTime.Today.AddHours(10) - DateTime.Now;
			Open(play);
			PXSave.instance.gem = 300;
			// Mirrors the 300 gems on the server as well as in the save.
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gem", 300), GameServer.EmptyCallback);
			play.Do("click " + Field + "/m_EmShopBtn");
			string shop = Show(play, "m_EmShopUI");
			Assert.Matches("m_UpdateTimeTxt: Next restock in 3:59:\\d+\n", shop);
			Assert.Contains("m_Item[0]/m_Name: Sword 1\n", shop);
			Assert.Contains("m_Item[1]/m_Name: Small chest\n", shop);

			play.Do("click " + Field + "/m_EmShopUI/m_Item[0]");
			Assert.Equal("Name: Sword 1\nEffect: Attack+5%", Tab.m_EmShopUI.GetComponent<EquipmentShop>().m_NameAbyTxt.text);
			play.Do("click " + Field + "/m_EmShopUI/m_Btn");
			Assert.Contains("m_BtnTxt: Sold out\n", Show(play, "m_EmShopUI"));
			// Sword 1 cost 100 gems: 300 before, 200 after.
			Assert.Equal(200, (double)PXSave.instance.gem);
			Assert.Equal("WP101", EquipmentForm.GetEMHave(0, 0, 1));
			Assert.Contains("WP101", EquipmentForm.instance.m_NewEMItem);
			// One level of Sword 1 gives its listed Attack+5%.
			Assert.Equal(5, EquipmentForm.GetAllDamage());
			// The repeated purchase is refused because the button's collider is off, and the
			// server still holds one WP101.
			Assert.Contains("its collider is off", Start.Host.Execute("click " + Field + "/m_EmShopUI/m_Btn"));
			Assert.Equal(1, GameServer.ItemList["WP101"].AsInt);

			play.Do("click " + Field + "/m_EmShopUI/m_Item[1]");
			play.Do("click " + Field + "/m_EmShopUI/m_Btn");
			// The box's result panel is checked only after this wait.
			play.Do("wait 8");
			string box = Show(play, "m_EmShopUI/m_BoxEM");
			Assert.Contains("m_title: You got 3 pieces of equipment!\n", box);
			EarnEquipment earned = Tab.m_EmShopUI.GetComponent<EquipmentShop>().m_BoxEM;
			for (int i = 0; i < 3; i++)
			{
				Assert.Contains("m_Item[" + i + "]/m_Name: " + earned.m_Item[i].m_Name.text + "\n", box);
				Assert.True(GameServer.ItemList["WP" + earned.m_Item[i].m_Equipment.spriteName].AsInt > 0);
			}
			Assert.Equal(new Vector3(180, 255, 0), earned.m_Item[2].transform.localPosition);
			// 4 is Sword 1 plus the three box items, one level each; the box cost another 100
			// gems.
			Assert.Equal(4, EquipmentForm.GetAllLv());
			play.Do("click " + Field + "/m_EmShopUI/m_BoxEM/m_Item[0]");
			Assert.Equal(earned.m_Item[0].m_Name.text, earned.m_EmInfo.m_Name.text);
			Assert.Equal(100, (double)PXSave.instance.gem);

			// After the reload the levels and gems are unchanged, so both purchases were kept.
			play.Restart();
			play.Loaded();
			Assert.Equal(4, EquipmentForm.GetAllLv());
			Assert.Equal(100, (double)PXSave.instance.gem);
		}

		[Fact]
		public void EquippingAnItemInTheLockerPutsItInTheHerosSlotAndTheStatsPageShowsItsBonus()
		{
			Play play = Open(new Play());
			// Two owned swords, the second marked new; equipping it must clear that mark.
			Own("101", 1);
			Own("127", 1);
			EquipmentForm.instance.m_NewEMItem.Add("WP127");
			play.Do("click " + Field + "/m_EmStockBtn");
			play.Do("wait 0.5");
			string stock = Show(play, "m_EmStockUI");
			Assert.Contains("m_AllAby: Attack+20%\n", stock);
			Assert.Contains("m_EqItem[1]/m_Name: Sword 27\n", stock);
			Assert.True(Tab.m_EmStockUI.m_EqItem[1].m_NewMask.activeSelf);

			play.Do("click " + Field + "/m_EmStockUI/m_EqItem[1]");
			Assert.Equal(new[] { "127", "WP127", "2" }, HeroForm.m_EM1xx);
			Assert.Equal("127", Tab.m_EmStockUI.m_EqBtnIcon[0].spriteName);
			Assert.Equal("PICCmn52", Tab.m_EmStockUI.m_EqForm[0].spriteName);
			Assert.True(Tab.m_EmStockUI.m_EqItem[1].m_Equipped.activeSelf);
			Assert.False(Tab.m_EmStockUI.m_EqItem[0].m_Equipped.activeSelf);
			Assert.Empty(EquipmentForm.instance.m_NewEMItem);

			play.Do("click " + Field + "/m_EmStateBtn");
			string state = Show(play, "m_EmStateUI");
			Assert.Contains("m_EMAllLevel: Total equipment level:\n2\n", state);
			Assert.Contains("m_EMAllDamage: Attack :\n20%\n", state);
		}

		[Fact]
		public void OwnedSoulItemsAddTheirBonusesToTheStats()
		{
			Play play = new Play().Loaded();
			Play.Own("SOL001", 2);
			Play.Own("SOL006", 1);
			play.Restart();
			Open(play).Do("click " + Field + "/m_EmStateBtn");
			string state = Show(play, "m_EmStateUI");
			Assert.Contains("m_EMAllDamage: Attack :\n20%\n", state);
			Assert.Contains("m_EMTouchDamage: Tap damage:\n10%\n", state);
		}

		[Fact]
		public void TheArtifactSkillAndEquipmentPointsAreSpentAndTheTotalsShown()
		{
			Play play = Open(new Play());
			Own("101", 250);
			// Copies artifact row 14 into the first owned slot and counts one artifact owned, so
			// artifact points have a target.
			for (int j = 0; j < 3; j++) ArtifactForm.instance.m_AFHave[0, j] = ArtifactForm.instance.GetAFData(14, j);
			ArtifactForm.instance.m_AFHaveCount = 1;
			HeroForm.m_EM1xx = new[] { "101", "WP101", "1" };
			// SetValue refreshes the totals text that Show reads.
			Tab.SetValue();
			string totals = Show(play, "");
			// 250 levels are five 50-level milestones, one point for each of five kinds, so each
			// counter starts at 1 and the next milestone is 300.
			Assert.Contains("m_AllEMLevel: Total equipment level : 250\n", totals);
			Assert.Contains("m_nextLevel: Next level at : 300\n", totals);
			Assert.Contains("m_AFFreeUpValue: Points left:1\n", totals);
			Assert.Contains("m_AllSkillFreeUpValue: Bonus to all:1\n", totals);

			play.Do("click " + Field + "/m_SetAFPointsBtn");
			play.Do("click " + Field + "/m_EMlevelUpUI/m_Item[0]");
			Assert.Contains("m_Item[0]: Beast Whistle +1\n", Show(play, "m_EMlevelUpUI"));
			Assert.Equal(5 + 2 * 5, ArtifactForm.instance.m_AFAddDPS_On);
			play.Do("click " + Field + "/m_SetSkillPointsBtn");
			play.Do("click " + Field + "/m_EMlevelUpUI/m_Item[2]");
			Assert.Equal(1, (int)EquipmentForm.instance.m_SkillPoints[2]);
			play.Do("click " + Field + "/m_SetEMPointsBtn");
			play.Do("click " + Field + "/m_EMlevelUpUI/m_Item[0]");
			Assert.Contains("m_Item[0]: Sword 1 Lv 251\n", Show(play, "m_EMlevelUpUI"));
			Assert.Equal(5 * 251, EquipmentForm.GetAllDamage());
			// With no equipment point left, a second click leaves the level at 251.
			play.Do("click " + Field + "/m_EMlevelUpUI/m_Item[0]");
			Assert.Equal(251, EquipmentForm.GetAllLv());

			totals = Show(play, "");
			Assert.Contains("m_AFFreeUpValue: Points left:0\n", totals);
			Assert.Contains("m_SkillFreeUpValue: Points left:0\n", totals);
			Assert.Contains("m_EMFreeUpValue: Points left:0\n", totals);
		}

		[Fact]
		public void EveryFiftyLevelsAMilestoneGivesThePointsInTurnUpToEighty()
		{
			new Play().Loaded();
			Own("101", 49);
			// 49 levels are below the first milestone at 50, so Sword 1 gives 49 × 5 = 245.
			Assert.Equal(0, EquipmentForm.instance.m_Ptv);
			Assert.Equal(245, EquipmentForm.GetAllDamage());
			Assert.Equal("Artifact level bonus +1", EquipmentForm.SetEMLevelAby(0));
			Own("201", 1);
			// Reaching 50 levels gives the first milestone, and its point goes to the artifacts.
			Assert.Equal(new[] { 1, 1, 0, 0, 0, 0 }, new[] { EquipmentForm.instance.m_Ptv, EquipmentForm.GetRemainAFPoints(), (int)EquipmentForm.instance.m_AllAFPoints,
				EquipmentForm.GetRemainSkillPoints(), (int)EquipmentForm.instance.m_AllSkillPoints, EquipmentForm.GetRemainEMPoints() });
			Assert.Equal(10, EquipmentForm.GetCrityDamage());
			Assert.Equal("All-artifacts level bonus +1", EquipmentForm.SetEMLevelAby(1));
			Own("128", 5000);
			// 5050 levels would be 101 milestones, but the count stops at 80; taken in turn by the
			// five kinds that gives 16 equipment points.
			Assert.Equal(80, EquipmentForm.instance.m_Ptv);
			Assert.Equal(16, EquipmentForm.GetRemainEMPoints());
			Tab.SetValue();
			// Past the cap the next-level text shows no target.
			Assert.Equal("Max level reached", Tab.m_nextLevel.text);
		}

		[Fact]
		public void ACashSkillsTimerCountsDownWhileItsTimeRuns()
		{
			Play play = new Play().Loaded();
			// Buys one 101s item on the server for the first cash slot to use.
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, "101s", 1), GameServer.EmptyCallback);
			const string other = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_OtherItemField";
			play.Do("click PxTapGameControl/m_Clontrol/m_OtUIMenuBut");
			play.Do("click " + other + "/m_CashItem[0]");
			play.Do("wait 0.1");
			// Just after use the wait shows under two minutes left.
			Assert.Matches(@"m_ProgressTxt\[0\]: Wait00:01:5\d\n", play.Do("show " + other));
			// With the clock a minute ahead the wait drops under one minute, the bar is half full
			// and the item count is 0.
			GameServer.Shift = TimeSpan.FromSeconds(60);
			play.Do("wait 1");
			Assert.Matches(@"m_ProgressTxt\[0\]: Wait00:00:5\d\n", play.Do("show " + other));
			Assert.Equal(0.5f, PxTapGameControl.instance.m_Clontrol.m_OtherItemField.m_Progress[0].fillAmount, 1);
			Assert.Equal(0, GameServer.ItemList["101s"].AsInt);
			// Past the two minutes the progress bar is hidden.
			GameServer.Shift = TimeSpan.FromSeconds(121);
			play.Do("wait 1");
			Assert.False(PxTapGameControl.instance.m_Clontrol.m_OtherItemField.m_ProgressBar[0].activeSelf);
		}
	}
}
