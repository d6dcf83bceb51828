/*
 * Tests the pet field of the tap battle. Open boots a run, waits three seconds, sets the coins and
 * opens the pet menu. Row reads one pet's row, and Click presses that row's main button, whose
 * action follows its title (Hire, Level up, Learn Skill, Evolve, Revive). Many tests write PetForm
 * fields directly and then wait a few tenths of a second so the rows redraw before they are read.
 * Price rebuilds the level cost the rows should show.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	public class PetTests
	{
		const string Field = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_SummonPetField";
		static PxTapGameControl Game { get { return PxTapGameControl.instance; } }
		static PetForm Pets { get { return PetForm.instance; } }
		static PetItem Row(int i) { return Game.m_Clontrol.m_SummonPetField.m_Item[i]; }

		/// <summary>The battle under way, the pet field open, the player holding coins.</summary>
		static Play Open(double coins)
		{
			// The coins are set after the three-second wait, so whatever the run holds by then is
			// replaced.
			Play play = new Play().Loaded();
			play.Do("wait 3");
			PXSave.instance.coin = coins;
			play.Do("click PxTapGameControl/m_Clontrol/m_PetUIMenuBut");
			return play;
		}

		static void Click(Play play, int pet) { play.Do("click " + Field + "/m_Item[" + pet + "]/m_Btn"); }

		/// <summary>
		/// Until gives up silently after 600 steps, which is 60 s of game time; the assertion after
		/// it is what fails.
		/// </summary>
		static void Until(Play play, Func<bool> done) { for (int i = 0; i < 600 && !done(); i++) play.Do("wait 0.1"); }

		// the price of level lv+1 (ceil(S·1.075^lv), ×10 evolved)
		static double Price(int pet, int lv, int evolved = 0) { return Math.Ceiling(Pets.GetSoldCoin(pet) * (evolved == 1 ? 10 : 1) * Math.Pow(1.075f, lv)); }

		[Fact]
		public void AHiredPetJoinsTheBattleAndStaysAfterARestart()
		{
			// 60 coins less the 50 for hiring leave 10, and the hired pet starts at level 1 with 5
			// DPS.
			Play play = Open(60);
			Assert.Equal("Hire 50", Row(0).m_BtnTitle.text + " " + Row(0).m_SpendCoinText.text);
			Click(play, 0);
			Assert.Equal(10, (double)PXSave.instance.coin);
			Assert.Equal("1 5", Row(0).m_LvText.text + " " + Row(0).m_DpsText.text);
			Assert.True(Game.m_Pet[0].gameObject.activeSelf);
			Assert.Equal(1, Game.m_PetCount);

			PXSave.save();
			play.Restart();
			play.Loaded();
			Assert.True(Game.m_Pet[0].gameObject.activeSelf);
			Assert.Equal(1, Game.m_PetCount);
			Assert.Equal(5, Pets.GetAllDPS());
		}

		[Fact]
		public void LevelsByOneTenHundredAndMaxChargeTheShownPriceAndRaiseTheDps()
		{
			Play play = Open(1e8);
			Click(play, 0);
			// With the skill count set to 7, the button keeps levelling instead of offering a
			// skill.
			Pets.m_SkillCount[0] = 7;
			// Steps of 1, 10 and 100 levels, then 0, which buys as many levels as the coins reach.
			foreach (int n in new[] { 1, 10, 100, 0 })
			{
				play.Do("send " + Field + " OnLvUpxN " + n);
				string shown = Row(0).m_SpendCoinText.text;
				double coin = PXSave.instance.coin, dps = Pets.GetAllDPS();
				int lv = Pets.GetLv(0);
				Click(play, 0);
				double paid = coin - PXSave.instance.coin;
				Assert.Equal(shown, ACValue.instance.SetString(paid));
				// The charge is the sum of the prices of each level crossed, with 50 as the base.
				// For example, going from level 1 by one costs Price(0, 1) = ceil(50 · 1.075) =
				// 54.
				Assert.Equal(Enumerable.Range(lv, Pets.GetLv(0) - lv).Sum(l => Price(0, l)), paid);
				Assert.True(Pets.GetAllDPS() > dps && Game.m_DPSTxt.text == ACValue.instance.SetString(Pets.GetAllDPS()));
				// A step of n raises the level by exactly n, while the max step stops only when
				// the coins left can't pay the next level.
				if (n > 0) Assert.Equal(lv + n, Pets.GetLv(0));
				else Assert.True(paid + Price(0, Pets.GetLv(0)) > coin);
			}
		}

		[Fact]
		public void ASkillIsLearnedAtItsLevelAndItsBonusApplies()
		{
			Play play = Open(2000);
			Click(play, 0);
			play.Do("send " + Field + " OnLvUpxN 10");
			Click(play, 0);
			// Ten levels from 1 reach level 11, where the button offers the first skill instead of
			// a level.
			Assert.Equal("Learn Skill 1", Row(0).m_BtnTitle.text + " " + Row(0).m_BtnText.text);
			double coin = PXSave.instance.coin, dps = Pets.GetDps(0);
			Click(play, 0);
			// The skill costs five times the level price at level 10: ceil(50 · 2.06103 · 5) =
			// ceil(515.26) = 516 coins.
			Assert.Equal(coin - Math.Ceiling(50 * Math.Pow(1.075, 10) * 5), (double)PXSave.instance.coin);
			Assert.Equal(1, Pets.GetSkillCount(0));
			Assert.Equal(dps * 1.5, Pets.GetDps(0));
			Assert.Equal("Level up ×10", Row(0).m_BtnTitle.text);
		}

		[Fact]
		public void APetAtLevelThousandEvolvesToItsEvolvedNameIconAndSkills()
		{
			Play play = Open(0);
			Pets.m_Lv[0] = 1000;
			Pets.m_State[0] = 1;
			Pets.m_SkillCount[0] = 7;
			// Exactly the evolving price, ceil(10.75 · 50 · 1.075^1000), so the click leaves 0
			// coins.
			PXSave.instance.coin = Math.Ceiling(10.75f * 50 * Math.Pow(1.075f, 1000));
			play.Do("wait 0.3");
			Assert.Equal("Evolve", Row(0).m_BtnTitle.text);
			Click(play, 0);
			Assert.Equal(0, (double)PXSave.instance.coin);
			// Evolving moves the pet to level 1001 and resets its learned skills to 0.
			Assert.Equal("1 1001 0", Pets.GetEvolution(0) + " " + Pets.GetLv(0) + " " + Pets.GetSkillCount(0));
			Assert.Equal("Mega Critical Slime PT0013h", Row(0).m_HeroName.text + " " + Row(0).m_Head.spriteName);
			// An evolved pet's level price carries the ×10 factor of Price.
			Assert.Equal(ACValue.instance.SetString(Price(0, 1001, 1)), Row(0).m_SpendCoinText.text);
			Pets.m_Lv[0] = 1010;
			play.Do("wait 0.3");
			Assert.Equal("Learn Skill 1", Row(0).m_BtnTitle.text + " " + Row(0).m_BtnText.text);
		}

		[Fact]
		public void PetsShootTheMonsterForTheirDpsAndLasersHitWhileTheyRoam()
		{
			Play play = Open(50);
			Click(play, 0);
			double hp = Game.m_NowBakemono.HP;
			play.Do("wait 1.5");
			// After 1.5 s the monster has lost exactly one hit of the pet's 5 DPS.
			Assert.Equal(hp - 5, Game.m_NowBakemono.HP);
			play.Do("wait 6");
			Assert.Equal("1 / 10", Game.m_Clontrol.m_LevelPointLabel.text);

			Until(play, () => Game.m_TouchPanel.activeSelf);
			Game.m_PetASaddSkill = true;
			play.Do("wait 1.2"); // the bullets in flight land
			Game.m_NowBakemono.HP = 1000;
			play.Do("wait 2.1");
			// With the laser flag set and a fresh 1000 HP, the damage taken in 2.1 s is a positive
			// multiple of 5, and none of pet 0's bullets is still active.
			Assert.True(Game.m_NowBakemono.HP < 1000 && (1000 - Game.m_NowBakemono.HP) % 5 == 0);
			Assert.DoesNotContain(Game.m_Pet[0].m_Bullets, b => b.gameObject.activeSelf);
		}

		[Fact]
		public void ABossKillsAPetThatGemsReviveButNoAd()
		{
			Play play = Open(50);
			Click(play, 0);
			PXSave.instance.NowLevel = 4; // the boss of level 5 attacks from 5 s on
			ArtifactForm.instance.m_PetDeathPossibility = -2000; // and always hits
			// The tap is made with 1e9 damage at point 9, and the damage is put back to 1 straight
			// after it.
			Game.m_LevelPoint = 9;
			HeroForm.instance.m_AttackDamage = 1e9;
			play.Do("tap m_TouchPanel");
			HeroForm.instance.m_AttackDamage = 1;
			// State 3 marks the pet dead: its row counts down from just under 15 minutes, and the
			// total DPS falls to 0.
			Until(play, () => Pets.GetPetState(0) == 3);
			Assert.Matches("^0:14:5[0-9]$", Row(0).m_BtnText.text);
			Assert.Equal("Revive 59", Row(0).m_BtnTitle.text + " " + Row(0).m_SpendCoinText.text);
			Assert.Equal(0, Pets.GetAllDPS());

			PetDeath panel = Game.m_Clontrol.m_PetDeathPanel;
			Until(play, () => panel.gameObject.activeSelf);
			Assert.Contains("m_RebirthTime: 00 : 15 : 00\n", play.Do("show PxTapGameControl/m_Clontrol/m_PetDeathPanel"));
			Assert.Equal("29", panel.m_GemTxt.text);
			// The ad button leaves the pet dead, and the gem button with no gems only shows a
			// notice.
			play.Do("click PxTapGameControl/m_Clontrol/m_PetDeathPanel/m_AdsBtn");
			play.Do("click PxTapGameControl/m_Clontrol/m_PetDeathPanel/m_Btn");
			Assert.Equal("TextEffect/m_Label: Not enough gems\n", play.Do("show TextEffect"));
			Assert.Equal(3, Pets.GetPetState(0));

			// With exactly the 29 gems asked, reviving spends them all, sets state 1, brings the
			// pet back and closes the panel.
			PXSave.instance.gem = 29;
			play.Do("click PxTapGameControl/m_Clontrol/m_PetDeathPanel/m_Btn");
			Assert.Equal(0, (double)PXSave.instance.gem);
			Assert.Equal(1, Pets.GetPetState(0));
			Assert.True(Game.m_Pet[0].gameObject.activeSelf && !panel.gameObject.activeSelf);
		}

		[Fact]
		public void ADeadPetComesBackWhenItsTimeHasPassed()
		{
			Play play = Open(50);
			Click(play, 0);
			// A pet saved dead with ten minutes to go is still down after the restart, and its row
			// counts down from 0:9:5x.
			Pets.m_State[0] = 3;
			Pets.m_RebornTime[0] = DateTime.Now.AddMinutes(10).ToString();
			PXSave.save();
			play.Restart();
			play.Loaded();
			play.Do("wait 1.5");
			Assert.False(Game.m_Pet[0].gameObject.activeSelf);
			Assert.Matches("^0:9:5[0-9]$", Row(0).m_BtnText.text);

			Pets.m_RebornTime[0] = DateTime.Now.AddSeconds(-1).ToString();
			play.Do("wait 1.5");
			Assert.Equal(1, Pets.GetPetState(0));
			Assert.True(Game.m_Pet[0].gameObject.activeSelf);
		}

		[Fact]
		public void TheInfoPopupTheEnhancementOverviewAndTheBanner()
		{
			Play play = Open(50);
			Click(play, 0);
			play.Do("click " + Field + "/m_Item[0]/m_Info");
			string info = play.Do("show PxTapGameControl/m_Clontrol/m_PetInfoUI");
			Assert.Contains("m_Name: Critical Slime\n", info);
			Assert.Contains("m_Dps: DPS 5\n", info);
			Assert.Contains("m_Skill[1]: Skill 2: Not learned, Unlocks at 25\n", info);

			// All 33 pets are at +1 and pet 3 at +2, so the overview counts 1 of 33 at +2.
			for (int i = 0; i < 33; i++) Pets.m_StrengthenCount[i] = i == 3 ? 2 : 1;
			play.Do("click PxTapGameControl/m_Clontrol/m_PetWeaponBtn");
			PetWeapon weapon = Game.m_Clontrol.GetComponentInChildren<PetWeapon>();
			Assert.Equal("Strengthened pets: 1/33 , [00FFFF]Strengthened to +2[-][00FFFF], pet damage +2000%[-]", weapon.m_AllTxt.text);
			play.Do("click PxTapGameControl/m_Clontrol/m_PetWeaponUI/3");
			Assert.Equal("Thunder Goldwood +100% DPS", weapon.m_PetName.text + " " + weapon.m_Txt.text);

			play.Do("send PetEary ShowEnhancement 0");
			Assert.Equal("PetEary/m_PetName: Critical Slime evolved!\n", play.Do("show PetEary"));
		}

		[Fact]
		public void PricesFollowLevelEvolutionSkillAndTheArtifactDiscount()
		{
			Play play = Open(1e6);
			Assert.Equal("Hire 674", Row(2).m_BtnTitle.text + " " + Row(2).m_SpendCoinText.text);
			Pets.m_Lv[2] = 30; Pets.m_State[2] = 1; Pets.m_SkillCount[2] = 7;
			// An m_Upgrade_SD of 10 takes a tenth off the price. At level 30 the price is ceil(674
			// · 8.75496 · 0.9) = ceil(5310.76) = 5311.
			ArtifactForm.instance.m_Upgrade_SD = 10;
			play.Do("wait 0.3");
			Assert.Equal(ACValue.instance.SetString(Math.Ceiling(674 * Math.Pow(1.075f, 30) * 0.9f)), Row(2).m_SpendCoinText.text);
			Pets.m_SkillCount[2] = 1; // the second skill, learned from level 25
			play.Do("wait 0.3");
			// With only the first skill learned, the row offers the second, priced at five times
			// the level-25 price, less the tenth.
			Assert.Equal(ACValue.instance.SetString(Math.Ceiling(674 * Math.Pow(1.075, 25) * 5 * 0.9f)), Row(2).m_SpendCoinText.text);
			Pets.m_SkillCount[2] = 7;

			// a level the coins don't reach shows its price on a disabled button
			PXSave.instance.coin = 10;
			play.Do("send " + Field + " OnLvUpxN 0");
			Assert.Equal(ACValue.instance.SetString(Math.Ceiling(674 * Math.Pow(1.075f, 30) * 0.9f)), Row(2).m_SpendCoinText.text);
			Assert.False(Row(2).m_Btn.GetComponent<UnityEngine.BoxCollider>().enabled);
		}

		[Fact]
		public void DpsGrowsWithLevelSkillsStrengtheningAndTheFullSet()
		{
			Play play = Open(50);
			Click(play, 0);
			Assert.Equal(5, Pets.GetDps(0)); // floor(0.981 · 0.075 · 54 / 0.75)
			Pets.m_SkillCount[0] = 3; // +50% +100% own, +10% all pets
			Pets.m_StrengthenCount[0] = 2; // ×2
			play.Do("wait 0.3");
			// The skill bonuses add up, 1 + 0.5 + 1 + 0.1 = 2.6, and strengthening to +2 doubles
			// that: 5 · 2.6 · 2 = 26, compared to 4 decimals.
			Assert.Equal(5 * 2.6 * 2, Pets.GetDps(0), 4);
			for (int i = 0; i < 33; i++) Pets.m_StrengthenCount[i] = 2; // the full set +2: ×20
			play.Do("wait 0.3");
			Assert.Equal(5 * 2.6 * 2 * 20, Pets.GetDps(0), 3);

			Pets.m_SkillCount[1] = 1; // pet 1's first skill: tap damage +5%, kept once however often the rows refresh
			Pets.m_SkillCount[2] = 6; // pet 2: coins +10%, crit +1%
			play.Do("wait 1");
			Assert.Equal(5, Pets.m_DDMGpasu);
			Assert.Equal("10 0.01", Pets.GetPetSkillMoneyCoin() + " " + Pets.GetPetSkillCrit());
		}
	}
}
