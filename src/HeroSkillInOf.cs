/*
 * Fills a skill detail panel and then shows it. OpenUI reads hero skills from HeroSkillForm for
 * the current character and scales the base duration and cooldown by artifact percentages through
 * UDTime and CDTime. OpenUIFG instead derives every value from a level computed from experience:
 * player experience for skill 0 and guild experience for the rest.
 */
using UnityEngine;

public class HeroSkillInOf : MonoBehaviour {

	public UILabel		m_inofName;
	public UILabel		m_Lv;
	public UISprite		m_Icon;
	public UILabel		m_R;
	public UILabel		m_Ud;
	public UILabel		m_Cd;

	public void OpenUI(int i_SkillNumber,string i_R)
	{
		m_inofName.text = HeroSkillForm.instance.GetSkillName (PxTapGameControl.instance.m_Character,i_SkillNumber);
		m_Icon.spriteName = HeroSkillForm.instance.GetSkillIconName (PxTapGameControl.instance.m_Character,i_SkillNumber);
		// An unlearned skill shows the localized learning prompt instead of a level.
		if(HeroSkillForm.instance.GetSkillLv(i_SkillNumber) > 0)
		{
			// While the buff level is positive, the bonus is always shown in a second colour.
			// Otherwise it appears only when equipment adds points; for example, level 4 with 2
			// skill points and 1 all-skill point reads 4(+3).
			if((int)HeroForm.instance.m_ChangeBuffSkillLevel > 0)
			{
				m_Lv.text = "Lv [00cfff]" + HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + "([0044FF]+" + ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + "[-])[-]";
			}
			else
			{
				if((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] > 0 || (int)EquipmentForm.instance.m_AllSkillPoints > 0)
				{
					m_Lv.text = "Lv [00cfff]" + HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + "(+" + ((int)EquipmentForm.instance.m_SkillPoints[i_SkillNumber] + (int)EquipmentForm.instance.m_AllSkillPoints + (int)HeroForm.instance.m_ChangeBuffSkillLevel) + ")[-]";
				}
				else
				{
					m_Lv.text = "Lv [00cfff]" + HeroSkillForm.instance.GetSkillLv(i_SkillNumber) + "[-]";
				}
			}
		}
		else
		{
			m_Lv.text = TextLocalization.Language.text("learningskill");
		}
		m_R.text = i_R;
		// Example: skill 1 has base 30 and m_Skill2_HT 50, giving rate 1.5 and showing 45 sec. For
		// cooldown, skill 2 has base 1800 and m_Skill3_CD 10, giving rate 0.9 and showing 1620
		// sec.
		m_Ud.text = TextLocalization.Language.text("cohtap021") + ": " + (HeroSkillForm.instance.GetDurationTime(i_SkillNumber)*UDTime(i_SkillNumber)) + " " + TextLocalization.Language.text("sec");
		m_Cd.text = TextLocalization.Language.text("cohtap022") + ": " + (HeroSkillForm.instance.GetCoolDown(i_SkillNumber)*CDTime(i_SkillNumber)) + " " + TextLocalization.Language.text("sec");
		gameObject.SetActive(true);
	}
	public void OpenUIFG(int i_SkillNumber)
	{
		m_inofName.text = TextLocalization.Language.text(OtherSkillForm.GetSkillName(i_SkillNumber));
		m_Icon.spriteName = OtherSkillForm.GetSkillIcon(i_SkillNumber);
		// Skill 0 steps its multiplier by 5% per level, and the others by 10%. At level 3 both
		// branches show 15+45=60 sec duration and 3150-450=2700 sec cooldown, and these values are
		// shown even while the skill is unlearned.
		if(i_SkillNumber == 0)
		{
			if(OtherSkillForm.GetSkillState(i_SkillNumber) > 0)
			{
				m_Lv.text = "Lv [00cfff]" + OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.playerStats["xp"].AsInt) + "[-]";
			}
			else
			{
				m_Lv.text = TextLocalization.Language.text("learningskill");
			}
			m_R.text = TextLocalization.Language.text("cohtap034") + " x " + (1f + OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.playerStats["xp"].AsInt)*0.05f);
			m_Ud.text = TextLocalization.Language.text("cohtap021") + ": " + (15 + (15*OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.playerStats["xp"].AsInt))) + " " + TextLocalization.Language.text("sec");
			m_Cd.text = TextLocalization.Language.text("cohtap022") + ": " + (3150 - (150*OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.playerStats["xp"].AsInt))) + " " + TextLocalization.Language.text("sec");
		}
		else
		{
			if(OtherSkillForm.GetSkillState(i_SkillNumber) > 0)
			{
				m_Lv.text = "Lv [00cfff]" + OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.GuildDetails.xp) + "[-]";
			}
			else
			{
				m_Lv.text = TextLocalization.Language.text("learningskill");
			}
			m_R.text = TextLocalization.Language.text("cohtap032") + " x " + (1f + OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.GuildDetails.xp)*0.1f);
			m_Ud.text = TextLocalization.Language.text("cohtap021") + ": " + (15 + (15*OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.GuildDetails.xp))) + " " + TextLocalization.Language.text("sec");
			m_Cd.text = TextLocalization.Language.text("cohtap022") + ": " + (3150 - (150*OtherSkillForm.ExpToLv(i_SkillNumber,ZallaDexLogin.GameServer.GuildDetails.xp))) + " " + TextLocalization.Language.text("sec");
		}

		gameObject.SetActive(true);
	}

	/// <summary>
	/// Skill 0 is fixed at 1, while the others add their artifact percentage. An index outside 0 to
	/// 5 leaves the rate at 0, so the shown duration is 0.
	/// </summary>
	private float UDTime(int i_SkillNumber)
	{
		float _rate = 0f;
		switch(i_SkillNumber)
		{
		case 0:
			_rate = 1f;
			break;

		case 1:
			_rate = 1f + (ArtifactForm.instance.m_Skill2_HT/100f);
			break;

		case 2:
			_rate = 1f + (ArtifactForm.instance.m_Skill3_HT/100f);
			break;

		case 3:
			_rate = 1f + (ArtifactForm.instance.m_Skill4_HT/100f);
			break;

		case 4:	
			_rate = 1f + (ArtifactForm.instance.m_Skill5_HT/100f);
			break;

		case 5:		
			_rate = 1f + (ArtifactForm.instance.m_Skill6_HT/100f);
			break;
		}

		return _rate;
	}

	/// <summary>
	/// Each skill subtracts its artifact percentage from 1, so a value of 100 shows a 0 sec
	/// cooldown. An index outside 0 to 5 also gives 0.
	/// </summary>
	private float CDTime(int i_SkillNumber)
	{
		float _rate = 0f;

		switch(i_SkillNumber)
		{
		case 0:
			_rate = 1f - (ArtifactForm.instance.m_Skill1_CD/100f);
			break;
		
		case 1:
			_rate = 1f - (ArtifactForm.instance.m_Skill2_CD/100f);
			break;
		
		case 2:
			_rate = 1f - (ArtifactForm.instance.m_Skill3_CD/100f);
			break;
		
		case 3:
			_rate = 1f - (ArtifactForm.instance.m_Skill4_CD/100f);
			break;
		
		case 4:
			_rate = 1f - (ArtifactForm.instance.m_Skill5_CD/100f);
			break;
		
		case 5:
			_rate = 1f - (ArtifactForm.instance.m_Skill6_CD/100f);
			break;
		}

		return _rate;
	}
}
