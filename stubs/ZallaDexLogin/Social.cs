// Stand-in for the guild and friend part of the game server's client (ZallaDexLogin): only the plain
// declarations that scripts outside the guild, friend and mail work name (NewAtvice, GuildSkill, HeroAllSkill,
// HeroSkillInOf); that work (issue 12) gives them their state and answers.
using System;

namespace ZallaDexLogin
{
	public enum GuildAction { list, search, create, join, cxlJoin, memberList, motto, approve, reject, leave, disband, promote, demote, transfer, kick }

	public class Friend { public int id, friendship; }

	public class GuildDetails { public int xp; }

	public partial class PlayerInfo { public int guildID, guildRole; }

	public partial class GameServer
	{
		public static Friend[] FriendList = new Friend[0];
		public static GuildDetails GuildDetails = new GuildDetails();
		public static void guildQuery(GuildAction action, int guildID, ZallaDexProfileCallback cb) { throw new NotImplementedException("guildQuery: issue 12"); }
	}
}
