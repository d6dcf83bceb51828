// Stand-in for the types of the game's server client library (ZallaDexLogin), which is not here: the queries
// the scripts send, the records they read back and the callbacks' shapes (see GameServer.cs).
using System;
using SimpleJSON;
using UnityEngine;

namespace ZallaDexLogin
{
	/// <summary>A server answer: error is null on success, else why the request was refused.</summary>
	public delegate void ZallaDexProfileCallback(string error, string message);
	public delegate void ZallaDexJsonCallback(string error, JSONClass message);
	public delegate void ZallaDexFriendsCallback(string error, string[] friends);
	public delegate void ZallaDexPictureCallback(string error, Texture2D picture);

	public enum StatsAction { earn, spend, set }
	public enum ItemAction { buy, use, draw }
	public enum WeeklyBossAction { wbcpCheck, cpup, draw }
	public enum BuildAction { upgrade, complete, collect }

	public class StatsQuery
	{
		internal StatsAction action; internal string stat; internal double amount;
		public StatsQuery(StatsAction action, string stat, double amount) { this.action = action; this.stat = stat; this.amount = amount; }
	}

	public class ItemQuery
	{
		internal ItemAction action; internal string item; internal int qty;
		public ItemQuery(ItemAction action, string item, int qty) { this.action = action; this.item = item; this.qty = qty; }
	}

	public class WeeklyBossQuery
	{
		internal WeeklyBossAction action; internal string bossName; internal int? cp;
		public WeeklyBossQuery(WeeklyBossAction action, string bossName, int? cp) { this.action = action; this.bossName = bossName; this.cp = cp; }
	}

	public class BuildQuery
	{
		internal BuildAction action; internal int id;
		public BuildQuery(BuildAction action, int id, int n) { this.action = action; this.id = id; }
		public BuildQuery(BuildAction action, int id, string type, int n) : this(action, id, n) { }
	}

	public class ExchangeRate
	{
		public string from, to, remarks, readme;
		public int pay, receive;
	}

	/// <summary>rewardType 0: rewardEnum (the game's InGameCurrency) × amount; else amount × item.</summary>
	public class Reward
	{
		public int rewardType, rewardEnum, amount;
		public string item;
	}

	public class Trophy
	{
		public string TrophyName, progress;
		public bool achieved, collected;
		public Reward reward;
	}

	public class DailyMission : Trophy { }

	public class Mission
	{
		public int missionID, complete, count, coin, xp;
		public string mName;
	}

	public class Ranking { public string nick; }

	public class Building
	{
		public int id, rank, upgrade;
		public string type;
		public DateTime cooldown;
	}

	public partial class PlayerInfo
	{
		public int id, checkinTotal;
		public string pid, pass, fbID, nick;
	}

	public class GetAuthCodeResult { public string ReturnCode, ReturnMsg, AuthCode, TradeSeq, FacTradeSeq; }

	public class SDKResult
	{
		public string ReturnCode, ReturnMsg, PayResult, FacTradeSeq, PaymentType, Amount, Currency, MyCardTradeNo, MyCardType, PromoCode, SerialId;
	}
}
