using UnityEngine;

/// <summary>
/// A room button of the special-rooms panel (P5UI_301_InTime). Minimal (issue 14): its key and stage; issue 15 writes the rest.
/// </summary>
public class InTimeItem : MonoBehaviour {

	[System.NonSerialized] public int stage;

	private string key;

	public void Setup (string icon, string title, string texture, int tai, int de, string condition, string cost, string _key, int _stage) {
		key = _key;
		stage = _stage;
	}

	public string GetKeyText () {
		return key;
	}
}
