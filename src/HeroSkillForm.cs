/*
 * Holds the hero skill tables and each skill's progress, and exposes them through index getters
 * for the skill panels. The name and icon tables are indexed by character row and skill column,
 * and the other tables by skill index alone. Awake publishes the component through the static
 * instance, which every caller goes through, including the static ResetSkill.
 */
using UnityEngine;
using GameSecurity;

public class HeroSkillForm : MonoBehaviour {

	public static HeroSkillForm instance;
	public int m_ChangeHeroState = 0;
	/// <summary>
	/// Rows are character numbers and columns are skill indices; entries are localization keys that
	/// GetSkillName translates, not display text.
	/// </summary>
	private string[,] m_SkillName =
	{
		{"cohtap0020","cohtap0040","cohtap007","cohtap009","cohtap012","cohtap014"},
		{"cohtap0021","cohtap0041","cohtap007","cohtap009","cohtap012","cohtap014"},
		{"cohtap0022","cohtap0042","cohtap007","cohtap009","cohtap012","cohtap014"},
		{"cohtap0023","cohtap0043","cohtap007","cohtap009","cohtap012","cohtap014"},
		{"cohtap0024","cohtap0044","cohtap007","cohtap009","cohtap012","cohtap014"}
	};
	private string[,] m_SkillIconName =
	{
		{"CHS036","CHS040","CHS008","CHS041","CHS001","CHS042"},
		{"CHS003","CHS004","CHS008","CHS041","CHS001","CHS042"},
		{"CHS028","CHS031","CHS008","CHS041","CHS001","CHS042"},
		{"CHS019","CHS020","CHS008","CHS041","CHS001","CHS042"},
		{"CHS011","CHS010","CHS008","CHS041","CHS001","CHS042"}
	};
	private float[] m_SkillFunction = 
	{
		70f,
		3f,
		0.03f,
		50f,
		30f,
		5f
	};
	private int[] m_UnlockLevel = {50,100,200,300,400,500,600};
	private double[] m_SKspace = 
	{
		160,
	   	100,
	   	140,
	   	110,
	   	130,
	   	130
	};
	/// <summary>
	/// Base cooldowns in seconds, before any artifact reduction: 600, 600, 1800, 1800, 3600, 3600.
	/// </summary>
	private int[] m_CoolDown = 
	{
		600,
		600,
		600*3,
		600*3,
		600*6,
		600*6
	};
	private float[] m_DurationTime = 
	{
		3,
		30,
		30,
		30,
		30,
		30
	};
	public float[] m_HeroAddition =//主角技能倍率
	{
		1,
		1,
		1,
		1,
		1,
		1
	};
	public int[] m_SkillLv = {0,0,0,0,0,0};
	public int[] m_SkillState = {0,0,0,0,0,0};
	public string[] m_UsageTime = {string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
	public float m_ChangeHeroDurationTime = 30;
	public string m_ChangeHeroUsageTime = string.Empty;

	void Awake()
	{
		// If more than one component wakes, the last to run Awake is the one every caller sees.
		instance = this;
	}

	public string GetSkillName(int i_characternumber,int i_number)
	{
		return TextLocalization.Language.text(m_SkillName[i_characternumber,i_number]);
	}

	public string GetSkillIconName(int i_characternumber,int i_number)
	{
		return m_SkillIconName[i_characternumber,i_number];
	}

	public float GetSkillFunction(int i_number)
	{
		return m_SkillFunction[i_number];
	}
	public double GetSKspace(int i_number)
	{
		return m_SKspace[i_number];
	}

	public int GetSkillLv(int i_number)
	{
		return m_SkillLv[i_number];
	}

	public int GetUnlockLevel(int i_number)
	{
		return m_UnlockLevel[i_number];
	}

	public int GetCoolDown(int i_number)
	{
		return m_CoolDown[i_number];
	}

	public float GetDurationTime(int i_number)
	{
		return m_DurationTime[i_number];
	}

	public int GetSkillState(int i_number)
	{
		return m_SkillState[i_number];
	}
	public string GetUsageTime(int i_number)
	{
		return m_UsageTime[i_number];
	}
	/// <summary>
	/// Clears the level, state and usage time of each skill and zeroes the matching equipment skill
	/// points. It needs Awake to have run, and EquipmentForm must hold at least as many entries as
	/// m_SkillLv.
	/// </summary>
	public static void ResetSkill()
	{
		for(int i = 0; i < instance.m_SkillLv.Length; i++)
		{
			instance.m_SkillLv[i] = 0;
			instance.m_SkillState[i] = 0;
			instance.m_UsageTime[i] = string.Empty;
			EquipmentForm.instance.m_SkillPoints[i] = (safeInt)0;
		}
	}
}
