/*
 * Checks the artifact tab through a scripted Play session. Open loads the scene, sets the saved
 * crystals and gems, and opens the tab from the menu button. The tests then click the buy button,
 * item slots and the info button by their scene paths, and check the form's owned table, the saved
 * currencies, the server's item list and the bonus totals. Own writes owned artifacts straight
 * into the form's table and the tab's slots without buying them. Some tests call Restart and
 * Loaded again to check that a buy or a return is still there after a reload.
 */
using ZallaDexLogin;
using Xunit;

namespace Tests
{
	public class ArtifactTests
	{
		/// <summary>
		/// Scene path of the artifact tab; child names are appended to it in click and show
		/// commands.
		/// </summary>
		const string Field = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_ArtifactField";
		static ArtifactForm Form { get { return ArtifactForm.instance; } }
		static ArtifactField Tab { get { return PxTapGameControl.instance.m_Clontrol.m_ArtifactField; } }

		/// <summary>The scene loaded with the crystals and gems given, the artifact tab open.</summary>
		static Play Open(double crystals, double gems = 0)
		{
			Play play = new Play().Loaded();
			// Currencies are set only after the scene has loaded, then the tab is opened and a
			// tenth of a second passes before the caller acts.
			PXSave.instance.TransCrystal = crystals;
			PXSave.instance.gem = gems;
			play.Do("click PxTapGameControl/m_Clontrol/m_AFUIMenuBut");
			play.Do("wait 0.1");
			return play;
		}

		/// <summary>Owned artifacts put in the list (as the start puts the server's), by number.</summary>
		static void Own(params int[] numbers)
		{
			foreach (int n in numbers)
			{
				// The post-increment reads the current count as the slot index and then raises it,
				// so Own(14, 0) fills slots 0 and 1. Columns 0 to 2 of that row are copied from
				// GetAFData, then the tab's item at the same slot shows that artifact.
				int slot = Form.m_AFHaveCount++;
				for (int j = 0; j < 3; j++) Form.m_AFHave[slot, j] = Form.GetAFData(n, j);
				Tab.m_AFItem[slot].SetInfor(n);
			}
		}

		[Fact]
		public void BuyingDrawsAnArtifactThatTheRevealShowsAndItsBonusApplies()
		{
			Play play = Open(10);
			play.Do("click " + Field + "/m_AFBuyItem");
			// Right after the click the reveal panel shows the generic title; after the 3.5 second
			// wait it shows the drawn artifact's name.
			Assert.Equal("[DFC400FF]New artifact![-]", Tab.m_AFBuyItem.m_ShowPanel.m_AFName.text);
			play.Do("wait 3.5");
			// Column 0 of the first owned row is the drawn number, which keys the server item as
			// "AF0" plus two digits, e.g. 7 gives AF007.
			int n = int.Parse(Form.GetAFHave(0, 0));
			// Show output reads "path: text", so the part after ": " is the item's label.
			string name = play.Do("show " + Field + "/m_AFItem[0]/m_Name").Split(": ")[1].Trim();
			Assert.Equal("[58C0FFFF]" + name + "[-]", Tab.m_AFBuyItem.m_ShowPanel.m_AFName.text);
			Assert.Equal(1, GameServer.ItemList["AF0" + n.ToString("00")].AsInt);
			// The first artifact costs one crystal (10 to 9), and the label then shows the next
			// price, 3.
			Assert.Equal(9, (double)PXSave.instance.TransCrystal);
			Assert.Contains("m_SpendLabel: 3\n", play.Do("show " + Field + "/m_AFBuyItem"));
			// The total is column 5 of the artifact's data scaled by the on and off percentages
			// and cut to int, e.g. 10 with 5 and 0 gives (int)(10 × 1.05) = 10.
			Assert.Equal((int)(int.Parse(Form.GetAFData(n, 5)) * (1 + (Form.m_AFAddDPS_On + Form.m_AFAddDPS_Off) / 100)), Form.GetAllAFDPS());
			Assert.True(Form.m_AFDPS > 0);

			// After the reload one artifact is still owned, and its slot shows the same name.
			play.Restart();
			play.Loaded();
			Assert.Equal(1, Form.GetAFHaveCount());
			Assert.Equal(name, Tab.m_AFItem[0].m_Name.text);
		}

		[Fact]
		public void TheDetailShowsTheLevelAndEffectsAndReturningPaysCrystalsForGems()
		{
			Play play = Open(10, 100);
			play.Do("click " + Field + "/m_AFBuyItem");
			int n = int.Parse(Form.GetAFHave(0, 0));
			play.Do("click " + Field + "/m_AFItem[0]");
			string info = play.Do("show " + Field + "/m_AFInfo");
			Assert.Contains("m_AFLv: 1\n", info);
			// The detail shows column 5 as the current effect and column 7 as the next level's.
			Assert.Contains("m_R2: +" + Form.GetAFData(n, 5) + "%Attack\n", info);
			Assert.Contains("m_NextR2: +" + Form.GetAFData(n, 7) + "% DPS\n", info);
			// Returning this artifact costs 36 gems, so 100 gems leave 64, and the one crystal
			// spent comes back (9 to 10).
			Assert.Contains("m_GemTxt: 36\n", info);

			play.Do("wait 0.1");
			play.Do("click " + Field + "/m_AFInfo/m_Btn");
			Assert.Equal(0, Form.GetAFHaveCount());
			Assert.False(Tab.m_AFItem[0].gameObject.activeSelf);
			Assert.Equal(0, Form.GetAllAFDPS());
			Assert.Equal(10, (double)PXSave.instance.TransCrystal);
			Assert.Equal(64, (double)PXSave.instance.gem, 0);
			Assert.Equal(0, GameServer.ItemList["AF0" + n.ToString("00")].AsInt);

			play.Restart();
			play.Loaded();
			Assert.Equal(0, Form.GetAFHaveCount());
			Assert.Equal(10, (double)PXSave.instance.TransCrystal);
			Assert.Equal(64, (double)PXSave.instance.gem, 0);
		}

		[Fact]
		public void ThePriceRisesWithEachOneOwnedAndTheBuyRefusesWithoutCrystalsOrAtThirty()
		{
			Play play = Open(20);
			// The first three buys cost 1, 3 and 7, which leaves 20 − 11 = 9 crystals. That is
			// fewer than the 13 the fourth buy asks, so that click buys nothing and the button's
			// first tinted sprite gets red 0.5.
			foreach (int price in new[] { 1, 3, 7 })
			{
				double crystals = PXSave.instance.TransCrystal;
				play.Do("click " + Field + "/m_AFBuyItem");
				Assert.Equal(crystals - price, (double)PXSave.instance.TransCrystal);
			}
			Assert.Equal("13", Tab.m_AFBuyItem.m_SpendLabel.text);
			play.Do("click " + Field + "/m_AFBuyItem");
			Assert.Equal(3, Form.GetAFHaveCount());
			Assert.Equal(0.5f, Tab.m_AFBuyItem.m_SetColor[0].color.r);

			// Crystals are plentiful but the count is forced to 30. SetSpendLabel changes the
			// label and the buy leaves the crystals as they are.
			PXSave.instance.TransCrystal = 1e9;
			Form.m_AFHaveCount = 30;
			Tab.m_AFBuyItem.SetSpendLabel();
			Assert.Equal("All artifacts found", Tab.m_AFBuyItem.m_BuyLabel.text);
			play.Do("click " + Field + "/m_AFBuyItem");
			Assert.Equal(1e9, (double)PXSave.instance.TransCrystal);
		}

		[Fact]
		public void ReturningTakesTheArtifactOutOfTheBonusesAndItsPointsStayWithTheOthers()
		{
			Play play = Open(0, 10);
			// Artifact 14 goes in slot 0 and artifact 0 in slot 1, which gets one point and is
			// refreshed. Artifact 14 gives the cooldown 5, the 5% on-bonus and 31 of the DPS
			// total; artifact 0 gives 15.
			Own(14, 0);
			EquipmentForm.instance.m_AFFreeUp = 1;
			EquipmentForm.instance.m_AFPoints[1] = 1;
			Tab.m_AFItem[1].SetInfor(0);
			Assert.Equal(5, Form.m_Skill1_CD);
			Assert.Equal(5, Form.m_AFAddDPS_On);
			Assert.Equal(31 + 15, Form.GetAllAFDPS());

			play.Do("click " + Field + "/m_AFItem[0]");
			play.Do("wait 0.1");
			play.Do("click " + Field + "/m_AFInfo/m_Btn");
			// Ten gems are too few to return the artifact, so both stay owned.
			Assert.Equal("Not enough gems", TextEffect.instance.m_Label.text);
			Assert.Equal(2, Form.GetAFHaveCount());

			PXSave.instance.gem = 100;
			// After the return, artifact 14's bonuses are gone. The point now sits at index 0
			// because the remaining artifact has moved to slot 0, and no points are left unspent.
			play.Do("click " + Field + "/m_AFInfo/m_Btn");
			Assert.Equal(0, Form.m_AFAddDPS_On);
			Assert.Equal(1, (int)EquipmentForm.instance.m_AFPoints[0]);
			Assert.Equal(0, EquipmentForm.GetRemainAFPoints());
			Assert.Equal(15, Form.GetAllAFDPS());

			play.Do("click " + Field + "/m_AFItem[0]");
			play.Do("click " + Field + "/m_AFInfo/m_Btn");
			// Returning the last artifact clears the cooldown bonus and frees its point.
			Assert.Equal(0, Form.GetAFHaveCount());
			Assert.Equal(0, Form.m_Skill1_CD);
			Assert.Equal(1, EquipmentForm.GetRemainAFPoints());
		}
	}
}
