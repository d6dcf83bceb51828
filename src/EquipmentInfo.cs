using UnityEngine;

// 裝備說明 (裝備的 issue 補上內容)
public class EquipmentInfo : MonoBehaviour
{
	public void ShowInfo(Vector3 i_position, string i_spritename)
	{
		transform.localPosition = i_position;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}
}
