/*
 * Shows the pet summon rows, redrawing each row from PetForm and the saved coin.
 */
using UnityEngine;

public class SummonPetField : MonoBehaviour
{
	public PetItem[] m_Item;

	public void OpenUI()
	{
		gameObject.SetActive(true);
		UpdateUI();
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	// 升級按鈕: 每次升 1, 10, 100 級, 其他數字為買得起的最多級
	public void OnLvUpxN(int i_count)
	{
		PetForm.instance.m_LvUpxN = i_count;
		UpdateUI();
	}

	// 每隻夥伴的列: 等級, 狀態, 價格與 DPS
	public void UpdateUI()
	{
		for (int i = 0; i < m_Item.Length; i++)
		{
			// Row i shows pet i, so m_Item must hold at most 33 rows.
			m_Item[i].SetItem(PetForm.instance.GetLv(i), PetForm.instance.GetPetState(i), PXSave.instance.coin, PetForm.instance.GetEvolution(i));
		}
	}
}
