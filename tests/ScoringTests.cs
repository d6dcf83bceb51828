using System;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using ZallaDexLogin;
using Xunit;
using static Tests.MahjongTests;

namespace Tests
{
	/// <summary>The mahjong scoring (the patterns of a won hand, the board, the coins), the next hand, the special rooms and the cheats.</summary>
	public class ScoringTests
	{
		static int[] ready = { s(1), s(2), s(3), s(4), s(5), s(6), s(7), s(8), s(9), E, E, E, p(9), p(9), W, W, P };

		[Fact]
		public void AWonHandIsScoredPaidAndReportedADrawnHandScoresNothing()
		{
			// the player (dealer) wins on seat 1's 西: 6台 at 20 a 台 and 50 base, paid by seat 1
			Play play = Game(ready, PairsM, PairsP, PairsM);
			// 西 is put at the front of the wall for seat 1 to draw and throw.
			Wall(new[] { W });
			play.Do("click MjGameControl/CancelMeld");
			Until(play, () => Me.discardTurn);
			// tile16 is the seventeenth tile of the hand.
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/WinButton"));
			play.Do("click MjGameControl/WinButton");
			Until(play, () => Shown("MjGameControl/scoring"));
			Assert.Equal("TextEffect/m_Label: You got First Win!\n", play.Do("show TextEffect")); // the first win's title, claimed
			Until(play, () => Shown("MjGameControl/scoring/quitButton"));
			string board = Board(play);
			Assert.Contains("textList/textLabel: Dealer\nRound wind\nSeat wind\nNo flowers\nPair wait\nConcealed hand\n", board);
			Assert.Contains("scoreList/textLabel: １台\n１台\n１台\n１台\n１台\n１台\n", board);
			// 6 台 at 20 each is 120, plus the base 50 makes 170.
			Assert.Contains("scoreLabel: 120\n50\n170\n", board);
			Assert.Contains("nametags[0]/m_Name: Me\nMjGameControl/scoring/nametags[0]/m_Wind: 東\nMjGameControl/scoring/nametags[0]/m_Score: +170\n", board);
			Assert.Contains("nametags[1]/m_Score: -170\n", board);
			Assert.Contains("nametags[2]/m_Score: 0\n", board);
			// credited after the report: the coins, the win and the top figures
			Assert.Equal(1000 - 3 + 170, (double)PXSave.instance.coin);
			Assert.Equal(170, GameServer.playerStats["coin"].AsInt);
			Assert.Equal(1, GameServer.playerStats["win"].AsInt);
			Assert.Equal(6, GameServer.playerStats["topPoint"].AsInt);
			Assert.Equal(1, (int)PXSave.instance.win);
			Assert.Equal(6, (int)PXSave.instance.topPoint);
			// The top coin figure is that same balance: 1000 − 3 + 170 = 1167.
			Assert.Equal(1167, (double)PXSave.instance.topCoin);
			Assert.True(GameServer.Trophy.First(t => t.TrophyName == "TLE00001").collected);
			Assert.False(Shown("MjGameControl/scoring/nextButton"));

			// the wall runs out: nothing is paid, the hand is reported as drawn
			play = Game(inert, PairsM, PairsP, PairsM);
			// With the wall emptied through reflection, the hand ends drawn at the next draw.
			wall.SetValue(null, new System.Collections.Generic.List<int>());
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/scoring/quitButton"));
			Assert.StartsWith("MjGameControl/scoring/textList/textLabel: 流局\nMjGameControl/scoring/nametags[0]/m_Name: Me\n", Board(play));
			Assert.DoesNotContain("scoreLabel", Board(play));
			Assert.True(Shown("MjGameControl/scoring/nextButton"));
			Assert.Equal(997, (double)PXSave.instance.coin);
			Assert.Equal(1, GameServer.playerStats["games"].AsInt);
			Assert.Equal(0, GameServer.playerStats["win"].AsInt);
		}

		/// <summary>
		/// A JSONNode holding just this number, the form DrawSilent and StartingHand take.
		/// </summary>
		static JSONNode Id(int id) { return JSON.Parse("[" + id + "]")[0]; }

		/// <summary>Seat 1 (this wind) wins on the face last, drawn (self) or discarded: in its first turn (pongs null), or after a turn and
		/// these pongs (each claimed, then a 北 of the hand thrown).</summary>
		static int[] Won(int wind, bool self, int last, int[] pongs, params int[] faces)
		{
			MjHand hand = Hand(faces);
			hand.SetWind(wind);
			hand.BeginSilent();
			if (pongs != null)
			{
				// Drawing and throwing a tile uses up the first turn, so none of the first-turn
				// patterns apply.
				hand.DrawSilent(Id(136));
				hand.ThrowSilent(136);
				foreach (int face in pongs)
				{
					// face·4 + 4 is the tile id these helpers use for a face; each pong is claimed
					// from seat 1.
					hand.MeldSilent(face * 4 + 4, 1);
					hand.ThrowSilent(hand.Hand.First(t => t.face == N));
				}
			}
			if (self) hand.DrawSilent(Id(last * 4 + 4));
			else MjDiscard.LastTile = last * 4 + 4;
			hand.Win();
			return hand.GetPoints();
		}

		/// <summary>The points array of these "k.bit" (bit of win[k]) and "k=n" (count in win[k]).</summary>
		static int[] Bits(int length, string bits)
		{
			int[] win = new int[length];
			foreach (string b in bits.Split(' ', StringSplitOptions.RemoveEmptyEntries))
				win[b[0] - '0'] += b[1] == '=' ? int.Parse(b.Substring(2)) : 1 << int.Parse(b.Substring(2));
			return win;
		}

		/// <summary>
		/// An empty array of pongs means a turn has passed without claims, while null means the
		/// first turn.
		/// </summary>
		static int[] None = new int[0];
		static int[] Chows = { m(1), m(2), m(3), m(4), m(5), m(6), p(2), p(3), p(4), s(6), s(7), s(8), p(7), p(8), s(5), s(5) };
		static int[] Flowers = { Flower, Flower + 1, Flower + 2, Flower + 3, Flower + 6 };

		[Fact]
		public void TheStandardTableReadsTheWonHand()
		{
			new Play().Loaded();
			MjGameControl.GameMode = GameMode.SingleMatch; // the flowers are set aside without replacements
			// seat 2 (西) in the east round. Self-drawn (0.19) and concealed self-drawn (1.1), or concealed (0.21) and all chows (1.4) on a
			// discard, neither after a claim (中 pong 0.3); no flowers 0.10, no honours 0.11
			Assert.Equal(Bits(6, "0.10 0.11 0.19 1.1"), Won(2, true, p(9), None, Chows));
			Assert.Equal(Bits(6, "0.10 0.11 0.21 1.4"), Won(2, false, p(9), None, Chows));
			int[] claimed = { C, C, m(1), m(2), m(3), m(4), m(5), m(6), p(2), p(3), p(4), p(7), p(8), s(5), s(5), N };
			Assert.Equal(Bits(6, "0.3 0.10"), Won(2, false, p(9), new[] { C }, claimed));
			Assert.Equal(Bits(6, "0.3 0.10 0.19"), Won(2, true, p(9), new[] { C }, claimed));
			// all pongs 2.1, half flush 2.2, four (3.1) or five (4.8) concealed pongs, 白 0.1, round wind 0.4, seat wind 0.5, the pair wait 0.16
			int[] pongs = { m(1), m(1), m(1), m(5), m(5), m(5), E, E, E, W, W, W, P, P, m(9), m(9) };
			Assert.Equal(Bits(6, "0.1 0.4 0.5 0.10 0.16 0.21 2.1 2.2 3.1"), Won(2, false, P, None, pongs));
			Assert.Equal(Bits(6, "0.1 0.4 0.5 0.10 0.16 0.19 1.1 2.1 2.2 4.8"), Won(2, true, P, None, pongs));
			// full flush 4.9; all honours 4.5 with big three dragons 4.7; little three dragons 2.3; little (4.6) and big (5.2) four winds
			Assert.Equal(Bits(6, "0.10 0.11 0.21 1.4 4.9"), Won(2, false, m(6), None, m(1), m(2), m(3), m(4), m(5), m(6), m(7), m(8), m(9), m(1), m(2), m(3), m(5), m(5), m(7), m(8)));
			Assert.Equal(Bits(6, "0.1 0.2 0.3 0.4 0.10 0.16 0.21 2.1 3.1 4.5 4.7"), Won(2, false, S, None, C, C, C, F, F, F, P, P, P, E, E, E, S, S, N, N));
			Assert.Equal(Bits(6, "0.2 0.3 0.10 0.21 2.3"), Won(2, false, s(9), None, C, C, C, F, F, F, P, P, m(1), m(2), m(3), m(4), m(5), m(6), s(7), s(8)));
			Assert.Equal(Bits(6, "0.4 0.5 0.10 0.21 1.3 2.2 4.6"), Won(2, false, m(9), None, E, E, E, S, S, S, W, W, W, N, N, m(1), m(2), m(3), m(7), m(8)));
			Assert.Equal(Bits(6, "0.4 0.5 0.10 0.16 0.21 2.1 2.2 3.1 5.2"), Won(2, false, m(1), None, E, E, E, S, S, S, W, W, W, N, N, N, m(1), m(1), m(2), m(2)));
			// flowers: the seat's season 0.6 and plant 0.7, a season kong 0.8; all eight win (4.4, self-drawn), seven rob the eighth (4.3, paid by its holder)
			Assert.Equal(Bits(6, "0.6 0.7 0.8 0.11 0.19 1.1"), Won(2, true, p(9), None, Flowers.Concat(Chows).ToArray()));
			Assert.Equal(Bits(6, "0.6 0.7 0.8 0.19 4.4"), Won(2, true, p(9), None, Enumerable.Range(Flower, 8).Concat(Chows).ToArray()));
			// Another seat starts with id 144, so the seven-flower hand has an eighth flower to
			// take from its holder.
			Table.players[2].StartingHand(JSON.Parse("[144]"));
			Table.players[2].BeginSilent();
			Assert.Equal(Bits(6, "0.6 0.7 0.8 4.3"), Won(2, true, p(9), None, Enumerable.Range(Flower, 7).Concat(Chows).ToArray()));
			// the first turn: heavenly (5.3, with the dealer's self-draw 0.20), earthly (4.2) and human (5.1, on the dealer's first discard) hands,
			// ready from the deal (4.1; 2.4 for another seat)
			Assert.Equal(Bits(6, "0.10 0.11 0.19 0.20 1.1 5.3"), Won(0, true, p(9), null, Chows));
			Assert.Equal(Bits(6, "0.10 0.11 0.19 1.1 4.2"), Won(1, true, p(9), null, Chows));
			// The dealer throws its first tile, so seat 1's win on it comes on the dealer's first
			// discard.
			Table.players[0].StartingHand(JSON.Parse("[1]"));
			Table.players[0].ThrowSilent(1);
			Assert.Equal(Bits(6, "0.10 0.11 0.21 1.4 5.1"), Won(1, false, p(9), null, Chows));
			foreach (int wind in new[] { 0, 1 })
			{
				MjHand hand = Hand(Chows.Concat(new[] { N }).ToArray());
				hand.SetWind(wind);
				hand.BeginSilent();
				// Reach is declared before the first throw: 4.1 for the dealer (wind 0), 2.4 for
				// another seat.
				hand.Reach();
				hand.ThrowSilent(hand.Hand.First(t => t.face == N));
				MjDiscard.LastTile = p(9) * 4 + 4;
				hand.Win();
				Assert.Equal(Bits(6, "0.10 0.11 0.21 1.4 " + (wind == 0 ? "4.1" : "2.4")), hand.GetPoints());
			}
		}

		[Fact]
		public void ThePlusTableReadsTheWonHand()
		{
			new Play().Loaded();
			MjGameControl.GameMode = GameMode.SingleMatch;
			MainHall.MjPlus = true;
			// 不求人 0.15 and 自摸 0.20, or 門清 0.21 and 平胡 0.16; 無字無花 1.2
			Assert.Equal(Bits(8, "0.15 0.20 1.2"), Won(2, true, p(9), None, Chows));
			Assert.Equal(Bits(8, "0.16 0.21 1.2"), Won(2, false, p(9), None, Chows));
			// 五暗刻 0.8 or 四暗刻 0.11, 混一色 0.13, 碰碰胡 0.14; the wind (4=) and dragon (5=) pongs counted
			int[] pongs = { m(1), m(1), m(1), m(5), m(5), m(5), E, E, E, W, W, W, P, P, m(9), m(9) };
			Assert.Equal(Bits(8, "0.8 0.13 0.14 0.15 0.20 4=2 5=1"), Won(2, true, P, None, pongs));
			Assert.Equal(Bits(8, "0.11 0.13 0.14 0.21 4=2 5=1"), Won(2, false, P, None, pongs));
			// 大三元 0.7 with 字一色 0.29; 大四喜 0.3; 三色同順 1.6, 斷么九 1.3, 一盃口 1.13
			Assert.Equal(Bits(8, "0.7 0.11 0.14 0.21 0.29 4=1 5=3"), Won(2, false, S, None, C, C, C, F, F, F, P, P, P, E, E, E, S, S, N, N));
			Assert.Equal(Bits(8, "0.3 0.11 0.13 0.14 0.21 4=2"), Won(2, false, m(1), None, E, E, E, S, S, S, W, W, W, N, N, N, m(1), m(1), m(2), m(2)));
			Assert.Equal(Bits(8, "0.16 0.21 1.2 1.3 1.6 1.13"), Won(2, false, s(8), None, m(2), m(3), m(4), p(2), p(3), p(4), s(2), s(3), s(4), s(2), s(3), s(4), s(6), s(7), s(5), s(5)));
			// 八仙過海 0.4 with 花槓 0.19, the seat's flowers counted (3=); 天胡 0.1, 地胡 0.2
			Assert.Equal(Bits(8, "0.4 0.19 0.20 3=2"), Won(2, true, p(9), None, Enumerable.Range(Flower, 8).Concat(Chows).ToArray()));
			Assert.Equal(Bits(8, "0.1 0.15 0.20 1.2"), Won(0, true, p(9), null, Chows));
			Assert.Equal(Bits(8, "0.2 0.15 0.20 1.2"), Won(1, true, p(9), null, Chows));
		}

		static int[] inert = { E, E, S, S, W, W, N, N, P, P, F, F, s(9), s(9), m(9), m(9), p(9) };
		static int[] waiting = { m(1), m(2), m(3), m(4), m(5), m(6), m(7), m(8), m(9), p(1), p(2), p(3), s(7), s(7), s(7), C };

		/// <summary>A game of the cheat mode alone at the table (1000 credits, 100 gems) where the player deals; the wall is set when the start-hand
		/// presets show, then the preset is chosen; it runs to the player's first choice.</summary>
		static Play CheatGame(int preset, params int[] front)
		{
			Play play = new Play();
			PXSave.instance.credit = 1000;
			PXSave.instance.gem = 100;
			// The 100 gems are also earned in the server stats, so the local and server gem counts
			// start equal.
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gem", 100), GameServer.EmptyCallback);
			play.Loaded();
			// Seeded with 7, so UnityEngine.Random gives the same draws from run to run.
			UnityEngine.Random.InitState(7);
			play.Do("send P5UI_301_InTime StartGodMode2");
			Until(play, () => Shown("MjGameControl/startHandCheat"));
			// The wall is set while the presets show, before one is chosen, so the deal takes
			// these tiles.
			Wall(front);
			play.Do("send MjGameControl/startHandCheat Choose " + preset);
			// Returns once the player must discard or may claim a tile.
			Until(play, () => Me.discardTurn || Table.melding);
			return play;
		}

		[Fact]
		public void ALoserShortOfCoinsPaysWhatHeHas()
		{
			Play play = Game(inert, waiting, PairsP, PairsM);
			Wall(new[] { C }); // seat 1 draws its winning 中
			// Seat 1 self-draws and the player pays, but only the 2 coins he has.
			PXSave.instance.coin = 2;
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/scoring/quitButton"));
			Assert.Equal(0, (double)PXSave.instance.coin);
		}

		[Fact]
		public void TheNextHandKeepsOrPassesTheDealAndQuitResetsTheTable()
		{
			// a drawn hand: the dealer (the player) keeps the deal, the chain rises
			Play play = CheatGame(0, inert.Concat(PairsM).Concat(PairsP).Concat(PairsM).ToArray());
			wall.SetValue(null, new System.Collections.Generic.List<int>());
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/scoring/nextButton"));
			play.Do("click MjGameControl/scoring/nextButton");
			Assert.False(Shown("MjGameControl/scoring"));
			// The drawn hand keeps the deal: (chain, east, game, round) = (1, 0, 0, 0).
			Assert.Equal((1, 0, 0, 0), ((int)MjGameControl.chain, MjGameControl.east, MjGameControl.game, MjGameControl.round));

			// seat 1 self-draws: the deal passes to it, the chain ends; the deal has gone round (as if it had started at seat 1): the round advances
			Until(play, () => Shown("MjGameControl/startHandCheat"));
			Wall(inert.Concat(waiting).Concat(PairsP).Concat(PairsM).ToArray());
			play.Do("send MjGameControl/startHandCheat Choose 0");
			Until(play, () => Me.discardTurn);
			// 16 tiles plus the one drawn.
			Assert.Equal(17, Me.Hand.Count(t => t > 0));
			Wall(new[] { C });
			play.Do("tap tile16");
			Until(play, () => Shown("MjGameControl/scoring/nextButton"));
			MjGameControl.firstEast = 1;
			play.Do("click MjGameControl/scoring/nextButton");
			Assert.Equal((0, 1, 1, 1), ((int)MjGameControl.chain, MjGameControl.east, MjGameControl.game, MjGameControl.round));

			// quit after a drawn hand: the table closes and starts afresh
			Until(play, () => Shown("MjGameControl/startHandCheat"));
			play.Do("send MjGameControl/startHandCheat Choose 0");
			Until(play, () => Table.players.All(h => h.started));
			wall.SetValue(null, new System.Collections.Generic.List<int>());
			// the random deal may offer the player a claim of seat 1's discard: he passes
			Until(play, () => Shown("MjGameControl/scoring/quitButton") || Shown("MjGameControl/CancelMeld") && play.Do("click MjGameControl/CancelMeld") == null);
			play.Do("click MjGameControl/scoring/quitButton");
			Assert.False(Table.gameObject.activeSelf);
			Assert.Equal((0, 0, 0, 0), ((int)MjGameControl.chain, MjGameControl.east, MjGameControl.game, MjGameControl.round));
		}

		[Fact]
		public void TheSpecialRoomsAskTheirCoinsAndCredits()
		{
			Play play = new Play();
			PXSave.instance.coin = 500;
			play.Loaded();
			// below its coins a four-game room sends to the shop; without credits the cheat modes refuse
			play.Do("click P5UI_301_InTime/m_ItemList[5]");
			Assert.Equal("P5UI_301_InTime/gogotoshop/lalabel1000: Needs 1,000 coins\n", play.Do("show P5UI_301_InTime/gogotoshop"));
			play.Do("send P5UI_301_InTime StartGodMode2");
			Assert.Equal("TextEffect/m_Label: Not enough credits\n", play.Do("show TextEffect"));
			play.Do("wait 2");
			play.Do("send P5UI_301_InTime StartGodMode3");
			play.Do("wait 2.1");
			Assert.Equal("TextEffect/m_Label: Not enough credits\n", play.Do("show TextEffect"));
			Assert.False(Table.gameObject.activeSelf);

			// with them: the 50/150 room is joined online on its stake, paid
			PXSave.instance.coin = 2000;
			play.Do("click P5UI_301_InTime/m_ItemList[5]");
			play.Do("wait 2.1");
			// The 150 stake of the 50/150 room is taken from 2000.
			Assert.Equal(1850, (double)PXSave.instance.coin);
			Assert.Equal((GameMode.FourMatch_50_150, 1, true), (MjGameControl.GameMode, P5UI_301_InTime.instance.levelPointScore, MainHall.MjPlus));
			Assert.True(Shown("MjGameControl/waitPlayers"));
			play.Do("send MjGameControl ReturnToMenu");

			// the cheat mode alone at the table: its start-hand presets and the cheat button
			PXSave.instance.credit = 100;
			play.Do("click Menu/InTime");
			play.Do("send P5UI_301_InTime StartGodMode2");
			Until(play, () => Shown("MjGameControl/startHandCheat"));
			Assert.Equal((2, GameMode.SinglePlayer), (MainHall.godMode, MjGameControl.GameMode));
			Assert.True(Shown("MjGameControl/cheatButton"));
			play.Do("send MjGameControl ReturnToMenu");

			// the special stage: alone at the table, free
			play.Do("click Menu/InTime");
			play.Do("click P5UI_301_InTime/m_ItemList[0]");
			Assert.True(Table.gameObject.activeSelf);
			Assert.False(Shown("MjGameControl/cheatButton"));
			Assert.Equal((0, 2, 19), (MainHall.godMode, MainHall.extraStage, MainHall.activeStage));
			// The special stage takes no coins: still 1850.
			Assert.Equal(1850, (double)PXSave.instance.coin);
			play.Do("send MjGameControl ReturnToMenu");

			// the cheat mode online: the room waits for players, with no leave button
			play.Do("click Menu/InTime");
			play.Do("send P5UI_301_InTime StartGodMode3");
			play.Do("wait 2.1");
			Assert.True(Shown("MjGameControl/waitPlayers"));
			Assert.False(Shown("MjGameControl/leaveRoomButton"));
		}

		[Fact]
		public void TheFourStraightsPresetDealsEachTileOnce()
		{
			CheatGame(6);
			// Empty slots (0) are skipped; the remaining ids must not repeat.
			int[] ids = Table.players.SelectMany(h => h.Hand).Where(t => t > 0).Select(t => (int)t).ToArray();
			Assert.Equal(ids.Length, ids.Distinct().Count());
		}

		[Fact]
		public void TheCheatsPresetTheHandBlockALossReserveADrawAndSwapTilesForGems()
		{
			// SH004: pairs of the four winds; seat 1 waits on 中 (seats 2 and 3 cannot win on one tile)
			int[] rest = { C, F, P, s(1), s(4), s(9), p(5), p(8) };
			int[] pairsS = { s(2), s(2), s(3), s(3), s(5), s(5), s(6), s(6), s(8), s(8), s(9), s(9), F, F, P, P };
			// The wall deals the player the preset and the other seats their hands; m(5) follows.
			Play play = CheatGame(4, rest.Concat(waiting).Concat(PairsP).Concat(pairsS).Concat(new[] { m(5) }).ToArray());
			Assert.Equal(new[] { E, E, S, S, W, W, N, N }, Me.Hand.Select(t => t.face).Where(f => f >= E && f <= N).ToArray());

			// cannot lose: seat 1's win on the player's 中 is blocked, once; the next draw is of the reserved suit (筒)
			play.Do("click MjGameControl/cheatButton");
			play.Do("send MjGameControl/cheatControl NoLose");
			Wall(new[] { m(5), m(2), m(3) });
			// 中 is the tile seat 1 waits on.
			Discard(play, C);
			play.Do("click MjGameControl/cheatButton");
			play.Do("send MjGameControl/cheatControl ReserveSuit 1");
			Until(play, () => Me.discardTurn);
			// NoLose is cleared once it has blocked a win.
			Assert.False(CheatControl.CannotLose);
			Assert.False(Shown("MjGameControl/scoring"));
			// Hand[16] is the tile just drawn, from the reserved suit.
			Assert.InRange(Me.Hand[16].face, p(1), p(9));

			// the swap: the tapped tiles for new ones, a gem a tile, twice as much each time
			play.Do("click MjGameControl/cheatButton");
			play.Do("send MjGameControl/cheatControl SwapTiles");
			play.Do("tap tile0");
			play.Do("tap tile1");
			// Two tiles tapped at a gem each.
			Assert.Equal("MjGameControl/godModePanel/gemCostLabel: 2\n", play.Do("show MjGameControl/godModePanel"));
			play.Do("click MjGameControl/godModePanel/swapButton");
			Assert.Contains("m_Cost: 2 gem", play.Do("show ConfirmationWindow"));
			play.Do("click ConfirmationWindow/m_YesButton");
			// 100 − 2 gems, on both the local count and the server stats.
			Assert.Equal((98, 98), ((int)(double)PXSave.instance.gem, GameServer.playerStats["gem"].AsInt));
			Assert.Equal(17, Me.Hand.Count(t => t > 0 && !t.isFlower)); // (the wall is shuffled unseeded: a tile may come back)
			play.Do("tap tile5");
			// After one swap the price per tile has doubled, so one tile now costs 2.
			Assert.Equal("MjGameControl/godModePanel/gemCostLabel: 2\n", play.Do("show MjGameControl/godModePanel"));
			play.Do("click MjGameControl/godModePanel/godModeStartButton");
			Assert.False(Shown("MjGameControl/godModePanel") || Me.busyCheating);
		}
	}
}
