using System.Collections.Generic;
using UnityEngine;

// 靈魂裝備資料 (由裝備的 issue 補上; 沒有裝備時加成為 0)
public class SoulEquipmentForm : MonoBehaviour
{
	public static SoulEquipmentForm instance;

	public List<string> m_SolEm = new List<string>();
	public List<string> m_NewSolEmItem = new List<string>();

	// 靈魂裝備加成 (%)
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

	public static void AddSolEm(string i_item)
	{
		instance.m_SolEm.Add(i_item);
	}

	public static float GetAllDamage() { return instance.m_AllDamage; }
	public static float GetTouchDamage() { return instance.m_TouchDamage; }
	public static float GetCrity() { return instance.m_Crity; }
	public static float GetCrityDamage() { return instance.m_CrityDamage; }
	public static float GetAddCoin() { return instance.m_AddCoin; }
	public static float GetMoneyCoin() { return instance.m_MoneyCoin; }
}
