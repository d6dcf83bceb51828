using UnityEngine;

/// <summary>
/// A die thrown onto the table (pooled from GFX/dice): it falls for a second and shows its face.
/// </summary>
public class DiceRoll : MonoBehaviour {

	[System.NonSerialized] public bool isDone = true;
	[System.NonSerialized] public int face = 1;

	private float landAt;

	public void roll (Vector3 from) {
		transform.position = from;
		face = Random.Range(1, 7);
		isDone = false;
		landAt = Time.time + 1f;
	}

	void Update () {
		if(isDone || Time.time < landAt) return;
		transform.position = new Vector3(transform.position.x, 0, transform.position.z);
		isDone = true;
	}

	public void Release () {
		gameObject.SetActive(false);
	}
}
