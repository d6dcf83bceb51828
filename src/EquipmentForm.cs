using System.Collections.Generic;
using GameSecurity;
using UnityEngine;

// 裝備資料: 裝備目錄, 六類擁有的裝備 (代碼, id, -, 品級, 數量), 新裝備, 點數
// (目錄與裝備能力由裝備的 issue 補上; 沒有裝備時加成為 0)
public class EquipmentForm : MonoBehaviour
{
	public static EquipmentForm instance;

	public string[,] m_EMData = new string[0, 4];
	public string[,] m_1xxShiRei = new string[30, 5];
	public string[,] m_2xxShiRei = new string[11, 5];
	public string[,] m_3xxShiRei = new string[13, 5];
	public string[,] m_4xxShiRei = new string[10, 5];
	public string[,] m_5xxShiRei = new string[16, 5];
	public string[,] m_6xxShiRei = new string[10, 5];
	public int[] m_EquipmentQuantity = new int[6];
	public List<string> m_NewEMItem = new List<string>();

	public int m_Ptv;
	public safeInt[] m_SkillPoints = new safeInt[6];
	public safeInt[] m_AFPoints = new safeInt[30];
	public safeInt m_AllSkillPoints;
	public safeInt m_AllAFPoints;
	public safeInt m_SkillFreeUp;
	public safeInt m_AFFreeUp;
	public safeInt m_EMFreeUp;

	// 裝備加成 (%)
	public float m_AllDamage;
	public float m_TouchDamage;
	public float m_Crity;
	public float m_CrityDamage;
	public float m_AddCoin;
	public float m_MoneyCoin;

	void Awake()
	{
		instance = this;
	}

	static string[,] Page(int i_page)
	{
		switch (i_page)
		{
			case 0: return instance.m_1xxShiRei;
			case 1: return instance.m_2xxShiRei;
			case 2: return instance.m_3xxShiRei;
			case 3: return instance.m_4xxShiRei;
			case 4: return instance.m_5xxShiRei;
			default: return instance.m_6xxShiRei;
		}
	}

	public static int GetEMQuantity(int i_page) { return instance.m_EquipmentQuantity[i_page]; }
	public static string GetEMHave(int i_page, int i_number, int i_data) { return Page(i_page)[i_number, i_data]; }
	public static string GetEMData(int i_number, int i_data) { return instance.m_EMData[i_number, i_data]; }

	// 裝備總等級: 擁有的裝備數量總和
	public static int GetAllLv()
	{
		int _all = 0;
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < GetEMQuantity(i); j++)
			{
				_all += int.Parse(GetEMHave(i, j, 4));
			}
		}
		return _all;
	}

	public static float GetAllDamage() { return instance.m_AllDamage; }
	public static float GetTouchDamage() { return instance.m_TouchDamage; }
	public static float GetCrity() { return instance.m_Crity; }
	public static float GetCrityDamage() { return instance.m_CrityDamage; }
	public static float GetAddCoin() { return instance.m_AddCoin; }
	public static float GetMoneyCoin() { return instance.m_MoneyCoin; }

	public static int GetRemainSkillPoints() { return instance.m_SkillFreeUp; }
	public static int GetRemainAFPoints() { return instance.m_AFFreeUp; }
	public static int GetRemainEMPoints() { return instance.m_EMFreeUp; }

	public static void SetEMAby()
	{
	}

	public static string SetEMLevelAby(int i_ptv)
	{
		return string.Empty;
	}
}
