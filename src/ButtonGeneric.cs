using System;
using UnityEngine;

/// <summary>
/// An option button: a click runs its trigger; its sprite shows whether the option is chosen.
/// </summary>
public class ButtonGeneric : MonoBehaviour {

	public UISprite sprite;

	private Action trigger;

	public void SetTrigger (Action _trigger) {
		trigger = _trigger;
	}

	public void SetSprite (string spriteName) {
		sprite.spriteName = spriteName;
	}

	void OnClick () {
		if(trigger != null) trigger();
	}
}
