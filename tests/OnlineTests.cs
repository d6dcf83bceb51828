using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZalladexConnection;

namespace Tests
{
	/// <summary>Online mahjong on the room server stand-in: each test's players share one server folder (rooms.json beside server.json).</summary>
	public class OnlineTests : IDisposable
	{
		/// <summary>
		/// A new Guid folder for each test instance keeps rooms.json and server.json from carrying
		/// over between tests.
		/// </summary>
		public OnlineTests() { Environment.SetEnvironmentVariable("GAME_SERVER", Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"), "server.json")); }
		public void Dispose() { Environment.SetEnvironmentVariable("GAME_SERVER", null); }

		static MjGameControl Table { get { return MjGameControl.instance; } }
		static MjHand Me { get { return Table.players[0]; } }
		static bool Shown(string path) { return GameObject.Find(path) != null; }

		static Play Player(string name, int coin = 0)
		{
			Play play = new Play().Loaded();
			PXSave.instance.playerName = name;
			PXSave.instance.coin = coin;
			return play;
		}

		/// <summary>Runs until done, clicking click whenever it shows.</summary>
		static void Until(Play play, Func<bool> done, string click = null)
		{
			// At most 3000 steps of 0.1 s; while click is given and shown, a step clicks it
			// instead of waiting.
			for (int i = 0; i < 3000 && !done(); i++) play.Do(click != null && Shown(click) ? "click " + click : "wait 0.1");
			Assert.True(done());
		}

		// the server stand-in's state (its types are its own)
		static object F(object o, string name) { return o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o); }
		static object Room { get { return ((IList)F(F(MultiplayerNetwork.instance, "state"), "rooms"))[0]; } }
		static object MySeat { get { return ((IList)F(Room, "seats")).Cast<object>().First(s => (int)F(s, "pid") == (int)F(MultiplayerNetwork.instance, "me")); } }
		static List<int> Wall { get { return (List<int>)F(F(Room, "table"), "wall"); } }

		/// <summary>Once the hand is dealt, the server and the table give the player (not the dealer) these faces, and the wall his first draw, the face win.</summary>
		static void Rig(Play play, int[] faces, int win)
		{
			// Waits for the server to deal, then another 0.1 s for the client to catch up.
			Until(play, () => F(Room, "table") != null);
			play.Do("wait 0.1");
			// Pools the player's server tiles with the wall, so the hand and the draw may use any
			// copy no other seat holds.
			List<int> mine = (List<int>)F(MySeat, "tiles"), pool = mine.Concat(Wall).ToList();
			// Ids run four per face from 1, so face = (id − 1) / 4; for example ids 125-128 are
			// face 31.
			Func<int, int> take = face => { int id = pool.First(i => (i - 1) / 4 == face); pool.Remove(id); return id; };
			int[] hand = faces.Select(take).ToArray(), draw = { take(win) };
			// before is how many wall tiles go to other seats ahead of the player: the player's
			// seat, (4 − east) % 4, minus one, because the dealer starts with its extra tile. With
			// east 1 the player sits at 3, so the chosen draw is placed third.
			int before = (4 - MjGameControl.east) % 4 - 1;
			Wall.Clear();
			Wall.AddRange(pool.Take(before).Concat(draw).Concat(pool.Skip(before)));
			mine.Clear();
			mine.AddRange(hand);
			// The client hand is reset to the same ids so that the server and the table agree.
			Me.StartingHand(JSON.Parse("[" + string.Join(",", hand) + "]"));
		}

		static Play QuickMatch()
		{
			Play play = Player("Me", 1000);
			UnityEngine.Random.InitState(1);
			play.Do("click P5UI_301_InTime/m_ItemList[2]");
			return play;
		}

		[Fact]
		public void AQuickMatchSeatsStandInsDealsAndPlaysToTheWinAndItsPoints()
		{
			Play play = QuickMatch();
			// Joining took a stake of 3 from the 1000.
			Assert.Equal(997, (double)PXSave.instance.coin);
			// stand-ins take the three seats; 1-9萬 1-6筒 中, waiting on 中: the player draws it
			Rig(play, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 31 }, 31);
			Assert.Matches("nameTags\\[3\\]/m_Name: MjPlayer[0-9]{4}\n", play.Do("show MjGameControl"));
			// CancelMeld is clicked whenever it is offered, until the self-drawn win button
			// appears.
			Until(play, () => Shown("MjGameControl/SelfWinButton"), "MjGameControl/CancelMeld");
			play.Do("click MjGameControl/SelfWinButton");
			string board = "";
			// The board text is captured inside the loop, so the asserts see the version that
			// includes seat 3's score.
			Until(play, () => (board = Shown("MjGameControl/scoring") ? play.Do("show MjGameControl/scoring") : "").Contains("nametags[3]/m_Score"));
			Assert.Contains("textLabel: 寶牌\n自摸\n", board);
			Assert.Contains("nametags[0]/m_Name: Me\nMjGameControl/scoring/nametags[0]/m_Wind: 北\nMjGameControl/scoring/nametags[0]/m_Score: +350\n", board);
			// 997 after the stake, plus the 350 won, makes 1347.
			Assert.Equal(1347, (double)PXSave.instance.coin);
		}

		[Fact]
		public void TwoNewPlayersOnOneServerHaveTheirOwnNamesAndMeetAtTheTable()
		{
			new Play().Loaded();
			string first = PXSave.instance.playerName;
			Play play = new Play().Loaded();
			// Each new Play on the shared server gets a new account with its own generated name.
			Assert.NotEqual(first, PXSave.instance.playerName);
			PXSave.instance.coin = 1000;
			play.Do("click Menu/MainHall");
			play.Do("click MainHall/m_ItemList[0]");
			play.Do("wait 2");
			// The second player's table shows the first player at seat 1.
			Assert.Contains("nameTags[1]/m_Name: " + first + "\n", play.Do("show MjGameControl"));
		}

		[Fact]
		public void AClaimTakesTheCopiesThatTheClientTakesSoEveryTileShownMayBeThrown()
		{
			Play play = QuickMatch();
			// 1-9萬 1-4筒 8筒 8筒 8筒, the server's list highest first; the first seat to draw throws the fourth 8筒
			Rig(play, new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 16, 16, 16 }, 31);
			List<int> mine = (List<int>)F(MySeat, "tiles");
			mine.Sort((a, b) => b - a);
			int eight = Wall.First(i => (i - 1) / 4 == 16);
			Wall.Remove(eight);
			Wall.Insert(0, eight);
			Until(play, () => Shown("MjGameControl/Pong"));
			play.Do("click MjGameControl/Pong");
			Until(play, () => Me.discardTurn);
			// Skip(3) leaves out the pong's three slots; the rest must be the same ids as the
			// server's list, in any order.
			Assert.Equal(mine.OrderBy(t => t), Me.Hand.Skip(3).Where(t => t > 0).Select(t => (int)t).OrderBy(t => t));
		}

		static void Create(Play play, string list, params string[] options)
		{
			play.Do("click Menu/" + list);
			play.Do("click " + list + "/create");
			foreach (string option in options) play.Do("click CustomizeMatch/" + option);
			play.Do("click CustomizeMatch/confirm");
			// Waits a second for the room to be made.
			play.Do("wait 1");
		}

		[Fact]
		public void ACustomRoomIsPaidForListedByKindAndJoinedByAnotherPlayer()
		{
			Play ann = Player("Ann", 1000);
			ann.Do("click Menu/MjRoomList");
			ann.Do("click MjRoomList/create");
			ann.Do("click CustomizeMatch/m_setTaiDeiButtons[2]");
			// The option is only clicked here; no confirm follows, so no room is made yet.
			Assert.True(Shown("CustomizeMatch/gotoshop") && Shown("CustomizeMatch/lable5000")); // 100/300 wants 5000 coins
			Create(ann, "MjRoomList", "m_setTaiDeiButtons[1]", "numGameButtons[1]", "timeLimitButtons[2]", "ruleButtons[0]");
			// The room Ann confirms costs 150 of her 1000 coins.
			Assert.Equal(850, (double)PXSave.instance.coin);
			// Cy has no coins, yet a cheat room with default options is still made.
			Create(Player("Cy"), "CheatRoomList");

			Play bob = Player("Bob");
			bob.Do("click Menu/CheatRoomList");
			Assert.Equal("CheatRoomList/template(Clone)/availLable: Public\nCheatRoomList/template(Clone)/roundLabel: 1 game\n"
				+ "CheatRoomList/template(Clone)/timeLabel: 5 sec\nCheatRoomList/template(Clone)/playerCountLabel: 3 more players needed\n", bob.Do("show CheatRoomList"));
			bob.Do("click Menu/MjRoomList");
			Assert.Equal("MjRoomList/template(Clone)/availLable: Public\nMjRoomList/template(Clone)/roundLabel: 2 games\n"
				+ "MjRoomList/template(Clone)/timeLabel: 3 sec\nMjRoomList/template(Clone)/playerCountLabel: 3 more players needed\n", bob.Do("show MjRoomList"));
			bob.Do("click MjRoomList/template(Clone)");
			bob.Do("wait 0.1");
			// Bob's click seats him after Ann on the server, in the order they joined.
			Assert.Equal(new[] { "Ann", "Bob" }, ((IList)F(Room, "seats")).Cast<object>().Select(x => (string)F(x, "nick")));
			Assert.Contains("nameTags[1]/m_Name: Ann\n", bob.Do("show MjGameControl"));
		}

		[Fact]
		public void ARoomPlaysTheRuleOfItsMode()
		{
			// a cheat room made with the plus rule (mode 3) is marked and played plus; a standard room made after it is not
			Create(Player("Cy"), "CheatRoomList", "ruleButtons[1]");
			Play bob = Player("Bob");
			bob.Do("click Menu/CheatRoomList");
			// The swap-time label is enabled for the plus-rule room.
			Assert.True(GameObject.Find("CheatRoomList/template(Clone)/swapTimeLabel").GetComponent<UILabel>().enabled);
			bob.Do("click CheatRoomList/template(Clone)");
			bob.Do("wait 0.1");
			Assert.True(MainHall.MjPlus);
			// Bob goes back to the menu before making a standard room, so MjPlus is read again
			// from the new room's mode.
			bob.Do("send MjGameControl ReturnToMenu");
			Create(bob, "MjRoomList", "ruleButtons[0]");
			Assert.False(MainHall.MjPlus);
		}

		[Fact]
		public void APrivateRoomOfANonFriendAsksToAddTheHostAndItsPlayersShow()
		{
			Play ann = Player("Ann");
			Create(ann, "MjRoomList", "typeButtons[1]");
			ann.Do("wait 1.5"); // a stand-in sits

			Play bob = Player("Bob");
			bob.Do("click Menu/MjRoomList");
			Assert.Contains("availLable: Private\n", bob.Do("show MjRoomList"));
			bob.Do("send MjRoomList/template(Clone) ShowPlayers");
			Assert.Matches("^MjRoomList/showPlayer/host: Ann\nMjRoomList/showPlayer/players: MjPlayer[0-9]{4}\n$", bob.Do("show MjRoomList/showPlayer"));
			bob.Do("click MjRoomList/template(Clone)");
			Assert.Equal("ConfirmationWindow/m_Message: The host is not your friend. Add the host as a friend?\n", bob.Do("show ConfirmationWindow"));
			bob.Do("click ConfirmationWindow/m_YesButton");
			// Agreeing sends a friend invitation to the host only; neither a loading screen nor
			// the table follows.
			Assert.Equal(MjGameControl.host, ZallaDexLogin.GameServer.InviteList.Single().id);
			Assert.False(Loading.isShowing);
			Assert.False(Table.gameObject.activeSelf);
		}

		[Fact]
		public void AMoveNotMadeInTimeIsMadeForThePlayerAndAutoPlayPlaysForHim()
		{
			Play play = QuickMatch();
			Until(play, () => Me.discardTurn);
			// tile is slot 16, the player's drawn tile; wind is the player's seat index as the
			// server logs it.
			int tile = Me.Hand[16], wind = (4 - MjGameControl.east) % 4;
			// After 8.1 s without a move, the server has thrown that tile for the player.
			play.Do("wait 8.1");
			Assert.Contains("{\"evnt\":\"throw\",\"player\":" + wind + ",\"tile\":" + tile + "}", (List<string>)F(F(Room, "table"), "log"));

			play.Do("send MjGameControl AutoOn");
			Assert.True((bool)F(MySeat, "auto"));
			// With auto-play on, 20 seconds take more than 15 tiles off the wall and leave the
			// player no turn to take.
			int left = Wall.Count;
			play.Do("wait 20");
			Assert.False(Me.discardTurn);
			Assert.True(Wall.Count < left - 15);
			play.Do("send MjGameControl AutoOff");
			Assert.False((bool)F(MySeat, "auto"));
			// Turning auto-play off gives the discard turns back to the player.
			Until(play, () => Me.discardTurn);
		}

		[Fact]
		public void ADroppedConnectionReturnsToTheMenuAndResumesFromTheServersTable()
		{
			Play play = QuickMatch();
			Until(play, () => Me.discardTurn);
			// Dropping closes the table and a confirmation asks to resume.
			play.Do("send MultiplayerNetwork Drop");
			play.Do("wait 0.1");
			Assert.False(Table.gameObject.activeSelf);
			play.Do("click ConfirmationWindow/m_YesButton");
			Until(play, () => Me.discardTurn);
			// Resuming rebuilds the hand from the server seat's tiles and the tile counter from
			// its wall.
			Assert.Equal(((List<int>)F(MySeat, "tiles")).OrderBy(t => t), Me.Hand.Where(t => t > 0).Select(t => (int)t).OrderBy(t => t));
			Assert.Equal("MjGameControl/tileLeftLabel: " + Wall.Count + "\n", play.Do("show MjGameControl/tileLeftLabel"));
		}

		[Fact]
		public void ADrawnHandOfAOneGameMatchIsFollowedByTheServersNextHand()
		{
			Play play = QuickMatch();
			Until(play, () => F(Room, "table") != null);
			play.Do("wait 0.1");
			// Leaves three tiles in the wall so the hand soon ends drawn.
			Wall.RemoveRange(0, Wall.Count - 3);
			Until(play, () => Shown("MjGameControl/scoring") && play.Do("show MjGameControl/scoring/textList").Contains("流局"));
			Until(play, () => Me.discardTurn);
			Assert.False(Shown("MjGameControl/scoring"));
			Assert.Equal(1, (int)MjGameControl.chain);
		}

		[Fact]
		public void AResumeInATwoGameRoomKeepsTheDealAndTheRoomsNumberOfGames()
		{
			Play play = Player("Ann", 1000);
			Create(play, "MjRoomList", "numGameButtons[1]");
			Until(play, () => Me.discardTurn);
			// Sets the server table's public game field to 3 before the drop.
			F(Room, "table").GetType().GetField("game").SetValue(F(Room, "table"), 3);
			play.Do("send MultiplayerNetwork Drop");
			play.Do("wait 0.1");
			play.Do("click ConfirmationWindow/m_YesButton");
			Until(play, () => Me.discardTurn);
			// After the resume the client takes game 3 from the server and circle 2 from the
			// room's two games.
			Assert.Equal(new[] { 3, 2 }, new[] { MjGameControl.game, MjGameControl.circle });
		}
	}
}
