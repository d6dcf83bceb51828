using UnityEngine;

// 神器 / 技能 / 裝備點數 (裝備的 issue 補上內容)
public class EquipmentLevelUP : MonoBehaviour
{
	public enum EmType
	{
		AF,
		Skill,
		EM
	}

	public void OpenUI(int i_type)
	{
		gameObject.SetActive(true);
	}
}
