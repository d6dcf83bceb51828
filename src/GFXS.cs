using UnityEngine;

/// <summary>A lasting effect: shown at a place by SetOpen until SetClose hides it (back to its pool).</summary>
public class GFXS : MonoBehaviour
{
	public void SetOpen(Vector3 position)
	{
		transform.position = position;
		gameObject.SetActive(true);
	}

	public void SetClose()
	{
		gameObject.SetActive(false);
	}
}
