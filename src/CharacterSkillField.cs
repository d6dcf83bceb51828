using UnityEngine;

// 主角頁: 主角升級 (與升級倍數 ×1 / ×10 / ×100 / 最大 的按鈕), 六個主角技能, 轉生; 介面更新時 (UIUpdateNOW) 重設各列
public class CharacterSkillField : MonoBehaviour
{
	public HeroItem m_HeroItem;
	public HeroSkillItem[] m_SkillItem;
	public HeroReincarnItem m_ReincarnItem;
	public GameObject m_LvUpxNBtn;
	public UILabel m_LvUpxNTxt;

	private int[] m_LvUpxN = { 1, 10, 100, 0 };

	void Start()
	{
		UIEventListener.Get(m_LvUpxNBtn).onClick = OnLvUpxNClick;
		SetLvUpxN(HeroForm.instance.m_LvUpxN);
	}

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
		int _lv = (int)_game.m_CharacterLV;
		m_HeroItem.SetItem(_game.m_Character, _lv);
		for (int i = 0; i < m_SkillItem.Length; i++)
		{
			m_SkillItem[i].SetItem(_game.m_Character, _lv, HeroSkillForm.instance.GetSkillLv(i), PXSave.instance.coin);
		}
		m_ReincarnItem.SetItem(_lv);
	}

	// 升級倍數: 依序換下一個 (其他值即最大)
	void OnLvUpxNClick(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Click");
		SetLvUpxN(m_LvUpxN[(System.Array.IndexOf(m_LvUpxN, HeroForm.instance.m_LvUpxN) + 1) % m_LvUpxN.Length]);
		PxTapGameControl.instance.UIUpdateNOW();
	}

	void SetLvUpxN(int i_xN)
	{
		HeroForm.instance.m_LvUpxN = i_xN;
		m_LvUpxNTxt.text = i_xN > 0 ? "×" + i_xN : "MAX";
	}
}
