// Stand-in for the game's server and its client (ZallaDexLogin.GameServer), which are not here: a plain
// in-process server. Every player's account is kept in one file (the setting GAME_SERVER, else server.json in
// the data folder), so several data folders (players) can share it; which account a client is lives in its data
// folder (PlayerPrefs). Each request loads the file, is answered from the account's state (a spend lowers the
// stat, a bought item is in ItemList, a claimed trophy is collected) or refused with an error string, is saved,
// and refreshes the client's copies (playerStats, ItemList, Trophy, Daily, LastMission, BuildList); callbacks are
// called at once, but a request sent by a callback is answered after that callback returns, as over a network.
// Sign-in and Facebook bind nothing and invite nobody; a share is only recorded in the account; a purchase receipt
// is always refused. ServerTime is the machine's clock plus Shift, which a test may set; a test
// may also set Down, and every request fails.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using SimpleJSON;
using UnityEngine;

namespace ZallaDexLogin
{
	public partial class GameServer
	{
		public static GameServer instance = new GameServer();
		/// <summary>What a test adds to the machine's clock.</summary>
		public static TimeSpan Shift;
		public static DateTime ServerTime { get { return DateTime.Now + Shift; } }
		/// <summary>A test's switch: the server is out of reach, every request fails.</summary>
		public static bool Down;

		// the client's copies of its account: made by the first use (the login), refreshed by each request
		static PlayerInfo info;
		static DateTime login;
		static JSONClass stats, items, achieve;
		static ZallaDexLogin.Trophy[] trophies;
		static DailyMission[] dailies;
		static Mission mission;
		static Building[] buildings;
		/// <summary>The whole state while a request runs (every account, the guilds).</summary>
		static JSONClass all;

		public static DateTime loginTime { get { Online(); return login; } }
		public static PlayerInfo playerInfo { get { Online(); return info; } }
		public static JSONClass playerStats { get { Online(); return stats; } }
		public static JSONClass ItemList { get { Online(); return items; } }
		public static JSONClass Achieve { get { Online(); return achieve; } }
		public static ZallaDexLogin.Trophy[] Trophy { get { Online(); return trophies; } }
		public static DailyMission[] Daily { get { Online(); return dailies; } }
		public static Mission LastMission { get { Online(); return mission; } }
		public static Building[] BuildList { get { Online(); return buildings; } }
		public static JSONClass BuildReq { get { return ServerData.BuildReq; } }
		public static ZallaDexLogin.ExchangeRate[] ExchangeRate { get { return ServerData.Rates; } }
		public static Texture2D ProfilePic { get { return null; } }

		public static void EmptyCallback(string error, string message) { }
		public static void Internetconnection(Action connected) { connected(); }
		public void MyCardInternetTest(Action connected) { connected(); }

		// ---- stats, items, exchange ----
		public static void statsQuery(StatsQuery q, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				Check(q.amount >= 0 || q.action == StatsAction.set, "a negative amount");
				if (q.action == StatsAction.spend) Pay(a, q.stat, q.amount);
				else a["stats"][q.stat].AsDouble = (q.action == StatsAction.earn ? a["stats"][q.stat].AsDouble : 0) + q.amount;
				return a["stats"][q.stat].Value;
			});
		}

		public static void itemQuery(ItemQuery q, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode owned = a["items"][q.item];
				if (q.action == ItemAction.buy)
				{
					ZallaDexLogin.ExchangeRate rate = ServerData.Rates.FirstOrDefault(r => r.to == q.item && r.remarks == "");
					Check(q.qty > 0 && (rate != null || ServerData.FreeItems.Contains(q.item)), "unknown item " + q.item);
					if (rate != null) Pay(a, rate.from, (double)rate.pay * q.qty);
					owned.AsInt = owned.AsInt + q.qty * (rate == null ? 1 : rate.receive);
					return owned.Value;
				}
				Check(q.qty >= 0 && owned.AsInt >= q.qty, "not enough " + q.item);
				owned.AsInt = owned.AsInt - q.qty;
				if (q.action == ItemAction.use) return owned.Value;
				// draw: an artifact the player does not have yet, for each AFbuy
				Check(q.item == "AFbuy" && q.qty > 0, "nothing to draw from " + q.item);
				JSONClass reply = new JSONClass();
				for (int i = 0; i < q.qty; i++)
				{
					string[] left = Enumerable.Range(0, 30).Select(n => "AF0" + n.ToString("00")).Where(n => a["items"][n].AsInt <= 0).ToArray();
					Check(left.Length > 0, "every artifact is owned");
					string af = left[UnityEngine.Random.Range(0, left.Length)];
					a["items"][af].AsInt = 1;
					reply["result"][i]["result"] = af;
				}
				return reply.ToString();
			});
		}

		/// <summary>An exchange of the mall: message is the amount received.</summary>
		public static void currencyExchange(string from, string to, int pay, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				ZallaDexLogin.ExchangeRate rate = ServerData.Rates.FirstOrDefault(r => r.from == from && r.to == to && r.pay == pay && r.remarks == "");
				Check(rate != null && ServerData.Currencies.Contains(to), "no such exchange");
				Pay(a, from, pay);
				a["stats"][to].AsDouble += rate.receive;
				return rate.receive.ToString();
			});
		}

		/// <summary>A purchase of the equipment shop's daily slot; a box's contents come back in wpInfo.</summary>
		public static void currencyExchangeTap(string from, string to, int pay, string remarks, string readme, ZallaDexJsonCallback cb)
		{
			ReplyJson(cb, a =>
			{
				ZallaDexLogin.ExchangeRate rate = ServerData.Rates.FirstOrDefault(r => r.from == from && r.to == to && r.pay == pay && r.remarks == remarks && r.remarks != "");
				Check(rate != null, "no such offer");
				Check(a["daily"]["DSH" + remarks.Replace("store", "").Replace("sale", "").PadLeft(2, '0')] == null, "already bought today");
				Pay(a, from, pay);
				JSONClass reply = new JSONClass();
				reply["wpInfo"] = new JSONArray();
				int count;
				if (!ServerData.Boxes.TryGetValue(to, out count)) a["items"][to].AsInt += rate.receive;
				for (int i = 0; i < count; i++)
				{
					string wp = ServerData.Equipment[UnityEngine.Random.Range(0, ServerData.Equipment.Length)];
					a["items"][wp].AsInt += 1;
					reply["wpInfo"][i]["toCur"] = wp;
					reply["wpInfo"][i]["readme"] = wp;
				}
				return reply.ToString();
			});
		}

		// ---- trophies, dailies, missions ----
		public static void achieveQuery(ZallaDexProfileCallback cb) { Reply(cb, a => "", true); }
		public static void dailyDoneQuery(ZallaDexProfileCallback cb) { Reply(cb, a => ""); }
		public static void trophyQuery(string trophyName, ZallaDexProfileCallback cb) { Reply(cb, a => Claim(a, ServerData.Trophies, trophyName)); }
		public static void dailyQuery(string trophyName, ZallaDexProfileCallback cb) { Reply(cb, a => Claim(a, ServerData.Dailies, trophyName)); }

		/// <summary>missionID 0 reloads LastMission; the current mission's id, once complete, pays it and moves to the next
		/// (the client's LastMission stays the claimed one until it reloads).</summary>
		public static void missionQuery(int missionID, ZallaDexProfileCallback cb)
		{
			Mission claimed = LastMission;
			Reply((error, message) => { if (missionID != 0) mission = claimed; if (cb != null) cb(error, message); }, a =>
			{
				if (missionID == 0) return "";
				Mission m = MissionOf(a);
				Check(m.missionID == missionID && m.complete >= m.count, "mission not complete");
				a["stats"]["coin"].AsDouble += m.coin;
				AddXP(a, m.xp);
				int n = a["mission"]["n"].AsInt + 1;
				a["mission"]["n"].AsInt = n;
				if (n < ServerData.Missions.Length) a["mission"]["base"].AsDouble = a["stats"][ServerData.Missions[n].stat].AsDouble;
				return "";
			});
		}

		public static void addXP(int xp, ZallaDexProfileCallback cb) { Reply(cb, a => { AddXP(a, xp); return a["stats"]["xp"].Value; }); }

		/// <summary>A mahjong hand's result: coin (signed) moves the coins; winner 1 or 2 is a win.</summary>
		public static void reportBattle(JSONClass result, ZallaDexJsonCallback cb)
		{
			ReplyJson(cb, a =>
			{
				JSONNode s = a["stats"];
				s["games"].AsInt += 1;
				if (result["winner"].AsInt == 1 || result["winner"].AsInt == 2)
				{
					s["win"].AsInt += 1;
					s["topPoint"].AsInt = Math.Max(s["topPoint"].AsInt, result["point"].AsInt);
				}
				s["coin"].AsDouble = Math.Max(0, s["coin"].AsDouble + result["coin"].AsDouble);
				return s.ToString();
			});
		}

		/// <summary>Every account by the stat, highest first (the player's own among them).</summary>
		public static Ranking[] readLeaderboard(string stat)
		{
			JSONNode accounts = Load()["accounts"];
			return Enumerable.Range(0, accounts.Count).Select(i => accounts[i]).OrderByDescending(a => a["stats"][stat].AsDouble)
				.Select(a => new Ranking { nick = a["nick"] }).ToArray();
		}

		/// <summary>"name|title": the title must be owned (TLE00000 always is).</summary>
		public static void changeNick(string nick, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				string title = nick.Contains("|") ? nick.Substring(nick.IndexOf('|') + 1) : "";
				Check(title == "" || title == "TLE00000" || a["items"][title].AsInt > 0, "title not owned");
				a["nick"] = nick;
				return nick;
			});
		}

		// ---- weekly boss: challenge points (one back an hour), the bosses, a reward when one is beaten ----
		public static void weeklyBossQuery(WeeklyBossQuery q, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode cp = a["cp"];
				int max = cp["cpmax"].AsInt, hours = (int)(ServerTime - When(cp["t"])).TotalHours;
				if (cp["cp"].AsInt >= max) cp["t"] = Stamp(ServerTime);
				else if (hours > 0)
				{
					cp["cp"].AsInt = Math.Min(max, cp["cp"].AsInt + hours);
					cp["t"] = Stamp(cp["cp"].AsInt >= max ? ServerTime : When(cp["t"]).AddHours(hours));
				}
				JSONClass info = new JSONClass();
				if (q.action == WeeklyBossAction.cpup)
				{
					Check(a["items"]["cpup"].AsInt > 0, "no cpup bought");
					a["items"]["cpup"].AsInt -= 1;
					cp["cp"].AsInt = max;
				}
				else if (q.action == WeeklyBossAction.draw)
				{
					int use = q.cp ?? 1;
					Check(use > 0 && cp["cp"].AsInt >= use, "not enough challenge points");
					cp["cp"].AsInt -= use;
					cp["cpxp"].AsInt += use;
					for (; max < 10 && cp["cpxp"].AsInt >= 10 * max; max++) cp["cpxp"].AsInt -= 10 * max;
					cp["cpmax"].AsInt = max;
					string boss = q.bossName ?? "WBnull";
					int tier = boss.Length == 5 && boss.StartsWith("WB") ? boss[4] - '0' : 0;
					if (tier >= 4 && tier <= 6)
					{
						info["reward"][0]["type"].AsInt = 1;
						info["reward"][0]["qty"].AsInt = 1;
						info["reward"][0]["result"] = boss.Replace("WB", "SOL");
						a["items"][boss.Replace("WB", "SOL")].AsInt += 1;
					}
					else if (tier >= 1 && tier <= 3)
					{
						info["reward"][0]["type"].AsInt = 0;
						info["reward"][0]["qty"].AsInt = ServerData.BossCrystals[tier - 1];
						a["stats"]["TransCrystal"].AsDouble += ServerData.BossCrystals[tier - 1];
					}
				}
				info["cpInfo"]["cp"].AsInt = cp["cp"].AsInt;
				info["cpInfo"]["cpmax"].AsInt = max;
				info["cpInfo"]["cpxp"].AsInt = cp["cpxp"].AsInt;
				info["cpInfo"]["cpnext"].AsInt = 10 * max;
				info["cpInfo"]["lt"].AsInt = 30;
				// the next point's time, as the client reads it: minutes since 1970 of that time + 3 h
				info["cpInfo"]["cpt"].AsInt = (int)Math.Ceiling((When(cp["t"]).AddHours(4) - new DateTime(1970, 1, 1)).TotalMinutes);
				for (int k = 0; k < 6; k++)
				{
					info["wbInfo"][k]["bossNumber"] = "WB00" + (k + 1);
					info["wbInfo"][k]["bossHP"].AsInt = ServerData.BossHP[k];
					info["wbInfo"][k]["reward01result"] = "SOL00" + (k + 1);
					info["wbInfo"][k]["reward02qty"].AsInt = ServerData.BossCrystals[k];
				}
				JSONClass reply = new JSONClass();
				reply["info"] = info;
				return reply.ToString();
			});
		}

		// ---- the coin bank ----
		public static void buildQuery(BuildQuery q, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode b = a["build"];
				int rank = b["rank"].AsInt;
				Check(q.id == 1, "no such building");
				if (q.action == BuildAction.upgrade)
				{
					Check(b["upgrade"].AsInt == 0 && rank < 200, "cannot upgrade");
					JSONNode req = ServerData.BuildReq["array"][rank - 1];
					Pay(a, req["currency"], req["price"].AsDouble);
					b["upgrade"].AsInt = rank + 1;
					return "";
				}
				if (q.action == BuildAction.complete)
				{
					Check(b["upgrade"].AsInt > 0, "no upgrade to complete");
					b["rank"].AsInt = b["upgrade"].AsInt;
					b["upgrade"].AsInt = 0;
					return "";
				}
				int coins = (int)(20 * rank * Math.Min((ServerTime - When(b["cooldown"])).TotalSeconds, 21600) / 3600);
				a["stats"]["coin"].AsDouble += coins;
				b["cooldown"] = Stamp(ServerTime);
				return "{\"reward\":" + coins + "}";
			});
		}

		// ---- sign-in, Facebook and billing: nothing outside is reached ----
		public static void bindFB(ZallaDexProfileCallback cb) { cb("no Facebook sign-in here", null); }
		public static void bindG(ZallaDexProfileCallback cb) { cb("no Google sign-in here", null); }
		public static void inviteFB(string title, ZallaDexFriendsCallback cb) { cb(null, new string[0]); }
		public static void LoadFbProfilePic(string fbid, ZallaDexPictureCallback cb) { cb("no Facebook here", null); }

		/// <summary>Nothing is posted: the share is kept in the account as it was asked.</summary>
		public static void shareToFB(string link, string title, string caption, string description, string picture)
		{
			Request(a =>
			{
				JSONClass share = new JSONClass();
				share["link"] = link; share["title"] = title; share["caption"] = caption; share["description"] = description; share["picture"] = picture;
				a["share"] = share;
				return "";
			}, false);
		}

		/// <summary>The developer payload of a new purchase.</summary>
		public static void getTransactionID(string sku, ZallaDexProfileCallback cb)
		{
			Reply(cb, a => { a["tx"].AsInt += 1; return a["id"].Value + "." + a["tx"].Value; });
		}

		public static void verifyTransaction(string payload, string sku, string receipt, string signature, ZallaDexProfileCallback cb)
		{
			cb("Receipt refused.", null);
		}

		// ---- the server ----
		class Refused : Exception { public Refused(string why) : base(why) { } }

		static void Check(bool ok, string why) { if (!ok) throw new Refused(why); }

		static void Pay(JSONClass a, string currency, double amount)
		{
			Check(a["stats"][currency].AsDouble >= amount, "not enough " + currency);
			a["stats"][currency].AsDouble -= amount;
		}

		static void AddXP(JSONClass a, int xp)
		{
			a["stats"]["xp"].AsInt += xp;
			a["stats"]["playerLvl"].AsInt = a["stats"]["xp"].AsInt / 1000 + 1;
		}

		static string Claim(JSONClass a, Rule[] rules, string name)
		{
			Rule r = rules.FirstOrDefault(x => x.name == name);
			Check(r != null, "unknown " + name);
			Check(Reached(a, r) >= r.goal, name + " not achieved");
			JSONNode done = a[r.daily ? "daily" : "collected"];
			Check(done[name] == null, name + " already collected");
			done[name].AsInt = 1;
			if (r.stat == "vip") a["achieve"]["vip"].AsDouble -= 1;
			if (r.reward.amount == 0) return "";
			string what = r.reward.rewardType == 0 ? ServerData.Currencies[r.reward.rewardEnum] : r.reward.item;
			JSONNode into = r.reward.rewardType == 0 ? a["stats"] : a["items"];
			into[what].AsDouble += r.reward.amount;
			return what;
		}

		/// <summary>How far a rule's stat is (for a daily counted from the day's start).</summary>
		static double Reached(JSONClass a, Rule r)
		{
			double v = r.stat == "vip" ? a["achieve"]["vip"].AsDouble : r.stat == "-" ? 0 : a["stats"][r.stat].AsDouble;
			return r.growth ? v - a["base"][r.name].AsDouble : v;
		}

		static Mission MissionOf(JSONClass a)
		{
			int n = a["mission"]["n"].AsInt;
			if (n >= ServerData.Missions.Length) return new Mission { mName = "" };
			Rule r = ServerData.Missions[n];
			int done = (int)(a["stats"][r.stat].AsDouble - a["mission"]["base"].AsDouble);
			return new Mission { missionID = n + 1, mName = r.name, count = (int)r.goal, complete = done, coin = r.coin, xp = r.xp };
		}

		static string File
		{
			get
			{
				string f = Environment.GetEnvironmentVariable("GAME_SERVER");
				return string.IsNullOrEmpty(f) ? Path.Combine(Application.persistentDataPath, "server.json") : f;
			}
		}

		static JSONClass Load() { return System.IO.File.Exists(File) ? (JSONClass)JSON.Parse(System.IO.File.ReadAllText(File)) : new JSONClass(); }

		static string Stamp(DateTime t) { return t.ToString("o", CultureInfo.InvariantCulture); }
		static DateTime When(JSONNode t) { return t == null ? ServerTime : DateTime.Parse(t, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind); }

		static void Online() { if (info == null) Request(a => "", true); }

		// as over a network, a request sent while a reply is handled is answered after that handler returns
		static bool replying;
		static System.Collections.Generic.List<Action> waiting = new System.Collections.Generic.List<Action>();

		static void Reply(ZallaDexProfileCallback cb, Func<JSONClass, string> act, bool achievements = false)
		{
			waiting.Add(() =>
			{
				string error = null, message = null;
				if (Down) error = "no connection";
				else try { message = Request(act, achievements); }
				catch (Refused r) { error = r.Message; }
				if (cb != null) cb(error, message);
			});
			if (replying) return;
			replying = true;
			try { while (waiting.Count > 0) { Action next = waiting[0]; waiting.RemoveAt(0); next(); } }
			finally { replying = false; waiting.Clear(); }
		}

		static void ReplyJson(ZallaDexJsonCallback cb, Func<JSONClass, string> act)
		{
			Reply((e, m) => cb(e, m == null ? null : (JSONClass)JSON.Parse(m)), act);
		}

		/// <summary>One request: this player's account (made on first sight), a new day's dailies, the action, the save, the client's copies.</summary>
		static string Request(Func<JSONClass, string> act, bool achievements)
		{
			JSONClass state = all = Load();
			string key = "GameServer.account", id = PlayerPrefs.GetInt(key, 0).ToString();
			if (state["accounts"][id] == null)
			{
				int n = Math.Max(state["next"].AsInt, 100000001);
				state["next"].AsInt = n + 1;
				id = n.ToString();
				JSONClass made = (JSONClass)JSON.Parse(ServerData.NewAccount);
				made["id"].AsInt = n;
				made["nick"] = "Player" + (n - 100000000) + "|TLE00000"; // each account's own name
				made["pass"] = Guid.NewGuid().ToString("N").Substring(0, 8);
				made["build"]["cooldown"] = Stamp(ServerTime);
				made["cp"]["t"] = Stamp(ServerTime);
				state["accounts"][id] = made;
				PlayerPrefs.SetInt(key, n);
			}
			JSONClass a = (JSONClass)state["accounts"][id];
			if (info == null)
			{
				login = ServerTime;
				if ((string)a["lastLogin"] != login.ToString("yyyy-MM-dd")) a["checkinTotal"].AsInt += 1;
				a["lastLogin"] = login.ToString("yyyy-MM-dd");
			}
			// the dailies start again at 14:00
			string day = ServerTime.AddHours(-14).ToString("yyyy-MM-dd");
			if ((string)a["day"] != day)
			{
				a["day"] = day;
				a["daily"] = new JSONClass();
				foreach (Rule r in ServerData.Dailies.Where(r => r.growth)) a["base"][r.name].AsDouble = a["stats"][r.stat].AsDouble;
			}
			a["seen"] = Stamp(ServerTime);
			string message = act(a);
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(File)));
			System.IO.File.WriteAllText(File, state.ToString());
			Refresh(a, achievements || info == null);
			return message;
		}

		static void Refresh(JSONClass a, bool achievements)
		{
			if (info == null)
			{
				info = new PlayerInfo();
				trophies = ServerData.Trophies.Select(r => new ZallaDexLogin.Trophy { TrophyName = r.name, reward = r.reward }).ToArray();
				dailies = ServerData.Dailies.Select(r => new DailyMission { TrophyName = r.name, reward = r.reward }).ToArray();
			}
			info.id = a["id"].AsInt;
			info.pid = info.id.ToString("000,000,000", CultureInfo.InvariantCulture).Replace(',', '.');
			info.pass = a["pass"];
			info.fbID = a["fbID"];
			info.nick = a["nick"];
			info.checkinTotal = a["checkinTotal"].AsInt;
			stats = (JSONClass)JSON.Parse(a["stats"].ToString());
			items = new JSONClass();
			JSONClass accountItems = (JSONClass)a["items"];
			for (int i = 0; i < accountItems.Count; i++)
				if (accountItems[i].AsInt > 0) items[accountItems.getKeyAt(i)].AsInt = accountItems[i].AsInt;
			if (achievements) achieve = (JSONClass)JSON.Parse(a["achieve"].ToString());
			Rule[] rules = ServerData.Trophies.Concat(ServerData.Dailies).ToArray();
			ZallaDexLogin.Trophy[] shown = trophies.Concat(dailies).ToArray();
			for (int i = 0; i < rules.Length; i++)
			{
				double reached = Math.Max(0, Math.Floor(Reached(a, rules[i])));
				shown[i].achieved = reached >= rules[i].goal;
				shown[i].collected = a[rules[i].daily ? "daily" : "collected"][rules[i].name] != null;
				shown[i].progress = Math.Min(reached, rules[i].goal).ToString("N0") + "/" + rules[i].goal.ToString("N0");
			}
			mission = MissionOf(a);
			RefreshSocial(a);
			buildings = new[] { new Building { id = 1, type = "coinProd", rank = a["build"]["rank"].AsInt, upgrade = a["build"]["upgrade"].AsInt, cooldown = When(a["build"]["cooldown"]) } };
		}
	}
}
