/*
 * OpenUI takes the point kind from its argument (0 artifact, 1 skill, anything else equipment),
 * and SetValue redraws the title, the points left and one label per target. A click on a label
 * looks up its index and spends one point if any remain and the target exists. It then saves soon
 * and redraws this panel and the equipment page.
 */
using System;
using DarkTonic.MasterAudio;
using TextLocalization;
using UnityEngine;

// 用點數: 一列一個對象, 點一下加一點. 神器點數給擁有的一件神器, 技能點數給一個技能, 裝備點數給穿著的一件裝備加一級.
public class EquipmentLevelUP : MonoBehaviour
{
	public enum EmType
	{
		AF,
		Skill,
		EM
	}

	public UILabel m_Title;
	public UILabel m_Remain;
	public UILabel[] m_Item;
	public GameObject m_CloseBtn;

	private EmType m_Type;

	void Start()
	{
		for (int i = 0; i < m_Item.Length; i++)
		{
			UIEventListener.Get(m_Item[i].gameObject).onClick = OnAdd;
		}
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI(int i_type)
	{
		// Values other than 0 or 1 fall into the equipment branch of SetValue and OnAdd.
		m_Type = (EmType)i_type;
		gameObject.SetActive(true);
		SetValue();
	}

	void OnClose(GameObject i_go)
	{
		gameObject.SetActive(false);
	}

	// 穿著的裝備 (HeroForm) 在擁有的裝備裡的位置, 沒有是 -1
	static int Equipped(int i_page)
	{
		// Picks the worn item array for the page. Its first element is compared with the code
		// column of the owned rows.
		string[] _em = new[] { HeroForm.m_EM1xx, HeroForm.m_EM2xx, HeroForm.m_EM3xx, HeroForm.m_EM4xx, HeroForm.m_EM5xx, HeroForm.m_EM6xx }[i_page];
		for (int j = 0; j < EquipmentForm.GetEMQuantity(i_page); j++)
		{
			if (EquipmentForm.GetEMHave(i_page, j, 0) == _em[0]) return j;
		}
		return -1;
	}

	void SetValue()
	{
		int _c = PxTapGameControl.instance.m_Character;
		// The first two skill keys get the hero number appended: hero 2 gives "cohtap0022".
		string[] _skill = { "cohtap002" + _c, "cohtap004" + _c, "cohtap007", "cohtap009", "cohtap012", "cohtap014" };
		for (int i = 0; i < m_Item.Length; i++)
		{
			// All labels are hidden first, so those without a target stay hidden.
			m_Item[i].gameObject.SetActive(false);
		}
		if (m_Type == EmType.AF)
		{
			m_Title.text = Language.text("EMtxt020");
			m_Remain.text = Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainAFPoints();
			for (int i = 0; i < ArtifactForm.instance.GetAFHaveCount(); i++)
			{
				// Label i stands for the artifact at owned position i, and m_AFPoints uses the
				// same index.
				SetItem(i, Language.text(ArtifactForm.instance.GetAFHave(i, 1)) + " +" + EquipmentForm.instance.m_AFPoints[i]);
			}
		}
		else if (m_Type == EmType.Skill)
		{
			m_Title.text = Language.text("EMtxt022");
			m_Remain.text = Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainSkillPoints();
			for (int i = 0; i < 6; i++)
			{
				SetItem(i, Language.text(_skill[i]) + " +" + EquipmentForm.instance.m_SkillPoints[i]);
			}
		}
		else
		{
			m_Title.text = Language.text("EMtxt024");
			m_Remain.text = Language.text("EMtxt027") + ":" + EquipmentForm.GetRemainEMPoints();
			for (int i = 0; i < 6; i++)
			{
				int _j = Equipped(i);
				// A page with nothing worn shows "-".
				SetItem(i, _j < 0 ? "-" : Language.text(EquipmentForm.GetEMHave(i, _j, 1)) + " Lv " + EquipmentForm.GetEMHave(i, _j, 4));
			}
		}
	}

	void SetItem(int i_number, string i_text)
	{
		m_Item[i_number].text = i_text;
		m_Item[i_number].gameObject.SetActive(true);
	}

	void OnAdd(GameObject i_go)
	{
		// The clicked label's index is the target's index in every branch.
		int i = Array.IndexOf(m_Item, i_go.GetComponent<UILabel>());
		if (m_Type == EmType.AF && EquipmentForm.GetRemainAFPoints() > 0)
		{
			EquipmentForm.instance.m_AFPoints[i] += 1;
			// Redraws that artifact's row so it shows the added point.
			PxTapGameControl.instance.m_Clontrol.m_ArtifactField.m_AFItem[i].SetInfor(int.Parse(ArtifactForm.instance.GetAFHave(i, 0)));
		}
		else if (m_Type == EmType.Skill && EquipmentForm.GetRemainSkillPoints() > 0)
		{
			EquipmentForm.instance.m_SkillPoints[i] += 1;
		}
		else if (m_Type == EmType.EM && EquipmentForm.GetRemainEMPoints() > 0 && Equipped(i) >= 0)
		{
			string[,] _have = EquipmentForm.Page(i);
			// The level string goes up by one, e.g. "12" becomes "13". The row is found again by
			// Equipped(i).
			_have[Equipped(i), 4] = (int.Parse(_have[Equipped(i), 4]) + 1).ToString();
			PXSave.instance.EMUp.Add(_have[Equipped(i), 1]);
			// Counting the spent point before SetEMAby lets the recount include it. The raised
			// level may cross a milestone: a total of 149 becoming 150 lifts m_Ptv from 2 to 3.
			EquipmentForm.instance.m_EMPoints += 1;
			EquipmentForm.SetEMAby();
		}
		else
		{
			// With no points left or no target, nothing plays, saves or redraws.
			return;
		}
		MasterAudio.PlaySoundAndForget("Click");
		PxTapGameControl.SaveSoon();
		SetValue();
		PxTapGameControl.instance.m_Clontrol.m_EquipmentField.SetValue();
	}
}
