/*
 * Init prepares the map monsters, map bosses, money boss and daily bosses; BakamonoInit records
 * the map and boss type, from which SetBakemono picks a boss when m_isType is 2, otherwise a
 * random monster of the map.
 */
using UnityEngine;

// 各地圖的魔物, 金錢魔物, 每日與週魔王
public class LevelBakemono : MonoBehaviour
{
	public Bakemono[] m_Bakemono;	// 各地圖魔物, 每張地圖 m_MapCount 隻
	public Bakemono[] m_Boss;		// 各地圖魔王, 每張地圖 6 隻
	public int m_MapCount = 3;
	public Bakemono m_MoneyBoss;
	public Bakemono[] m_DailyBoss;
	public Bakemono[] m_WeekBoss;
	private int m_MapNumber;
	private int m_Type;

	public void Init()
	{
		for (int i = 0; i < m_Bakemono.Length; i++)
		{
			m_Bakemono[i].Init();
		}
		for (int i = 0; i < m_Boss.Length; i++)
		{
			m_Boss[i].Init();
		}
		m_MoneyBoss.Init();
		for (int i = 0; i < m_DailyBoss.Length; i++)
		{
			m_DailyBoss[i].Init();
		}
	}

	// 換地圖: 該地圖的魔物, 魔王由 i_type (0~5) 決定
	public void BakamonoInit(int i_mapnumber, int i_type)
	{
		m_MapNumber = i_mapnumber;
		m_Type = i_type;
	}

	public Bakemono SetBakemono()
	{
		if (PxTapGameControl.instance.m_isType == 2)
		{
			// Example: map 2, type 3 gives m_Boss[15]; the modulo wraps an index past the end.
			return m_Boss[(m_MapNumber * 6 + m_Type) % m_Boss.Length];
		}
		// With m_MapCount 3, map 1 picks one of entries 3 to 5.
		return m_Bakemono[(m_MapNumber * m_MapCount + Random.Range(0, m_MapCount)) % m_Bakemono.Length];
	}
}
