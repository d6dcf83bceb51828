using SimpleJSON;
using UnityEngine;

/// <summary>
/// The chat emoji of an online table: shown while a hand is played; a seat's message shows on its bubble for three seconds.
/// </summary>
public class EmojiControl : MonoBehaviour {

	public UILabel[] bubbles = new UILabel[4];

	private int[] shown = new int[4]; // the messages each seat has shown: only the latest one's delay hides its bubble

	public void Toggle (bool on) {
		gameObject.SetActive(on);
	}

	public void ShowMsg (int seat, JSONNode msg) {
		UILabel bubble = bubbles[seat];
		bubble.text = msg;
		bubble.gameObject.SetActive(true);
		// Each message bumps the seat's counter. A delayed hide acts only if no later message
		// came, so each new message gets its full three seconds.
		int n = ++shown[seat];
		GoUtil.Delay(() => { if(shown[seat] == n) bubble.gameObject.SetActive(false); }, 3, false);
	}
}
