// Stand-in for the mahjong room server's table (see MultiplayerNetwork.cs): it deals 144 tiles (ids 1-144; face
// (id-1)/4, flowers 137-144 set aside and replaced from the back of the wall) and plays the hands of a match by the
// 16-tile rules: a win is five sets and a pair. Stand-in players, absent players and a player on auto play plainly:
// they draw and throw the tile drawn, and claim nothing. The connected player is offered what his hand allows
// (giveReach after a draw, giveMeld on a discard, giveDiscard) and has the room's time limit (plus Margin) to answer
// before the server passes or throws for him. Events carry server seats (wind 0 is the dealer). The points of a win
// are the self-drawn bit and, under the plus rule, the counts (bounty tiles, own flowers, wind and dragon sets,
// kongs). A hand ends in a win or an empty wall; the next starts on "next" (after a drawn hand of a one-game quick
// match, whose board offers no next, the server sends it BoardPace later); the match ends after its rounds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace ZalladexConnection
{
	public partial class MultiplayerNetwork
	{
		const float Pace = 0.4f, FirstPace = 5f, Margin = 2f, BoardPace = 10f;
		const int Swap = 0, Reach = 1, Discard = 2, Claim = 3, Over = 4, Board = 5;
		static int[] suitStart = { 1, 37, 73, 109, 137, 145 };
		static int[][] chowOf = { new[] { 0, 0, 0 }, new[] { 0, 0 }, new[] { 1, 2 }, new[] { -1, 1 }, new[] { -2, -1 } };

		static float Now { get { return Time.realtimeSinceStartup; } }
		static int Face(int id) { return id > 136 ? id - 103 : (id - 1) / 4; }
		static int Wind(Room r, int p) { return (p - r.table.dealer + 4) % 4; }
		bool Live(Room r, int p) { return r.id == room && r.seats[p].pid == me && !r.seats[p].auto; }
		static int Circles(Room r) { return r.type == 6 ? int.MaxValue : r.type < 10 ? 1 : new[] { 1, 2, 4 }[r.type % 10 - 1]; }
		static IEnumerable<Seat> ByWind(Room r) { return Enumerable.Range(0, 4).Select(w => r.seats[(r.table.dealer + w) % 4]); }

		void Emit(Room r, object ev, bool logged)
		{
			string text = JsonSerializer.Serialize(ev, Options);
			if (logged) r.table.log.Add(text);
			if (r.id == room) Deliver(text);
		}

		// a decision for the connected player; the server waits for the answer until the time limit
		void Offer(Room r, int phase, object ev, float lag)
		{
			r.table.phase = phase;
			r.table.offer = JsonSerializer.Serialize(ev, Options);
			Deliver(r.table.offer);
			r.due = Now + lag + r.time + Margin;
		}

		void StartMatch(Room r)
		{
			r.table = new Table { dealer = UnityEngine.Random.Range(0, 4) };
			Send(new
			{
				evnt = "order", pid = ByWind(r).Select(s => s.pid), nicks = ByWind(r).Select(s => s.nick), game = 0, timeLimit = r.time,
				circle = r.type > 10 ? Circles(r) : (int?)null
			});
			Deal(r);
		}

		void Deal(Room r)
		{
			Table t = r.table;
			t.wall = Enumerable.Range(1, 144).ToList();
			for (int i = 143; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1), x = t.wall[i];
				t.wall[i] = t.wall[j];
				t.wall[j] = x;
			}
			t.log.Clear();
			t.offer = null;
			t.bounty[0] = UnityEngine.Random.Range(0, 34);
			t.bounty[1] = (t.bounty[0] + UnityEngine.Random.Range(1, 34)) % 34;
			List<int[]> hands = new List<int[]>();
			foreach (Seat s in ByWind(r))
			{
				s.tiles.Clear();
				s.flowers.Clear();
				s.melds.Clear();
				s.reached = false;
				for (bool back = false; s.tiles.Count < (hands.Count == 0 ? 17 : 16);)
				{
					int tile = t.wall[back ? t.wall.Count - 1 : 0];
					t.wall.Remove(tile);
					back = tile > 136;
					(back ? s.flowers : s.tiles).Add(tile);
				}
				hands.Add(s.flowers.Concat(s.tiles).ToArray());   // the dealer's 17th tile comes last
			}
			if ((r.mode & 2) == 2) Send(new { evnt = "bounty", faces = t.bounty });
			Emit(r, new { evnt = "startHand", hand = hands }, true);
			t.turn = t.dealer;
			if ((r.mode & 1) == 1)
			{
				t.phase = Swap;
				r.due = Now + FirstPace + r.time;
			}
			else Turn(r, t.dealer, true, FirstPace);
		}

		void Next(Room r)
		{
			Send(new { evnt = "next", chain = r.table.chain });
			Deal(r);
		}

		void EndSwap(Room r)
		{
			Send(new { evnt = "endSwap" });
			Turn(r, r.table.dealer, true, Pace);
		}

		// what the server does when the time is up
		bool Play(Room r)
		{
			Table t = r.table;
			if (t.phase == Over) return false;
			if (t.phase == Swap) EndSwap(r);
			else if (t.phase == Reach && Live(r, t.turn)) Offer(r, Discard, new { evnt = "giveDiscard" }, 0);
			else if (t.phase == Reach || t.phase == Discard) Throw(r, t.turn, r.seats[t.turn].tiles.Last());
			else if (t.phase == Board) Next(r);
			else DrawTurn(r, (t.discarder + 1) % 4);
			return true;
		}

		// seat p holds 3n+2 tiles and must throw one; drew: the last came from the wall
		void Turn(Room r, int p, bool drew, float lag)
		{
			Table t = r.table;
			Seat s = r.seats[p];
			t.turn = p;
			if (!Live(r, p))
			{
				t.phase = Discard;
				t.offer = null;
				r.due = Now + lag + Pace;
				return;
			}
			int[] c = Counts(s.tiles);
			List<int> kongs = new List<int>();
			if (drew && !s.reached && t.wall.Count > 0)
				kongs = s.tiles.Where(x => c[Face(x)] == 4 || s.melds.Any(m => !m.concealed && m.tiles.Count == 3 && m.tiles.All(y => Face(y) == Face(x))))
					.GroupBy(Face).Select(g => g.First()).Take(4).ToList();
			int bits = (drew && IsWin(c) ? 1 : 0) | (!s.reached && Ready(c) ? 2 : 0) | (kongs.Count > 0 ? 4 : 0);
			if (bits != 0) Offer(r, Reach, new { evnt = "giveReach", reach = bits, kong = kongs }, lag);
			else Offer(r, Discard, new { evnt = "giveDiscard" }, lag);
		}

		void DrawTurn(Room r, int p)
		{
			if (DrawTile(r, p, false)) Turn(r, p, true, 0);
		}

		// a tile for seat p, flowers set aside and replaced from the back; false when the wall is empty: a drawn hand
		bool DrawTile(Room r, int p, bool back)
		{
			Table t = r.table;
			Seat s = r.seats[p];
			while (true)
			{
				if (t.wall.Count == 0)
				{
					Emit(r, new { evnt = "points", player = -1, chain = t.chain, points = new int[0] }, false);
					EndHand(r, -1);
					if (r.type == 6)
					{
						t.phase = Board;
						r.due = Now + BoardPace;
					}
					return false;
				}
				int i = back ? t.wall.Count - 1 : 0;
				if (s.suit >= 0)
				{
					int k = t.wall.FindIndex(x => x >= suitStart[s.suit] && x < suitStart[s.suit + 1]);
					if (k >= 0) i = k;
					s.suit = -1;
				}
				int tile = t.wall[i];
				t.wall.RemoveAt(i);
				Emit(r, new { evnt = "draw", player = Wind(r, p), tile }, true);
				if (tile <= 136)
				{
					s.tiles.Add(tile);
					return true;
				}
				s.flowers.Add(tile);
				back = true;
			}
		}

		void Throw(Room r, int p, int tile)
		{
			Table t = r.table;
			r.seats[p].tiles.Remove(tile);
			t.discard = tile;
			t.discarder = p;
			Emit(r, new { evnt = "throw", player = Wind(r, p), tile }, true);
			for (int q = 0; q < 4; q++)
			{
				if (q == p || !Live(r, q)) continue;
				int bits = MeldBits(r.seats[q], tile, q == (p + 1) % 4, t.wall.Count > 0);
				if (bits != 0)
				{
					Offer(r, Claim, new { evnt = "giveMeld", tile, meld = bits }, 0);
					return;
				}
			}
			t.phase = Claim;
			t.offer = null;
			r.due = Now + Pace;
		}

		// bit 0 kong, 1 pong, 2/3/4 chow with the discard low/middle/high (the next seat only), 5 win
		static int MeldBits(Seat s, int tile, bool chow, bool wallLeft)
		{
			int f = Face(tile);
			int[] c = Counts(s.tiles);
			c[f]++;
			int bits = IsWin(c) ? 32 : 0;
			c[f]--;
			if (s.reached) return bits;
			if (c[f] >= 3 && wallLeft) bits |= 1;
			if (c[f] >= 2) bits |= 2;
			if (chow && f < 27)
			{
				int n = f % 9;
				if (n <= 6 && c[f + 1] > 0 && c[f + 2] > 0) bits |= 4;
				if (n >= 1 && n <= 7 && c[f - 1] > 0 && c[f + 1] > 0) bits |= 8;
				if (n >= 2 && c[f - 2] > 0 && c[f - 1] > 0) bits |= 16;
			}
			return bits;
		}

		// the answer to giveMeld: one offered bit claims (the event's meld: 0 kong, 1 pong, 2-4 chow), anything else passes
		void Claimed(Room r, int p, int bit)
		{
			Table t = r.table;
			int offered = Read(t.offer).GetProperty("meld").GetInt32();
			if (bit <= 0 || (bit & (bit - 1)) != 0 || (bit & offered) == 0)
			{
				t.offer = null;
				r.due = Now + Pace;
				return;
			}
			Seat s = r.seats[p];
			int tile = t.discard, option = (int)Math.Log2(bit);
			t.offer = null;
			if (option == 5)
			{
				s.tiles.Add(tile);
				Win(r, p, t.discarder);
				return;
			}
			Meld meld = new Meld();
			meld.tiles.Add(tile);
			foreach (int d in chowOf[option])
			{
				int x = s.tiles.Where(y => Face(y) == Face(tile) + d).Min(); // the copy the client takes: the first of its sorted hand
				s.tiles.Remove(x);
				meld.tiles.Add(x);
			}
			s.melds.Add(meld);
			Emit(r, new { evnt = "meld", player = Wind(r, p), tile, meld = option }, true);
			if (option > 0) Turn(r, p, false, 0);
			else if (DrawTile(r, p, true)) Turn(r, p, true, 0);
		}

		// the answer to giveReach: 6 self-drawn win, 7 ready, 8 kong of a face; anything else passes to the discard
		void Reached(Room r, int option, int face)
		{
			Table t = r.table;
			int p = t.turn, offered = Read(t.offer).GetProperty("reach").GetInt32();
			bool kong = Read(t.offer).GetProperty("kong").EnumerateArray().Any(k => Face(k.GetInt32()) == face);
			if (option == 6 && (offered & 1) == 1)
			{
				Win(r, p, -1);
				return;
			}
			if (option == 8 && kong)
			{
				Seat s = r.seats[p];
				Meld m = s.melds.Find(x => !x.concealed && x.tiles.Count == 3 && x.tiles.All(y => Face(y) == face));
				if (m == null) s.melds.Add(m = new Meld { concealed = true });
				foreach (int x in s.tiles.Where(y => Face(y) == face).ToList())
				{
					s.tiles.Remove(x);
					m.tiles.Add(x);
				}
				t.offer = null;
				Emit(r, new { evnt = "drawKong", player = Wind(r, p), kong = m.tiles[0] }, true);
				if (DrawTile(r, p, true)) Turn(r, p, true, 0);
				return;
			}
			if (option == 7 && (offered & 2) == 2)
			{
				r.seats[p].reached = true;
				Emit(r, new { evnt = "reach", player = Wind(r, p) }, true);
			}
			Offer(r, Discard, new { evnt = "giveDiscard" }, 0);
		}

		void Win(Room r, int p, int loser)
		{
			Emit(r, new { evnt = "win", player = Wind(r, p) }, true);
			Emit(r, new { evnt = "points", player = Wind(r, p), loser = loser < 0 ? (int?)null : Wind(r, loser), chain = r.table.chain, points = Points(r, p, loser < 0) }, false);
			EndHand(r, p);
		}

		// the dealer keeps the deal on his win or a drawn hand; otherwise it passes, and after four deals the round
		void EndHand(Room r, int winner)
		{
			Table t = r.table;
			t.phase = Over;
			t.offer = null;
			if (winner < 0 || winner == t.dealer) t.chain++;
			else
			{
				t.chain = 0;
				t.dealer = (t.dealer + 1) % 4;
				if (++t.game == 4)
				{
					t.game = 0;
					t.round++;
				}
			}
			if (t.round >= Circles(r)) state.rooms.Remove(r);
		}

		// win[0]: bit 19 (standard) or 20 (plus) self-drawn; plus: [2] bounty tiles, [3] own flowers, [4] seat and round wind sets, [5] dragon sets, [6] kongs, [7] concealed kongs
		static int[] Points(Room r, int p, bool selfDrawn)
		{
			bool plus = (r.mode & 2) == 2;
			int[] win = new int[plus ? 8 : 6];
			if (selfDrawn) win[0] |= 1 << (plus ? 20 : 19);
			if (!plus) return win;
			Seat s = r.seats[p];
			int w = Wind(r, p);
			List<int> all = s.tiles.Concat(s.melds.SelectMany(m => m.tiles)).ToList();
			int[] c = Counts(all);
			win[2] = all.Count(x => r.table.bounty.Contains(Face(x)));
			win[3] = s.flowers.Count(x => (x - 137) % 4 == w);
			win[4] = (c[27 + w] >= 3 ? 1 : 0) + (c[27 + r.table.round % 4] >= 3 ? 1 : 0);
			win[5] = Enumerable.Range(31, 3).Count(f => c[f] >= 3);
			win[6] = s.melds.Count(m => m.tiles.Count == 4 && !m.concealed);
			win[7] = s.melds.Count(m => m.concealed);
			return win;
		}

		void Resume(Room r)
		{
			Table t = r.table;
			r.seats.Find(s => s.pid == me).auto = false;
			Send(new
			{
				evnt = "resume",
				nicks = r.seats.ToDictionary(s => s.pid.ToString(), s => s.nick),
				order = new { pid = ByWind(r).Select(s => s.pid), round = t.round, east = t.game, game = Circles(r), circle = r.type > 10 ? Circles(r) : (int?)null, timeLimit = r.time },
				queue = t.log.Select(Read)
			});
			if (t.offer != null) Deliver(t.offer);
			r.due = Now + (t.offer != null ? r.time + Margin : Pace);
		}

		static JsonElement Read(string text) { return JsonSerializer.Deserialize<JsonElement>(text); }

		// ---- the rules: counts of faces, a win, a ready hand ----
		static int[] Counts(IEnumerable<int> tiles)
		{
			int[] c = new int[34];
			foreach (int x in tiles) c[Face(x)]++;
			return c;
		}

		static bool Ready(int[] c)
		{
			for (int f = 0; f < 34; f++)
			{
				if (c[f] == 0) continue;
				c[f]--;
				bool waits = Enumerable.Range(0, 34).Any(g => c[g] < 4 && Completes(c, g));
				c[f]++;
				if (waits) return true;
			}
			return false;
		}

		static bool Completes(int[] c, int f)
		{
			c[f]++;
			bool win = IsWin(c);
			c[f]--;
			return win;
		}

		static bool IsWin(int[] c)
		{
			if (c.Sum() % 3 != 2) return false;
			for (int f = 0; f < 34; f++)
			{
				if (c[f] < 2) continue;
				c[f] -= 2;
				bool win = Sets(c);
				c[f] += 2;
				if (win) return true;
			}
			return false;
		}

		static bool Sets(int[] c)
		{
			int f = Array.FindIndex(c, n => n > 0);
			if (f < 0) return true;
			bool ok = false;
			if (c[f] >= 3)
			{
				c[f] -= 3;
				ok = Sets(c);
				c[f] += 3;
			}
			if (!ok && f < 27 && f % 9 <= 6 && c[f + 1] > 0 && c[f + 2] > 0)
			{
				c[f]--; c[f + 1]--; c[f + 2]--;
				ok = Sets(c);
				c[f]++; c[f + 1]++; c[f + 2]++;
			}
			return ok;
		}
	}
}
