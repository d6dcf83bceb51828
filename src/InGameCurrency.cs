/// <summary>The player's currencies. Coin and GameCoin are the mahjong table's names: Coin is coin, GameCoin (the cheat modes) is credit.</summary>
public enum InGameCurrency
{
	coin,
	gem,
	TransCrystal,
	credit,
	/// <summary>
	/// These differ from coin and credit only by case, and enum names are case-sensitive.
	/// </summary>
	Coin,
	GameCoin
}
