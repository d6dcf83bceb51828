/*
 * Loads a fixed table of 33 pets and 7 skill unlock levels from the resource Config/PetForm in
 * Awake. It then points its level, state, evolution, skill-count, strengthen-count and reborn-time
 * arrays at the arrays PXSave.instance holds, so PXSave.instance must exist before this Awake
 * runs. Other scripts read per-pet values through index getters and take totals of the skill-buff
 * arrays. ResetPet clears per-pet progress for a rebirth.
 */
using SimpleJSON;
using UnityEngine;

// 夥伴資料: 33 隻夥伴的表 (Config/PetForm), 存檔中的狀態與技能加成
public class PetForm : MonoBehaviour
{
	public static PetForm instance;

	/// <summary>
	/// How many levels one upgrade press asks for; SummonPetField.OnLvUpxN sets it and then redraws
	/// every row.
	/// </summary>
	public int m_LvUpxN = 1;
	/// <summary>
	/// Every per-pet array is sized 33, and LoadJSON fills indexes 0 to 32 in the order of the
	/// config's "Pet" list.
	/// </summary>
	public double[] m_SoldCoin = new double[33];
	public string[] m_Name = new string[33];
	public string[] m_EvoName = new string[33];
	public float[] m_AttackSpeed = new float[33];
	public float[] m_EvoAttackSpeed = new float[33];
	public string[] m_Icon = new string[33];
	/// <summary>
	/// Index i holds the level for skill i+1; PetInfo picks the normal or the evolved table by
	/// evolution.
	/// </summary>
	public int[] m_LearningSkills = new int[7];
	public int[] m_EvoLearningSkills = new int[7];

	// 存檔 (PXSave 的陣列): 狀態 0:未召喚 1:出戰中 2:可學技能 3:死亡
	public int[] m_Lv;
	public int[] m_State;
	public int[] m_Evolution;
	public int[] m_SkillCount;
	public int[] m_StrengthenCount;
	public string[] m_RebornTime;
	/// <summary>
	/// Not taken from the save: LoadJSON leaves it at zero, and ResetPet zeroes it again.
	/// </summary>
	public double[] m_Dps = new double[33];

	// 夥伴技能加成
	public float[] m_AtkBuff = new float[33];
	public float[] m_AllAtkBuff = new float[33];
	public float[] m_DMGpasu = new float[33];
	public float m_DDMGpasu;
	public float[] m_Critpasu = new float[33];
	public float[] m_CritDamage = new float[33];
	public float[] m_addCoin = new float[33];
	public float[] m_addRWCoin = new float[33];
	public float[] m_BossAddDamage = new float[33];

	void Awake()
	{
		instance = this;
		LoadJSON();
		PXSave _save = PXSave.instance;
		// Arrays are reference types, so these fields share storage with PXSave; a write here,
		// including ResetPet's, changes the saved arrays.
		m_Lv = _save.PetLv;
		m_State = _save.PetState;
		m_Evolution = _save.PetEvolution;
		m_SkillCount = _save.PetSkillCount;
		m_StrengthenCount = _save.PetStrengthenCount;
		m_RebornTime = _save.PetRebornTime;
	}

	// 每隻夥伴: 價格, 名稱, 進化名稱, 攻擊間隔, 進化後攻擊間隔, 圖示編號; 學技能的等級
	void LoadJSON()
	{
		JSONNode _PetForm = JSONNode.Parse(Resources.Load<TextAsset>("Config/PetForm").text);
		for (int i = 0; i < 33; i++)
		{
			JSONNode _pet = _PetForm["Pet"][i];
			m_SoldCoin[i] = _pet[0].AsDouble;
			m_Name[i] = _pet[1];
			m_EvoName[i] = _pet[2];
			m_AttackSpeed[i] = _pet[3].AsFloat;
			m_EvoAttackSpeed[i] = _pet[4].AsFloat;
			m_Icon[i] = _pet[5];
		}
		for (int i = 0; i < 7; i++)
		{
			m_LearningSkills[i] = _PetForm["LearningSkills"][i].AsInt;
			m_EvoLearningSkills[i] = _PetForm["EvoLearningSkills"][i].AsInt;
		}
	}

	/// <summary>
	/// The getters index directly, so a number outside 0 to 32 throws IndexOutOfRangeException.
	/// </summary>
	public int GetLv(int i_number) { return m_Lv[i_number]; }
	public int GetPetState(int i_number) { return m_State[i_number]; }
	public int GetEvolution(int i_number) { return m_Evolution[i_number]; }
	public int GetSkillCount(int i_number) { return m_SkillCount[i_number]; }
	public int GetStrengthenCount(int i_number) { return m_StrengthenCount[i_number]; }
	public string GetRebornTime(int i_number) { return m_RebornTime[i_number]; }
	public double GetDps(int i_number) { return m_Dps[i_number]; }
	public double GetSoldCoin(int i_number) { return m_SoldCoin[i_number]; }
	/// <summary>
	/// Names are stored as localization keys; Language.text returns the key itself when the table
	/// lacks it.
	/// </summary>
	public string GetName(int i_number) { return TextLocalization.Language.text(m_Name[i_number]); }
	public string GetEvoName(int i_number) { return TextLocalization.Language.text(m_EvoName[i_number]); }
	public float GetAttackSpeed(int i_number) { return m_AttackSpeed[i_number]; }
	public float GetEvoAttackSpeed(int i_number) { return m_EvoAttackSpeed[i_number]; }

	// 出戰中的夥伴 DPS 總和
	public double GetAllDPS()
	{
		double _all = 0;
		for (int i = 0; i < m_Dps.Length; i++)
		{
			// Only states 1 and 2 count, and states 0 and 3 are left out. For example, pets in
			// state 1 with 10 and 5 DPS plus a state-3 pet with 20 DPS give 15.
			if (m_State[i] == 1 || m_State[i] == 2)
			{
				_all += m_Dps[i];
			}
		}
		return _all;
	}

	/// <summary>
	/// Adds up the levels of every pet, whatever its state.
	/// </summary>
	public int GetAllLv() { return Sum(m_Lv); }
	public float GetPetSkillAllAtk() { return Sum(m_AllAtkBuff); }
	public float GetPetSkillDMGPasu() { return Sum(m_DMGpasu); }
	public float GetPetSkillCrit() { return Sum(m_Critpasu); }
	public float GetPetSkillCritDamage() { return Sum(m_CritDamage); }
	public float GetPetSkillMoneyCoin() { return Sum(m_addCoin); }

	static float Sum(float[] i_values)
	{
		float _all = 0;
		for (int i = 0; i < i_values.Length; i++)
		{
			_all += i_values[i];
		}
		return _all;
	}

	static int Sum(int[] i_values)
	{
		int _all = 0;
		for (int i = 0; i < i_values.Length; i++)
		{
			_all += i_values[i];
		}
		return _all;
	}

	// 轉生: 夥伴回到未召喚 (m_DDMGpasu 由各列的 PetSkill 收回)
	public static void ResetPet()
	{
		// Needs Awake to have run, because it goes through instance; m_StrengthenCount and
		// m_DDMGpasu are left as they are.
		for (int i = 0; i < instance.m_Lv.Length; i++)
		{
			instance.m_Lv[i] = 0;
			instance.m_State[i] = 0;
			instance.m_Evolution[i] = 0;
			instance.m_SkillCount[i] = 0;
			instance.m_RebornTime[i] = string.Empty;
			instance.m_Dps[i] = 0;
			instance.m_AtkBuff[i] = instance.m_AllAtkBuff[i] = instance.m_DMGpasu[i] = instance.m_Critpasu[i] = instance.m_CritDamage[i] = 0;
			instance.m_addCoin[i] = instance.m_addRWCoin[i] = instance.m_BossAddDamage[i] = 0;
		}
	}
}
