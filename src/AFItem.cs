using UnityEngine;

// 神器列表的一列 (神器的 issue 補上內容)
public class AFItem : MonoBehaviour
{
	public int m_AFNumber;

	public void SetInfor(int i_afnumber)
	{
		m_AFNumber = i_afnumber;
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
