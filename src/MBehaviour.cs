using UnityEngine;

/// <summary>The base of the game's panels and list items: a MonoBehaviour that shows and hides its object.</summary>
public class MBehaviour : MonoBehaviour
{
	public void SetActive(bool value)
	{
		gameObject.SetActive(value);
	}
}
