using UnityEngine;

/// <summary>A one-shot effect: shown at a place, it hides itself (back to its pool) when its life ends.</summary>
public class GFX : MonoBehaviour
{
	public float lifeTime = 1f;

	private float m_Age;

	private void OnEnable()
	{
		m_Age = 0f;
	}

	private void Update()
	{
		m_Age += Time.deltaTime;
		if (m_Age >= lifeTime) gameObject.SetActive(false);
	}

	public void Setup(Vector3 position)
	{
		transform.position = position;
		m_Age = 0f;
		gameObject.SetActive(true);
	}
}
