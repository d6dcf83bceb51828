using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mahjong tile: an id from 1 to 144 (0 is no tile).
/// Faces: 0-8, 9-17 and 18-26 the three suits, 27-30 the winds, 31-33 the dragons (four tiles of each), 34-41 the eight flowers.
/// </summary>
public struct MjTile : IComparable<MjTile> {

	public static Dictionary<int, int> faceDict = new Dictionary<int, int>();
	private static string[] names = new string[] {"萬", "筒", "條"};
	private static string[] honours = new string[] {"東", "南", "西", "北", "中", "發", "白", "春", "夏", "秋", "冬", "梅", "蘭", "竹", "菊"};

	static MjTile () {
		for(int id = 1; id <= 144; id++) faceDict[id] = id > 136 ? id - 103 : (id - 1) / 4;
	}

	private int id;

	public MjTile (int _id) {
		id = _id;
	}

	public static implicit operator int (MjTile tile) { return tile.id; }
	public static implicit operator MjTile (int id) { return new MjTile(id); }

	public int face {
		get { return id > 0 ? faceDict[id] : -1; }
	}

	public bool isFlower {
		get { return id > 136; }
	}

	public Sprite sprite {
		get { return id > 0 ? TileSprite.instance.sprites[face] : null; }
	}

	/// <summary>The tile n faces along (the neighbours in a chow).</summary>
	public MjTile shift (int n) {
		return new MjTile(id + n * 4);
	}

	public int CompareTo (MjTile other) { return id.CompareTo(other.id); }

	public override string ToString () {
		if(id <= 0) return "-";
		return face < 27 ? (face % 9 + 1) + names[face / 9] : honours[face - 27];
	}
}
