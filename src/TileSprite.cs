using UnityEngine;

/// <summary>
/// The pictures of the tile faces: 34 faces, then the eight flowers.
/// </summary>
public class TileSprite : MonoBehaviour {

	public static TileSprite instance;

	public Sprite[] sprites = new Sprite[42];

	void Awake () {
		instance = this;
	}
}
