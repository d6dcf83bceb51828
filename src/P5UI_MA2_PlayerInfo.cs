using UnityEngine;

/// <summary>
/// The table's HUD: the player's name, the round (東風東局) and coins.
/// </summary>
public class P5UI_MA2_PlayerInfo : MBehaviour {

	public UILabel m_Name;
	public UILabel m_Round;
	public UILabel m_Coin;

	public void Setup (string name, string round, string coin, bool firstRound) {
		m_Name.text = name;
		m_Round.text = round;
		m_Coin.text = coin;
		SetActive(true);
	}
}
