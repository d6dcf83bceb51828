/*
 * Fills a detail popup for one pet at one evolution stage from PetForm.instance, then shows it;
 * the close button hides it again.
 */
using UnityEngine;
using TextLocalization;

// 夥伴說明: 圖示, 名稱, 等級, DPS 與 7 個技能 (學會的等級或解鎖等級)
public class PetInfo : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_Name;
	public UILabel m_Lv;
	public UILabel m_Dps;
	public UILabel[] m_Skill = new UILabel[7];
	public GameObject m_CloseBtn;

	void Awake()
	{
		UIEventListener.Get(m_CloseBtn).onClick = OnClose;
	}

	public void OpenUI(int i_number, int i_evolution)
	{
		PetForm _form = PetForm.instance;
		// Evolution 0 gives the suffix "1h", and any other value gives "3h".
		m_Icon.spriteName = "PT0" + _form.m_Icon[i_number] + (i_evolution == 0 ? "1h" : "3h");
		m_Name.text = i_evolution == 0 ? _form.GetName(i_number) : _form.GetEvoName(i_number);
		m_Lv.text = "Lv " + _form.GetLv(i_number);
		m_Dps.text = "DPS " + ACValue.instance.SetString(_form.GetDps(i_number));
		int[] _unlock = i_evolution == 0 ? _form.m_LearningSkills : _form.m_EvoLearningSkills;
		for (int i = 0; i < m_Skill.Length; i++)
		{
			// Skills below the pet's skill count show their level, and the rest show the unlock
			// text. For example, a skill count of 2 shows levels for skills 1 and 2, and unlock
			// levels for skills 3 to 7.
			m_Skill[i].text = Language.text("lskill_2") + (i + 1) + ": " + (i < _form.GetSkillCount(i_number) ? "Lv " + _unlock[i] : Language.text("learningskill") + ", " + Language.text("unlock") + _unlock[i]);
		}
		gameObject.SetActive(true);
	}

	void OnClose(GameObject i_go)
	{
		gameObject.SetActive(false);
	}
}
