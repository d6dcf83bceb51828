/*
 * Keeps the total soul equipment bonus for each of six categories. Awake reads the catalogue rows
 * of code, category and percent as strings. Start adds one list entry per owned copy of every
 * server item whose key starts with "SOL", then recomputes the totals. AddSolEm adds one more copy
 * and recomputes, and the getters read m_Aby by category index.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

// 靈魂裝備資料: 週魔王給的靈魂裝備 (伺服器上的 SOL 道具), 新的靈魂裝備.
// 靈魂裝備目錄 Config/SoulEquipmentForm (代碼, 加成類別 0-5 依 EquipmentForm.SetEMAby 的順序, 能力 %); 加成為擁有的靈魂裝備的總和.
public class SoulEquipmentForm : MonoBehaviour
{
	public static SoulEquipmentForm instance;

	public string[,] m_SolData;
	public List<string> m_SolEm = new List<string>();
	public List<string> m_NewSolEmItem = new List<string>();

	// 靈魂裝備加成 (%), 依類別: 全傷害, 暴擊傷害, 金幣, 金幣魔物金幣, 暴擊率, 點擊傷害
	public float[] m_Aby = new float[6];

	void Awake()
	{
		instance = this;
		JSONNode _form = JSONNode.Parse(((TextAsset)Resources.Load("Config/SoulEquipmentForm")).text)["SolData"];
		m_SolData = new string[_form.Count, 3];
		for (int i = 0; i < _form.Count; i++)
		{
			// Rows stay as strings here; SetSolAby parses the category and the percent each time
			// it runs.
			for (int j = 0; j < 3; j++) m_SolData[i, j] = _form[i][j];
		}
	}

	void Start()
	{
		SimpleJSON.JSONClass _items = ZallaDexLogin.GameServer.ItemList;
		for (int i = 0; i < _items.Count; i++)
		{
			if (_items.getKeyAt(i).StartsWith("SOL"))
			{
				// An item count of 3 adds three entries, so duplicates stack in the totals.
				for (int j = 0; j < _items[i].AsInt; j++) m_SolEm.Add(_items.getKeyAt(i));
			}
		}
		SetSolAby();
	}

	public static void AddSolEm(string i_item)
	{
		instance.m_SolEm.Add(i_item);
		SetSolAby();
	}

	// 重算靈魂裝備加成: 每件擁有的靈魂裝備的能力加在它的類別上
	static void SetSolAby()
	{
		// Starting from a fresh array keeps a recompute from adding onto old totals.
		instance.m_Aby = new float[6];
		foreach (string _item in instance.m_SolEm)
		{
			for (int i = 0; i < instance.m_SolData.GetLength(0); i++)
			{
				// Two owned copies of a code with category "2" and percent "1.5" give m_Aby[2] =
				// 3. A code that is not in the catalogue adds nothing.
				if (instance.m_SolData[i, 0] == _item) instance.m_Aby[int.Parse(instance.m_SolData[i, 1])] += float.Parse(instance.m_SolData[i, 2]);
			}
		}
	}

	public static float GetAllDamage() { return instance.m_Aby[0]; }
	public static float GetTouchDamage() { return instance.m_Aby[5]; }
	public static float GetCrity() { return instance.m_Aby[4]; }
	public static float GetCrityDamage() { return instance.m_Aby[1]; }
	public static float GetAddCoin() { return instance.m_Aby[2]; }
	public static float GetMoneyCoin() { return instance.m_Aby[3]; }
}
