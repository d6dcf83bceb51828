/*
 * Shows three stage buttons around the highest stage the player's coins and wins unlock, and
 * starts a single-player game when one is clicked. OnEnable computes the window of stages and each
 * button's state. OnItemClick resets the shared static game state, charges the stake, reports
 * stats and requests XP, and OnXP then copies the server's level and xp into the save.
 */
using UnityEngine;

public class MainHall : MBehaviour {

	public static int activeStage;
	public static int extraStage = -1;
	public static int eStageDiff = -1;
	
	public GameObject coinUp,xpUP;
	public static string cUp,xUp;
	/// <summary>
	/// Wins needed per stage index; there are 20 entries, so indices 0 to 19 are valid.
	/// </summary>
	private static int[] winRequired = new int[] {0 ,1, 2, 5, 8, 16, 32, 64, 128, 168,
		200, 256, 512, 1028, 2048, 4198, 9888, 14088, 20188, 28888};

	public MainHallButton[] m_ItemList;
	
	void Start () {
		for(int i = 0; i < m_ItemList.Length; ++i) {
			m_ItemList[i].d_OnItemClick = OnItemClick;
		}
	}

	/// <summary>
	/// Shared with the custom-match code, which sets it to 3 before joining or creating a match; a
	/// stage click sets it to 0.
	/// </summary>
	public static int godMode = 0;
	public static bool MjPlus = false;
	public static bool MjTitleUIPlus = false;

	void OnEnable () {
		int start = 0;
		while(start < 18 && PXSave.instance.coin >= MjConfig.PointValue(start + 1) * 50 && (int)PXSave.instance.win >= winRequired[start]) start++;
		if(start > 0) start--;
		for(int i = 0; i < 3; i++) {
			int pt = MjConfig.PointValue(start + i);
			if((start + i) == 0){
				m_ItemList[i].Setup(pt, pt * 3, null, null, start + i, null,(PXSave.instance.coin >= 3));
				Debug.Log("start ==0? " + (start + i));
			}else if(PXSave.instance.coin >= pt * 50 && (int)PXSave.instance.win >= winRequired[start + i]) {
				Debug.Log("MjSave.instance.coin= " + PXSave.instance.coin + ", pt= " + pt);
				Debug.Log("MjSave.MjSave.instance.win= " + PXSave.instance.win + ",winRequired[start + i]= " + winRequired[start + i]);
				m_ItemList[i].Setup(pt, pt * 3, null, null, start + i, null, true);
			}
			else {
				// A locked stage shows wins as current/required and a coin need of 50 times the
				// point value.
				m_ItemList[i].Setup(pt, pt * 3, PXSave.instance.win.ToString("N0") +'/'+ winRequired[start + i].ToString("N0"), (pt * 50).ToString(), start + i, null, false);
				Debug.Log(" else MjSave.instance.coin= " + PXSave.instance.coin + ", pt= " + pt);
				Debug.Log("else MjSave.MjSave.instance.win= " + PXSave.instance.win + ",winRequired[start + i]= " + winRequired[start + i]);
			}
		}
	
		coinUp.SetActive(PXSave.instance.coinUp!=null);
		xpUP.SetActive(PXSave.instance.xpUp!=null);

	}

	void OnItemClick (int i_key) {
		activeStage = i_key;
		extraStage = -1;
		eStageDiff = -1;
		godMode = 0;
		MjGameControl.GameMode = GameMode.SinglePlayer;
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		
		// The charge is three times the stage point value, the same figure shown as the button's
		// second value.
		ItemCost cost = new ItemCost(InGameCurrency.coin, MjConfig.PointValue(activeStage) * 3);
		PXSave.pay(cost);
		
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "coin", (long)(int)cost.amount), ZallaDexLogin.GameServer.EmptyCallback);
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.earn, "topCoin", 1500), ZallaDexLogin.GameServer.EmptyCallback);
		ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.set, "topCoin", 1500), ZallaDexLogin.GameServer.EmptyCallback);
		
		ZallaDexLogin.GameServer.addXP(400, OnXP);
	}
	
	void OnXP (string error, string message) {
		if(error == null) {
			PXSave.instance.level = (GameSecurity.safeInt)ZallaDexLogin.GameServer.playerStats["playerLvl"].AsInt;
			PXSave.instance.xp = (GameSecurity.safeInt)ZallaDexLogin.GameServer.playerStats["xp"].AsInt;
		}
	}
	
}
