/*
 * Holds only Init, which hides the object.
 */
using UnityEngine;

public class CashSkill1Move : MonoBehaviour
{
	public void Init()
	{
		gameObject.SetActive(false);
	}
}
