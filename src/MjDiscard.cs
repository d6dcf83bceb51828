using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The discards in the middle of the table. LastTile is the latest discard (0 before the first).
/// </summary>
public class MjDiscard : MBehaviour {

	public static MjDiscard instance;
	public static MjTile LastTile = 0;

	private List<SpriteSet> tiles = new List<SpriteSet>();

	void Awake () {
		instance = this;
	}

	public void Restart () {
		foreach(SpriteSet s in tiles) if(s != null) s.Release();
		tiles.Clear();
		LastTile = 0;
	}

	public void Add (MjTile tile, int seat) {
		LastTile = tile;
		SpriteSet s = ObjectPool.instance.GetObj<SpriteSet>("faceup");
		if(s != null) s.Setup(tile.sprite, new Vector3(-5 + tiles.Count % 12, 3 - tiles.Count / 12, 0));
		tiles.Add(s);
	}

	/// <summary>The latest discard is claimed: it leaves the discards.</summary>
	public void Take () {
		if(tiles.Count == 0) return;
		if(tiles[tiles.Count - 1] != null) tiles[tiles.Count - 1].Release();
		tiles.RemoveAt(tiles.Count - 1);
	}
}
