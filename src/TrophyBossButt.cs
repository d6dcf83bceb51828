using UnityEngine;

// 每日魔王的成就按鈕 (魔王的 issue 補上內容)
public class TrophyBossButt : MonoBehaviour
{
	public void SetTrophy(int i_number)
	{
	}
}
