/*
 * Checks that the save keeps coins, wins and what the player buys, uses or equips across a restart
 * on the same data folder. It also tests the payment helpers, the confirmation window's callback
 * and the object pool's reuse of effects. Items are given through Play.Own, which writes them into
 * the server file before the run restarts.
 */
using System.Collections.Generic;
using ZallaDexLogin;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SaveTests
	{
		[Fact]
		public void EarnedCoinsSurviveARestart()
		{
			Play play = new Play().Loaded();
			// SetCoin credits 1500 coins, and save(true) writes them with the extra win before the
			// restart.
			SprayCGValue.instance.SetCoin(3, 1500, SprayCGValue.instance.gameObject);
			PXSave.instance.win++;
			PXSave.save(true);

			play.Restart();
			play.Loaded();
			Assert.Equal(1500, (double)PXSave.instance.coin);
			Assert.Equal(1, (int)PXSave.instance.win);
		}

		[Fact]
		public void WhatThePlayerPaysForUsesOrEquipsIsKeptAfterARestart()
		{
			Play play = new Play().Loaded();
			Play.Own("WP101", 250);
			Play.Own("WP127", 1);
			Play.Own("AF014", 1);
			Play.Own("101s", 1);
			play.Restart();
			play.Loaded();
			// With 100 coins, the hero level-up costs 5, leaving 95 coins and level 2 after the
			// restart.
			PXSave.instance.coin = 100;
			play.Do("click PxTapGameControl/m_Clontrol/m_ChUIMenuBut");
			play.Do("wait 0.2");
			play.Do("click PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_CharacterSkillField/m_HeroItem/m_LvBtn");
			const string em = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_EquipmentField/";
			play.Do("click PxTapGameControl/m_Clontrol/m_EmUIMenuBut");
			play.Do("click " + em + "m_EmStockBtn");
			play.Do("click " + em + "m_EmStockUI/m_EqItem[1]");
			foreach (string points in new[] { "AF", "EM" })
			{
				play.Do("click " + em + "m_Set" + points + "PointsBtn");
				play.Do("click " + em + "m_EMlevelUpUI/m_Item[0]");
			}
			play.Do("click PxTapGameControl/m_Clontrol/m_OtUIMenuBut");
			play.Do("click PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_OtherItemField/m_CashItem[0]");
			// The two-second wait runs before the restart; afterwards the cash item's effect must
			// still end after the server time.
			play.Do("wait 2");

			play.Restart();
			play.Loaded();
			Assert.Equal(new[] { 2.0, 95 }, new[] { (int)PxTapGameControl.instance.m_CharacterLV, (double)PXSave.instance.coin });
			Assert.Equal(new[] { "127", "WP127", "2" }, HeroForm.m_EM1xx);
			Assert.Equal(new[] { "2", "1", "1" }, new[] { EquipmentForm.GetEMHave(0, 1, 4), EquipmentForm.instance.m_EMPoints.ToString(), EquipmentForm.instance.m_AFPoints[0].ToString() });
			Assert.True(PxTapGameControl.instance.m_CashSkillTouchOverTime > GameServer.ServerTime);
		}

		[Fact]
		public void PayTakesThePriceDownToZeroAtMost()
		{
			new Play().Loaded();
			PXSave.earnCurrency(InGameCurrency.gem, 50);
			Assert.False(PXSave.canAfford(new ItemCost(InGameCurrency.gem, 51)));
			// Paying 20 of 50 succeeds. Then paying 31 of the 30 left fails, yet still takes the
			// gems down to 0.
			Assert.True(PXSave.pay(new ItemCost(InGameCurrency.gem, 20)));
			Assert.False(PXSave.pay(InGameCurrency.gem, 31));
			Assert.Equal(0, (double)PXSave.instance.gem);

			PXSave.earnCurrency(InGameCurrency.GameCoin, 30);
			// Coins earned don't count as credits, so 31 credits stay out of reach while 30 coins
			// can be paid.
			Assert.False(PXSave.canAfford(new ItemCost(InGameCurrency.credit, 31)));
			Assert.True(PXSave.pay(new ItemCost(InGameCurrency.GameCoin, 30)));
		}

		[Fact]
		public void ConfirmationButtonsCallBackTrueOrFalse()
		{
			Play play = new Play().Loaded();
			List<bool> answers = new List<bool>();
			// The answers arrive in click order, yes as true and no as false, and no window
			// remains afterwards.
			ConfirmationWindow.Create("Buy?", new ItemCost(InGameCurrency.gem, 100), answers.Add);
			Assert.Equal("ConfirmationWindow/m_Message: Buy?\nConfirmationWindow/m_Cost: 100 gem\n", play.Do("show ConfirmationWindow"));
			play.Do("click ConfirmationWindow/m_YesButton");
			ConfirmationWindow.Create("Quit?", answers.Add);
			play.Do("click ConfirmationWindow/m_NoButton");
			Assert.Equal(new[] { true, false }, answers);
			Assert.Null(GameObject.Find("ConfirmationWindow"));
		}

		[Fact]
		public void PoolHandsOutFreeCopiesAndEffectsEndTheirLife()
		{
			Play play = new Play().Loaded();
			// Two copies are registered, so a third request while both are out returns null.
			ObjectPool.instance.RegisterObj<GFX>("Spark", "", 2);
			GFX first = ObjectPool.instance.GetObj<GFX>("Spark");
			first.Setup(new Vector3(1, 2, 0));
			Assert.NotNull(ObjectPool.instance.GetObj<GFX>("Spark"));
			Assert.Null(ObjectPool.instance.GetObj<GFX>("Spark"));
			Assert.Equal(new Vector3(1, 2, 0), first.transform.position);

			// Once its lifeTime has passed, the effect deactivates itself, and the pool hands the
			// same copy out again.
			play.Do("wait " + (first.lifeTime + 0.1f));
			Assert.False(first.gameObject.activeSelf);
			Assert.Same(first, ObjectPool.instance.GetObj<GFX>("Spark"));
		}
	}
}
