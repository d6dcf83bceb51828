using UnityEngine;

/// <summary>
/// The cheat panel of the mahjong table in the cheat modes (MainHall.godMode 2 alone, 3 online), opened by the table's cheat button.
/// Its panels: 0 swap tiles for gems (the player then taps the tiles to swap on his hand), 1 the next draw (a suit; alone at the table
/// also the tile that wins once the hand is ready), 2 cannot lose (the next AI win on the player's discard is blocked).
/// </summary>
public class CheatControl : MBehaviour {

	public static bool CannotLose = false;
	// sureWin while the player's next draw is a reserved winning tile
	public static CheatDraw cheatDraw = CheatDraw.none;

	public GameObject[] panels = new GameObject[3];
	public GameObject sureWinButton;

	private bool multi;

	public void SwitchToSingle () {
		Switch(false);
	}

	public void SwitchToMulti () {
		Switch(true);
	}

	// a new cheat game: nothing pending, the table shows the cheat button
	private void Switch (bool _multi) {
		multi = _multi;
		CannotLose = false;
		cheatDraw = CheatDraw.none;
		MjGameControl.instance.cheatButton.SetActive(true);
	}

	void OnEnable () {
		SelectPanel(0);
	}

	public void SelectPanel (int panel) {
		for(int i = 0; i < panels.Length; i++) panels[i].SetActive(i == panel);
		sureWinButton.SetActive(!multi && cheatDraw == CheatDraw.none && MjGameControl.instance.players[0].reachFace.Count > 0);
	}

	/// <summary>Panel 0: the tiles the player taps next are swapped for gems on the table's swap panel.</summary>
	public void SwapTiles () {
		MjGameControl.instance.players[0].busyCheating = true;
		MjGameControl.instance.EnableGodmode(true);
		SetActive(false);
	}

	/// <summary>Panel 1: the next draw is of this suit (0 萬, 1 筒, 2 條, 3 winds and dragons, 4 flowers), if the wall has one.</summary>
	public void ReserveSuit (int suit) {
		if(multi) MjGameControl.ReserveTileMulti(suit);
		else {
			bool[] left;
			int[] tiles;
			MjGameControl.CheckSuit(out left, out tiles);
			if(!left[suit]) return;
			MjGameControl.ReserveTile(tiles[suit]);
		}
		SetActive(false);
	}

	/// <summary>Panel 1, alone with a ready hand: the next draw is a tile the hand waits on.</summary>
	public void SureWin () {
		MjGameControl.ReserveTile(MjGameControl.instance.players[0].reachFace);
		SetActive(false);
	}

	/// <summary>Panel 2.</summary>
	public void NoLose () {
		CannotLose = true;
		SetActive(false);
	}
}
