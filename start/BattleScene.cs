using System.Linq;
using UnityEngine;

namespace Start
{
	/// <summary>The tap battle's part of the scene "loading": the forms, the controller with its monsters, map, hero,
	/// HUD (m_Clontrol) and panels, as the scene holds them. The fields left null here are filled by the stand-in.</summary>
	static class BattleScene
	{
		// the maps of LevelSceneBG.Init: the prefab Map/<name> holds its number
		static readonly string[] Maps = { "plain_1", "forest_2", "river_3", "harbor_4", "snow_5", "ocean_6", "siege_7", "mountains_8", "swamp_9", "desert_10" };
		// the pets' prefabs Parfeb/Pet/<code>, in the order of PxTapGameControl.m_PetParfebName
		static readonly string[] Pets = { "PT001", "PT004", "PT005", "PT006", "PT007", "PT008", "PT009", "PT010", "PT016", "PT019", "PT022", "PT023", "PT024", "PT025", "PT026", "PT027",
			"PT034", "PT035", "PT036", "PT038", "PT039", "PT028", "PT041", "PT042", "PT043", "PT044", "PT045", "PT046", "PT047", "PT053", "PT054", "PT055", "PT059" };

		public static void Build()
		{
			// Each map's number is its index in Maps, so reordering Maps renumbers the maps.
			// Resources.Load returns null for a missing prefab, and this line then throws.
			for (int i = 0; i < Maps.Length; i++) Resources.Load<BattleMapItem>("Map/" + Maps[i]).m_MapNumber = i;
			// a pet prefab holds its number, colour and two bullets; a bullet flies m_BulletsSpeed x attack-interval frames
			for (int i = 0; i < Pets.Length; i++)
			{
				PetAbility pet = Resources.Load<PetAbility>("Parfeb/Pet/" + Pets[i]);
				pet.m_Number = i;
				pet.m_BulletsSpeed = 20;
				// With 33 pets, indices 0–14 get type 0 (15 pets), 15–19 type 1 (5), 20–25 type 2
				// (6) and 26–32 type 3 (7). Inserting a pet into Pets shifts every later pet's
				// type and number.
				pet.m_Type = (PetAbility.PetType)(i < 15 ? 0 : i < 20 ? 1 : i < 26 ? 2 : 3); // as many of a colour as its laser pool holds
				// Each call adds another pair of bullet children to the loaded prefab, so Build is
				// meant to run once.
				pet.m_Bullets = new[] { Child<PetBullets>(pet.gameObject, "m_Bullets[0]"), Child<PetBullets>(pet.gameObject, "m_Bullets[1]") };
			}
			// the hero's 4xx equipment effect is placed at the first child of its mark
			foreach (string mark in new[] { "GKLatkmahon", "GKRatkmahon" })
				if (Resources.Load<GFX>(mark).transform.childCount == 0) new GameObject("fx").transform.SetParent(Resources.Load<GFX>(mark).transform, false);

			Root<HeroForm>("HeroForm");
			Root<HeroSkillForm>("HeroSkillForm");
			Root<OtherSkillForm>("OtherSkillForm");
			Root<ArtifactForm>("ArtifactForm");
			Root<PetForm>("PetForm");
			Root<EquipmentForm>("EquipmentForm");
			Root<SoulEquipmentForm>("SoulEquipmentForm");
			NewAtvice atvice = Root<NewAtvice>("NewAtvice");

			FloatTextPanel floats = Root<FloatTextPanel>("FloatTextPanel");
			floats.m_MaxCount = 10;
			// The label child is the float-text template; it is kept inactive and only copied.
			floats.m_TextObj = Child<UILabel>(floats.gameObject, "m_TextObj").gameObject;
			floats.m_TextObj.AddComponent<FloatText>().m_ShowPostiton = new Vector3(0, -50, 0);
			floats.m_TextObj.SetActive(false);

			Child<UILabel>(Root<VideoSwitch>("VideoSwitch").gameObject, "m_txt");

			PxTapGameControl game = new GameObject("PxTapGameControl").AddComponent<PxTapGameControl>();
			GameObject g = game.gameObject;
			game.m_BossBirthPos = Child(g, "m_BossBirthPos", new Vector3(0, 900, 0));
			game.m_BossExitPos = Child(g, "m_BossExitPos", new Vector3(700, 100, 0));
			game.m_TouchPanel = Child(g, "m_TouchPanel");
			game.m_TouchPanel.AddComponent<BoxCollider>();
			game.m_WobblePanel = new[] { Child(g, "m_WobblePanel[0]") };
			game.m_FlyReward = new FlyReward[2];
			// Five character slots, with slot 0 as the current character.
			game.m_AllCharacter = Enumerable.Range(0, 5).Select(i => Child<Character>(g, "m_AllCharacter[" + i + "]")).ToArray();
			game.m_NowCharacter = game.m_AllCharacter[0];
			// the boss windows, closed
			game.m_DailyBossUI = Window<DailyBossTask>("DailyBossWindow", "DailyBossTask");
			game.m_WeekBossUI = Window<WeekBossPanel>("WeekBossWindow", "WeekBossPanel");
			game.m_ActivityBossUI = Window<ActivityBossPanel>("ActivityBossWindow", "ActivityBossPanel");
			game.m_WeekBossResultsUI = Root<WeekBossChallengeResults>("WeekBossChallengeResults");
			game.m_WeekBossResultsUI.gameObject.SetActive(false);
			game.m_HeroChange = Child<HeroChange>(g, "m_HeroChange");
			game.m_HeroChange.gameObject.AddComponent<BoxCollider>();

			// the monsters: 3 to a map, 6 bosses to a map, the money monster and the daily bosses
			LevelBakemono monsters = game.m_LevelBakemono = Child<LevelBakemono>(g, "m_LevelBakemono");
			// 30 = 3 monsters × 10 maps, and 60 = 6 bosses × 10 maps. The "00" format names them
			// Bakemono01…Bakemono30 and Boss01…Boss60, while the daily bosses below get no padding
			// (DailyBoss1…DailyBoss3).
			monsters.m_Bakemono = Enumerable.Range(1, 30).Select(i => Monster(monsters, "Bakemono" + i.ToString("00"), false)).ToArray();
			monsters.m_Boss = Enumerable.Range(1, 60).Select(i => Monster(monsters, "Boss" + i.ToString("00"), true)).ToArray();
			monsters.m_MoneyBoss = Monster(monsters, "MoneyBakemono", false);
			monsters.m_MoneyBoss.m_isMoneybakemono = true;
			monsters.m_DailyBoss = Enumerable.Range(1, 3).Select(i => Monster(monsters, "DailyBoss" + i, true)).ToArray();
			// Both the current monster and the not-killed boss start as the first regular monster,
			// which is not a boss.
			game.m_NowBakemono = game.m_NotKillBoss = monsters.m_Bakemono[0];

			LevelSceneBG map = game.m_LevelSceneBG = Child<LevelSceneBG>(g, "m_LevelSceneBG");
			map.m_MapScale = Child<UISprite>(map.gameObject, "m_MapScale");
			map.m_MapScale.height = 1280;
			map.m_Warning = Child<UISprite>(map.gameObject, "m_Warning").gameObject;
			map.m_Warning.SetActive(false);
			map.m_MagicArray = Child(map.gameObject, "m_MagicArray");
			map.m_MagicArray.SetActive(false);
			map.m_Effect = Child(map.gameObject, "m_Effect");
			map.m_Effect.SetActive(false);

			// the HUD: the boss button and timer hold their labels, the features panel holds the fields
			UI_Control ui = game.m_Clontrol = Child<UI_Control>(g, "m_Clontrol");
			GameObject u = ui.gameObject;
			ui.m_BossBut = Child(u, "m_BossBut");
			ui.m_BossButtxt = Child<UILabel>(ui.m_BossBut, "m_BossButtxt");
			ui.m_BossTimeTxtObj = Child(u, "m_BossTimeTxtObj");
			ui.m_BossTimeTxt = Child<UILabel>(ui.m_BossTimeTxtObj, "m_BossTimeTxt");
			ui.m_BossTimeBar = Child<UISprite>(ui.m_BossTimeTxtObj, "m_BossTimeBar");
			ui.m_BakemonoNewAttackUI = new[] { Child<UIWidget>(u, "m_BakemonoNewAttackUI[0]") };
			GameObject features = ui.m_FeaturesPanelUI = Child(u, "m_FeaturesPanelUI");
			ui.m_CharacterSkillField = Child<CharacterSkillField>(features, "m_CharacterSkillField");
			ui.m_SummonPetField = Child<SummonPetField>(features, "m_SummonPetField");
			PetInfo petInfo = Closed<PetInfo>(u, "m_PetInfoUI");
			// One row per pet, with the row index equal to the pet's number.
			ui.m_SummonPetField.m_Item = Enumerable.Range(0, Pets.Length).Select(i => PetRow(ui.m_SummonPetField, petInfo, i)).ToArray();
			// the pet enhancement overview, opened by its button; its pet sprites are named by number
			PetWeapon weapon = Closed<PetWeapon>(u, "m_PetWeaponUI");
			// The sprite children are named "0"…"32", matching the pet numbers.
			weapon.m_PetSprite = Enumerable.Range(0, Pets.Length).Select(i => Child<UISprite>(weapon.gameObject, i.ToString())).ToArray();
			// The array only has its length; every entry is null.
			weapon.m_Quantity = new UILabel[Pets.Length];
			// The button is stored on the HUD and gets its click in the same statement.
			UIEventListener.Get(ui.m_PetWeaponBtn = Child(u, "m_PetWeaponBtn")).onClick = go => weapon.gameObject.SetActive(true);
			UIEventListener.Get(Child(weapon.gameObject, "Close")).onClick = go => weapon.gameObject.SetActive(false);
			PetEary eary = Root<PetEary>("PetEary");
			eary.m_BG = Child<UISprite>(eary.gameObject, "m_BG");
			// The background starts fully transparent.
			eary.m_BG.color = new Color(1, 1, 1, 0);
			ui.m_ArtifactField = Child<ArtifactField>(features, "m_ArtifactField");
			// the artifacts: the buy button with its reveal, 30 rows (closed) and the detail that a row opens
			ArtifactField artifacts = ui.m_ArtifactField;
			AFInfo afInfo = Closed<AFInfo>(artifacts.gameObject, "m_AFInfo");
			artifacts.m_AFItem = Enumerable.Range(0, 30).Select(i => Closed<AFItem>(artifacts.gameObject, "m_AFItem[" + i + "]")).ToArray();
			// All 30 rows share the one detail panel.
			foreach (AFItem row in artifacts.m_AFItem) row.m_AFInfo = afInfo;
			AFBuyItem buy = artifacts.m_AFBuyItem = Child<AFBuyItem>(artifacts.gameObject, "m_AFBuyItem");
			buy.gameObject.AddComponent<BoxCollider>();
			// The buy button holds the same array as the field, not a copy.
			buy.m_AFItem = artifacts.m_AFItem;
			buy.m_SetColor = new UISprite[1];
			buy.m_ShowPanel = Closed<ArtifactShow>(buy.gameObject, "m_ShowPanel");
			buy.m_ShowPanel.m_Btn = buy;
			ui.m_OtherItemField = Child<OtherItemField>(features, "m_OtherItemField");
			ui.m_OtherItemField.m_ProgressBar = new GameObject[4];
			ui.m_OtherItemField.m_Progress = new UISprite[4];
			ui.m_OtherItemField.m_ProgressTxt = new UILabel[4];
			// the cash skills: the item each uses and the timer it starts
			ui.m_OtherItemField.m_CashItem = Enumerable.Range(0, 4).Select(i => Child<CashItem>(ui.m_OtherItemField.gameObject, "m_CashItem[" + i + "]")).ToArray();
			for (int i = 0; i < 4; i++)
			{
				// Slot 0 uses item "101s" and slot 3 uses "131s".
				ui.m_OtherItemField.m_CashItem[i].m_ItemID = "1" + i + "1s";
				// The skill index is the slot index.
				ui.m_OtherItemField.m_CashItem[i].m_Skill = i;
			}
			EquipmentField equipment = ui.m_EquipmentField = Child<EquipmentField>(features, "m_EquipmentField");
			EquipmentShop shop = Closed<EquipmentShop>(equipment.gameObject, "m_EmShopUI");
			shop.m_Item = new EquipmentItem[6];
			shop.m_NowHeros = new GameObject[5];
			shop.m_Btn = Child(shop.gameObject, "m_Btn");
			shop.m_Btn.AddComponent<UISprite>();
			shop.m_Btn.AddComponent<BoxCollider>();
			shop.m_BoxEM = Closed<EarnEquipment>(shop.gameObject, "m_BoxEM");
			shop.m_BoxEM.m_Item = new EquipmentItem[12];
			equipment.m_EmShopUI = shop.gameObject;
			equipment.m_EmListUI = Closed<Transform>(equipment.gameObject, "m_EmListUI").gameObject;
			equipment.m_EmStockUI = Closed<HeroEquipmentStock>(equipment.gameObject, "m_EmStockUI");
			HeroEquipmentStock stock = equipment.m_EmStockUI;
			stock.m_EqBtn = new GameObject[6];
			stock.m_EqNewItemMask = new GameObject[6];
			stock.m_EqForm = new UISprite[6];
			stock.m_EqBtnIcon = new UISprite[6];
			stock.m_EqItem = new EquipmentItem[30];
			stock.m_AllHeros = new GameObject[5];
			stock.m_ShopUI = shop.gameObject;
			equipment.m_EmStateUI = Closed<HeroEquipmentState>(equipment.gameObject, "m_EmStateUI");
			equipment.m_SolEmStockUI = Closed<HeroSoulEquipmentStock>(equipment.gameObject, "m_SolEmStockUI");
			equipment.m_EMlevelUpUI = Closed<EquipmentLevelUP>(equipment.gameObject, "m_EMlevelUpUI");
			equipment.m_EMlevelUpUI.m_Item = new UILabel[30];
			ui.m_PetDeathPanel = Closed<PetDeath>(u, "m_PetDeathPanel");
			ui.m_PetDeathPanel.m_Btn = Button(ui.m_PetDeathPanel.gameObject, "m_Btn");
			ui.m_PetDeathPanel.m_AdsBtn = Button(ui.m_PetDeathPanel.gameObject, "m_AdsBtn");
			ui.m_PetDeathPanel.m_rowHeight = 100;
			UIEventListener.Get(Child(ui.m_PetDeathPanel.gameObject, "Close")).onClick = go => ui.m_PetDeathPanel.gameObject.SetActive(false);
			ui.m_HeroSkill = Enumerable.Range(0, 6).Select(i => Child<HeroSkill>(u, "m_HeroSkill[" + i + "]")).ToArray();
			for (int i = 0; i < ui.m_HeroSkill.Length; i++)
			{
				ui.m_HeroSkill[i].m_SkillNumber = i;
				ui.m_HeroSkill[i].gameObject.AddComponent<BoxCollider>();
			}
			// Hero reads ui.m_HeroSkill and equipment.m_EmStockUI, so it must run after both are
			// filled above. Bosses needs the boss windows built earlier in Build.
			Hero(ui, equipment);
			game.m_ChangeCharacter1 = game.m_ChangeCharacter2 = game.m_ChangeCharacter3 = game.m_ChangeCharacter4 = true;
			Activity(game, atvice);
			Bosses(game, ui);
		}

		/// <summary>The hero field (level-up, the six skills, reincarnation, the two new attacks, their
		/// pop-ups), the hero cut-in and the new attacks' effects.</summary>
		static void Hero(UI_Control ui, EquipmentField equipment)
		{
			CharacterSkillField field = ui.m_CharacterSkillField;
			GameObject f = field.gameObject;
			field.m_HeroItem = Child<HeroItem>(f, "m_HeroItem");
			field.m_HeroItem.m_LvBtn = Button(field.m_HeroItem.gameObject, "m_LvBtn");
			field.m_HeroItem.m_EmStockUI = equipment.m_EmStockUI;
			HeroSkillInOf info = Closed<HeroSkillInOf>(f, "m_SkillInOf");
			field.m_SkillItem = new HeroSkillItem[6];
			for (int i = 0; i < 6; i++)
			{
				HeroSkillItem item = field.m_SkillItem[i] = Child<HeroSkillItem>(f, "m_SkillItem[" + i + "]");
				item.m_SkillNumber = i;
				item.m_Btn = Button(item.gameObject, "m_Btn");
				item.m_SkillInOf = info;
				// Every skill row shares the HUD's six-button array rather than a copy.
				item.m_SkillBtn = ui.m_HeroSkill;
			}
			HeroReincarnItem re = field.m_ReincarnItem = Child<HeroReincarnItem>(f, "m_ReincarnItem");
			re.m_ReBtn = Button(re.gameObject, "m_ReBtn");
			re.m_ReInOf = Closed<HeroAllSkill>(re.gameObject, "m_ReInOf");
			re.m_ReInOf.m_HeroIcon = new UISprite[5];
			re.m_ReInOf.m_SkillIcon = new UISprite[6];
			re.m_ReInOf.m_SkillName = new UILabel[6];
			re.m_ReInOf.m_SkillText = new UILabel[6];
			re.m_ReInOf.m_SkillUD = new UILabel[6];
			re.m_ReInOf.m_SkillCD = new UILabel[6];
			re.m_Re = Closed<HeroReincarn>(re.gameObject, "m_Re");
			re.m_Re.m_HeroIcon = new UISprite[5];
			// the guild skill's row (its info is the skills' info), its cast button m_Icon with the timer and masks, its exp bar;
			// closed until the hero tab's button reads the guild (SetSkill, wired as the scene wires it)
			GuildSkill guild = Child<GuildSkill>(f, "m_GuildSkill");
			guild.m_SkillInof = info;
			guild.m_Icon = Closed<UISprite>(guild.gameObject, "m_Icon");
			guild.m_TimeTxt = Child<UILabel>(guild.m_Icon.gameObject, "m_TimeTxt");
			guild.m_CDMask = Child<UISprite>(guild.m_Icon.gameObject, "m_CDMask");
			guild.m_StartMask = Child<UISprite>(guild.m_Icon.gameObject, "m_StartMask");
			guild.m_Exp = Closed<Transform>(guild.gameObject, "m_Exp").gameObject;
			guild.m_ExpBar = Child<UISprite>(guild.m_Exp, "m_ExpBar");
			guild.m_ExpValue = Child<UILabel>(guild.m_Exp, "m_ExpValue");
			ui.m_ChUIMenuBut = Child(ui.gameObject, "m_ChUIMenuBut");
			// EventDelegate resolves the method by its name. Renaming SetSkill breaks this click
			// without a compile error, and the same holds for Collect, Setup and OnShareClick
			// below.
			ui.m_ChUIMenuBut.AddComponent<UIButton>().onClick.Add(new EventDelegate(guild, "SetSkill"));
			NewAttack(f, "m_TouchAttack", NewAttackItem.ItemType.Touch);
			NewAttack(f, "m_SlideAttack", NewAttackItem.ItemType.Slide);

			HeroCharacter cutIn = Root<HeroCharacter>("HeroCharacter");
			cutIn.m_HeroPic = new UISprite[5];
			cutIn.m_HeroShadowPic = new GameObject[5];
			cutIn.m_BlackBG = Child(cutIn.gameObject, "m_BlackBG");
			cutIn.m_CloseBtn = new[] { Child(cutIn.m_BlackBG, "m_CloseBtn") };

			// the pools' prefabs: a touch mark takes a tap; the slash's mark is its aim, 0.4 (256 pixels) from where it starts
			Resources.Load<NewAttackTouchEffect>("TouchAttack1").gameObject.AddComponent<BoxCollider>();
			Resources.Load<NewAttackTouchEffect>("TouchAttack2").gameObject.AddComponent<BoxCollider>();
			Resources.Load<NewAttackSlideEffect>("SlideAttack1").m_Aims.transform.localPosition = new Vector3(0.4f, 0, 0);
		}

		static void NewAttack(GameObject parent, string name, NewAttackItem.ItemType type)
		{
			NewAttackItem item = Child<NewAttackItem>(parent, name);
			item.m_ItemType = type;
			item.m_ItemList = Child(item.gameObject, "m_ItemList");
			item.m_ItemBtns = new GameObject[3];
			item.m_ItemBtnLock = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				item.m_ItemBtns[i] = Button(item.m_ItemList, "m_ItemBtns[" + i + "]");
				item.m_ItemBtnLock[i] = Child(item.m_ItemBtns[i], "m_ItemBtnLock");
			}
		}

		/// <summary>The boss windows: the HUD's m_DailyBossBtn opens the daily boss's, each has tabs to the others and a close
		/// button. The daily window's BossBtn is m_EnterDailyBut; the week and activity panels hold their six bosses, the CP
		/// buttons, the scroll view that picks a boss and the enter button. The week bosses are prefabs, index 6 × NN + rarity.</summary>
		static void Bosses(PxTapGameControl game, UI_Control ui)
		{
			DailyBossTask daily = game.m_DailyBossUI;
			daily.buttons = Enumerable.Range(0, 7).Select(i => Child<TrophyBossButt>(daily.gameObject, "buttons[" + i + "]")).ToArray();
			// The HUD's enter button and the daily panel's BossBtn are one object.
			ui.m_EnterDailyBut = daily.BossBtn = Child(daily.gameObject, "BossBtn");
			ui.m_EnterWeekBut = Child(BossPanel(game.m_WeekBossUI, "m_WBBossDate"), "m_EnterWeekBut");
			ui.m_EnterActivityBut = Child(BossPanel(game.m_ActivityBossUI, "m_ABBossDate"), "m_EnterActivityBut");
			// "WB00" + k gives WB001…WB006, and it only keeps three digits for k below 10.
			game.m_LevelBakemono.m_WeekBoss = Enumerable.Range(1, 6).Select(k =>
			{
				Bakemono b = Resources.Load<Bakemono>("WeekBoss/WB00" + k);
				b.m_FixedPos = new Vector3(0, 100, 0);
				b.m_isBoss = true;
				return b;
			}).ToArray();

			// These are the inactive roots made by Window, not the panels, so opening a window
			// shows its panel. Tab i opens windows[i], so tabs and windows must stay in the same
			// order.
			GameObject[] windows = { daily.transform.parent.gameObject, game.m_WeekBossUI.transform.parent.gameObject, game.m_ActivityBossUI.transform.parent.gameObject };
			string[] tabs = { "DailyTab", "WeekTab", "ActivityTab" };
			foreach (GameObject w in windows)
			{
				for (int i = 0; i < tabs.Length; i++)
				{
					// The copy is needed because a for loop's variable is shared by every
					// iteration. A lambda that captured i would read 3 at click time and index
					// past windows.
					GameObject open = windows[i];
					UIEventListener.Get(Child(w, tabs[i])).onClick = go => OpenPanelButton.Open(open);
				}
				UIEventListener.Get(Child(w, "Close")).onClick = go => OpenPanelButton.Open(null);
			}
			UIEventListener.Get(ui.m_DailyBossBtn = Child(ui.gameObject, "m_DailyBossBtn")).onClick = go => OpenPanelButton.Open(windows[0]);
		}

		/// <summary>A week or activity boss panel's content m_Panel: the CP buttons (sprites), the scroll view and the six boss rows.</summary>
		static GameObject BossPanel(MonoBehaviour panel, string rows)
		{
			System.Type t = panel.GetType();
			GameObject content = Child(panel.gameObject, "m_Panel");
			// Type.GetField finds only public fields. A panel type without a public field of this
			// exact name makes GetField return null, and SetValue then throws.
			t.GetField("m_Panel").SetValue(panel, content);
			foreach (string b in new[] { "m_UseCP1Btn", "m_UseCP3Btn", "m_UseCP5Btn" }) t.GetField(b).SetValue(panel, Child<UISprite>(content, b).gameObject);
			UIPanel scroll = Child<UIPanel>(content, "m_BossScrollView");
			scroll.gameObject.AddComponent<UIScrollView>();
			t.GetField("m_BossScrollView").SetValue(panel, scroll);
			System.Reflection.FieldInfo f = t.GetField(rows);
			System.Array all = System.Array.CreateInstance(f.FieldType.GetElementType(), 6);
			for (int i = 0; i < all.Length; i++)
			{
				// A new array of a reference type holds nulls, so row.GetType() would throw. The
				// element type of the rows field must therefore be a struct, and row is a boxed
				// default of it.
				object row = all.GetValue(i);
				GameObject go = Child(scroll.gameObject, rows + "[" + i + "]");
				foreach (System.Reflection.FieldInfo e in row.GetType().GetFields())
					if (typeof(Component).IsAssignableFrom(e.FieldType)) e.SetValue(row, Child(go, e.Name).AddComponent(e.FieldType));
				// The fields were set on the boxed copy, not on the array slot. Without writing
				// the box back, the row stays empty.
				all.SetValue(row, i);
			}
			f.SetValue(panel, all);
			// The returned content object is where the caller finds the enter button.
			return content;
		}

		/// <summary>The offline report and coin button, the VIP icon, and NewAtvice's activity buttons and panels.</summary>
		static void Activity(PxTapGameControl game, NewAtvice atvice)
		{
			GameObject g = game.gameObject, u = game.m_Clontrol.gameObject;
			UI_Control ui = game.m_Clontrol;
			ui.m_OfflineCoinBtn = Child<OfflineCoin>(u, "m_OfflineCoinBtn").gameObject;
			game.m_VipIcon = new[] { Child<UISprite>(u, "m_VipIcon[0]") };

			// the offline auto-clear report, closed: the coin and crystal rows (icon, figure) and the level row's icon
			OfflineAttack offline = game.m_OfflineAttackUI = Closed<OfflineAttack>(g, "m_OfflineAttackUI");
			GameObject o = offline.gameObject;
			// Index 0 is the coin row and index 1 the crystal row. Index 2 has no text, since
			// m_ItemTxt holds only two labels.
			offline.m_ItemObj = Enumerable.Range(0, 3).Select(i => Child<UISprite>(o, "m_ItemObj[" + i + "]").gameObject).ToArray();
			offline.m_CoinObj = offline.m_ItemObj[0];
			offline.m_TransCrystalObj = offline.m_ItemObj[1];
			offline.m_GetCoinTxt = Child<UILabel>(o, "m_GetCoinTxt");
			offline.m_GetTransCrystalTxt = Child<UILabel>(o, "m_GetTransCrystalTxt");
			offline.m_ItemTxt = new[] { offline.m_GetCoinTxt.gameObject, offline.m_GetTransCrystalTxt.gameObject };
			offline.m_LevelUpCount = Child<UILabel>(o, "m_LevelUpCount");
			offline.m_LevelUpCount.gameObject.AddComponent<TextFx.TextFxNGUI>();

			// the HUD's trophy, daily and friend buttons open NewAtvice's panels (closed, their badges off); the trophy
			// button also sets up the 14 achievement rows at their first tier, and its panel holds the statistics tab;
			// the daily panel holds the VIP daily; the friend panel is the friends window (Scenes.Social)
			ui.m_TrophyBtn = atvice.m_TrophyBtn = Child(u, "m_TrophyBtn");
			ui.m_DailyBtn = atvice.m_DailyBtn = Child(u, "m_DailyBtn");
			ui.m_FriendBtn = atvice.m_FriendBtn = Child(u, "m_FriendBtn");
			atvice.m_NewTrophyMask = Closed<UISprite>(ui.m_TrophyBtn, "m_NewTrophyMask");
			atvice.m_NewDailyMask = Closed<UISprite>(ui.m_DailyBtn, "m_NewDailyMask");
			atvice.m_NewFriendMask = Closed<UISprite>(ui.m_FriendBtn, "m_NewFriendMask");
			atvice.m_TrophyPanel = Closed<Transform>(atvice.gameObject, "m_TrophyPanel").gameObject;
			atvice.m_DailyPanel = Closed<Transform>(atvice.gameObject, "m_DailyPanel").gameObject;
			UIButton trophyBtn = ui.m_TrophyBtn.AddComponent<UIButton>();
			for (int i = 0; i < 14; i++)
			{
				TrophyButt row = Child<TrophyButt>(atvice.m_TrophyPanel, "TrophyButt[" + i + "]");
				row.TaskProgress = new UISprite[5];
				row.collectButton = Child<UISprite>(row.gameObject, "collectButton");
				Button(row.collectButton.gameObject, row, "Collect");
				// One UIButton holds all 14 Setup calls, in row order. Row i gets "i × 5", so row
				// 0 gets "0", row 3 gets "15" and row 13 gets "65".
				trophyBtn.onClick.Add(new EventDelegate(row, "Setup", (i * 5).ToString()));
			}
			AllStatistics stats = Child<AllStatistics>(atvice.m_TrophyPanel, "AllStatistics");
			Button(Child(stats.gameObject, "m_ShareBtn"), stats, "OnShareClick");
			VIPButt vip = Child<VIPButt>(atvice.m_DailyPanel, "VIPButt");
			vip.Btn = Child<UISprite>(vip.gameObject, "Btn").gameObject;
			Button(vip.Btn, vip, "Collect");
			UIEventListener.Get(Child(atvice.m_DailyPanel, "Close")).onClick = go => atvice.m_DailyPanel.SetActive(false);
		}

		// a pet's row: closed until the pet can be hired; its head sprites are the pet's icon, normal and evolved
		static PetItem PetRow(SummonPetField field, PetInfo info, int i)
		{
			PetItem row = Closed<PetItem>(field.gameObject, "m_Item[" + i + "]");
			row.m_Number = i;
			row.m_PetInfoUI = info;
			row.m_Btn = Button(row.gameObject, "m_Btn");
			// Substring(3) keeps the code's last two characters. "PT016" gives "PT0161h" and
			// "PT0163h", and "PT001" gives "PT0011h" and "PT0013h". Pet codes must stay five
			// characters long.
			row.m_EvolutionAvatarName = new[] { "PT0" + Pets[i].Substring(3) + "1h", "PT0" + Pets[i].Substring(3) + "3h" };
			row.m_SkillSprite = new UISprite[7];
			return row;
		}

		/// <summary>
		/// Gives the object a sprite and a collider, but no click handler.
		/// </summary>
		static GameObject Button(GameObject parent, string name)
		{
			GameObject go = Child(parent, name);
			go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		static Bakemono Monster(LevelBakemono parent, string name, bool boss)
		{
			Bakemono b = Child<Bakemono>(parent.gameObject, name);
			b.m_FixedPos = new Vector3(0, 100, 0);
			b.m_isBoss = boss;
			return b;
		}

		// a button (with its collider) whose click calls method on target, as the scene wires it
		static void Button(GameObject go, MonoBehaviour target, string method)
		{
			go.AddComponent<BoxCollider>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
		}

		static T Window<T>(string window, string name) where T : Component
		{
			GameObject go = new GameObject(window);
			// The root starts inactive, which hides the child even though the child's own object
			// is active.
			go.SetActive(false);
			return Child<T>(go, name);
		}

		static T Closed<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			T component = go.GetComponent<T>();
			// A new object already has a Transform, which cannot be added twice. This reuse is
			// what lets Closed<Transform> return the object's own Transform.
			return component != null ? component : go.AddComponent<T>();
		}

		static T Root<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		static GameObject Child(GameObject parent, string name) { return Child(parent, name, Vector3.zero); }

		static GameObject Child(GameObject parent, string name, Vector3 at)
		{
			GameObject go = new GameObject(name);
			// worldPositionStays is false, so the position given is taken as local to the parent.
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = at;
			return go;
		}

		static T Child<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }
	}
}
