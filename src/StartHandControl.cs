using UnityEngine;

/// <summary>
/// The start-hand presets of the cheat mode alone at the table (godMode 2), shown before each deal; the deal waits until the choice
/// hides it. The presets (MjGameControl.startCheat): SH001 nine tiles of one suit, SH002 two sets of four, SH003 eight dragons,
/// SH004 pairs of the four winds, SH005 two pongs and a pair, SH006 four straights.
/// </summary>
public class StartHandControl : MBehaviour {

	/// <summary>A preset's button (scene): 1-6 for SH001-SH006, 0 none.</summary>
	public void Choose (int preset) {
		MjGameControl.startCheat = preset > 0 ? "SH00" + preset : null;
		SetActive(false);
	}
}
