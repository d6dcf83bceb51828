/*
 * Fills the list with each owned soul item's localized text, one per line, then clears the
 * new-item list and shows the panel.
 */
using TextLocalization;
using UnityEngine;

// 靈魂裝備庫: 擁有的靈魂裝備; 打開後不再是新的
public class HeroSoulEquipmentStock : MonoBehaviour
{
	public UILabel m_List;

	public void OpenUI()
	{
		m_List.text = string.Join("\n", SoulEquipmentForm.instance.m_SolEm.ConvertAll(Language.text));
		SoulEquipmentForm.instance.m_NewSolEmItem.Clear();
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
