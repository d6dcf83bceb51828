/*
 * A check-in reward cell.
 */
using UnityEngine;

public class CheckinButt : MonoBehaviour {

	public UILabel qtyLabel;
	public UISprite itemSprite;
	public UISprite tick;

	public void Setup(string i_item, int i_qty) {
		// A negative count leaves the label's previous text in place.
		if (i_qty >= 0) {
			qtyLabel.text = "x" + i_qty;
		}
	}
}
