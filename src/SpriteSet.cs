using UnityEngine;

/// <summary>
/// A tile on the table (pooled from the Tile/ prefabs): standing in a hand, face up or face down.
/// </summary>
public class SpriteSet : MonoBehaviour {

	public SpriteRenderer face;

	public void Setup (Sprite sprite, Vector3 position) {
		face.sprite = sprite;
		transform.position = position;
	}

	public void Release () {
		gameObject.SetActive(false);
	}
}
