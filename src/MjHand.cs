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

	private static string[] side = new string[] {"", "R", "U", "L"};
	private static Vector3[] origin = new Vector3[] {new Vector3(-8, -5, 0), new Vector3(9, -4, 0), new Vector3(6, 5, 0), new Vector3(-9, 4, 0)};
	private static Vector3[] step = new Vector3[] {new Vector3(1, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(-0.7f, 0, 0), new Vector3(0, -0.5f, 0)};
	private static int[][] meldTiles = new int[][] {new int[] {0, 0, 0}, new int[] {0, 0}, new int[] {1, 2}, new int[] {-1, 1}, new int[] {-2, -1}};

	[System.NonSerialized] public MjTile[] Hand = new MjTile[17];
	[System.NonSerialized] public List<int> reachFace = new List<int>();
	[System.NonSerialized] public int flowerCount = 0;
	[System.NonSerialized] public bool started = false;
	[System.NonSerialized] public bool discardTurn = false;
	[System.NonSerialized] public bool busyCheating = false;

	private int wind;
	private List<MjTile> concealed = new List<MjTile>();
	private MjTile drawn = 0;
	private List<MjTile[]> melds = new List<MjTile[]>();
	private List<int> meldType = new List<int>(); // 0 chow, 1 pong, 2 kong, 3 concealed kong
	private List<MjTile> flowers = new List<MjTile>();
	private List<MjTile> chosen = new List<MjTile>(); // tiles picked for a cheat swap
	private bool drew = false; // the 17th tile came from this seat's own draw
	private bool reached = false;
	private bool justReached = false;
	private bool selfDraw = false;
	private bool reveal = false;
	private List<SpriteSet> shown = new List<SpriteSet>();
	private SpriteSet[] standing = new SpriteSet[17];

	private int seat {
		get { return Array.IndexOf(MjGameControl.instance.players, this); }
	}

	private int tileCount {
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
		flowerCount = 0;
		started = discardTurn = busyCheating = drew = reached = justReached = selfDraw = reveal = false;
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
		for(int i = 0; i < hand.Count; i++) concealed.Add((MjTile)hand[i].AsInt);
		MjGameControl.instance.DrawMultiTile(hand.Count);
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
	private void DrawTile (MjTile tile) {
		drawn = tile;
		drew = true;
		ReplaceFlowers();
		if(drawn <= 0) MjGameControl.instance.OutOfTile();
	}

	public IEnumerator Throw (MjTile tile) {
		ThrowSilent(tile);
		yield return new WaitForSeconds(0.2f);
	}

	public void ThrowSilent (MjTile tile) {
		if(drawn > 0) concealed.Add(drawn);
		drawn = 0;
		int i = concealed.IndexOf(tile);
		concealed.RemoveAt(i >= 0 ? i : concealed.Count - 1);
		concealed.Sort();
		drew = justReached = false;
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
		if(option == 0 && MjGameControl.GameMode == GameMode.SinglePlayer) DrawTile(MjGameControl.BottomTile);
	}

	public void MeldSilent (MjTile tile, int option) {
		MjDiscard.instance.Take();
		List<MjTile> set = new List<MjTile>();
		set.Add(tile);
		foreach(int d in meldTiles[option]) set.Add(TakeTile(tile.face + d));
		set.Sort();
		melds.Add(set.ToArray());
		meldType.Add(option == 0 ? 2 : option == 1 ? 1 : 0);
		drew = false;
		Debug.Log(name + " claims " + string.Join(" ", set));
		Layout();
		Show();
	}

	/// <summary>A concealed kong (four in hand) or an added kong (the fourth to a pong), then the replacement from the back of the wall.</summary>
	public IEnumerator DrawKong (MjTile tile) {
		Kong(tile.face);
		PlayGFX("kong");
		yield return new WaitForSeconds(0.3f);
		DrawTile(MjGameControl.BottomTile);
	}

	/// <summary>Online: the kong; the server sends the replacement.</summary>
	public void DrawKong (int tile) {
		Kong(((MjTile)tile).face);
	}

	private void Kong (int face) {
		if(drawn > 0) concealed.Add(drawn);
		drawn = 0;
		int k = melds.FindIndex(m => m.Length == 3 && m[0].face == face && m[1].face == face);
		if(k >= 0) {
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

	private MjTile TakeTile (int face) {
		int i = concealed.FindIndex(t => t.face == face);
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
		c[f]++;
		if(IsWin(c)) bits |= 32;
		c[f]--;
		if(reached) return bits;
		if(c[f] >= 3 && !MjGameControl.isPoolEmpty) bits |= 1;
		if(c[f] >= 2) bits |= 2;
		if(!noChow && f < 27) {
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
		if(drew && (flowerCount == 8 || flowerCount == 7 && MjGameControl.singleFlower)) return 8;
		int[] c = Counts();
		int bits = 0;
		if(drew && IsWin(c)) bits |= 1;
		if(!reached) {
			for(int f = 0; f < 34 && (bits & 2) == 0; f++) {
				if(c[f] == 0) continue;
				c[f]--;
				if(Waits(c).Count > 0) bits |= 2;
				c[f]++;
			}
		}
		if(drew && !reached && !MjGameControl.isPoolEmpty) {
			foreach(MjTile t in concealed.Concat(new MjTile[] {drawn}).Where(t => t > 0)) {
				if(gongFaces.Count < 4 && !gongFaces.Any(g => g.face == t.face)
					&& (c[t.face] == 4 || melds.Any(m => m.Length == 3 && m[0].face == t.face && m[1].face == t.face))) gongFaces.Add(t);
			}
			if(gongFaces.Count > 0) bits |= 4;
		}
		return bits;
	}

	public void Reach () {
		reached = justReached = true;
		PlayGFX("reach");
		Debug.Log(name + " is ready");
	}

	public void GiveDiscardTurn () {
		discardTurn = true;
		Debug.Log("your hand: " + string.Join(" ", Enumerable.Range(0, 17).Where(i => i >= melds.Count * 3 && Hand[i] > 0).Select(i => "tile" + i + "=" + Hand[i])));
		// a ready hand throws what it draws
		if(reached && !justReached && drawn > 0) TapTile(16);
	}

	/// <summary>The player discards the tile at Hand[index] (16: the one just drawn).</summary>
	public void TapTile (int index) {
		if(!discardTurn || index < melds.Count * 3 || index > 16 || Hand[index] <= 0) return;
		MjTile tile = Hand[index];
		int[] c = Counts();
		c[tile.face]--;
		if(reached && Waits(c).Count == 0) return;
		discardTurn = false;
		if(MjGameControl.GameMode == GameMode.SinglePlayer) ThrowSilent(tile);
		else MjGameControl.instance.SendThrow(tile);
	}

	void Update () {
		if(!discardTurn || Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Began) return;
		RaycastHit hit;
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit)) {
			int i = Array.IndexOf(standing, hit.collider.GetComponent<SpriteSet>());
			if(i >= 0) TapTile(i);
		}
	}

	public IEnumerator AiTurn () {
		if(tileCount < 17) {
			yield return Draw();
			if(drawn <= 0) yield break;
		}
		yield return AiPlay();
	}

	public IEnumerator AiMeld (MjTile tile, int bit) {
		yield return Meld(tile, bit);
		if(bit == 0 && drawn <= 0) yield break;
		yield return AiPlay();
	}

	// the AI wins when it can, makes its kongs, then throws the tile its hand needs least
	private IEnumerator AiPlay () {
		List<MjTile> kongs;
		int check = ReachCheck(out kongs);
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
		int need = c[f] * 4;
		for(int d = -2; f < 27 && d <= 2; d++) {
			if(d != 0 && f + d >= 0 && (f + d) / 9 == f / 9 && c[f + d] > 0) need += 3 - Math.Abs(d);
		}
		return need;
	}

	public void Win () {
		discardTurn = false;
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

	/// <summary>The patterns of the won hand as MjScoring reads them (issue 15 writes the patterns); here the self-drawn bit.</summary>
	public int[] GetPoints () {
		int[] win = new int[MainHall.MjPlus ? 8 : 6];
		if(selfDraw) win[0] |= 1 << (MainHall.MjPlus ? 20 : 19);
		return win;
	}

	/// <summary>Sets realWinner to this seat if its hand wins with the last discard and no seat before it did.</summary>
	public void weldenixCheckValidWinFunction () {
		int[] c = Counts();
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

	// ---- the rules: counts of faces, waits and the win check ----

	private int[] Counts () {
		int[] c = new int[34];
		foreach(MjTile t in concealed) if(t > 0 && !t.isFlower) c[t.face]++;
		if(drawn > 0 && !drawn.isFlower) c[drawn.face]++;
		return c;
	}

	/// <summary>The faces that would complete these concealed tiles (3n+1 of them).</summary>
	public static List<int> Waits (int[] c) {
		List<int> waits = new List<int>();
		for(int f = 0; f < 34; f++) {
			if(c[f] >= 4) continue;
			c[f]++;
			if(IsWin(c)) waits.Add(f);
			c[f]--;
		}
		return waits;
	}

	/// <summary>Whether these concealed tiles (3n+2 of them) are n sets and a pair.</summary>
	public static bool IsWin (int[] c) {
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
		foreach(MjTile t in concealed) if(i < 17) Hand[i++] = t;
		if(drawn > 0) Hand[16] = drawn;
	}

	private void Show () {
		foreach(SpriteSet s in shown) s.Release();
		shown.Clear();
		standing = new SpriteSet[17];
		int n = seat;
		if(n < 0 || ObjectPool.instance == null) return;
		for(int i = 0; i < 17; i++) {
			if(Hand[i] <= 0) continue;
			bool melded = i < melds.Count * 3;
			string prefab = melded || reveal ? "faceup" + side[n] : "stand" + side[n];
			if(melded && meldType[i / 3] == 3 && !reveal) prefab = n == 0 ? "facedown" : n == 2 ? "facedownU" : "facedownLR";
			SpriteSet set = Place(prefab, origin[n] + step[n] * i, prefab.StartsWith("facedown") || n > 0 && !melded && !reveal ? null : Hand[i].sprite);
			if(set != null && n == 0 && !melded && !reveal) {
				set.name = "tile" + i;
				standing[i] = set;
			}
		}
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
