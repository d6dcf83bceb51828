/*
 * SetMEShop fills the cell from a shop id, taking the grade frame from the catalog entry with that
 * id. SetEMList fills it from an owned row of EquipmentForm, adding the level, the new mark and
 * the worn mark.
 */
using TextLocalization;
using UnityEngine;

// 裝備格: 商店的一格或開箱得到的一件 (SetMEShop), 裝備庫的一件 (SetEMList). 圖示是裝備代碼, 外框是品級.
public class EquipmentItem : MonoBehaviour
{
	public UISprite m_Equipment;
	public UISprite m_FromUI;
	public UILabel m_Name;
	public UILabel m_Lv;
	public GameObject m_NewMask;
	public GameObject m_Equipped;
	public int m_EMNumber;

	public void OpenUI()
	{
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	// i_id: 賣的東西 (WP<代碼> 是裝備), i_number: 在匯率表 (開箱時在箱子) 的位置; 開箱的一件由 EarnEquipment 打開
	public void SetMEShop(string i_id, int i_number, string i_readme, string i_currency, bool i_box = false)
	{
		m_EMNumber = i_number;
		// Removing "WP" leaves the code as the sprite, so "WP103" becomes "103".
		m_Equipment.spriteName = i_id.Replace("WP", string.Empty);
		m_Name.text = Language.text(i_id);
		m_Lv.text = string.Empty;
		// This frame stays when no catalog id matches, as for goods that are not equipment.
		m_FromUI.spriteName = "PICCmn53";
		for (int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i++)
		{
			// The loop does not stop, so the last matching entry sets the frame.
			if (EquipmentForm.GetEMData(i, 1) == i_id) m_FromUI.spriteName = From(EquipmentForm.GetEMData(i, 3));
		}
		m_NewMask.SetActive(false);
		m_Equipped.SetActive(false);
		// Box items stay hidden until opened elsewhere.
		if (!i_box) gameObject.SetActive(true);
	}

	public void SetEMList(int i_page, int i_number, bool i_equipped)
	{
		m_EMNumber = i_number;
		m_Equipment.spriteName = EquipmentForm.GetEMHave(i_page, i_number, 0);
		m_Name.text = Language.text(EquipmentForm.GetEMHave(i_page, i_number, 1));
		m_Lv.text = "Lv " + EquipmentForm.GetEMHave(i_page, i_number, 4);
		m_FromUI.spriteName = From(EquipmentForm.GetEMHave(i_page, i_number, 3));
		// The new mark shows while the item's id is in m_NewEMItem.
		m_NewMask.SetActive(EquipmentForm.instance.m_NewEMItem.Contains(EquipmentForm.GetEMHave(i_page, i_number, 1)));
		m_Equipped.SetActive(i_equipped);
		gameObject.SetActive(true);
	}

	// 品級的外框: 0, 1 普通, 2 A, 其他 S
	static string From(string i_level)
	{
		// Any other string, including an empty one, gets the PICCmn51 frame.
		return i_level == "0" || i_level == "1" ? "PICCmn53" : i_level == "2" ? "PICCmn52" : "PICCmn51";
	}
}
