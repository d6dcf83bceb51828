using System.Collections.Generic;
using UnityEngine;

/// <summary>The mahjong table's settings.</summary>
public class MjConfig {

	public static MjConfig Instance = new MjConfig();

	/// <summary>Each title (a trophy name, also its sprite) to the sprite of its background; TLE00000 is the title every player has.</summary>
	public Dictionary<string, string> titleBack = new Dictionary<string, string>() {
		{ "TLE00000", "TLEBG00" },
		{ "TLE00001", "TLEBG01" },
		{ "TLE00002", "TLEBG02" },
		{ "TLE00003", "TLEBG03" }
	};

	private static int[] pointValue = new int[] {1, 2, 3, 5, 8, 10, 15, 20, 30, 50,
		80, 100, 150, 200, 300, 500, 800, 1000, 1500, 2000,
		3000, 5000, 8000, 10000, 15000, 20000, 30000, 50000, 80000, 100000,
		150000, 200000, 300000, 500000, 800000, 1000000, 1500000, 2000000, 3000000, 5000000};

	/// <summary>The stake per 台 at a stage (0-39).</summary>
	public static int PointValue (int stage) {
		return pointValue[Mathf.Clamp(stage, 0, pointValue.Length - 1)];
	}
}
