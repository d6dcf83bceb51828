using SimpleJSON;
using UnityEngine;

/// <summary>
/// The chat emoji of an online table. Minimal (issue 14): shown or hidden; issue 16 writes the messages.
/// </summary>
public class EmojiControl : MonoBehaviour {

	public void Toggle (bool on) {
		gameObject.SetActive(on);
	}

	public void ShowMsg (int seat, JSONNode msg) {
	}
}
