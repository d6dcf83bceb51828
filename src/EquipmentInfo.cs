/*
 * Places the info box and fills it from the catalog entry whose code equals the sprite name. The
 * code's first digit picks the ability text.
 */
using TextLocalization;
using UnityEngine;

// 裝備說明: 名稱與能力
public class EquipmentInfo : MonoBehaviour
{
	public UILabel m_Name;
	public UILabel m_Aby;

	static string[] m_AbyText = { "cohtap032", "cohtap127", "cohtap126", "cohtap118", "cohtap123", "cohtap125" };

	public void ShowInfo(Vector3 i_position, string i_spritename)
	{
		transform.localPosition = i_position;
		for (int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i++)
		{
			if (EquipmentForm.GetEMData(i, 0) == i_spritename)
			{
				// Only page 0 gets a plus sign, as in "+2.5%". With no match, the labels keep
				// their earlier text, but the box is still shown.
				int _page = int.Parse(i_spritename.Substring(0, 1)) - 1;
				m_Name.text = Language.text(EquipmentForm.GetEMData(i, 1));
				m_Aby.text = Language.text(m_AbyText[_page]) + (_page == 0 ? "+" : string.Empty) + EquipmentForm.GetEMData(i, 2) + "%";
			}
		}
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
