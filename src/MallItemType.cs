/// <summary>The mall's categories (the popup list's choices).</summary>
public enum MallItemType
{
	ALL,
	CheatItem,
	FaceImage,
	Coin,
	Credit,
	Stone,
	Desk,
	Flower,
	ExpUP,
	GoldUp
}
