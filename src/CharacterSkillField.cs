using UnityEngine;

public class CharacterSkillField : MonoBehaviour
{
	public void OpenUI()
	{
		gameObject.SetActive(true);
	}

	public void CloseUI()
	{
		gameObject.SetActive(false);
	}
}
