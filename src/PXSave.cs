using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using GameSecurity;
using UnityEngine;

/// <summary>The player's save: kept as JSON under one PlayerPrefs key, loaded on first use.</summary>
public class PXSave
{
	private const string Key = "PXSave";

	private static PXSave m_Instance;

	public static PXSave instance
	{
		get
		{
			if (m_Instance == null) (m_Instance = Load()).playerName = ZallaDexLogin.GameServer.playerInfo.nick.Split('|')[0]; // the signed-in account's name
			return m_Instance;
		}
	}

	// player
	public string playerName = "";
	public string playerTitle = "";
	public safeInt level;
	public safeInt xp;
	public safeInt isVIP;
	public int TeachProgress = 8; // the tutorial is not in the scripts: a new player has done it

	// currencies
	public safeDouble coin;
	public safeDouble gem;
	public safeDouble TransCrystal;
	public safeInt credit;

	// mahjong
	public safeInt win;
	public safeInt topPoint;
	public safeDouble topCoin;
	public string coinUp;
	public string xpUp;

	// tap battle
	public safeInt NowLevel;
	public bool IsKillBoss;
	public safeDouble ReincarnCount;
	public DateTime LastTransTime;
	public safeInt Peeling;
	public bool[] Heros = new bool[5] { true, false, false, false, false };
	public int NowHeros = 1;
	public bool[] NewAttack = new bool[6];
	public DateTime OfflineTime;
	public DateTime CashSkillAutoClearanceTime; // PxTapGameControl.m_CashSkillAutoClearanceTime, kept across starts
	public DateTime[] CashSkillTime = new DateTime[3]; // the other cash skills' end times: touch, pets not dying, BakemonoTonTon
	public DateTime PetAdsTime;
	public int Daily_PetLevel;

	// daily, week and activity bosses
	public safeInt DailyBoss;
	public safeInt DailyBossHP;
	public DateTime WeekBossOverTime;
	public DateTime WeekBoss_SSRTime;
	public DateTime WeekBoss_URTime;
	public DateTime WeekBoss_LGTime;
	public DateTime ActivityBossOverTime;
	public DateTime ActivityBoss_SSRTime;
	public DateTime ActivityBoss_URTime;
	public DateTime ActivityBoss_LGTime;
	public string[] AB_Number = new string[6];

	// statistics
	public safeDouble KillBakemonoCount;
	public safeDouble KillMoneyBakemonoCount;
	public safeDouble KillBossCount;
	public safeDouble Daily_KillBakemonoCount;
	public safeDouble Daily_KillMoneyBakemonoCount;
	public safeDouble Daily_KillBossCount;
	public safeDouble AllPetDeathCount;
	public safeDouble TouchCount;
	public safeDouble CritCount;
	public safeInt SkillCount;
	public safeDouble MaxLevel;
	public safeDouble MaxCoin;
	public safeDouble TcCount;
	public safeDouble MaxPetDps;
	public safeInt MaxPetLv;

	// pets: PetForm's saved state, one entry a pet
	public int[] PetLv = new int[33];
	public int[] PetState = new int[33];
	public int[] PetEvolution = new int[33];
	public int[] PetSkillCount = new int[33];
	public int[] PetStrengthenCount = new int[33];
	public string[] PetRebornTime = new string[33];

	// the hero: its level and next price, its skills, the new attacks' modes (the battle holds them; see Hero)
	public safeInt CharacterLV = 1;
	public double SpendCoin = 5;
	public int[] SkillLv = new int[6];
	public int[] SkillState = new int[6];
	public string[] UsageTime = { "", "", "", "", "", "" };
	public int TouchAttackState;
	public int SlideAttackState;
	private bool m_HeroLoaded;

	// equipment: the equipped items (HeroForm.m_EM1xx..6xx), the points spent: artifact points by artifact number,
	// skill points, one equipment point an entry (the id of the item it raised)
	public string[][] Equipped;
	public int[] AFPoints = new int[30];
	public int[] SkillPoints = new int[6];
	public System.Collections.Generic.List<string> EMUp = new System.Collections.Generic.List<string>();
	private bool m_EquipmentLoaded;

	private static JsonSerializerOptions Options = new JsonSerializerOptions { NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };

	private static FieldInfo[] Fields { get { return typeof(PXSave).GetFields(BindingFlags.Public | BindingFlags.Instance); } }

	private static PXSave Load()
	{
		PXSave save = new PXSave();
		if (!PlayerPrefs.HasKey(Key)) return save;
		JsonObject json = (JsonObject)JsonNode.Parse(PlayerPrefs.GetString(Key));
		foreach (FieldInfo f in Fields)
		{
			JsonNode node;
			if (!json.TryGetPropertyValue(f.Name, out node)) continue;
			if (f.FieldType == typeof(safeInt)) f.SetValue(save, (safeInt)node.Deserialize<int>(Options));
			else if (f.FieldType == typeof(safeDouble)) f.SetValue(save, (safeDouble)node.Deserialize<double>(Options));
			else f.SetValue(save, JsonSerializer.Deserialize(node, f.FieldType, Options));
		}
		return save;
	}

	/// <summary>Picks the coin-up and xp-up items that the player holds on the server.</summary>
	public void FetchItem()
	{
		coinUp = null;
		xpUp = null;
		for (int i = 0; i < 9; i++)
		{
			if (coinUp == null && ZallaDexLogin.GameServer.ItemList["ITC0" + i].AsInt > 0) coinUp = "ITC0" + i;
			if (xpUp == null && ZallaDexLogin.GameServer.ItemList["ITE0" + i].AsInt > 0) xpUp = "ITE0" + i;
		}
	}

	/// <summary>Writes the save into PlayerPrefs; flush also writes PlayerPrefs to disk at once.</summary>
	public static void save(bool flush = false)
	{
		instance.OfflineTime = ZallaDexLogin.GameServer.ServerTime;
		if (instance.m_HeroLoaded) Hero(false);
		if (instance.m_EquipmentLoaded) Equipment(false);
		PxTapGameControl game = PxTapGameControl.instance;
		if (game != null)
		{
			instance.CashSkillAutoClearanceTime = game.m_CashSkillAutoClearanceTime;
			instance.CashSkillTime = new[] { game.m_CashSkillTouchOverTime, game.m_CashSkillPetNotDeathOverTime, game.m_CashSkillBakemonoTonTonOverTime };
		}
		JsonObject json = new JsonObject();
		foreach (FieldInfo f in Fields)
		{
			object value = f.GetValue(instance);
			if (value is safeInt) value = (int)(safeInt)value;
			else if (value is safeDouble) value = (double)(safeDouble)value;
			json[f.Name] = JsonSerializer.SerializeToNode(value, Options);
		}
		PlayerPrefs.SetString(Key, json.ToJsonString());
		if (flush) PlayerPrefs.Save();
	}

	/// <summary>The hero between the save and the battle: load (at the battle's start) puts the level, price and modes into
	/// the battle and lends it the skills' arrays; else the level, price and modes are taken back.</summary>
	public static void Hero(bool load)
	{
		PXSave s = instance;
		PxTapGameControl game = PxTapGameControl.instance;
		HeroForm hero = HeroForm.instance;
		HeroSkillForm skill = HeroSkillForm.instance;
		s.m_HeroLoaded = true;
		if (load)
		{
			game.m_CharacterLV = s.CharacterLV;
			hero.m_SpendCoin = s.SpendCoin;
			hero.m_TouchAttackState = s.TouchAttackState;
			hero.m_SlideAttackState = s.SlideAttackState;
			skill.m_SkillLv = s.SkillLv;
			skill.m_SkillState = s.SkillState;
			skill.m_UsageTime = s.UsageTime;
			return;
		}
		s.CharacterLV = game.m_CharacterLV;
		s.SpendCoin = hero.m_SpendCoin;
		s.TouchAttackState = hero.m_TouchAttackState;
		s.SlideAttackState = hero.m_SlideAttackState;
	}

	/// <summary>The equipment between the save and the forms: load (once EquipmentForm holds the owned items) puts back the
	/// equipped items, the skill points and the levels that the equipment points raised; else they are taken back.</summary>
	public static void Equipment(bool load)
	{
		PXSave s = instance;
		EquipmentForm form = EquipmentForm.instance;
		string[][] em = { HeroForm.m_EM1xx, HeroForm.m_EM2xx, HeroForm.m_EM3xx, HeroForm.m_EM4xx, HeroForm.m_EM5xx, HeroForm.m_EM6xx };
		s.m_EquipmentLoaded = true;
		if (load)
		{
			for (int i = 0; i < 6; i++)
			{
				if (s.Equipped != null) s.Equipped[i].CopyTo(em[i], 0);
				form.m_SkillPoints[i] = s.SkillPoints[i];
				for (int j = 0; j < EquipmentForm.GetEMQuantity(i); j++)
				{
					string[,] have = EquipmentForm.Page(i);
					have[j, 4] = (int.Parse(have[j, 4]) + s.EMUp.FindAll(id => id == have[j, 1]).Count).ToString();
				}
			}
			form.m_EMPoints = s.EMUp.Count;
			return;
		}
		s.Equipped = em;
		s.AFPoints = new int[30];
		for (int i = 0; i < 6; i++) s.SkillPoints[i] = form.m_SkillPoints[i];
		for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++) s.AFPoints[int.Parse(ArtifactForm.instance.GetAFHave(i, 0))] = form.m_AFPoints[i];
	}

	private static double Balance(InGameCurrency currency)
	{
		switch (currency)
		{
		case InGameCurrency.gem: return instance.gem;
		case InGameCurrency.TransCrystal: return instance.TransCrystal;
		case InGameCurrency.credit:
		case InGameCurrency.GameCoin: return instance.credit;
		default: return instance.coin;
		}
	}

	private static void Change(InGameCurrency currency, double amount)
	{
		PxTapGameControl.SaveSoon();
		switch (currency)
		{
		case InGameCurrency.gem: instance.gem = instance.gem + amount; break;
		case InGameCurrency.TransCrystal: instance.TransCrystal = instance.TransCrystal + amount; break;
		case InGameCurrency.credit:
		case InGameCurrency.GameCoin: instance.credit = (int)(instance.credit + amount); break;
		default: instance.coin = instance.coin + amount; break;
		}
	}

	public static bool canAfford(ItemCost cost)
	{
		return Balance(cost.currency) >= cost.amount;
	}

	/// <summary>Takes the price from the player's currency, down to 0 at most as the server does; false if it fell short.</summary>
	public static bool pay(ItemCost cost)
	{
		bool afford = canAfford(cost);
		Change(cost.currency, -Math.Min(cost.amount, Balance(cost.currency)));
		return afford;
	}

	public static bool pay(InGameCurrency currency, double amount)
	{
		return pay(new ItemCost(currency, amount));
	}

	public static void earnCurrency(InGameCurrency currency, double amount)
	{
		Change(currency, amount);
		if (currency == InGameCurrency.TransCrystal) instance.TcCount = instance.TcCount + amount;
		if (instance.coin > instance.MaxCoin) instance.MaxCoin = instance.coin;
	}
}
