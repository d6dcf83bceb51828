using UnityEngine;

// 夥伴說明 (夥伴的 issue 補上內容)
public class PetInfo : MonoBehaviour
{
	public void OpenUI(int i_number, int i_evolution)
	{
		gameObject.SetActive(true);
	}
}
