using UnityEngine;

/// <summary>
/// A room button of the special-rooms panel (P5UI_301_InTime): its title, the 台 and 底 stakes, the entry condition and its cost; a click
/// goes to the panel by its key.
/// </summary>
public class InTimeItem : MonoBehaviour {

	public UISprite m_Icon;
	public UILabel m_Title, m_TaiValue, m_DeValue, m_Condition, m_Cost;

	[System.NonSerialized] public int stage;

	private string key;

	public void Setup (string icon, string title, string texture, int tai, int de, string condition, string cost, string _key, int _stage) {
		m_Icon.spriteName = icon;
		m_Icon.gameObject.SetActive(icon != string.Empty);
		m_Title.text = title;
		m_TaiValue.text = tai.ToString("N0");
		m_DeValue.text = de.ToString("N0");
		m_Condition.text = condition;
		m_Cost.text = cost;
		key = _key;
		stage = _stage;
	}

	public string GetKeyText () {
		return key;
	}
}
