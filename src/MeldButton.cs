using System;
using UnityEngine;

/// <summary>
/// A button of the mahjong table (claim, win, ready, pass): a click runs its action; a claim button shows its tiles.
/// </summary>
public class MeldButton : MBehaviour {

	public UI2DSprite[] tiles = new UI2DSprite[3];

	public Action action;

	public void SetupPong (Vector3 pos, Sprite sprite) {
		SetupChow(pos, new Sprite[] {sprite});
	}

	public void SetupChow (Vector3 pos, Sprite[] sprites) {
		transform.localPosition = pos;
		for(int i = 0; i < tiles.Length; i++) {
			tiles[i].gameObject.SetActive(i < sprites.Length);
			if(i < sprites.Length) tiles[i].sprite2D = sprites[i];
		}
		SetActive(true);
	}

	void OnClick () {
		if(action != null) action();
	}
}
