using UnityEngine;

public class SummonPetField : MonoBehaviour
{
	public PetItem[] m_Item;

	public void OpenUI()
	{
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
