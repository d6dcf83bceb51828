/*
 * The hero on the battlefield: Init places it just below its parent's origin, and the other two
 * methods show or hide it.
 */
using UnityEngine;

// 戰場上的主角
public class Character : MonoBehaviour
{
	public void Init()
	{
		transform.localPosition = new Vector3(0, -35, 0);
	}

	public void OpenCharacter()
	{
		gameObject.SetActive(true);
	}

	public void CloseCharacter()
	{
		gameObject.SetActive(false);
	}
}
