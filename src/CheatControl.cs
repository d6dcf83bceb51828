using UnityEngine;

/// <summary>
/// The cheat panel of the mahjong table. Minimal (issue 14): the members MjGameControl calls; issue 15 writes the cheats.
/// </summary>
public class CheatControl : MBehaviour {

	public static bool CannotLose = false;
	public static CheatDraw cheatDraw = CheatDraw.none;

	public void SwitchToSingle () {
	}

	public void SwitchToMulti () {
	}

	public void SelectPanel (int panel) {
	}
}
