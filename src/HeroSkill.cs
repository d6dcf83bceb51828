using UnityEngine;

// 主角技能按鈕
public class HeroSkill : MonoBehaviour
{
	public int m_SkillNumber;
	public UISprite m_Icon;

	public void SetSkill(int i_heronumber)
	{
		m_Icon.spriteName = HeroSkillForm.instance.GetSkillIconName(i_heronumber, m_SkillNumber);
		gameObject.SetActive(HeroSkillForm.instance.GetSkillState(m_SkillNumber) > 0);
	}

	// 週魔王戰時暫停技能
	public void SkillOrBuffStop(bool i_run)
	{
		GetComponent<BoxCollider>().enabled = i_run;
	}
}
