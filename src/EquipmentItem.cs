using UnityEngine;

// 裝備格 (裝備的 issue 補上內容)
public class EquipmentItem : MonoBehaviour
{
	public UISprite m_Equipment;
	public UISprite m_FromUI;
	public GameObject m_NewMask;
	public int m_EMNumber;

	public void OpenUI()
	{
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	public void SetMEShop(string i_id, int i_number, string i_readme, string i_currency, bool i_box = false)
	{
		m_EMNumber = i_number;
		m_Equipment.spriteName = i_id.Replace("WP", string.Empty);
		gameObject.SetActive(true);
	}

	public void SetEMList(int i_page, int i_number, bool i_equipped)
	{
		m_EMNumber = i_number;
		m_Equipment.spriteName = EquipmentForm.GetEMHave(i_page, i_number, 0);
		gameObject.SetActive(true);
	}
}
