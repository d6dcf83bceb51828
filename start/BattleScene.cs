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

		public static void Build()
		{
			for (int i = 0; i < Maps.Length; i++) Resources.Load<BattleMapItem>("Map/" + Maps[i]).m_MapNumber = i;

			Root<HeroForm>("HeroForm");
			Root<HeroSkillForm>("HeroSkillForm");
			Root<OtherSkillForm>("OtherSkillForm");
			Root<ArtifactForm>("ArtifactForm");
			Root<PetForm>("PetForm");
			Root<EquipmentForm>("EquipmentForm");
			Root<SoulEquipmentForm>("SoulEquipmentForm");
			Root<NewAtvice>("NewAtvice");

			FloatTextPanel floats = Root<FloatTextPanel>("FloatTextPanel");
			floats.m_MaxCount = 10;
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
			monsters.m_Bakemono = Enumerable.Range(1, 30).Select(i => Monster(monsters, "Bakemono" + i.ToString("00"), false)).ToArray();
			monsters.m_Boss = Enumerable.Range(1, 60).Select(i => Monster(monsters, "Boss" + i.ToString("00"), true)).ToArray();
			monsters.m_MoneyBoss = Monster(monsters, "MoneyBakemono", false);
			monsters.m_MoneyBoss.m_isMoneybakemono = true;
			monsters.m_DailyBoss = Enumerable.Range(1, 3).Select(i => Monster(monsters, "DailyBoss" + i, true)).ToArray();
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
			ui.m_ArtifactField = Child<ArtifactField>(features, "m_ArtifactField");
			ui.m_OtherItemField = Child<OtherItemField>(features, "m_OtherItemField");
			ui.m_OtherItemField.m_ProgressBar = new GameObject[4];
			ui.m_OtherItemField.m_Progress = new UISprite[4];
			ui.m_OtherItemField.m_ProgressTxt = new UILabel[4];
			EquipmentField equipment = ui.m_EquipmentField = Child<EquipmentField>(features, "m_EquipmentField");
			EquipmentShop shop = Closed<EquipmentShop>(equipment.gameObject, "m_EmShopUI");
			shop.m_Item = new EquipmentItem[6];
			equipment.m_EmShopUI = shop.gameObject;
			equipment.m_EmListUI = Closed<Transform>(equipment.gameObject, "m_EmListUI").gameObject;
			equipment.m_EmStockUI = Closed<HeroEquipmentStock>(equipment.gameObject, "m_EmStockUI");
			equipment.m_EmStateUI = Closed<HeroEquipmentState>(equipment.gameObject, "m_EmStateUI");
			equipment.m_SolEmStockUI = Closed<HeroSoulEquipmentStock>(equipment.gameObject, "m_SolEmStockUI");
			equipment.m_EMlevelUpUI = Closed<EquipmentLevelUP>(equipment.gameObject, "m_EMlevelUpUI");
			ui.m_PetDeathPanel = Closed<PetDeath>(u, "m_PetDeathPanel");
			ui.m_HeroSkill = Enumerable.Range(0, 6).Select(i => Child<HeroSkill>(u, "m_HeroSkill[" + i + "]")).ToArray();
			for (int i = 0; i < ui.m_HeroSkill.Length; i++)
			{
				ui.m_HeroSkill[i].m_SkillNumber = i;
				ui.m_HeroSkill[i].gameObject.AddComponent<BoxCollider>();
			}
			Hero(ui, equipment);
			game.m_ChangeCharacter1 = game.m_ChangeCharacter2 = game.m_ChangeCharacter3 = game.m_ChangeCharacter4 = true;
			ui.m_SummonPetField.m_Item = new PetItem[33];
		}

		/// <summary>The hero field (level-up and its ×N button, the six skills, reincarnation, the two new attacks, their
		/// pop-ups), the hero cut-in and the new attacks' effects.</summary>
		static void Hero(UI_Control ui, EquipmentField equipment)
		{
			CharacterSkillField field = ui.m_CharacterSkillField;
			GameObject f = field.gameObject;
			field.m_HeroItem = Child<HeroItem>(f, "m_HeroItem");
			field.m_HeroItem.m_LvBtn = Button(field.m_HeroItem.gameObject, "m_LvBtn");
			field.m_HeroItem.m_EmStockUI = equipment.m_EmStockUI;
			field.m_LvUpxNBtn = Button(f, "m_LvUpxNBtn");
			HeroSkillInOf info = Closed<HeroSkillInOf>(f, "m_SkillInOf");
			field.m_SkillItem = new HeroSkillItem[6];
			for (int i = 0; i < 6; i++)
			{
				HeroSkillItem item = field.m_SkillItem[i] = Child<HeroSkillItem>(f, "m_SkillItem[" + i + "]");
				item.m_SkillNumber = i;
				item.m_Btn = Button(item.gameObject, "m_Btn");
				item.m_SkillInOf = info;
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

		static T Window<T>(string window, string name) where T : Component
		{
			GameObject go = new GameObject(window);
			go.SetActive(false);
			return Child<T>(go, name);
		}

		static T Closed<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			return go.GetComponent<T>() ?? go.AddComponent<T>();
		}

		static T Root<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

		static GameObject Child(GameObject parent, string name) { return Child(parent, name, Vector3.zero); }

		static GameObject Child(GameObject parent, string name, Vector3 at)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			go.transform.localPosition = at;
			return go;
		}

		static T Child<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }
	}
}
