// Stand-in for the game server's tables (ZallaDexLogin), which are not here: the data the stand-in server
// starts with, as compact tables. The names are the ones the scripts look for (M1/M8/M9 trophies, D1/DV/D9/DSH
// dailies, the mall's and the equipment shop's exchange rates, the coin bank's build requirements).
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

namespace ZallaDexLogin
{
	/// <summary>A trophy, daily or mission: achieved when the stat reaches goal (a daily counts from the day's start when growth).</summary>
	class Rule
	{
		public string name, stat;
		public double goal;
		public bool growth, daily;
		public Reward reward = new Reward();
		public int coin, xp;
	}

	static class ServerData
	{
		/// <summary>The currencies in the order of the game's InGameCurrency (Reward.rewardEnum indexes it).</summary>
		public static string[] Currencies = { "coin", "gem", "TransCrystal", "credit" };

		// the tutorial that claims the M8 trophies is not in the scripts: a new player has done it (TeachProgress 8)
		public static string NewAccount = "{\"fbID\":\"\",\"checkinTotal\":0," +
			"\"stats\":{\"coin\":0,\"gem\":0,\"TransCrystal\":0,\"credit\":0,\"xp\":0,\"playerLvl\":1,\"TeachProgress\":8},\"items\":{}," +
			"\"achieve\":{\"vip\":0,\"gemBought\":0},\"collected\":{" + string.Join(",", Ids(1, 8).Select(k => "\"M800" + k + "\":1")) + "},\"daily\":{},\"base\":{},\"mission\":{\"n\":0,\"base\":0}," +
			"\"cp\":{\"cp\":1,\"cpmax\":1,\"cpxp\":0},\"build\":{\"rank\":1,\"upgrade\":0}}";

		// the weekly boss: six tiers (bossNumber WB00k), their full HP and the crystals of a win
		public static int[] BossHP = { 39000, 420000, 1350000, 19200000, 43200000, 120000000 };
		public static int[] BossCrystals = { 5, 10, 20, 50, 100, 200 };

		/// <summary>Items the server gives for nothing when bought (boss HP, the artifact draw paid in crystals by the client, cash items).</summary>
		public static string[] FreeItems = "WBNHP WBRHP WBSRHP WBSSRHP WBURHP WBLGHP ABNHP ABRHP ABSRHP ABSSRHP ABURHP ABLGHP AFbuy 101s 111s 121s 131s 141s 151s 161s".Split(' ');

		/// <summary>Equipment boxes: how many items and the equipment they are drawn from (WP + the equipment id).</summary>
		public static Dictionary<string, int> Boxes = new Dictionary<string, int> { { "SmallBox", 3 }, { "MiddleBox", 6 }, { "BigBox", 12 } };
		public static string[] Equipment = Ids(101, 130).Concat(Ids(201, 211)).Concat(Ids(301, 313)).Concat(Ids(401, 410))
			.Concat(Ids(501, 516)).Concat(Ids(601, 610)).Select(i => "WP" + i).ToArray();

		// from to pay receive [remarks]: the mall's rates, then the equipment shop's daily slots (store<N>sale)
		public static ExchangeRate[] Rates = new[] {
			"gem coin 10 1000", "gem coin 50 6000", "gem coin 100 13000", "gem credit 10 10", "gem credit 50 60", "gem cpup 50 1",
			"gem WP101 100 1 store1sale", "gem SmallBox 100 1 store2sale", "gem MiddleBox 250 1 store3sale",
			"gem BigBox 450 1 store4sale", "gem Peeling 200 1 store5sale", "gem PetRandomUP 150 1 store6sale" }
			.Concat(Ids(2, 6).Select(i => "gem FaceImage0" + i + " 100 1"))
			.Concat("SPY001 SPY002 SPY003 SPY004 SPY005 SPY006 DR001 DR002 DR003 DR004 DR005 SP001 SP002 SP003 SP004 SP005".Split(' ').Select(s => "credit " + s + " 10 1"))
			.Concat(Ids(2, 10).Select(i => "coin PICITD" + i.ToString("00") + " 5000 1"))
			.Concat(Ids(2, 20).Select(i => "coin PICITP" + i.ToString("00") + " 5000 1"))
			.Concat(Ids(0, 8).Select(i => "gem ITC0" + i + " " + (10 * i + 10) + " 1"))
			.Concat(Ids(0, 8).Select(i => "gem ITE0" + i + " " + (10 * i + 10) + " 1"))
			.Select(Rate).ToArray();

		// achievements M1<id><tier>: the stat that the game reports and the five tiers' goals; a tier pays 10/20/30/50/100 gems
		static string[] M1 = {
			"MaxLevel 10 50 100 500 1000", "KillBakemonoCount 100 1000 10000 50000 100000", "KillBossCount 10 100 500 1000 5000",
			"KillMoneyBakemonoCount 5 50 200 500 1000", "TouchCount 1000 10000 100000 500000 1000000", "CritCount 100 1000 10000 50000 100000",
			"SkillCount 10 100 500 1000 5000", "ReincarnCount 1 5 10 50 100", "MaxCoin 1e6 1e9 1e12 1e15 1e18", "TcCount 10 100 1000 10000 100000",
			"MaxPetLv 100 500 1000 2000 3000", "MaxPetDps 1e6 1e9 1e12 1e15 1e18", "AllPetDeathCount 1 10 50 100 500", "DailyBoss 1 7 30 100 365" };
		static int[] M1Gems = { 10, 20, 30, 50, 100 };

		// name stat goal [reward amount]: a reward that is no currency is an item; stat + counts from the day's start; - is always reached
		public static Rule[] Trophies = M1.SelectMany((g, id) => Enumerable.Range(0, 5).Select(t =>
				"M1" + id.ToString("00") + (t + 1) + " " + g.Split(' ')[0] + " " + g.Split(' ')[t + 1] + " gem " + M1Gems[t]))
			.Concat(Ids(1, 8).Select(k => "M800" + k + " TeachProgress " + k + " gem 5"))
			.Concat(new[] { "M9001 DailyBoss 1 gem 20", "M9002 DailyBoss 2 08 1", "M9003 DailyBoss 3 TransCrystal 10", "M9004 DailyBoss 4 09 1",
				"M9005 DailyBoss 5 10 1", "M9006 DailyBoss 6 11 1", "M9007 DailyBoss 7 101 1",
				"TLE00001 win 1 TLE00001 1", "TLE00002 win 10 TLE00002 1", "TLE00003 win 100 TLE00003 1" })
			.Select(s => Parse(s, false)).ToArray();

		public static Rule[] Dailies = new[] {
			"D1001 +KillBakemonoCount 100 gem 5", "D1002 +KillBossCount 10 gem 5", "D1003 +TouchCount 500 gem 5", "D1004 +KillMoneyBakemonoCount 3 TransCrystal 5",
			"DV001 vip 1 gem 50", "D9001 +DailyBoss 1" }
			.Concat(Ids(1, 6).Select(k => "DSH0" + k + " - 0"))
			.Select(s => Parse(s, true)).ToArray();

		// the mahjong missions, one after another: mName count coin xp stat (counted from the mission's start)
		public static Rule[] Missions = new[] { "mplay-1 3 500 100 games", "mwin-1 1 800 150 win", "mplay-2 10 2000 300 games", "mwin-2 5 3000 500 win", "mplay-3 30 6000 800 games" }
			.Select(s => { string[] w = s.Split(' '); return new Rule { name = w[0], goal = int.Parse(w[1]), coin = int.Parse(w[2]), xp = int.Parse(w[3]), stat = w[4] }; }).ToArray();

		/// <summary>The coin bank's ranks 2..200: a rank costs 200 × rank coins and produces a tenth of it an hour.</summary>
		public static JSONClass BuildReq = (JSONClass)JSON.Parse("{\"array\":[" + string.Join(",", Ids(2, 200).Select(r =>
			"{\"type\":\"coinProd\",\"rank\":" + r + ",\"currency\":\"coin\",\"price\":" + 200 * r + "}")) + "]}");

		static IEnumerable<int> Ids(int first, int last) { return Enumerable.Range(first, last - first + 1); }

		static ExchangeRate Rate(string s)
		{
			string[] w = s.Split(' ');
			return new ExchangeRate { from = w[0], to = w[1], pay = int.Parse(w[2]), receive = int.Parse(w[3]), remarks = w.Length > 4 ? w[4] : "", readme = w[1] };
		}

		static Rule Parse(string s, bool daily)
		{
			string[] w = s.Split(' ');
			Rule r = new Rule { name = w[0], stat = w[1].TrimStart('+'), growth = w[1][0] == '+', goal = double.Parse(w[2], System.Globalization.CultureInfo.InvariantCulture), daily = daily };
			if (w.Length > 3)
			{
				int c = Array.IndexOf(Currencies, w[3]);
				r.reward = new Reward { rewardType = c < 0 ? 1 : 0, rewardEnum = Math.Max(c, 0), item = c < 0 ? w[3] : "", amount = int.Parse(w[4]) };
			}
			return r;
		}
	}
}
