using UnityEngine;

// 靈魂裝備庫 (裝備的 issue 補上內容)
public class HeroSoulEquipmentStock : MonoBehaviour
{
	public void OpenUI()
	{
		gameObject.SetActive(true);
	}
}
