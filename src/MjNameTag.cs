using UnityEngine;

/// <summary>
/// A player's name tag at the table and on the scores: name, seat wind, score.
/// </summary>
public class MjNameTag : MBehaviour {

	private static string[] winds = new string[] {"東", "南", "西", "北"};

	public UILabel m_Name;
	public UILabel m_Wind;
	public UILabel m_Score;
	public GameObject m_Highlight;

	[System.NonSerialized] public string faceNick;
	[System.NonSerialized] public int faceImageIndex;

	public void Setup (string nick, int wind, int picIndex) {
		faceNick = nick;
		faceImageIndex = picIndex;
		Setup(nick, string.Empty, wind, false);
	}

	public void Setup (string name, string scoreText, int wind, bool highlight) {
		m_Name.text = name;
		m_Wind.text = winds[wind];
		m_Score.text = scoreText;
		m_Highlight.SetActive(highlight);
		SetActive(true);
	}
}
