/// <summary>
/// The kind of mahjong table: single player against the AI, or an online room.
/// </summary>
public enum GameMode {
	/// <summary>
	/// Only SinglePlayer draws flower and kong replacements from the local wall. The other modes
	/// wait for the server.
	/// </summary>
	SinglePlayer,
	SingleMatch,
	FourMatch,
	CustomMatch,
	FourMatch_20_50,
	FourMatch_50_150,
	FourMatch_100_300,
	FourMatch_500_1500,
	FourMatch_1000_3000
}
