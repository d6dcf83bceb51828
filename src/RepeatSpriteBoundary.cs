/*
 * Tiles a sprite in a grid around this object at Awake. It builds one template copy of the
 * SpriteRenderer's sprite and clones it at every step from -x to x columns and -y to y rows. The
 * clones are parented here and the original renderer is hidden. With x and y both zero, nothing
 * changes.
 */
using UnityEngine;

[RequireComponent (typeof(SpriteRenderer))]
public class RepeatSpriteBoundary : MonoBehaviour {
	SpriteRenderer sprite;

	public int x;
	public int y;

	void Awake() {
		if (x == 0 && y == 0) {
			return;
		}

		sprite = GetComponent<SpriteRenderer>();
		// Bounds are in world units, so dividing by this object's local scale gives the step
		// between copies. For example, bounds 4 wide at scale 2 give a step of 2.
		Vector2 spriteSize = new Vector2(sprite.bounds.size.x / transform.localScale.x, 
			sprite.bounds.size.y / transform.localScale.y);

		GameObject reference = new GameObject();
		SpriteRenderer spriteReference = reference.AddComponent<SpriteRenderer>();
		reference.transform.position = transform.position;
		spriteReference.sprite = sprite.sprite;
		spriteReference.sortingOrder = sprite.sortingOrder;

		GameObject child;
		// Each (i, j) is mirrored into every quadrant its nonzero signs allow. The i > 0 and j > 0
		// guards keep points on an axis from being placed twice. For example, x = 1 and y = 1
		// yield 9 clones at offsets of -1, 0 and 1 steps on each axis.
		for (int i = 0; i <= x; i++) {
			for (int j = 0; j <= y; j++) {
				child = Instantiate(reference);
				child.transform.position = transform.position + new Vector3(spriteSize.x * i, spriteSize.y * j, 0f);
				child.transform.parent = transform;
				SpriteRenderer childSprite = child.GetComponent<SpriteRenderer>();
				childSprite.sortingOrder = sprite.sortingOrder;

				if (i > 0 && j > 0) {
					child = Instantiate(reference);
					child.transform.position = transform.position + new Vector3(-1f * spriteSize.x * i, -1f * spriteSize.y * j, 0f);
					child.transform.parent = transform;
					childSprite = child.GetComponent<SpriteRenderer>();
					childSprite.sortingOrder = sprite.sortingOrder;
				}

				if (i > 0) {
					child = Instantiate(reference);
					child.transform.position = transform.position + new Vector3(-1f * spriteSize.x * i, spriteSize.y * j, 0f);
					child.transform.parent = transform;
					childSprite = child.GetComponent<SpriteRenderer>();
					childSprite.sortingOrder = sprite.sortingOrder;
				}

				if (j > 0) {
					child = Instantiate(reference);
					child.transform.position = transform.position + new Vector3(spriteSize.x * i, -1f * spriteSize.y * j, 0f);
					child.transform.parent = transform;
					childSprite = child.GetComponent<SpriteRenderer>();
					childSprite.sortingOrder = sprite.sortingOrder;
				}
			}
		}

		// The template is kept as a child at this object's position rather than destroyed.
		reference.transform.parent = transform;
		// Only the original renderer is hidden; the clones draw the tiles.
		sprite.enabled = false;
	}
}
