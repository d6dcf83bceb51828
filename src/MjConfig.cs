using System.Collections.Generic;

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
}
