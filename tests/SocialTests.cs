using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using TextLocalization;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	/// <summary>Guilds, friends and mail: each test's players share one server file.</summary>
	public class SocialTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own server file and shares no
		/// guilds, friends or mail with other tests.
		/// </summary>
		public SocialTests() { Environment.SetEnvironmentVariable("GAME_SERVER", Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N") + ".json")); }
		/// <summary>
		/// Cleared so that tests in other classes fall back to their default server.
		/// </summary>
		public void Dispose() { Environment.SetEnvironmentVariable("GAME_SERVER", null); }

		/// <summary>A player's start on the shared server, with its name in the save and on the server.</summary>
		static Play Player(string name)
		{
			Play play = new Play().Loaded();
			PXSave.instance.playerName = name;
			// The server keeps the nick with its suffix, as the GuildDetails and FriendList
			// assertions show. Labels show only the part before the bar.
			GameServer.changeNick(name + "|TLE00000", null);
			return play;
		}

		/// <summary>Server calls as another player (an account id; 0 makes a new one), then this client again; returns that player's id.</summary>
		static int As(int player, Action calls)
		{
			const string key = "GameServer.account";
			int me = PlayerPrefs.GetInt(key);
			PlayerPrefs.SetInt(key, player);
			// Run after each switch so that reads made inside the calls, such as FriendList,
			// belong to the account now in the key.
			GameServer.dailyDoneQuery(null);
			calls();
			// Read back because an id of 0 is replaced by the new account's id.
			player = PlayerPrefs.GetInt(key);
			PlayerPrefs.SetInt(key, me);
			GameServer.dailyDoneQuery(null);
			return player;
		}

		static int NewPlayer(string name, Action calls = null)
		{
			return As(0, () => { GameServer.changeNick(name + "|TLE00000", null); if (calls != null) calls(); });
		}

		static string Refusal(Action<ZallaDexProfileCallback> call)
		{
			string error = null;
			// A null error means the server accepted. This relies on the callback running before
			// the call returns.
			call((e, m) => error = e);
			return error;
		}

		static bool Shown(string path) { return GameObject.Find(path) != null; }

		static void Confirm(Play play, string path, string method)
		{
			play.Do("send " + path + " " + method);
			play.Do("click ConfirmationWindow/m_YesButton");
		}

		[Fact]
		public void AGuildNeedsAReincarnationAnd50GemsThenOthersFindItApplyAndCancel()
		{
			Play ann = Player("Ann");
			ann.Do("click Menu/Guild");
			ann.Do("input Guild/GuildList/createName Tigers");
			// Without a reincarnation the name is refused. With one, 49 gems is still too few and
			// exactly 50 is enough.
			Assert.Contains(Language.text("22005_0"), ann.Do("show TextEffect"));
			PXSave.instance.ReincarnCount = 1;
			PXSave.instance.gem = 49;
			ann.Do("input Guild/GuildList/createName Tigers");
			Assert.Contains(Language.text("cannotAffordGem"), ann.Do("show TextEffect"));
			PXSave.instance.gem = 50;
			// During an outage the request must leave no loading screen up, must show reportFail
			// and must keep the gems.
			GameServer.Down = true;
			ann.Do("input Guild/GuildList/createName Tigers");
			Assert.False(Loading.isShowing);
			Assert.Contains(Language.text("reportFail"), ann.Do("show TextEffect"));
			GameServer.Down = false;
			ann.Do("input Guild/GuildList/createName Tigers");
			Assert.Equal(0, (double)PXSave.instance.gem);
			Assert.Contains("Guild/subject: Tigers\n", ann.Do("show Guild"));

			Play bob = Player("Bob");
			bob.Do("click Menu/Guild");
			Assert.Contains("Guild/GuildList/myPanel/button/guildMaster: Ann\n", bob.Do("show Guild/GuildList"));
			bob.Do("input Guild/GuildList/search xyz");
			Assert.Equal("", bob.Do("show Guild/GuildList/myPanel"));
			// Matching ignores case: "TIG" finds "Tigers".
			bob.Do("input Guild/GuildList/search TIG");
			Assert.Contains("button/guildName: Tigers\n", bob.Do("show Guild/GuildList/myPanel"));
			bob.Do("send Guild/GuildList/myPanel/button ApplytoJoin");
			// A pending application gives no role, and cancelling it leaves no guild id behind.
			Assert.Equal(0, GameServer.playerInfo.guildRole);
			Assert.True(Shown("Guild/GuildList/cxlJoinButton") && !Shown("Guild/GuildList/myPanel/button/joinButton"));
			bob.Do("send Guild/GuildList CxlJoin");
			Assert.Equal(0, GameServer.playerInfo.guildID);
			Assert.True(!Shown("Guild/GuildList/cxlJoinButton") && Shown("Guild/GuildList/myPanel/button/joinButton"));
		}

		[Fact]
		public void TheMasterApprovesRanksAndHandsOverTheOfficerKicksAndLeavesTheNewMasterDisbands()
		{
			Play bob = Player("Bob");
			int bobId = GameServer.playerInfo.id;
			Play ann = Player("Ann");
			GameServer.guildQuery(GuildAction.create, "Tigers", null);
			int gid = GameServer.playerInfo.guildID;
			As(bobId, () => GameServer.guildQuery(GuildAction.join, gid, null));
			int cara = NewPlayer("Cara", () => GameServer.guildQuery(GuildAction.join, gid, null));
			// The restart reloads the applicants who joined from other accounts meanwhile.
			ann.Restart();
			ann.Loaded().Do("click Menu/Guild");
			ann.Do("send Guild/MyGuild Switch2Applicant");
			Assert.Contains("button2/nick: Bob\n", ann.Do("show Guild/MyGuild/applicantTab"));
			ann.Do("send Guild/MyGuild/applicantTab/myPanel2/button2 Accept");
			// After Bob is accepted, the second row is Cara, so this rejects her. The count
			// becomes 2 of 36.
			ann.Do("send Guild/MyGuild/applicantTab/myPanel2/button2 Reject");
			Assert.Equal("Guild/MyGuild/memberCount: 2/36\n", ann.Do("show Guild/MyGuild/memberCount"));
			ann.Do("input Guild/MyGuild/mottoPanel/mottoEdit Be brave");
			ann.Do("send Guild/MyGuild UpdateMotto");
			Assert.Equal("Be brave", GameServer.GuildDetails.motto);

			ann.Do("send Guild/MyGuild Switch2Member");
			ann.Do("click Guild/MyGuild/memberTab/myPanel/button(Clone)");
			// A plain member can be promoted or kicked but not handed the guild.
			Assert.True(Shown("Guild/MyGuild/promoteButton") && Shown("Guild/MyGuild/kickButton") && !Shown("Guild/MyGuild/transferButton"));
			Confirm(ann, "Guild/MyGuild", "Promote");
			Assert.Contains("button(Clone)/role: Officer\n", ann.Do("show Guild/MyGuild/memberTab"));
			Confirm(ann, "Guild/MyGuild", "Demote");
			Assert.Contains("button(Clone)/role: Member\n", ann.Do("show Guild/MyGuild/memberTab"));
			Confirm(ann, "Guild/MyGuild", "Promote");
			Confirm(ann, "Guild/MyGuild", "Transfer");
			// Role 5 is the master and 2 the officer, so the transfer swaps Ann and Bob.
			Assert.Equal(new[] { "Bob|TLE00000 5", "Ann|TLE00000 2" }, GameServer.GuildDetails.members.Select(m => m.nick + " " + m.role));

			// the officer takes Cara in and kicks her out, then leaves
			As(cara, () => GameServer.guildQuery(GuildAction.join, gid, null));
			ann.Restart();
			ann.Loaded().Do("click Menu/Guild");
			ann.Do("send Guild/MyGuild Switch2Applicant");
			ann.Do("send Guild/MyGuild/applicantTab/myPanel2/button2 Accept");
			ann.Do("send Guild/MyGuild Switch2Member");
			// Cara's row is picked by name because the row order is not fixed.
			GameObject caraRow = GameObject.Find("Guild/MyGuild/memberTab/myPanel").GetComponentsInChildren<GuildMemberItem>().First(r => r.nick.text == "Cara").gameObject;
			UICamera.Notify(caraRow, "OnPress", false);
			// An officer may kick a member but not promote one.
			Assert.True(Shown("Guild/MyGuild/kickButton") && !Shown("Guild/MyGuild/promoteButton"));
			Confirm(ann, "Guild/MyGuild", "Kick");
			Assert.Equal(2, GameServer.GuildDetails.memberCount);
			Confirm(ann, "Guild/MyGuild", "Leave");
			// Leaving sets the role to 99, unlike the 0 of a pending applicant.
			Assert.Equal(99, GameServer.playerInfo.guildRole);
			Assert.True(Shown("Guild/GuildList") && !Shown("Guild/MyGuild"));

			bob.Restart();
			bob.Loaded().Do("click Menu/Guild");
			// The master has no Leave button. Disbanding removes the guild from the search
			// results.
			Assert.False(Shown("Guild/MyGuild/leaveButton"));
			Confirm(bob, "Guild/MyGuild", "Disband");
			Assert.Empty(GameServer.GuildSearched);
			Assert.True(Shown("Guild/GuildList"));
		}

		[Fact]
		public void GuildChatShowsTheHistorySendsAtMost140CharactersAndPollsOthersLines()
		{
			Play ann = Player("Ann");
			GameServer.guildQuery(GuildAction.create, "Tigers", null);
			int gid = GameServer.playerInfo.guildID;
			int bob = NewPlayer("Bob", () => GameServer.guildQuery(GuildAction.join, gid, null));
			GameServer.guildQuery(GuildAction.approve, gid, bob, null);
			As(bob, () => GameServer.sendChat("hello", ChatChannel.Guild, null));
			ann.Restart();
			ann.Loaded().Do("click Menu/Guild");
			// The history opens with the welcome line, followed by the lines said before the chat
			// opened.
			Assert.Equal("Guild/MyGuild/GuildChat/textList/textLabel: [FF0000]Welcome to the guild chat![-]\nBob: hello\n", ann.Do("show Guild/MyGuild/GuildChat"));

			ann.Do("input Guild/MyGuild/GuildChat/myInput " + new string('x', 150));
			As(bob, () => GameServer.sendChat("still here?", ChatChannel.Guild, null));
			ann.Do("wait 4");
			// The 150 characters typed are cut to 140. Ann's line is sent at once, while Bob's
			// later line arrives by polling within the 4 seconds.
			Assert.EndsWith("\nBob: hello\nAnn: " + new string('x', 140) + "\nBob: still here?\n", ann.Do("show Guild/MyGuild/GuildChat"));

			// a closed chat polls no more; opened again, it reads the lines said meanwhile
			UILabel lines = GameObject.Find("Guild/MyGuild/GuildChat/textList/textLabel").GetComponent<UILabel>();
			ann.Do("click Menu/Friends");
			As(bob, () => GameServer.sendChat("bye", ChatChannel.Guild, null));
			ann.Do("wait 4");
			// The label itself has no trailing newline; the "show" output adds one per label.
			Assert.EndsWith("\nBob: still here?", lines.text);
			ann.Do("click Menu/Guild");
			Assert.EndsWith("\nBob: still here?\nBob: bye\n", ann.Do("show Guild/MyGuild/GuildChat"));
		}

		[Fact]
		public void TheGuildSkillTakesItsLevelFromTheGuildsXpItsCastRaisesTheDamageForItsTimeThenItCoolsDown()
		{
			Play ann = Player("Ann");
			GameServer.guildQuery(GuildAction.create, "Tigers", null);
			// nothing in the scripts raises a guild's xp: the server's state is given it
			string file = Environment.GetEnvironmentVariable("GAME_SERVER");
			JSONNode state = JSON.Parse(File.ReadAllText(file));
			// An xp of 13 must show as level 3 at 13 of 25.
			state["guilds"][GameServer.playerInfo.guildID.ToString()]["xp"].AsInt = 13;
			File.WriteAllText(file, state.ToString());
			const string skill = "PxTapGameControl/m_Clontrol/m_FeaturesPanelUI/m_CharacterSkillField/m_GuildSkill";
			ann.Do("click PxTapGameControl/m_Clontrol/m_ChUIMenuBut");
			Assert.Contains(skill + "/m_Exp/m_ExpValue: Exp 13 / 25\n", ann.Do("show " + skill));
			Assert.Contains(skill + "/m_SkillLv: 3\n", ann.Do("show " + skill));
			double damage = HeroForm.instance.m_AttackDamage;
			ann.Do("click " + skill + "/m_Icon");
			// A cast multiplies the attack damage by 1.3, compared to 5 decimal places.
			Assert.Equal(1.3, HeroForm.instance.m_AttackDamage / damage, 5);
			// Shift moves the server clock. At 61 s the effect has ended and the damage is back to
			// its base.
			GameServer.Shift = TimeSpan.FromSeconds(61);
			ann.Do("wait 1");
			Assert.Equal(damage, HeroForm.instance.m_AttackDamage);
			ann.Do("click " + skill + "/m_Icon");
			// 2700 − 61 = 2639 s left, shown as 43:59, so the cooldown ends 2700 s after the cast.
			// At 2701 s the timer is gone.
			Assert.StartsWith(skill + "/m_Icon/m_TimeTxt: 43:5", ann.Do("show " + skill + "/m_Icon"));
			GameServer.Shift = TimeSpan.FromSeconds(2701);
			ann.Do("wait 1");
			Assert.Equal("", ann.Do("show " + skill + "/m_Icon"));
			ann.Do("click " + skill + "/m_Icon");
			Assert.Equal(1.3, HeroForm.instance.m_AttackDamage / damage, 5);

			// the hero tab closed while it lasts and opened again (the guild's reply comes once it is open, as over a network): it cools
			// down; its effect did not go back to the pool, and the next cast runs without one
			ann.Do("click PxTapGameControl/m_Clontrol/m_ChUIMenuBut");
			ann.Do("click PxTapGameControl/m_Clontrol/m_ChUIMenuBut");
			// Sent by hand to stand in for the guild's reply, which arrives once the tab is open.
			ann.Do("send " + skill + " SetSkill");
			GameServer.Shift = TimeSpan.FromSeconds(5402);
			ann.Do("wait 1");
			ann.Do("click " + skill + "/m_Icon");
			// 5402 + 61: the same point after a cast as at 61 s before, so the same 43:5x timer is
			// expected.
			GameServer.Shift = TimeSpan.FromSeconds(5463);
			ann.Do("wait 1");
			Assert.StartsWith(skill + "/m_Icon/m_TimeTxt: 43:5", ann.Do("show " + skill + "/m_Icon"));
		}

		[Fact]
		public void FriendsAreSearchedInvitedCancelledAcceptedRefusedAndDeleted()
		{
			Play bob = Player("Bob");
			string bobId = GameServer.playerInfo.id.ToString();
			NewPlayer("Cara", () => GameServer.friendQuery(FriendAction.add, bobId, null));
			Play ann = Player("Ann");
			ann.Do("click Menu/Friends");
			Assert.Contains("buttons[1]/m_nickName: Cara\n", ann.Do("show Friends/SearchFriend"));
			ann.Do("input Friends/SearchFriend/m_SearchInput bo");
			ann.Do("send Friends/SearchFriend OnSearchButtonClick");
			// "bo" finds only Bob, again ignoring case.
			Assert.Equal(new[] { "Bob|TLE00000" }, GameServer.FriendSearched.Select(f => f.nick));
			ann.Do("click Friends/SearchFriend/m_DataScrollView/buttons[0]/m_inviteButton");
			// Sent by hand to refresh the invite list with the invite just made.
			ann.Do("send Friends/InviteFriend OnDataModify");
			Assert.Contains("Friends/InviteFriend/m_DataScrollView/buttons[0]/m_nickName: Bob\n", ann.Do("show Friends/InviteFriend"));
			ann.Do("click Friends/InviteFriend/m_DataScrollView/buttons[0]/m_cancelButton");
			Assert.False(Shown("Friends/InviteFriend/m_DataScrollView"));
			ann.Do("send Friends/SearchFriend OnSearchButtonClick");
			ann.Do("click Friends/SearchFriend/m_DataScrollView/buttons[0]/m_inviteButton");

			bob.Restart();
			bob.Loaded().Do("click Menu/Friends");
			// Bob sees Ann's invite in row 1 and Cara's in row 0. Accepting Ann and refusing Cara
			// leaves Ann alone at friendship 2.
			Assert.True(Shown("Friends/ExistFriend/m_DataScrollView/buttons[1]/m_acceptButton") && Shown("Friends/ExistFriend/m_DataScrollView/buttons[0]/m_refuseButton"));
			bob.Do("click Friends/ExistFriend/m_DataScrollView/buttons[1]/m_acceptButton");
			bob.Do("click Friends/ExistFriend/m_DataScrollView/buttons[0]/m_refuseButton");
			bob.Do("click ConfirmationWindow/m_YesButton");
			Assert.Equal(new[] { "Ann|TLE00000 2" }, GameServer.FriendList.Select(f => f.nick + " " + f.friendship));
			Assert.True(Shown("Friends/ExistFriend/m_DataScrollView/buttons[0]/m_deleteButton") && Shown("Friends/ExistFriend/m_DataScrollView/buttons[0]/mailButton"));
			bob.Do("click Friends/ExistFriend/m_DataScrollView/buttons[0]/m_deleteButton");
			bob.Do("click ConfirmationWindow/m_YesButton");
			Assert.Empty(GameServer.FriendList);
			Assert.True(Shown("Friends/ExistFriend/m_emptyDataMessage"));
		}

		[Fact]
		public void AMailWithCoinsCostsTheSenderAFeeAndLightsTheReceiversBadge()
		{
			Play bob = Player("Bob");
			int bobId = GameServer.playerInfo.id;
			Play ann = Player("Ann");
			PXSave.instance.coin = 10000;
			ann.Do("click Menu/Mail");
			ann.Do("input SendMail/receiverID " + bobId);
			// The receiver id is shown as 000.000.000, with dots as group separators.
			Assert.Equal(bobId.ToString("000,000,000").Replace(',', '.'), GameObject.Find("SendMail/receiverID").GetComponent<UIInput>().value);
			ann.Do("input SendMail/subject Gift");
			ann.Do("input SendMail/message For you");
			ann.Do("input SendMail/coin 1000");
			ann.Do("send SendMail Send");
			// Sending 1000 coins costs 1,050: a fee of 50. 10000 − 1050 = 8950.
			Assert.Equal("ConfirmationWindow/m_Cost: 1,050 coin", ann.Do("show ConfirmationWindow/m_Cost").Trim());
			ann.Do("click ConfirmationWindow/m_YesButton");
			Assert.Equal(8950, (double)PXSave.instance.coin);
			Assert.Contains(Language.text("mailSent") + "Bob", ann.Do("show TextEffect"));

			bob.Restart();
			bob.Loaded();
			// The badge lights only after the mail check, not on load. Opening the mail puts it
			// out.
			Assert.False(Shown("NewMail/m_NewMailMask"));
			bob.Do("send NewMail CheckMail");
			Assert.True(Shown("NewMail/m_NewMailMask"));
			Assert.Equal("Ann|TLE00000 Gift For you 1000", string.Join(" ", GameServer.Mail.Select(m => m.sender + " " + m.subject + " " + m.body + " " + m.coin)));
			bob.Do("click NewMail");
			Assert.False(Shown("NewMail/m_NewMailMask"));
		}

		[Fact]
		public void SendMailRefusesAMalformedIdMissingCoinsAndASecondMailWithin120Seconds()
		{
			int bob = NewPlayer("Bob");
			Play ann = Player("Ann");
			PXSave.instance.coin = 1000;
			ann.Do("click Menu/Mail");
			Action<string, string> send = (id, coins) =>
			{
				foreach (string line in new[] { "receiverID " + id, "subject Hi", "message Hello", "coin " + coins }) ann.Do("input SendMail/" + line);
				ann.Do("send SendMail Send");
			};
			send("10000000", "");
			// This id is refused without any message.
			Assert.Equal("", ann.Do("show TextEffect"));
			send(bob.ToString(), "1000");
			// 1000 coins with exactly 1000 on hand is refused, because the fee comes on top.
			Assert.Contains(Language.text("cannotAfford"), ann.Do("show TextEffect"));
			send(bob.ToString(), "");
			// A sent mail closes the window. A second one within 120 s is refused, while one after
			// the wait goes through, so Bob has 2.
			Assert.False(Shown("SendMail"));
			ann.Do("click Menu/Mail");
			send(bob.ToString(), "");
			Assert.Contains(Language.text("waitResend"), ann.Do("show TextEffect"));
			ann.Do("wait 120");
			send(bob.ToString(), "");
			As(bob, () => GameServer.getMail(null));
			Assert.Equal(2, GameServer.Mail.Length);
		}

		[Fact]
		public void TheProfileShowsTheAccountsNameIdAndPasswordAndTheFacebookInviteFindsNoFriends()
		{
			Play ann = new Play().Loaded();
			GameServer.changeNick("Ann|TLE00000", null); // the name is the account's
			ann.Restart();
			ann.Loaded();
			PlayerInfo me = GameServer.playerInfo;
			ann.Do("click Menu/Profile");
			// The profile shows the account's name without its suffix.
			Assert.Equal("MjProfile/playerStats: Ann\nMjProfile/m_UID: " + me.id + "\nMjProfile/m_PW: " + me.pass + "\n", ann.Do("show MjProfile"));
			ann.Do("click Menu/Friends");
			ann.Do("click Friends/MjFriend/m_InviteButton");
			// The invite finds no friends and pays nothing.
			Assert.Equal("Friends/MjFriend/myFriends: 0\n", ann.Do("show Friends/MjFriend"));
			Assert.Equal(0, (double)PXSave.instance.coin);
		}

		[Fact]
		public void TheGuildServerKeepsToTheRoles()
		{
			new Play().Loaded();
			GameServer.guildQuery(GuildAction.create, "Tigers", null);
			int gid = GameServer.playerInfo.guildID, ann = GameServer.playerInfo.id;
			// A player can be in only one guild, and a master cannot leave.
			Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.create, "Lions", cb)));
			Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.leave, cb)));
			int bob = NewPlayer("Bob", () => GameServer.guildQuery(GuildAction.join, gid, null));
			// An applicant cannot be promoted until approved.
			Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.promote, gid, bob, cb)));
			Assert.Null(Refusal(cb => GameServer.guildQuery(GuildAction.approve, gid, bob, cb)));
			As(bob, () =>
			{
				// A plain member may not kick, set the motto, disband or join again.
				Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.kick, gid, ann, cb)));
				Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.motto, gid, "mine", cb)));
				Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.disband, gid, cb)));
				Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.join, gid, cb)));
				Assert.Null(Refusal(cb => GameServer.guildQuery(GuildAction.leave, cb)));
				// After leaving, a rejoin is refused at once but allowed 25 hours later. Bob then
				// stands as an applicant with role 0.
				Assert.NotNull(Refusal(cb => GameServer.guildQuery(GuildAction.join, gid, cb)));
				GameServer.Shift = TimeSpan.FromHours(25);
				Assert.Null(Refusal(cb => GameServer.guildQuery(GuildAction.join, gid, cb)));
			});
			Assert.Equal(new[] { 5, 0 }, GameServer.GuildDetails.members.Select(m => m.role));
		}

		[Fact]
		public void FriendshipsChangeOnBothSidesOnlyInTurn()
		{
			new Play().Loaded();
			string me = GameServer.playerInfo.id.ToString();
			string bob = NewPlayer("Bob").ToString();
			// Confirming without an invite, inviting oneself or an unknown id, inviting twice, and
			// deleting a pending invite are all refused.
			Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.confirm, bob, cb)));
			Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.add, me, cb)));
			Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.add, "999999999", cb)));
			GameServer.friendQuery(FriendAction.add, bob, null);
			Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.add, bob, cb)));
			Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.delete, bob, cb)));
			As(int.Parse(bob), () =>
			{
				// A pending invite shows as friendship 0 on the invitee's side. Only the sender
				// can cancel it.
				Assert.Equal(0, GameServer.FriendList.Single().friendship);
				Assert.NotNull(Refusal(cb => GameServer.friendQuery(FriendAction.cxlAdd, me, cb)));
				GameServer.friendQuery(FriendAction.add, me, null); // inviting back makes friends
			});
			// Once friends, the pair has 2 and no invite is left. Mail to an unknown id is
			// refused.
			Assert.Equal(2, GameServer.FriendList.Single().friendship);
			Assert.Empty(GameServer.InviteList);
			Assert.NotNull(Refusal(cb => GameServer.sendMail(999999999, "Hi", "Hello", 0, cb)));
		}
	}
}
