/*
 * Awake reads the equipment catalog and sets the shared instance, so other scripts should use it
 * only from their Start on. Start copies every catalog entry the server says is owned into its
 * page array, then calls PXSave.Equipment(true) and SetEMAby. SetEMAby turns the owned levels into
 * the six bonus percents and the granted milestone points. The GetRemain methods subtract the
 * points spent, and EquipmentLevelUP raises or reads those through the shared arrays.
 */
using System.Collections.Generic;
using GameSecurity;
using SimpleJSON;
using TextLocalization;
using UnityEngine;

// 裝備資料: 裝備目錄 Config/EquipmentForm (代碼, id, 能力 %, 品級), 六類擁有的裝備 (代碼, id, 能力 %, 品級, 等級 = 擁有數量),
// 新裝備, 點數. 擁有的裝備在伺服器上 (WP<代碼> 的數量).
// 裝備總等級每 50 級一個里程碑 (最多 80 個), 依序給: 神器點數, 全神器等級, 技能點數, 全技能等級, 裝備點數.
// 神器 / 技能點數加在一件神器 / 一個技能上, 裝備點數給穿著的一件裝備加一級 (EquipmentLevelUP).
public class EquipmentForm : MonoBehaviour
{
	public static EquipmentForm instance;

	/// <summary>
	/// One text key per milestone kind, in the order the milestones grant them.
	/// </summary>
	static string[] m_PtvAby = { "EMtxt020", "EMtxt021", "EMtxt022", "EMtxt023", "EMtxt024" };

	public string[,] m_EMData;
	/// <summary>
	/// Each page holds up to its row count of owned items. Columns 0–3 are copied from the catalog,
	/// and column 4 holds the level.
	/// </summary>
	public string[,] m_1xxShiRei = new string[30, 5];
	public string[,] m_2xxShiRei = new string[11, 5];
	public string[,] m_3xxShiRei = new string[13, 5];
	public string[,] m_4xxShiRei = new string[10, 5];
	public string[,] m_5xxShiRei = new string[16, 5];
	public string[,] m_6xxShiRei = new string[10, 5];
	/// <summary>
	/// The number of filled rows in each page array.
	/// </summary>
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
	public safeInt m_EMPoints;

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
		JSONClass _form = (JSONClass)JSONNode.Parse(((TextAsset)Resources.Load("Config/EquipmentForm")).text);
		// Each catalog entry holds four fields.
		m_EMData = new string[_form["EMData"].Count, 4];
		for (int i = 0; i < m_EMData.GetLength(0); i++)
		{
			for (int j = 0; j < 4; j++)
			{
				m_EMData[i, j] = _form["EMData"][i][j];
			}
		}
	}

	void Start()
	{
		for (int i = 0; i < m_EMData.GetLength(0); i++)
		{
			int _count = ZallaDexLogin.GameServer.ItemList[m_EMData[i, 1]].AsInt;
			if (_count > 0)
			{
				// The code's first digit picks the page: code 305 goes to page 2, m_3xxShiRei.
				int _page = int.Parse(m_EMData[i, 0].Substring(0, 1)) - 1;
				string[,] _have = Page(_page);
				// Post-increment: _n is the next free row, and the page count grows by one.
				int _n = m_EquipmentQuantity[_page]++;
				for (int j = 0; j < 4; j++)
				{
					_have[_n, j] = m_EMData[i, j];
				}
				_have[_n, 4] = _count.ToString();
			}
		}
		PXSave.Equipment(true);
		SetEMAby();
	}

	public static string[,] Page(int i_page)
	{
		switch (i_page)
		{
			case 0: return instance.m_1xxShiRei;
			case 1: return instance.m_2xxShiRei;
			case 2: return instance.m_3xxShiRei;
			case 3: return instance.m_4xxShiRei;
			case 4: return instance.m_5xxShiRei;
			// Any page other than 0 to 4 maps to 6xx.
			default: return instance.m_6xxShiRei;
		}
	}

	public static int GetEMQuantity(int i_page) { return instance.m_EquipmentQuantity[i_page]; }
	public static string GetEMHave(int i_page, int i_number, int i_data) { return Page(i_page)[i_number, i_data]; }
	public static string GetEMData(int i_number, int i_data) { return instance.m_EMData[i_number, i_data]; }

	// 裝備總等級: 擁有的裝備等級總和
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

	public static int GetRemainAFPoints()
	{
		int _used = 0;
		// Remaining equals granted minus spent. With 3 granted and points of 1 and 1 spent, 1
		// remains; it goes negative if more were spent than granted.
		for (int i = 0; i < instance.m_AFPoints.Length; i++) _used += instance.m_AFPoints[i];
		return instance.m_AFFreeUp - _used;
	}

	public static int GetRemainSkillPoints()
	{
		int _used = 0;
		for (int i = 0; i < instance.m_SkillPoints.Length; i++) _used += instance.m_SkillPoints[i];
		return instance.m_SkillFreeUp - _used;
	}

	public static int GetRemainEMPoints() { return instance.m_EMFreeUp - instance.m_EMPoints; }

	// 重算裝備加成 (每類: 能力 × 等級的總和) 與里程碑給的點數
	public static void SetEMAby()
	{
		float[] _aby = new float[6];
		for (int i = 0; i < 6; i++)
		{
			for (int j = 0; j < GetEMQuantity(i); j++)
			{
				// Each owned item adds its ability percent times its level: 2.5 at Lv 4 plus 1 at
				// Lv 10 gives 20.
				_aby[i] += float.Parse(GetEMHave(i, j, 2)) * int.Parse(GetEMHave(i, j, 4));
			}
		}
		// By page, the bonuses are: 1xx all damage, 2xx crit damage, 3xx added coin, 4xx money
		// coin, 5xx crit, 6xx touch damage.
		instance.m_AllDamage = _aby[0];
		instance.m_CrityDamage = _aby[1];
		instance.m_AddCoin = _aby[2];
		instance.m_MoneyCoin = _aby[3];
		instance.m_Crity = _aby[4];
		instance.m_TouchDamage = _aby[5];

		// A total level of 1234 gives 1234 / 50 = 24 milestones, and never more than 80.
		instance.m_Ptv = Mathf.Min(80, GetAllLv() / 50);
		instance.m_AFFreeUp = Reached(0);
		instance.m_AllAFPoints = Reached(1);
		instance.m_SkillFreeUp = Reached(2);
		instance.m_AllSkillPoints = Reached(3);
		instance.m_EMFreeUp = Reached(4);
		// Artifact abilities are recomputed after the points change.
		AFItem.SetAbility();
	}

	// 已達到的里程碑中給 i_kind 的個數
	static int Reached(int i_kind)
	{
		// Milestones cycle through kinds 0 to 4, so kind k gets (m_Ptv + 4 − k) / 5. With 7
		// milestones, kinds 0 to 4 get 2, 2, 1, 1, 1, which sums to 7.
		return (instance.m_Ptv + 4 - i_kind) / 5;
	}

	// 下一個里程碑給的東西
	public static string SetEMLevelAby(int i_ptv)
	{
		// For milestone index 7, 7 % 5 = 2 picks the third key.
		return Language.text(m_PtvAby[i_ptv % 5]) + " +1";
	}
}
