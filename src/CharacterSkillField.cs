/*
 * Fills the hero page from PxTapGameControl's current hero and level. Each skill row also gets its
 * skill level from HeroSkillForm and the coins from PXSave.
 */
using UnityEngine;

// 主角頁: 主角升級, 六個主角技能, 轉生; 介面更新時 (UIUpdateNOW) 重設各列
public class CharacterSkillField : MonoBehaviour
{
	public HeroItem m_HeroItem;
	public HeroSkillItem[] m_SkillItem;
	public HeroReincarnItem m_ReincarnItem;

	public void OpenUI()
	{
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}

	public void SetItem()
	{
		PxTapGameControl _game = PxTapGameControl.instance;
		// The level is cast to int, so any fraction is dropped.
		int _lv = (int)_game.m_CharacterLV;
		m_HeroItem.SetItem(_game.m_Character, _lv);
		for (int i = 0; i < m_SkillItem.Length; i++)
		{
			m_SkillItem[i].SetItem(_game.m_Character, _lv, HeroSkillForm.instance.GetSkillLv(i), PXSave.instance.coin);
		}
		m_ReincarnItem.SetItem(_lv);
	}

	// 升級按鈕: 每次升 1, 10, 100 級, 其他數字為買得起的最多級
	public void OnLvUpxN(int i_count)
	{
		// The step is stored on HeroForm before the rows are redrawn, so they show costs for the
		// new step.
		HeroForm.instance.m_LvUpxN = i_count;
		SetItem();
	}
}
