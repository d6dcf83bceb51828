// Stand-in for the guild, friend, chat and mail part of the game's server and its client (ZallaDexLogin.GameServer),
// answered from the shared state file like the rest of GameServer.cs. Guilds are kept by id in the state with their
// chat; a player's membership is kept in its account (guild id, role: 0 applicant, 1 member, 2 officer, 5 master,
// 99 left, and when it last ended); a friendship on both accounts (0: the other invited me, 1: I invited the other,
// 2: friends); a mail, with its coins, in the receiver's account (the sender's client pays the coins and the fee from
// its own save). After each request the client's copies are refreshed: playerInfo's guild fields, GuildDetails (the
// player's guild), FriendList (friends and invitations received), InviteList (invitations sent); list and search fill
// GuildSearched, friend search FriendSearched, getMail Mail. Nothing in the scripts raises a guild's xp or a member's
// weekly score: both start at 0 and are kept in the state ("xp" of the guild, "score" of the membership).
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

namespace ZallaDexLogin
{
	public enum GuildAction { list, search, create, join, cxlJoin, memberList, motto, approve, reject, leave, disband, promote, demote, transfer, kick }
	public enum FriendAction { add, search, delete, confirm, cxlAdd }
	public enum ChatChannel { Guild }

	public class Guild
	{
		public int guildID, memberCount, xp, rank;
		public string guildName, guildMaster, motto;
	}

	public class GuildDetails : Guild { public GuildMember[] members = new GuildMember[0]; }

	public class GuildMember
	{
		public int id, role, toplevel, score;
		public string nick;
		public DateTime loginTime;
	}

	public class HeroInfo { public string type = ""; }

	public class Friend
	{
		public int id, friendship, toplevel;
		public string fbid, nick;
		public HeroInfo hero = new HeroInfo();
		public DateTime lastSeen;
	}

	/// <summary>No script opens a mail, so every mail stays unread.</summary>
	public class Mail
	{
		public string sender, subject, body;
		public long coin;
		public bool isRead;
	}

	public partial class PlayerInfo
	{
		public int guildID, guildRole;
		public DateTime guildTime;
		public string guildName;
	}

	public partial class GameServer
	{
		static GuildDetails details;
		static Friend[] friends, invites;
		public static Guild[] GuildSearched = new Guild[0];
		public static Friend[] FriendSearched = new Friend[0];
		public static ZallaDexLogin.Mail[] Mail = new ZallaDexLogin.Mail[0];
		public static GuildDetails GuildDetails { get { Online(); return details; } }
		public static Friend[] FriendList { get { Online(); return friends; } }
		public static Friend[] InviteList { get { Online(); return invites; } }

		// ---- guilds ----
		public static void guildQuery(GuildAction action, ZallaDexProfileCallback cb) { GuildRequest(action, 0, 0, null, cb); }
		public static void guildQuery(GuildAction action, string name, ZallaDexProfileCallback cb) { GuildRequest(action, 0, 0, name, cb); }
		public static void guildQuery(GuildAction action, int guildID, ZallaDexProfileCallback cb) { GuildRequest(action, guildID, 0, null, cb); }
		public static void guildQuery(GuildAction action, int guildID, string motto, ZallaDexProfileCallback cb) { GuildRequest(action, guildID, 0, motto, cb); }
		public static void guildQuery(GuildAction action, int guildID, int memberID, ZallaDexProfileCallback cb) { GuildRequest(action, guildID, memberID, null, cb); }

		static void GuildRequest(GuildAction action, int gid, int memberID, string text, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode me = a["guild"], them = Accounts().FirstOrDefault(x => x["id"].AsInt == memberID);
				int my = me["id"].AsInt, role = me["role"].AsInt, theirs = them == null || them["guild"]["id"].AsInt != gid ? -1 : them["guild"]["role"].AsInt;
				// free to join or found: in no guild, or left more than a day ago
				bool free = my == 0 || role == 99 && (ServerTime - When(me["time"])).TotalHours > 24;
				bool master = gid == my && GuildNode(gid) != null && role == 5, officer = gid == my && GuildNode(gid) != null && role == 2;
				switch (action)
				{
				case GuildAction.list:
				case GuildAction.search:
					GuildSearched = Guilds().Select(g => Describe<Guild>(g))
						.Where(g => action == GuildAction.list || g.guildName.IndexOf(text ?? "", StringComparison.OrdinalIgnoreCase) >= 0)
						.OrderByDescending(g => g.rank).ThenBy(g => g.guildID).ToArray();
					return "";
				case GuildAction.create:
					Check(free, "already in a guild");
					Check(!string.IsNullOrEmpty(text) && !Guilds().Any(g => (string)GuildNode(g)["name"] == text), "no name or the name is taken");
					int made = all["nextGuild"].AsInt = Math.Max(all["nextGuild"].AsInt, 0) + 1;
					all["guilds"][made.ToString()]["name"] = text;
					all["guilds"][made.ToString()]["xp"].AsInt = 0;
					Member(a, made, 5);
					return made.ToString();
				case GuildAction.join:
					Check(free, "already in a guild");
					Check(GuildNode(gid) != null && Describe<Guild>(gid).memberCount < 36, "no such guild or it is full");
					Member(a, gid, 0);
					return "";
				case GuildAction.cxlJoin:
					Check(my > 0 && role == 0, "no application");
					Member(a, 0, 0);
					return "";
				case GuildAction.memberList:
					Check(GuildNode(gid) != null, "no such guild");
					return "";
				case GuildAction.motto:
					Check(master, "only the master");
					GuildNode(gid)["motto"] = text ?? "";
					return "";
				case GuildAction.approve:
				case GuildAction.reject:
					Check((master || officer) && theirs == 0, "no such applicant");
					Check(action == GuildAction.reject || Describe<Guild>(gid).memberCount < 36, "the guild is full");
					Member(them, action == GuildAction.approve ? gid : 0, action == GuildAction.approve ? 1 : 0);
					return "";
				case GuildAction.promote:
					Check(master && theirs == 1, "only the master promotes a member");
					them["guild"]["role"].AsInt = 2;
					return "";
				case GuildAction.demote:
					Check((master || officer && them == a) && theirs == 2, "only the master or the officer himself");
					them["guild"]["role"].AsInt = 1;
					return "";
				case GuildAction.transfer:
					Check(master && (theirs == 1 || theirs == 2), "only the master to a member");
					them["guild"]["role"].AsInt = 5;
					me["role"].AsInt = 2;
					return "";
				case GuildAction.kick:
					Check((master || officer) && theirs >= 1 && theirs < role, "cannot kick");
					Member(them, gid, 99);
					return "";
				case GuildAction.leave:
					Check(my > 0 && role >= 1 && role <= 2, "not a member (a master disbands or transfers)");
					Member(a, my, 99);
					return "";
				default: // disband: the members have left, the applicants are free
					Check(master, "only the master");
					foreach (JSONNode x in Accounts().Where(x => x["guild"]["id"].AsInt == gid && x["guild"]["role"].AsInt < 99).ToArray())
						Member(x, x["guild"]["role"].AsInt == 0 ? 0 : gid, x["guild"]["role"].AsInt == 0 ? 0 : 99);
					all["guilds"][gid.ToString()] = null;
					return "";
				}
			});
		}

		/// <summary>Sets an account's membership; leaving (99) stamps the time.</summary>
		static void Member(JSONNode x, int gid, int role)
		{
			x["guild"]["id"].AsInt = gid;
			x["guild"]["role"].AsInt = role;
			if (role == 99) x["guild"]["time"] = Stamp(ServerTime);
		}

		static JSONNode GuildNode(int gid) { JSONNode g = all["guilds"][gid.ToString()]; return g == null ? null : g; }

		static IEnumerable<int> Guilds()
		{
			JSONClass g = all["guilds"].AsObject;
			return g == null ? new int[0] : Enumerable.Range(0, g.Count).Where(i => g[i] != null).Select(i => int.Parse(g.getKeyAt(i)));
		}

		static IEnumerable<JSONNode> Accounts()
		{
			JSONNode accounts = all["accounts"];
			return Enumerable.Range(0, accounts.Count).Select(i => accounts[i]);
		}

		/// <summary>A guild as the client sees it: its members (master first), their weekly scores summed as its rank.</summary>
		static T Describe<T>(int gid) where T : Guild, new()
		{
			JSONNode g = GuildNode(gid);
			GuildMember[] members = Accounts().Where(x => x["guild"]["id"].AsInt == gid && x["guild"]["role"].AsInt < 99)
				.Select(x => new GuildMember { id = x["id"].AsInt, nick = x["nick"], role = x["guild"]["role"].AsInt, toplevel = x["stats"]["MaxLevel"].AsInt, score = x["guild"]["score"].AsInt, loginTime = When(x["seen"]) })
				.OrderByDescending(m => m.role).ThenBy(m => m.id).ToArray();
			GuildMember master = members.FirstOrDefault(m => m.role == 5);
			T t = new T { guildID = gid, guildName = g["name"], xp = g["xp"].AsInt, motto = (string)g["motto"] ?? "", guildMaster = master == null ? "" : master.nick };
			t.memberCount = members.Count(m => m.role > 0);
			t.rank = members.Where(m => m.role > 0).Sum(m => m.score);
			if (t is GuildDetails d) d.members = members;
			return t;
		}

		// ---- chat: a guild's lines, newest first ----
		public static void readChat(ZallaDexJsonCallback cb, ChatChannel channel, int lastID)
		{
			ReplyJson(cb, a =>
			{
				JSONNode lines = all["chat"][MyGuild(a)];
				JSONClass reply = new JSONClass();
				reply["array"] = new JSONArray();
				for (int i = lines.Count - 1; i >= 0 && reply["array"].Count < 50; i--)
					if (lines[i]["chatID"].AsInt > lastID) reply["array"][reply["array"].Count] = lines[i];
				return reply.ToString();
			});
		}

		/// <summary>The message is the new line's chatID.</summary>
		public static void sendChat(string msg, ChatChannel channel, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				string gid = MyGuild(a);
				Check(!string.IsNullOrEmpty(msg), "nothing to say");
				JSONClass line = new JSONClass();
				line["chatID"].AsInt = all["nextChat"].AsInt = all["nextChat"].AsInt + 1;
				line["nick"] = a["nick"];
				line["msg"] = msg;
				all["chat"][gid][all["chat"][gid].Count] = line;
				return line["chatID"].Value;
			});
		}

		static string MyGuild(JSONClass a)
		{
			int gid = a["guild"]["id"].AsInt, role = a["guild"]["role"].AsInt;
			Check(GuildNode(gid) != null && role >= 1 && role < 99, "not in a guild");
			return gid.ToString();
		}

		// ---- friends ----
		public static void friendQuery(FriendAction action, string player, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode mine = a["friends"];
				string me = a["id"].Value;
				if (action == FriendAction.search)
				{
					// other players with no friendship yet, by a part of the name or the ID (with or without dots)
					string text = player ?? "";
					FriendSearched = Accounts().Where(x => x["id"].Value != me && mine[x["id"].Value] == null &&
							(((string)x["nick"]).Split('|')[0].IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || x["id"].Value == text.Replace(".", "")))
						.Take(20).Select(x => FriendOf(x, 0)).ToArray();
					return "";
				}
				JSONNode other = player == me ? null : Accounts().FirstOrDefault(x => x["id"].Value == player);
				Check(other != null, "no such player");
				int was = mine[player] == null ? -1 : mine[player].AsInt;
				if (action == FriendAction.add) Check(was == -1 || was == 0, "already invited or friends");
				if (action == FriendAction.confirm) Check(was == 0, "no invitation from " + player);
				if (action == FriendAction.delete) Check(was == 0 || was == 2, "not a friend");
				if (action == FriendAction.cxlAdd) Check(was == 1, "no invitation to " + player);
				// an invitation to one who invited me makes friends
				bool friendsNow = action == FriendAction.confirm || action == FriendAction.add && was == 0;
				bool invited = action == FriendAction.add && was == -1;
				Relate(mine, player, friendsNow ? 2 : invited ? 1 : -1);
				Relate(other["friends"], me, friendsNow ? 2 : invited ? 0 : -1);
				return "";
			});
		}

		static void Relate(JSONNode friends, string id, int friendship)
		{
			if (friendship < 0) friends[id] = null;
			else friends[id].AsInt = friendship;
		}

		static Friend FriendOf(JSONNode x, int friendship)
		{
			return new Friend { id = x["id"].AsInt, fbid = x["fbID"], friendship = friendship, nick = x["nick"], toplevel = x["stats"]["MaxLevel"].AsInt, lastSeen = When(x["seen"]) };
		}

		// ---- mail ----
		public static void getMail(ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode box = a["mail"];
				Mail = Enumerable.Range(0, box.Count).Select(i => box[i])
					.Select(m => new ZallaDexLogin.Mail { sender = m["sender"], subject = m["subject"], body = m["body"], coin = m["coin"].AsLong }).ToArray();
				return "";
			});
		}

		/// <summary>The message is the receiver's nick.</summary>
		public static void sendMail(int receiverId, string subject, string body, long coins, ZallaDexProfileCallback cb)
		{
			Reply(cb, a =>
			{
				JSONNode to = Accounts().FirstOrDefault(x => x["id"].AsInt == receiverId);
				Check(to != null, "no such player");
				Check(coins >= 0 && !string.IsNullOrEmpty(subject) && !string.IsNullOrEmpty(body), "an empty mail");
				JSONClass m = new JSONClass();
				m["sender"] = a["nick"];
				m["subject"] = subject;
				m["body"] = body;
				m["coin"].AsLong = coins;
				to["mail"][to["mail"].Count] = m;
				return to["nick"];
			});
		}

		/// <summary>The client's guild and friend copies, after each request.</summary>
		static void RefreshSocial(JSONClass a)
		{
			JSONNode g = a["guild"];
			info.guildID = g["id"].AsInt;
			info.guildRole = g["role"].AsInt;
			info.guildTime = g["time"] == null ? default(DateTime) : When(g["time"]);
			info.guildName = GuildNode(info.guildID) == null ? "" : (string)GuildNode(info.guildID)["name"];
			details = GuildNode(info.guildID) == null ? new GuildDetails() : Describe<GuildDetails>(info.guildID);
			JSONClass rel = a["friends"].AsObject;
			List<Friend> known = new List<Friend>();
			for (int i = 0; rel != null && i < rel.Count; i++)
				if (rel[i] != null) known.Add(FriendOf(Accounts().First(x => x["id"].Value == rel.getKeyAt(i)), rel[i].AsInt));
			friends = known.Where(f => f.friendship != 1).ToArray();
			invites = known.Where(f => f.friendship == 1).ToArray();
		}
	}
}
