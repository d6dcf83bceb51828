/// <summary>
/// The cheat on the player's next draw.
/// </summary>
public enum CheatDraw {
	none,
	sureWin
}
