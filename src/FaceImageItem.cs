using UnityEngine;

/// <summary>A cell of the face image carousel: the face on its background, its name, and a mark while it is selected.</summary>
public class FaceImageItem : MBehaviour
{
	public UISprite m_FaceImageItemBack;
	public UISprite m_FaceImageItemIcon;
	public UILabel m_Name;
	public GameObject m_Select;

	public void Setup(string i_Back, string i_Face, bool i_Select)
	{
		m_FaceImageItemBack.spriteName = i_Back;
		m_FaceImageItemIcon.spriteName = i_Face;
		m_Name.text = TextLocalization.Language.text(i_Face);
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
