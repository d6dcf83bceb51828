using System;
using UnityEngine;

/// <summary>
/// A countdown shown on the table: when it reaches 0 its action runs (the move made for the player).
/// </summary>
public class CountDownLabel : MBehaviour {

	public UILabel label;

	private Action onTimeout;
	private float endTime;

	public void Setup (int sec, Action _onTimeout) {
		onTimeout = _onTimeout;
		endTime = Time.time + sec;
		label.text = sec.ToString();
		SetActive(true);
	}

	public void Shutdown () {
		onTimeout = null;
		SetActive(false);
	}

	/// <summary>Runs the action now.</summary>
	public void Execute () {
		Action action = onTimeout;
		Shutdown();
		if(action != null) action();
	}

	void Update () {
		if(onTimeout == null) return;
		int left = Mathf.CeilToInt(endTime - Time.time);
		label.text = Mathf.Max(left, 0).ToString();
		if(left <= 0) Execute();
	}
}
