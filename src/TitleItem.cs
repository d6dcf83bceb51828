using UnityEngine;

/// <summary>A cell of the title carousel: the title's sprite and name, and a mark while it is selected.</summary>
public class TitleItem : MBehaviour
{
	public UISprite m_Title;
	public UILabel m_Name;
	public GameObject m_Select;

	string key;

	public void Setup(string i_Key, bool i_Select)
	{
		key = i_Key;
		m_Title.spriteName = key;
		m_Name.text = TextLocalization.Language.text(key);
		SetSelect(i_Select);
	}

	/// <summary>Shows the cell (a cell reused from a longer list may have been hidden).</summary>
	public void Init()
	{
		SetActive(true);
	}

	public void SetSelect(bool i_Select)
	{
		m_Select.SetActive(i_Select);
	}

	public string GetKeyText()
	{
		return key;
	}
}
