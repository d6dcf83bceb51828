/*
 * Drives the single-player mahjong table through the Play harness and checks dealing, claims,
 * kongs, the ready and win checks, and scoring. Faces are plain indices: 0-26 for the three suits,
 * 27-33 for the honours, and Flower onward for the flowers. Hand builds a tile id as face × 4 + 1
 * up to face × 4 + 4, one id per copy. Each game test calls Game, which fixes the random seed,
 * enters stage 0 and rigs the private draw pool by reflection. Later Wall calls move chosen faces
 * to the front or back of what is left, which sets the coming draws and replacements. Until
 * advances the game clock in 0.05 s steps and fails if the wanted state never arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleJSON;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	/// <summary>The single-player mahjong table. Faces: m(n) 萬, p(n) 筒, s(n) 條, then 東南西北中發白, then the flowers.</summary>
	public class MahjongTests
	{
		/// <summary>
		/// m(1..9) gives 0..8, p(1..9) gives 9..17 and s(1..9) gives 18..26, so the suits fill 0-26
		/// ahead of the honour constants.
		/// </summary>
		internal static int m(int n) { return n - 1; }
		internal static int p(int n) { return n + 8; }
		internal static int s(int n) { return n + 17; }
		/// <summary>
		/// Flower + k names the later flowers; 34 is also the length of the per-face count arrays
		/// passed to IsWin and Waits.
		/// </summary>
		internal const int E = 27, S = 28, W = 29, N = 30, C = 31, F = 32, P = 33, Flower = 34;
		// hands that claim nothing and throw what they draw: pairs of 1-8 in one suit
		internal static int[] PairsM = Enumerable.Range(0, 16).Select(i => m(i / 2 + 1)).ToArray();
		/// <summary>
		/// i / 2 + 1 turns i = 0..15 into ranks 1,1,2,2,…,8,8: sixteen faces, the count a seat that
		/// does not deal is given.
		/// </summary>
		internal static int[] PairsP = Enumerable.Range(0, 16).Select(i => p(i / 2 + 1)).ToArray();

		internal static MjGameControl Table { get { return MjGameControl.instance; } }
		internal static MjHand Me { get { return Table.players[0]; } }
		/// <summary>
		/// Static field, so GetValue and SetValue take null as the instance; Wall and the
		/// empty-wall test replace the whole list through it.
		/// </summary>
		internal static FieldInfo wall = typeof(MjGameControl).GetField("drawPool", BindingFlags.NonPublic | BindingFlags.Static);

		/// <summary>The test's own wall: these faces first, then the rest in a fixed order, then the back (replacement tiles).</summary>
		internal static void Wall(int[] front, params int[] back)
		{
			// pool is the live list, so every take removes its tile and what remains is exactly
			// the undrawn tiles not named in front or back.
			List<int> pool = (List<int>)wall.GetValue(null);
			// Picks the first remaining id whose face matches; First throws, failing the test, if
			// every copy of that face is already gone.
			Func<int, int> take = face => { int id = pool.First(i => MjTile.faceDict[i] == face); pool.Remove(id); return id; };
			int[] f = front.Select(take).ToArray(), b = back.Select(take).ToArray();
			// The fixed seed makes the middle's shuffle the same on every run, so draws after the
			// named faces are reproducible.
			System.Random rnd = new System.Random(1);
			// The order is front, then the shuffled rest, then back in its given order, so with
			// back m(9), m(8) the list ends with the m(8) copy.
			wall.SetValue(null, f.Concat(pool.OrderBy(i => rnd.Next())).Concat(b).ToList());
		}

		internal static void Until(Play play, Func<bool> done)
		{
			// At most 2000 steps of 0.05 s, i.e. 100 seconds of game time, before the final assert
			// fails.
			for (int i = 0; i < 2000 && !done(); i++) play.Do("wait 0.05");
			Assert.True(done());
		}

		internal static bool Shown(string path) { return Runtime.Find(path) != null; }

		/// <summary>
		/// Yields an empty string while the scoring panel is absent, so Until conditions can call
		/// it on every step.
		/// </summary>
		internal static string Board(Play play) { return Shown("MjGameControl/scoring") ? play.Do("show MjGameControl/scoring") : ""; }

		/// <summary>
		/// from is inclusive and to exclusive: Faces(0, 3) is slots 0, 1 and 2.
		/// </summary>
		static int[] Faces(int from, int to) { return Me.Hand.Skip(from).Take(to - from).Select(t => t.face).ToArray(); }

		internal static void Discard(Play play, int face)
		{
			// Taps the last slot holding that face, so a copy drawn into slot 16 is the one
			// thrown.
			play.Do("tap tile" + Array.FindLastIndex(Me.Hand, t => t.face == face));
		}

		/// <summary>A stage-0 game where the player deals (the seed's dice) and the seats get these faces (the player's 17th last); it runs to the player's first choice.</summary>
		internal static Play Game(int[] mine, int[] seat1, int[] seat2, int[] seat3)
		{
			Play play = new Play();
			PXSave.instance.coin = 1000;
			PXSave.instance.playerName = "Me";
			play.Loaded();
			// Seed 7 is set before the stage click so the dice, and with them the dealer, come out
			// the same each run.
			UnityEngine.Random.InitState(7);
			play.Do("click Menu/MainHall");
			play.Do("click MainHall/m_ItemList[0]");
			// The player's 17 faces go first, then 16 for each other seat in seat order.
			Wall(mine.Concat(seat1).Concat(seat2).Concat(seat3).ToArray());
			// Stops at the player's first choice: a discard turn, or a claim prompt when the dealt
			// hand already allows one.
			Until(play, () => Me.discardTurn || Table.melding);
			return play;
		}

		[Fact]
		public void HallListsTheStagesTheCoinsAndWinsAllow()
		{
			Play play = new Play();
			PXSave.instance.coin = 1000;
			PXSave.instance.win = 5;
			play.Loaded();
			play.Do("click Menu/MainHall");
			// With 5 wins, stage 1 shows 5/8 and stage 2 shows 5/16 beside their coin prices;
			// stage 0 lists neither a condition nor a price.
			Assert.Equal("MainHall/m_ItemList[0]/m_TaiValue: 5\nMainHall/m_ItemList[0]/m_DeValue: 15\n"
				+ "MainHall/m_ItemList[1]/m_TaiValue: 8\nMainHall/m_ItemList[1]/m_DeValue: 24\n"
				+ "MainHall/m_ItemList[1]/m_Condition: 5/8\nMainHall/m_ItemList[1]/m_needCoin: 400\n"
				+ "MainHall/m_ItemList[2]/m_TaiValue: 10\nMainHall/m_ItemList[2]/m_DeValue: 30\n"
				+ "MainHall/m_ItemList[2]/m_Condition: 5/16\nMainHall/m_ItemList[2]/m_needCoin: 500\n", play.Do("show MainHall"));

			// Stage 1 is clicked here, yet a second later the table is still inactive and the 1000
			// coins are untouched.
			play.Do("click MainHall/m_ItemList[1]");
			play.Do("wait 1");
			Assert.False(Table.gameObject.activeSelf);
			Assert.Equal(1000, (double)PXSave.instance.coin);
		}

		[Fact]
		public void APlayerAloneOnTheServerMeetsStandInsAtTheTable()
		{
			// the leaderboard holds only the player's own account: no other name to draw
			Play play = new Play().Loaded();
			// The click runs on a background thread so that a hanging name draw can be timed out
			// without blocking the test.
			System.Threading.Thread start = new System.Threading.Thread(() => play.Do("click P5UI_301_InTime/m_ItemList[0]")) { IsBackground = true };
			start.Start();
			// dealt is true only if the click returned within 20 seconds.
			bool dealt = start.Join(20000);
			PXSave.instance.playerName = "-"; // ends a draw of names that hangs
			// Waits for the thread to end after the name change, so no click is still running when
			// the asserts read the names.
			start.Join();
			Assert.True(dealt);
			// Skip(1) drops the player; seats 1-3 must carry MjPlayer names with four digits.
			Assert.All(MjGameControl.playerNames.Skip(1), name => Assert.Matches("^MjPlayer[0-9]{4}$", name));
		}

		[Fact]
		public void AGamePaysTheStakeRollsTheDealerAndDeals()
		{
			Play play = new Play();
			PXSave.instance.coin = 1000;
			play.Loaded();
			// Seed 3 gives the dice that put the dealer at seat 3, which the asserts below rely
			// on.
			UnityEngine.Random.InitState(3);
			play.Do("click Menu/MainHall");
			play.Do("click MainHall/m_ItemList[0]");
			// Entering stage 0 with 1000 coins takes a stake of 3.
			Assert.Equal(997, (double)PXSave.instance.coin);
			Assert.False(Shown("MainHall/m_ItemList[0]"));
			// The player's sixteen faces include Flower and Flower + 1; their two replacements
			// come from the back, m(9) and m(8).
			Wall(new[] { Flower, s(1), s(2), s(3), s(4), s(5), s(6), s(7), s(8), s(9), Flower + 1, E, E, E, S, W }, m(9), m(8));
			Until(play, () => Table.players.All(h => h.started));

			// Sums every DiceRoll face in the scene; the dealer is (sum − 1) % 4, so a sum of 8
			// gives seat 3.
			int sum = Runtime.SceneObjects.SelectMany(g => g.GetComponents<DiceRoll>()).Sum(d => d.face);
			Assert.Equal((sum - 1) % 4, MjGameControl.east);
			Assert.Equal(3, MjGameControl.east);
			for (int i = 0; i < 4; i++)
			{
				// The dealer, seat 3, holds 17 tiles and the others 16, counting only slots whose
				// tile id is above zero; no flower stays in any hand.
				Assert.Equal(i == 3 ? 17 : 16, Table.players[i].Hand.Count(t => t > 0));
				Assert.DoesNotContain(Table.players[i].Hand, t => t.isFlower);
			}
			Assert.Equal(2, Me.flowerCount);
			Assert.Contains(Me.Hand, t => t.face == m(8));
			Assert.Contains(Me.Hand, t => t.face == m(9));
			Assert.Contains("MjGameControl/gameHUD/m_Coin: 997\n", play.Do("show MjGameControl"));
		}

		[Fact]
		public void ATappedTileIsDiscardedThenTheAiSeatsDrawAndDiscard()
		{
			// The player deals with 17 faces; the N in slot 16 is tapped away first.
			int[] mine = { m(9), p(9), s(1), s(2), s(4), s(5), s(7), E, E, S, W, F, F, F, P, P, N };
			Play play = Game(mine, PairsM, PairsP, PairsM);
			// Each of the three seats draws a C and throws it; s(9) then becomes the player's
			// draw.
			Wall(new[] { C, C, C, s(9) });

			play.Do("tap tile16");
			Assert.Equal(N, MjDiscard.LastTile.face);
			Assert.False(Me.discardTurn);
			Until(play, () => Me.discardTurn);
			Assert.Equal(C, MjDiscard.LastTile.face);
			Assert.Equal(s(9), Me.Hand[16].face);
			Assert.Equal("MjGameControl/tileLeftLabel: 75\n", play.Do("show MjGameControl/tileLeftLabel"));
			// Every seat threw what it drew, so all three are back at 16 tiles.
			Assert.All(Table.players.Skip(1), h => Assert.Equal(16, h.Hand.Count(t => t > 0)));
		}

		[Fact]
		public void ClaimButtonsShowWhatTheHandAllowsAndMeld()
		{
			int[] mine = { m(9), p(9), s(1), s(2), s(4), s(5), s(7), E, E, S, W, F, F, F, P, P, N };
			Play play = Game(mine, PairsM, PairsP, PairsM);
			// In draw order: s(3) for seat 1, P for seat 2 and s(3) for seat 3; after the chow and
			// a discard, E for seat 1; after the pong and a discard, F for seat 1. s(9) at the
			// back is the kong's replacement.
			Wall(new[] { s(3), P, s(3), E, F }, s(9));
			play.Do("tap tile16");
			// seat 1's 3條: no chow but from the seat before; seat 2's 白: pong, passed
			Until(play, () => Table.melding);
			Assert.Equal(P, MjDiscard.LastTile.face);
			// The player holds two P, so only the pong is offered for seat 2's throw.
			Assert.True(Shown("MjGameControl/Pong") && !Shown("MjGameControl/Chow[0]") && !Shown("MjGameControl/Kong[0]"));
			play.Do("click MjGameControl/CancelMeld");
			// seat 3's 3條: the three chows
			Until(play, () => Table.melding);
			Assert.Equal(s(3), MjDiscard.LastTile.face);
			// s(1), s(2), s(4) and s(5) in hand allow s(3) in three runs: 1-2-3, 2-3-4 and 3-4-5.
			// There is no pong, since no s(3) is held.
			Assert.True(Shown("MjGameControl/Chow[0]") && Shown("MjGameControl/Chow[1]") && Shown("MjGameControl/Chow[2]") && !Shown("MjGameControl/Pong"));
			play.Do("click MjGameControl/Chow[0]");
			Until(play, () => Me.discardTurn);
			// Chow[0] took the 3-4-5 run, in which the discard is lowest, and the melded tiles
			// moved to the front of the hand.
			Assert.Equal(new[] { s(3), s(4), s(5) }, Faces(0, 3));
			Discard(play, S);
			// seat 1's 東: pong
			Until(play, () => Table.melding);
			play.Do("click MjGameControl/Pong");
			Until(play, () => Me.discardTurn);
			Discard(play, W);
			// seat 1's 發: kong, and the replacement from the back of the wall
			Until(play, () => Table.melding);
			// Three F in hand allow both the kong and the pong.
			Assert.True(Shown("MjGameControl/Kong[0]") && Shown("MjGameControl/Pong"));
			play.Do("click MjGameControl/Kong[0]");
			Until(play, () => Me.discardTurn);
			// Melds stay at the front in the order they were made, while the replacement s(9)
			// lands in slot 16.
			Assert.Equal(new[] { s(3), s(4), s(5), E, E, E, F, F, F }, Faces(0, 9));
			Assert.Equal(s(9), Me.Hand[16].face);
			Assert.Equal(17, Me.Hand.Count(t => t > 0));
		}

		[Fact]
		public void AfterADrawThePlayerMayKongDeclareReadyAndWin()
		{
			// As dealer the player holds four S, so a concealed kong is offered at once and
			// nothing else is.
			int[] mine = { S, S, S, S, s(1), s(2), s(3), s(4), s(5), s(6), s(7), s(8), s(9), p(9), p(9), E, W };
			Play play = Game(mine, PairsM, PairsP, PairsM);
			// The front gives C to each of the three seats, then W as the player's next draw; the
			// W at the back is the kong's replacement.
			Wall(new[] { C, C, C, W }, W);
			Assert.True(Shown("MjGameControl/Kong[0]") && !Shown("MjGameControl/ReachButton") && !Shown("MjGameControl/SelfWinButton"));
			play.Do("click MjGameControl/Kong[0]");
			Until(play, () => Shown("MjGameControl/ReachButton"));
			Assert.Equal(new[] { S, S, S }, Faces(0, 3));
			Assert.False(Shown("MjGameControl/SelfWinButton"));
			// After the replacement W the hand holds s(1)-s(9), two p(9), two W and an E. That is
			// one tile from a win, so Reach is offered but no self-drawn win.
			play.Do("click MjGameControl/ReachButton");
			Until(play, () => Me.discardTurn);
			// Throwing E leaves the hand waiting on p(9) or W.
			Discard(play, E);
			Until(play, () => Shown("MjGameControl/SelfWinButton"));
			Assert.False(Shown("MjGameControl/ReachButton"));
			play.Do("click MjGameControl/SelfWinButton");
			Until(play, () => Board(play).Contains("Dealer\nConcealed self-draw\n") && Board(play).Contains("Self-drawn win\n"));
			// playerTiles is the winning hand on the board; slot 16 holds the winning tile.
			Assert.Equal(W, MjHand.playerTiles[16].face);
			Assert.True(Shown("MjGameControl/scoring/hand"));
		}

		[Fact]
		public void AWinOnADiscardASelfDrawnWinOrAnEmptyWallEndsTheHand()
		{
			// the player wins on seat 1's 西
			int[] ready = { s(1), s(2), s(3), s(4), s(5), s(6), s(7), s(8), s(9), E, E, E, p(9), p(9), W, W, P };
			// Throwing the P in slot 16 leaves s(1)-s(9), three E, two p(9) and two W, a hand
			// waiting on p(9) or W.
			Play play = Game(ready, PairsM, PairsP, PairsM);
			Wall(new[] { W });
			play.Do("click MjGameControl/CancelMeld");
			Until(play, () => Me.discardTurn);
			play.Do("tap tile16");
			// Seat 1 draws the W and throws it; with two W in hand the player can both win and
			// pong.
			Until(play, () => Shown("MjGameControl/WinButton"));
			Assert.True(Shown("MjGameControl/Pong"));
			play.Do("click MjGameControl/WinButton");
			Until(play, () => Shown("MjGameControl/scoring/hand"));
			Assert.Equal(W, MjHand.playerTiles[16].face);

			// seat 1 draws its winning 中
			int[] inert = { E, E, S, S, W, W, N, N, P, P, F, F, s(9), s(9), m(9), m(9), p(9) };
			// m(1)-m(9), p(1)-p(3) and three s(7) make five sets, with one C left alone, so seat 1
			// waits only on a second C.
			int[] waiting = { m(1), m(2), m(3), m(4), m(5), m(6), m(7), m(8), m(9), p(1), p(2), p(3), s(7), s(7), s(7), C };
			play = Game(inert, waiting, PairsP, PairsM);
			Wall(new[] { C });
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/scoring/hand"));
			Assert.Equal(C, MjHand.playerTiles[16].face);
			// The board shows the winner's hand, so slot 0 is seat 1's m(1).
			Assert.Equal(m(1), MjHand.playerTiles[0].face);

			// the wall runs out: a drawn hand
			play = Game(inert, PairsM, PairsP, PairsM);
			// With an empty pool the next seat to draw finds nothing.
			wall.SetValue(null, new List<int>());
			play.Do("tap tile16");
			Until(play, () => Board(play).Contains("流局"));
			// A drawn hand puts no winning hand on the board.
			Assert.False(Shown("MjGameControl/scoring/hand"));
		}

		[Fact]
		public void AfterSeat3ClaimsADiscardThePlayerMayChowTheTileItThrows()
		{
			// seat 3 pongs seat 2's 中 and throws 5條: the player, the next seat, may chow it
			int[] mine = { s(1), s(1), s(1), s(2), s(2), s(2), s(3), s(4), m(9), m(9), m(9), p(7), p(7), p(7), E, C, s(8) };
			int[] seat2 = { E, E, S, S, W, W, N, N, F, F, P, P, p(9), p(9), p(8), p(8) };
			// Seat 3 gets two C, the first twelve PairsP faces (pairs of p(1)-p(6)), then s(5) and
			// E.
			Play play = Game(mine, PairsM, seat2, new[] { C, C }.Concat(PairsP.Take(12)).Concat(new[] { s(5), E }).ToArray());
			// Seat 1 draws s(7); seat 2 draws the C that seat 3 then claims.
			Wall(new[] { s(7), C });
			Discard(play, s(8));
			Until(play, () => Table.melding);
			Assert.Equal(s(5), MjDiscard.LastTile.face);
			// The player's s(3) and s(4) make 3-4-5 with s(5) as the highest tile, which is
			// offered as Chow[2].
			Assert.True(Shown("MjGameControl/Chow[2]"));
		}

		[Fact]
		public void ATileAddedToAPongMayBeRobbedByTheHandWaitingOnIt()
		{
			// the player throws a 6萬 of his won hand; seat 1 pongs it, then draws the fourth and adds it; the player, waiting on 3萬 or 6萬, robs it
			int[] mine = { p(1), p(2), p(3), p(4), p(5), p(6), p(7), p(8), p(9), s(1), s(2), s(3), N, N, m(4), m(5), m(6) };
			int[] pongs = { m(6), m(6), E, E, S, S, W, W, C, C, F, F, P, P, m(9), m(9) };
			// Seat 3 gets pairs of s(1)-s(8), built the same way as PairsM.
			Play play = Game(mine, pongs, PairsP, Enumerable.Range(0, 16).Select(i => s(i / 2 + 1)).ToArray());
			// In draw order, after seat 1's pong: m(1) for seat 2, m(2) for seat 3, m(1) for the
			// player, then m(6), the fourth copy, for seat 1.
			Wall(new[] { m(1), m(2), m(1), m(6) });
			play.Do("click MjGameControl/CancelMeld");
			Until(play, () => Me.discardTurn);
			Discard(play, m(6));
			Until(play, () => Table.melding);
			play.Do("click MjGameControl/CancelMeld");
			Until(play, () => Me.discardTurn);
			// Throws the m(1) just drawn, which leaves m(4) and m(5) waiting on m(3) or m(6).
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/WinButton"));
			play.Do("click MjGameControl/WinButton");
			Until(play, () => Shown("MjGameControl/scoring/quitButton"));
			// The win is scored as robbing the kong; the robbed m(6) is the winning tile, and seat
			// 1's score is negative.
			Assert.Contains("Robbing a kong\n", Board(play));
			Assert.Equal(m(6), MjHand.playerTiles[16].face);
			Assert.Contains("nametags[1]/m_Score: -", Board(play));
		}

		internal static MjHand Hand(params int[] faces)
		{
			// Tracks the ids already given out so that repeated faces get distinct copies.
			HashSet<int> used = new HashSet<int>();
			// Seat 1's hand object serves as a scratch hand for the rule checks.
			MjHand hand = Table.players[1];
			// A face takes the first unused id from f × 4 + 1 to f × 4 + 4, since HashSet.Add is
			// true only for a new id. A flower face maps to f + 103, so Flower is 137 and Flower +
			// 7 is 144. A fifth copy of one face makes First throw.
			hand.StartingHand(JSON.Parse("[" + string.Join(",", faces.Select(f => f >= Flower ? f + 103 : Enumerable.Range(f * 4 + 1, 4).First(used.Add))) + "]"));
			return hand;
		}

		[Fact]
		public void ClaimsAndTurnChecksFollowTheSixteenTileRules()
		{
			new Play().Loaded();
			wall.SetValue(null, Enumerable.Range(1, 100).ToList());
			int[] c = new int[34];
			// c counts copies per face. These 17 form m(1)-m(3), m(4)-m(6), p(7)-p(9), three E,
			// three C and a pair of s(5).
			foreach (int f in new[] { m(1), m(2), m(3), m(4), m(5), m(6), p(7), p(8), p(9), E, E, E, C, C, C, s(5), s(5) }) c[f]++;
			Assert.True(MjHand.IsWin(c));
			// Swapping one s(5) for an s(6) breaks the pair.
			c[s(5)]--; c[s(6)]++;
			Assert.False(MjHand.IsWin(c));
			c[s(6)]--;
			// Once the s(6) is removed, the sixteen tiles wait only on s(5) to complete the pair.
			Assert.Equal(new List<int> { s(5) }, MjHand.Waits(c));

			// another's discard: kong 1, pong 2, chow low 4 / middle 8 / high 16 (only for the next seat, in one suit), win 32
			MjHand hand = Hand(m(2), m(3), m(3), m(3), m(4), m(5), m(8), m(9), E, E, E, S, S, F, P, C);
			// The fourth m(3) can kong or pong the three held. It can also chow low as 3-4-5 or
			// middle as 2-3-4; with no m(1) there is no high chow.
			Assert.Equal(1 | 2 | 4 | 8, hand.MeldableCheck(m(3) * 4 + 4, false));
			// With the second argument true the chow bits drop out, leaving kong and pong.
			Assert.Equal(1 | 2, hand.MeldableCheck(m(3) * 4 + 4, true));
			// m(7) with m(8) and m(9) is a low chow only.
			Assert.Equal(4, hand.MeldableCheck(m(7) * 4 + 1, false));
			Assert.Equal(0, hand.MeldableCheck(p(1) * 4 + 1, false));
			// Two S allow only a pong; three E allow a kong and a pong.
			Assert.Equal(2, hand.MeldableCheck(S * 4 + 3, false));
			Assert.Equal(1 | 2, hand.MeldableCheck(E * 4 + 4, false));
			hand = Hand(m(1), m(2), m(3), m(4), m(5), m(6), p(7), p(8), p(9), E, E, E, C, C, C, s(5));
			// This sixteen-tile hand lacks only the second s(5), so that discard gives the win
			// bit, 32.
			Assert.Equal(32, hand.MeldableCheck(s(5) * 4 + 2, true));

			// its own turn: self-drawn win 1, ready 2, kong 4 (concealed, or added to a pong), the eight flowers 8
			List<MjTile> kongs;
			hand = Hand(m(1), m(1), m(1), m(1), m(2), m(3), m(4), m(5), m(6), p(7), p(8), p(9), C, C, C, s(5), s(5));
			// Four m(1), then m(2)-m(6), p(7)-p(9), three C and two s(5) form a complete hand. So
			// win, ready and a concealed kong of m(1) all show.
			Assert.Equal(1 | 2 | 4, hand.ReachCheck(out kongs));
			Assert.Equal(new[] { m(1) }, kongs.Select(t => t.face));
			hand = Hand(m(1), m(2), m(3), m(4), m(5), m(6), p(7), p(8), E, E, E, S, C, C, s(5), s(5));
			// Melds the third C copy with the two held, then throws the lone S.
			hand.MeldSilent(C * 4 + 3, 1);
			hand.ThrowSilent(S * 4 + 1);
			// The hand's C are now in the meld, so a discarded fourth C offers nothing.
			Assert.Equal(0, hand.MeldableCheck(C * 4 + 4, false));
			hand.DrawSilent(JSON.Parse("[" + (C * 4 + 4) + "]")[0]);
			// Drawing that C can be added to the pong (4). The rest, m(1)-m(6), p(7), p(8), three
			// E and two s(5), is ready (2).
			Assert.Equal(2 | 4, hand.ReachCheck(out kongs));
			hand.DrawKong(C * 4 + 4);
			Assert.Equal(new[] { C, C, C, m(1) }, hand.Hand.Take(4).Select(t => t.face));
			// Seven flowers, Flower to Flower + 6, plus nine m tiles make sixteen.
			hand = Hand(Enumerable.Range(Flower, 7).Concat(new[] { m(1), m(1), m(1), m(2), m(2), m(2), m(3), m(3), m(4) }).ToArray());
			hand.BeginSilent();
			// Seven flowers leave bit 8 unset.
			Assert.Equal(0, hand.ReachCheck(out kongs) & 8);
			// Under Hand's f + 103 mapping, id 144 is Flower + 7, the eighth flower; drawing it
			// sets bit 8 and nothing else.
			hand.DrawSilent(JSON.Parse("[144]")[0]);
			Assert.Equal(8, hand.flowerCount);
			Assert.Equal(8, hand.ReachCheck(out kongs));
		}
	}
}
