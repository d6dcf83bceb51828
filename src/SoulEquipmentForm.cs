using System.Collections.Generic;
using UnityEngine;

// 靈魂裝備資料: 週魔王給的靈魂裝備 (伺服器上的 SOL 道具), 新的靈魂裝備.
// 靈魂裝備的能力在 src 裡沒有資料: 加成為 0.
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

	void Start()
	{
		SimpleJSON.JSONClass _items = ZallaDexLogin.GameServer.ItemList;
		for (int i = 0; i < _items.Count; i++)
		{
			if (_items.getKeyAt(i).StartsWith("SOL"))
			{
				for (int j = 0; j < _items[i].AsInt; j++) m_SolEm.Add(_items.getKeyAt(i));
			}
		}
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
