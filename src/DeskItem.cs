using UnityEngine;

/// <summary>A cell of the wallpaper carousel: the wallpaper's picture and name, and a mark while it is selected.</summary>
public class DeskItem : MBehaviour
{
	public UISprite m_Desk;
	public UILabel m_Name;
	public GameObject m_Select;

	public void Setup(string i_Key, bool i_Select)
	{
		m_Desk.spriteName = i_Key;
		m_Name.text = TextLocalization.Language.text(i_Key);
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
}
