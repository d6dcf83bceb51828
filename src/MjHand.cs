using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// A seat at the mahjong table (16-tile rules): its hand, melds and flowers, and for seats 1-3 the AI that plays them.
/// Hand lists the melds first (three tiles each), then the concealed tiles, sorted; Hand[16] is the tile just drawn.
/// A win is five sets (chows, pongs or kongs) and a pair.
/// </summary>
public class MjHand : MonoBehaviour {

	// set by MjGameControl.NextMatch when the player keeps winning as dealer: the player's draws are tiles he can't use
	public static int winTooMuch = 0;
	// the seat whose hand really wins (weldenixCheckValidWinFunction), -1 when none
	public static int realWinner = -1;
	public static long ptscoreVail;
	// the last winning hand
	public static MjTile[] playerTiles = new MjTile[17];

	/// <summary>
	/// These are per seat (0 the player, then 1 to 3): the prefab suffix, the position of the first
	/// tile and the step between tiles.
	/// </summary>
	private static string[] side = new string[] {"", "R", "U", "L"};
	private static Vector3[] origin = new Vector3[] {new Vector3(-8, -5, 0), new Vector3(9, -4, 0), new Vector3(6, 5, 0), new Vector3(-9, 4, 0)};
	private static Vector3[] step = new Vector3[] {new Vector3(1, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(-0.7f, 0, 0), new Vector3(0, -0.5f, 0)};
	/// <summary>
	/// These are face offsets for each Meld option. The kong takes three more of the discard's face
	/// and the pong two. A chow takes +1 and +2, -1 and +1, or -2 and -1, so a discarded 5 under
	/// option 3 takes the 4 and the 6.
	/// </summary>
	private static int[][] meldTiles = new int[][] {new int[] {0, 0, 0}, new int[] {0, 0}, new int[] {1, 2}, new int[] {-1, 1}, new int[] {-2, -1}};

	[System.NonSerialized] public MjTile[] Hand = new MjTile[17];
	[System.NonSerialized] public List<int> reachFace = new List<int>();
	[System.NonSerialized] public int flowerCount = 0;
	[System.NonSerialized] public bool started = false;
	[System.NonSerialized] public bool discardTurn = false;
	[System.NonSerialized] public bool busyCheating = false;
	[System.NonSerialized] public bool robKong = false; // wins on a tile robbed from another's added kong

	private int wind;
	private List<MjTile> concealed = new List<MjTile>();
	/// <summary>
	/// A tile value of 0 means no tile. The same value marks an empty wall or a replacement still
	/// to come from the server.
	/// </summary>
	private MjTile drawn = 0;
	private List<MjTile[]> melds = new List<MjTile[]>();
	private List<int> meldType = new List<int>(); // 0 chow, 1 pong, 2 kong, 3 concealed kong
	private List<MjTile> flowers = new List<MjTile>();
	private List<MjTile> chosen = new List<MjTile>(); // tiles picked for a cheat swap
	private bool drew = false; // the 17th tile came from this seat's own draw
	private bool reached = false;
	private bool justReached = false;
	private bool selfDraw = false;
	private int thrown = 0; // discards this hand
	private bool kongDraw = false; // the tile in hand is a kong's replacement
	private bool firstReady = false; // declared ready with the first discard, before any claim
	private bool reveal = false;
	private List<SpriteSet> shown = new List<SpriteSet>();
	private SpriteSet[] standing = new SpriteSet[17];

	private int seat {
		// This is -1 when the seat is not in players, and Show then draws nothing.
		get { return Array.IndexOf(MjGameControl.instance.players, this); }
	}

	private int tileCount {
		// A kong counts as 3, so a hand holding a drawn or claimed tile totals 17 whatever its
		// kongs.
		get { return melds.Count * 3 + concealed.Count + (drawn > 0 ? 1 : 0); }
	}

	public void Clear () {
		concealed.Clear();
		melds.Clear();
		meldType.Clear();
		flowers.Clear();
		chosen.Clear();
		reachFace.Clear();
		drawn = 0;
		flowerCount = thrown = 0;
		kongDraw = firstReady = false;
		started = discardTurn = busyCheating = drew = reached = justReached = selfDraw = reveal = robKong = false;
		realWinner = -1;
		Layout();
		Show();
	}

	public void SetWind (int _wind) {
		wind = _wind;
	}

	/// <summary>Deals the seat's 16 tiles from the wall; the dealer (wind 0) draws a 17th. Flowers are then replaced.</summary>
	public void StartingHand (int _wind) {
		MjTile[] tiles = new MjTile[16];
		for(int i = 0; i < 16; i++) tiles[i] = MjGameControl.TopTile;
		StartingHand(_wind, tiles);
	}

	public void StartingHand (int _wind, MjTile[] tiles) {
		Clear();
		SetWind(_wind);
		concealed.AddRange(tiles);
		if(wind == 0) {
			drawn = MjGameControl.TopTile;
			drew = true;
		}
		Begin();
	}

	/// <summary>Online: the hand the server dealt (tile ids, flowers among them).</summary>
	public void StartingHand (JSONNode hand) {
		Clear();
		for(int i = 0; i < hand.Count; i++) concealed.Add(hand[i].AsInt);
		MjGameControl.instance.DrawMultiTile(hand.Count);
		// Only the dealer is dealt 17 tiles that are not flowers. The last of them becomes the
		// drawn tile.
		if(concealed.Count(t => !t.isFlower) == 17) {
			drawn = concealed[concealed.Count - 1];
			concealed.RemoveAt(concealed.Count - 1);
			drew = true;
		}
	}

	public void Begin () {
		StartCoroutine(Deal());
	}

	public void BeginSilent () {
		ReplaceFlowers();
		started = true;
	}

	private IEnumerator Deal () {
		Layout();
		Show();
		yield return new WaitForSeconds(0.5f);
		ReplaceFlowers();
		started = true;
	}

	// flowers are set aside and replaced from the back of the wall (online the server sends the replacements)
	private void ReplaceFlowers () {
		for(int i = 0; i < concealed.Count; i++) {
			// Offline, a replacement may itself be a flower, so this repeats. Online the slot
			// becomes 0 and is dropped below.
			while(concealed[i].isFlower) {
				flowers.Add(concealed[i]);
				flowerCount++;
				concealed[i] = MjGameControl.GameMode == GameMode.SinglePlayer ? MjGameControl.BottomTile : (MjTile)0;
			}
		}
		concealed.RemoveAll(t => t <= 0);
		concealed.Sort();
		while(drawn.isFlower) {
			flowers.Add(drawn);
			flowerCount++;
			drawn = MjGameControl.GameMode == GameMode.SinglePlayer ? MjGameControl.BottomTile : (MjTile)0;
		}
		Layout();
		Show();
	}

	public IEnumerator Draw () {
		// Only the player's draws are steered: a tile from BadTile while winTooMuch is set,
		// otherwise ReservedTile. AI seats take the top of the wall.
		DrawTile(seat == 0 ? (winTooMuch > 0 ? MjGameControl.BadTile(this) : MjGameControl.ReservedTile) : MjGameControl.TopTile);
		yield return new WaitForSeconds(0.2f);
	}

	public IEnumerator Draw (JSONNode tile) {
		DrawSilent(tile);
		yield return new WaitForSeconds(0.2f);
	}

	public void DrawSilent (JSONNode tile) {
		drawn = tile.AsInt;
		drew = true;
		MjGameControl.instance.DrawMultiTile(1);
		ReplaceFlowers();
	}

	// the wall is empty when the tile is 0: the hand is drawn
	private void DrawTile (MjTile tile, bool kong = false) {
		drawn = tile;
		kongDraw = kong;
		drew = true;
		ReplaceFlowers();
		// Flowers are replaced first, so 0 here means the wall ran out.
		if(drawn <= 0) MjGameControl.instance.OutOfTile();
	}

	public IEnumerator Throw (MjTile tile) {
		ThrowSilent(tile);
		yield return new WaitForSeconds(0.2f);
	}

	public void ThrowSilent (MjTile tile) {
		// The drawn tile joins the hand first, so the discard may be any tile. An unknown tile
		// removes the last one.
		if(drawn > 0) concealed.Add(drawn);
		drawn = 0;
		int i = concealed.IndexOf(tile);
		concealed.RemoveAt(i >= 0 ? i : concealed.Count - 1);
		concealed.Sort();
		drew = justReached = false;
		thrown++;
		// reachFace always holds the faces the hand waits on after its latest discard.
		reachFace = Waits(Counts());
		MjDiscard.instance.Add(tile, seat);
		Debug.Log(name + " discards " + tile);
		Layout();
		Show();
	}

	/// <summary>Claims the discard: 0 kong, 1 pong, 2/3/4 chow with the discard as the low, middle or high tile.</summary>
	public IEnumerator Meld (MjTile tile, int option) {
		MeldSilent(tile, option);
		PlayGFX(option == 0 ? "kong" : option == 1 ? "pong" : "chow");
		yield return new WaitForSeconds(0.3f);
		if(option == 0 && MjGameControl.GameMode == GameMode.SinglePlayer) DrawTile(MjGameControl.BottomTile, true);
	}

	public void MeldSilent (MjTile tile, int option) {
		MjDiscard.instance.Take();
		List<MjTile> set = new List<MjTile>();
		set.Add(tile);
		foreach(int d in meldTiles[option]) set.Add(TakeTile(tile.face + d));
		set.Sort();
		melds.Add(set.ToArray());
		// meldType is 2 for a kong, 1 for a pong and 0 for any chow.
		meldType.Add(option == 0 ? 2 : option == 1 ? 1 : 0);
		drew = false;
		Debug.Log(name + " claims " + string.Join(" ", set));
		Layout();
		Show();
	}

	/// <summary>A concealed kong (four in hand) or an added kong (the fourth to a pong), then the replacement from the back of the wall.
	/// The tile of an added kong may be robbed: the first seat whose hand waits on it wins on it (the player is offered the win).</summary>
	public IEnumerator DrawKong (MjTile tile) {
		MjGameControl game = MjGameControl.instance;
		// Only an added kong (the fourth tile onto a claimed pong) can be robbed.
		int robber = PongOf(tile.face) >= 0 ? game.RobKongCheck(tile.face) : -1;
		if(robber >= 0) {
			MjTile last = MjDiscard.LastTile;
			if(drawn > 0) concealed.Add(drawn);
			drawn = 0;
			MjTile robbed = TakeTile(tile.face);
			// The robbed tile goes onto the discards so that Win claims it like any discard.
			MjDiscard.instance.Add(robbed, seat); // the robbed tile is won as a discard, paid by this seat
			game.oldTurn = seat;
			game.players[robber].robKong = true;
			if(robber > 0) {
				game.players[robber].Win();
				yield break;
			}
			game.ShowRobKong();
			while(game.melding) yield return null;
			// Any other answer undoes the rob. The tile returns to hand, the previous last discard
			// comes back, and the kong goes ahead.
			if(game.lastMeld == 6) yield break;
			game.players[0].robKong = false;
			MjDiscard.instance.Take();
			MjDiscard.LastTile = last;
			concealed.Add(robbed);
		}
		Kong(tile.face);
		PlayGFX("kong");
		yield return new WaitForSeconds(0.3f);
		DrawTile(MjGameControl.BottomTile, true);
	}

	/// <summary>Online: the kong; the server sends the replacement.</summary>
	public void DrawKong (int tile) {
		Kong(((MjTile)tile).face);
	}

	private void Kong (int face) {
		if(drawn > 0) concealed.Add(drawn);
		drawn = 0;
		int k = PongOf(face);
		if(k >= 0) {
			// The pong grows to four tiles, which makes Length 4 mark it as a kong from now on.
			melds[k] = melds[k].Concat(new MjTile[] {TakeTile(face)}).ToArray();
			meldType[k] = 2;
		}
		else {
			melds.Add(new MjTile[] {TakeTile(face), TakeTile(face), TakeTile(face), TakeTile(face)});
			meldType.Add(3);
		}
		concealed.Sort();
		Debug.Log(name + " kongs " + melds[k >= 0 ? k : melds.Count - 1][0]);
		Layout();
		Show();
	}

	// the claimed pong of this face that a fourth tile would make a kong, -1 when none
	private int PongOf (int face) {
		// Matching the first two faces tells a pong from a chow.
		return melds.FindIndex(m => m.Length == 3 && m[0].face == face && m[1].face == face);
	}

	private MjTile TakeTile (int face) {
		int i = concealed.FindIndex(t => t.face == face);
		// When the face is not among the concealed tiles, the drawn tile is taken. Callers ask
		// only for faces the hand holds.
		if(i < 0) {
			MjTile d = drawn;
			drawn = 0;
			return d;
		}
		MjTile tile = concealed[i];
		concealed.RemoveAt(i);
		return tile;
	}

	/// <summary>What this seat may do with another's discard: bit 0 kong, 1 pong, 2/3/4 chow (low/middle/high), 5 win.</summary>
	public int MeldableCheck (MjTile tile, bool noChow) {
		if(tile <= 0 || tile.isFlower) return 0;
		int f = tile.face;
		int[] c = Counts();
		int bits = 0;
		// The discard is counted only to test the win, then taken back out before the meld tests.
		c[f]++;
		if(IsWin(c)) bits |= 32;
		c[f]--;
		// A ready hand may only win on a discard.
		if(reached) return bits;
		// A kong needs a replacement tile, so none is offered once the pool is empty.
		if(c[f] >= 3 && !MjGameControl.isPoolEmpty) bits |= 1;
		if(c[f] >= 2) bits |= 2;
		if(!noChow && f < 27) {
			// n is the rank in the suit (0 to 8). For example, rank 7 cannot be the low tile of a
			// chow.
			int n = f % 9;
			if(n <= 6 && c[f + 1] > 0 && c[f + 2] > 0) bits |= 4;
			if(n >= 1 && n <= 7 && c[f - 1] > 0 && c[f + 1] > 0) bits |= 8;
			if(n >= 2 && c[f - 2] > 0 && c[f - 1] > 0) bits |= 16;
		}
		return bits;
	}

	/// <summary>
	/// What this seat may do on its turn: bit 0 self-drawn win, 1 declare ready (a discard leaves the hand waiting),
	/// 2 kong (gongFaces: a tile of each), 3 a win by the flowers (all eight, or seven while one other seat holds the eighth).
	/// </summary>
	public int ReachCheck (out List<MjTile> gongFaces) {
		gongFaces = new List<MjTile>();
		// A flower win pre-empts every other option. It needs all eight flowers, or seven while
		// another seat holds the eighth.
		if(drew && (flowerCount == 8 || flowerCount == 7 && MjGameControl.singleFlower)) return 8;
		int[] c = Counts();
		int bits = 0;
		if(drew && IsWin(c)) bits |= 1;
		if(!reached) {
			// The search stops at the first discard that leaves a wait.
			for(int f = 0; f < 34 && (bits & 2) == 0; f++) {
				if(c[f] == 0) continue;
				c[f]--;
				if(Waits(c).Count > 0) bits |= 2;
				c[f]++;
			}
		}
		if(drew && !reached && !MjGameControl.isPoolEmpty) {
			foreach(MjTile t in concealed.Concat(new MjTile[] {drawn}).Where(t => t > 0)) {
				// Each face is offered once, at most four faces.
				if(gongFaces.Count < 4 && !gongFaces.Any(g => g.face == t.face)
					&& (c[t.face] == 4 || PongOf(t.face) >= 0)) gongFaces.Add(t);
			}
			if(gongFaces.Count > 0) bits |= 4;
		}
		return bits;
	}

	public void Reach () {
		reached = justReached = true;
		// This holds only if this seat has not discarded yet and no seat has claimed anything.
		firstReady = thrown == 0 && MjGameControl.instance.players.All(p => p.melds.Count == 0);
		PlayGFX("reach");
		Debug.Log(name + " is ready");
	}

	public void GiveDiscardTurn () {
		discardTurn = true;
		Debug.Log("your hand: " + string.Join(" ", Enumerable.Range(0, 17).Where(i => i >= melds.Count * 3 && Hand[i] > 0).Select(i => "tile" + i + "=" + Hand[i])));
		// a ready hand throws what it draws
		if(reached && !justReached && drawn > 0) TapTile(16);
	}

	/// <summary>The player discards the tile at Hand[index] (16: the one just drawn); while cheating, picks it for the swap or puts it back.</summary>
	public void TapTile (int index) {
		// Slots below melds.Count * 3 hold melds and cannot be tapped.
		if(!discardTurn && !busyCheating || index < melds.Count * 3 || index > 16 || Hand[index] <= 0) return;
		MjTile tile = Hand[index];
		if(busyCheating) {
			bool back = chosen.Remove(tile);
			if(!back) chosen.Add(tile);
			MjGameControl.instance.AddChangeTile(back ? -1 : 1);
			return;
		}
		int[] c = Counts();
		c[tile.face]--;
		// A ready hand may only discard a tile that keeps it waiting.
		if(reached && Waits(c).Count == 0) return;
		discardTurn = false;
		if(MjGameControl.GameMode == GameMode.SinglePlayer) ThrowSilent(tile);
		else MjGameControl.instance.SendThrow(tile);
	}

	void Update () {
		if(!discardTurn && !busyCheating || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) return;
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit)) {
			int i = Array.IndexOf(standing, hit.collider.GetComponent<SpriteSet>());
			if(i >= 0) TapTile(i);
		}
	}

	public IEnumerator AiTurn () {
		// A seat that already holds 17 tiles (after a claim) does not draw.
		if(tileCount < 17) {
			yield return Draw();
			if(drawn <= 0) yield break;
		}
		yield return AiPlay();
	}

	public IEnumerator AiMeld (MjTile tile, int bit) {
		yield return Meld(tile, bit);
		// After a kong, a drawn value of 0 means the wall ran out.
		if(bit == 0 && drawn <= 0) yield break;
		yield return AiPlay();
	}

	// the AI wins when it can, makes its kongs, then throws the tile its hand needs least
	private IEnumerator AiPlay () {
		List<MjTile> kongs;
		int check = ReachCheck(out kongs);
		// The AI keeps konging while it can and the hand does not already win. Each kong draws
		// again.
		while(GoUtil.HasBit(check, 2) && !GoUtil.HasBit(check, 0)) {
			yield return DrawKong(kongs[0]);
			if(drawn <= 0) yield break;
			check = ReachCheck(out kongs);
		}
		if(GoUtil.HasBit(check, 0) || GoUtil.HasBit(check, 3)) {
			Win();
			yield break;
		}
		int[] c = Counts();
		MjTile pick = 0;
		int best = int.MinValue;
		foreach(MjTile t in concealed.Concat(new MjTile[] {drawn}).Where(t => t > 0)) {
			c[t.face]--;
			// The wait count dominates, and among equal waits the least-needed tile goes. For
			// example, 2 waits with need 6 score 194.
			int score = Waits(c).Count * 100 - Need(c, t.face);
			c[t.face]++;
			if(score > best) {
				best = score;
				pick = t;
			}
		}
		yield return Throw(pick);
	}

	// how much the rest of the hand needs a tile of this face
	private static int Need (int[] c, int f) {
		// Each same-face tile adds 4. Each face one rank away in the same suit adds 2, and two
		// ranks away adds 1. Honours (27 and up) have no neighbours.
		int need = c[f] * 4;
		for(int d = -2; f < 27 && d <= 2; d++) {
			if(d != 0 && f + d >= 0 && (f + d) / 9 == f / 9 && c[f + d] > 0) need += 3 - Math.Abs(d);
		}
		return need;
	}

	public void Win () {
		discardTurn = false;
		// Only a hand already holding 17 tiles wins by self-draw. Otherwise it takes the last
		// discard.
		selfDraw = tileCount == 17;
		if(!selfDraw) {
			MjDiscard.instance.Take();
			drawn = MjDiscard.LastTile;
		}
		reveal = true;
		Layout();
		Show();
		Array.Copy(Hand, playerTiles, 17);
		Debug.Log(name + (selfDraw ? " wins by self-draw: " : " wins on " + drawn + ": ") + string.Join(" ", Hand));
		MjGameControl.instance.endGame(wind);
	}

	public void Lose () {
		reveal = true;
		Show();
	}

	/// <summary>
	/// The patterns of the won hand as MjScoring reads them: the standard table (bits of win[0]-win[5], worth 1, 2, 4, 5, 8 and 16 台)
	/// or, under the plus rule, the bits of win[0] (1-29) and win[1] (1-14) and the counts in win[2]-win[7]. A hand that reads
	/// several ways (sets, and which set the winning tile completed) scores its best reading.
	/// </summary>
	public int[] GetPoints () {
		bool plus = MainHall.MjPlus;
		// A flower win is read with no sets at all.
		if(selfDraw && (flowerCount == 8 || flowerCount == 7 && MjGameControl.singleFlower)) return Points(plus, null, -1, -1, 0);
		int[] c = Counts();
		int w = drawn.face;
		c[w]--;
		int waits = Waits(c).Count;
		c[w]++;
		// A claimed meld of Length 4 is a kong. Only a concealed kong (type 3) is closed.
		List<Set> claimed = melds.Select((m, i) => new Set(meldType[i] == 0 ? 0 : m.Length == 4 ? 2 : 1, m[0].face, meldType[i] < 3)).ToList();
		int[] best = null;
		for(int pair = 0; pair < 34; pair++) {
			if(c[pair] < 2) continue;
			c[pair] -= 2;
			foreach(List<Set> split in Split(c)) {
				List<Set> sets = claimed.Concat(split).ToList();
				for(int done = -1; done < sets.Count; done++) {
					// The winning tile completes either the pair or a concealed set containing its
					// face (a pong of w, or a chow from w-2 to w). Claimed sets are never the one
					// it completed.
					if(done < 0 ? pair != w : done < claimed.Count || sets[done].face > w || sets[done].face + (sets[done].kind == 0 ? 2 : 0) < w) continue;
					int[] win = Points(plus, sets, pair, done, waits);
					if(best == null || Tai(win, plus) > Tai(best, plus)) best = win;
				}
			}
			c[pair] += 2;
		}
		// When no reading splits, every pattern is zero.
		return best ?? new int[plus ? 8 : 6];
	}

	/// <summary>Sets realWinner to this seat if its hand wins with the last discard and no seat before it did.</summary>
	public void weldenixCheckValidWinFunction () {
		int[] c = Counts();
		// A hand short of 17 is tested with the last discard added.
		if(tileCount < 17 && MjDiscard.LastTile > 0) c[MjDiscard.LastTile.face]++;
		if(realWinner == -1 && IsWin(c)) realWinner = seat;
	}

	public void PlayGFX (string gfx) {
		GFX g = ObjectPool.instance.GetObj<GFX>(gfx);
		if(g != null) g.Setup(transform.position);
	}

	/// <summary>Cheat: the chosen tiles go back to the wall for new ones.</summary>
	public void SwapTiles () {
		List<MjTile> newTiles = MjGameControl.SwapTiles(chosen);
		Swap(chosen.Select(t => (int)t).ToArray(), newTiles.Select(t => (int)t).ToArray());
	}

	public void Swap (int[] old, int[] newTiles) {
		for(int i = 0; i < old.Length; i++) {
			int k = concealed.IndexOf(old[i]);
			if(k >= 0) concealed[k] = newTiles[i];
			else if(drawn == old[i]) drawn = newTiles[i];
		}
		chosen.Clear();
		concealed.Sort();
		Layout();
		Show();
	}

	public void finishMultiSwapTile () {
		chosen.Clear();
		busyCheating = false;
	}

	// ---- the patterns ----

	// a set of a won hand: kind 0 chow (face: its lowest), 1 pong, 2 kong; open: claimed
	private struct Set {
		public int kind, face;
		public bool open;
		public Set (int _kind, int _face, bool _open) { kind = _kind; face = _face; open = _open; }
	}

	// the 台 of the plus table's bits: win[0] 1-29, then win[1] 1-14 (as MjScoring counts them)
	private static int[] plusTai = {0, 36, 24, 24, 16, 12, 16, 12, 12, 12, 8, 7, 6, 6, 6, 2, 3, 3, 3, 2, 2, 2, 2, 4, 2, 2, 2, 16, 1, 16,
		2, 2, 4, 4, 4, 4, 4, 6, 6, 8, 8, 16, 2, 6};

	private static int Tai (int[] win, bool plus) {
		// Each set bit is worth its row's 台. For example, two bits in win[1] give 4.
		if(!plus) return new int[] {1, 2, 4, 5, 8, 16}.Select((t, k) => GoUtil.BitCount(win[k]) * t).Sum();
		return Enumerable.Range(1, 29).Sum(i => GoUtil.HasBit(win[0], i) ? plusTai[i] : 0) + Enumerable.Range(1, 14).Sum(i => GoUtil.HasBit(win[1], i) ? plusTai[29 + i] : 0);
	}

	// every way to read these concealed tiles as sets
	private static List<List<Set>> Split (int[] c) {
		List<List<Set>> ways = new List<List<Set>>();
		// The lowest face left must start a set, so trying a pong and a chow from it finds every
		// split once.
		int f = Array.FindIndex(c, n => n > 0);
		if(f < 0) ways.Add(new List<Set>());
		if(f >= 0 && c[f] >= 3) {
			c[f] -= 3;
			foreach(List<Set> way in Split(c)) ways.Add(way.Concat(new Set[] {new Set(1, f, false)}).ToList());
			c[f] += 3;
		}
		if(f >= 0 && f < 27 && f % 9 <= 6 && c[f + 1] > 0 && c[f + 2] > 0) {
			c[f]--; c[f + 1]--; c[f + 2]--;
			foreach(List<Set> way in Split(c)) ways.Add(way.Concat(new Set[] {new Set(0, f, false)}).ToList());
			c[f]++; c[f + 1]++; c[f + 2]++;
		}
		return ways;
	}

	/// <summary>One reading of the won hand: its sets (null for a win by the flowers), the pair, the set the winning tile completed
	/// (-1 the pair) and how many faces the hand waited on.</summary>
	private int[] Points (bool plus, List<Set> sets, int pair, int done, int waits) {
		MjHand[] seats = MjGameControl.instance.players;
		bool hand = sets != null;
		if(!hand) sets = new List<Set>();
		int w = drawn.face, round = MjGameControl.round;
		bool self = selfDraw && (hand || flowerCount == 8); // seven robbing one is paid by the holder of the eighth
		bool quiet = seats.All(p => p.melds.Count == 0), last = MjGameControl.isPoolEmpty, first = hand && thrown == 0;
		bool closed = hand && meldType.All(t => t == 3), open = hand && meldType.Count == 5 && meldType.All(t => t < 3);
		List<int> chows = sets.Where(s => s.kind == 0).Select(s => s.face).ToList(), triples = sets.Where(s => s.kind > 0).Select(s => s.face).ToList();
		List<int> faces = chows.SelectMany(f => new int[] {f, f + 1, f + 2}).Concat(triples).Concat(hand ? new int[] {pair} : new int[0]).ToList();
		Func<int, bool> outer = f => f >= 27 || f % 9 == 0 || f % 9 == 8;
		Func<int, bool> own = f => flowers.Any(t => t.face == f);
		// A concealed triple completed by a discard does not count as concealed, unless the win
		// was self-drawn.
		int hidden = sets.Where((s, i) => s.kind > 0 && !s.open && (i != done || self)).Count(), kongs = sets.Count(s => s.kind == 2);
		int suits = faces.Where(f => f < 27).Select(f => f / 9).Distinct().Count(), dragons = triples.Count(f => f >= 31), winds = triples.Count(f => f >= 27 && f < 31);
		// This counts pairs of identical chows. Four of one chow count as 2.
		int twins = chows.Distinct().Sum(f => chows.Count(x => x == f) / 2);
		bool honours = faces.Any(f => f >= 27), flowerKong = Enumerable.Range(34, 4).All(own) || Enumerable.Range(38, 4).All(own);
		// A chow starting at rank 6 holds the 9, and one starting at rank 0 holds the 1.
		bool ends = hand && outer(pair) && sets.All(s => outer(s.face) || s.kind == 0 && s.face % 9 == 6); // each set and the pair hold a terminal or an honour
		// the wait the winning tile filled: 0 on both sides, 1 the edge, 2 the middle, 3 the pair, 4 one of two pairs; only: a one-face wait
		Set d = done >= 0 ? sets[done] : default(Set);
		// For example, 1-2-3 completed by the 3, or 7-8-9 by the 7, is the edge wait, and 4-5-6
		// completed by the 5 is the middle wait.
		int wait = done < 0 ? 3 : d.kind > 0 ? 4 : w == d.face + 1 ? 2 : w == d.face + 2 && d.face % 9 == 0 || w == d.face && d.face % 9 == 6 ? 1 : 0;
		bool only = waits == 1 && wait > 0 && wait < 4;
		bool heavenly = first && wind == 0 && self, earthly = first && wind != 0 && self && quiet;
		bool human = first && wind != 0 && !self && quiet && seats.Sum(p => p.thrown) == 1;
		bool allChows = hand && chows.Count == 5 && !honours && flowerCount == 0 && !self && wait == 0;
		bool[][] table;
		if(plus) table = new bool[][] {
			// 天胡 地胡 大四喜 八仙過海 小四喜 七搶一 大三元 五暗刻 清一色 天聽 四暗刻 小三元 混一色 碰碰胡 不求人 平胡 三暗刻 全求人 花槓 自摸 門清 獨聽 地聽 槓上開花 海底撈月 河底撈魚 四槓牌 半求人 字一色
			new bool[] {heavenly, earthly || human, winds == 4, !hand && flowerCount == 8, winds == 3 && pair >= 27 && pair < 31, !hand && flowerCount == 7,
				dragons == 3, hidden == 5, hand && suits == 1 && !honours, firstReady && wind == 0, hidden == 4, dragons == 2 && pair >= 31, hand && suits == 1 && honours,
				hand && chows.Count == 0, closed && self, allChows, hidden == 3, open && !self, flowerKong, self, closed && !self, only, firstReady && wind != 0,
				self && kongDraw, self && last, !self && last, kongs == 4, open && self, hand && suits == 0},
			// 聽牌 無字無花 斷么九 混全帶么 三色同刻 三色同順 一氣通貫 三連刻 一色三順 混老頭 純全帶么 清老頭 一盃口 二盃口
			new bool[] {reached, hand && !honours && flowerCount == 0, hand && !faces.Any(outer), ends && honours && suits > 0 && chows.Count > 0,
				triples.Any(f => f < 9 && triples.Contains(f + 9) && triples.Contains(f + 18)), chows.Any(f => f < 9 && chows.Contains(f + 9) && chows.Contains(f + 18)),
				chows.Any(f => f % 9 == 0 && chows.Contains(f + 3) && chows.Contains(f + 6)), triples.Any(f => f < 27 && f % 9 <= 6 && triples.Contains(f + 1) && triples.Contains(f + 2)),
				chows.Any(f => chows.Count(x => x == f) >= 3), hand && faces.All(outer) && honours && suits > 0, ends && !honours && chows.Count > 0,
				hand && faces.All(outer) && !honours, twins == 1, twins >= 2}
		};
		else table = new bool[][] {
			// 1台: the white, green and red dragons, round wind, seat wind, own season and plant flowers, flower kong, last discard, no flowers,
			// no honours, a kong, edge, middle, single and pair waits, kong replacement, last tile, self-drawn, dealer self-drawn, concealed, robbing a kong
			new bool[] {triples.Contains(33), triples.Contains(32), triples.Contains(31), triples.Contains(27 + round), triples.Contains(27 + wind), own(34 + wind),
				own(38 + wind), flowerKong, hand && !self && last, flowerCount == 0, hand && !honours, kongs > 0, only && wait == 1, only && wait == 2, only && wait == 3,
				wait == 4, self && kongDraw, self && last, self, self && wind == 0, closed && !self, robKong},
			// 2台: concealed self-drawn, all melded, three concealed pongs, all chows
			new bool[] {closed && self, open && !self, hidden == 3, allChows},
			// 4台: all pongs, half flush, little three dragons, ready in the first turn (not the dealer)
			new bool[] {hand && chows.Count == 0, hand && suits == 1 && honours, dragons == 2 && pair >= 31, firstReady && wind != 0},
			// 5台: four concealed pongs
			new bool[] {hidden == 4},
			// 8台: ready from the deal (the dealer), earthly hand, seven robs one, eight flowers, all honours, little four winds, big three dragons,
			// five concealed pongs, full flush
			new bool[] {firstReady && wind == 0, earthly, !hand && flowerCount == 7, !hand && flowerCount == 8, hand && suits == 0,
				winds == 3 && pair >= 27 && pair < 31, dragons == 3, hidden == 5, hand && suits == 1 && !honours},
			// 16台: human hand, big four winds, heavenly hand
			new bool[] {human, winds == 4, heavenly}
		};
		int[] win = new int[plus ? 8 : 6];
		// Entry i sets bit i + 1, so bit 0 is never set.
		for(int k = 0; k < table.Length; k++) for(int i = 0; i < table[k].Length; i++) if(table[k][i]) win[k] |= 1 << (i + 1);
		if(plus) {
			win[2] = MjGameControl.instance.bountyTab.activeSelf ? melds.SelectMany(m => m).Concat(concealed).Concat(new MjTile[] {drawn}).Count(t => MjGameControl.instance.bountyFace.Contains(t.face)) : 0;
			// Flowers are faces 34 to 41. A flower counts when (face - 34) % 4 equals the seat's
			// wind.
			win[3] = flowers.Count(t => (t.face - 34) % 4 == wind);
			win[4] = (triples.Contains(27 + wind) ? 1 : 0) + (triples.Contains(27 + round) ? 1 : 0);
			win[5] = dragons;
			win[6] = meldType.Count(t => t == 2);
			win[7] = meldType.Count(t => t == 3);
		}
		return win;
	}

	// ---- the rules: counts of faces, waits and the win check ----

	private int[] Counts () {
		int[] c = new int[34];
		// Flowers and empty slots are never counted.
		foreach(MjTile t in concealed) if(t > 0 && !t.isFlower) c[t.face]++;
		if(drawn > 0 && !drawn.isFlower) c[drawn.face]++;
		return c;
	}

	/// <summary>The faces that would complete these concealed tiles (3n+1 of them).</summary>
	public static List<int> Waits (int[] c) {
		List<int> waits = new List<int>();
		for(int f = 0; f < 34; f++) {
			// A face whose four tiles are already held cannot be a wait.
			if(c[f] >= 4) continue;
			c[f]++;
			if(IsWin(c)) waits.Add(f);
			c[f]--;
		}
		return waits;
	}

	/// <summary>Whether these concealed tiles (3n+2 of them) are n sets and a pair.</summary>
	public static bool IsWin (int[] c) {
		// Only 3n+2 tiles can be n sets and a pair.
		if(c.Sum() % 3 != 2) return false;
		for(int f = 0; f < 34; f++) {
			if(c[f] < 2) continue;
			c[f] -= 2;
			bool win = Sets(c);
			c[f] += 2;
			if(win) return true;
		}
		return false;
	}

	private static bool Sets (int[] c) {
		int f = Array.FindIndex(c, n => n > 0);
		if(f < 0) return true;
		bool ok = false;
		if(c[f] >= 3) {
			c[f] -= 3;
			ok = Sets(c);
			c[f] += 3;
		}
		// A pong is tried first. A chow from the same face is tried only when the pong leaves no
		// split.
		if(!ok && f < 27 && f % 9 <= 6 && c[f + 1] > 0 && c[f + 2] > 0) {
			c[f]--; c[f + 1]--; c[f + 2]--;
			ok = Sets(c);
			c[f]++; c[f + 1]++; c[f + 2]++;
		}
		return ok;
	}

	// ---- the tiles on the table ----

	private void Layout () {
		Hand = new MjTile[17];
		int i = 0;
		foreach(MjTile[] m in melds) for(int j = 0; j < 3; j++) Hand[i++] = m[j];
		// Melds take three slots each, so a kong shows only three tiles. Hand[16] stays for the
		// drawn tile.
		foreach(MjTile t in concealed) if(i < 17) Hand[i++] = t;
		if(drawn > 0) Hand[16] = drawn;
	}

	private void Show () {
		// Pooled tiles go back before each redraw, so repeated calls never stack sprites.
		foreach(SpriteSet s in shown) s.Release();
		shown.Clear();
		standing = new SpriteSet[17];
		int n = seat;
		if(n < 0 || ObjectPool.instance == null) return;
		for(int i = 0; i < 17; i++) {
			if(Hand[i] <= 0) continue;
			bool melded = i < melds.Count * 3;
			string prefab = melded || reveal ? "faceup" + side[n] : "stand" + side[n];
			// A concealed kong shows face down until the hand is revealed.
			if(melded && meldType[i / 3] == 3 && !reveal) prefab = n == 0 ? "facedown" : n == 2 ? "facedownU" : "facedownLR";
			// Other seats' standing tiles get no sprite while hidden.
			SpriteSet set = Place(prefab, origin[n] + step[n] * i, prefab.StartsWith("facedown") || n > 0 && !melded && !reveal ? null : Hand[i].sprite);
			if(set != null && n == 0 && !melded && !reveal) {
				set.name = "tile" + i;
				standing[i] = set;
			}
		}
		// Flowers are drawn from slot 18 on, beyond the 17 hand slots.
		for(int i = 0; i < flowers.Count; i++) Place("faceup" + side[n], origin[n] + step[n] * (i + 18), flowers[i].sprite);
	}

	private SpriteSet Place (string prefab, Vector3 position, Sprite sprite) {
		SpriteSet set = ObjectPool.instance.GetObj<SpriteSet>(prefab);
		if(set == null) return null;
		set.Setup(sprite, position);
		shown.Add(set);
		return set;
	}
}
