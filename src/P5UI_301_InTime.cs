/*
 * Fills the list of game-entry items each time the panel is enabled, and starts a match of the
 * kind the player picks. OnEnable reads the localized stage description and works out the highest
 * stage the player's coins and wins allow. It passes that stage and its point value to the items,
 * and Start routes every item's click to OnItemClick, which branches on the item's key text. Each
 * branch writes the match settings into static fields of MainHall and MjGameControl before
 * MjGameControl.instance.StartGame runs, and some branches charge coins right after. The
 * fixed-stake four-player entries and StartGodMode3 first show a two-second loading cover from a
 * coroutine.
 */
using UnityEngine;
using System.Collections;

public class P5UI_301_InTime : MonoBehaviour {
  /// <summary>
  /// Assigned in Awake so other code can reach this panel statically.
  /// </summary>
  public static P5UI_301_InTime instance;
  public InTimeItem[] m_ItemList;
	public GameObject coinUp;
	public GameObject xpUP;
	/// <summary>
	/// Localized fields split on '|': index 0 is the title, 1 a difficulty parsed as an int, 2 and
	/// 3 the xp and coin boost markers, and 4 the first Setup argument of item 0.
	/// </summary>
	string[] stageInfo;
	/// <summary>
	/// Holds the computed stage after OnEnable, then the stage of the last clicked item; cheatMode3
	/// prices its entry fee from it.
	/// </summary>
	int estage;
  /// <summary>
  /// Wins needed at each stage index; the loop in OnEnable reads only indices 0 to 17.
  /// </summary>
  private static int[] winRequired = new int[] {0,0,1,2,5,8,16,32,64,128,168,200,256,512,1028,2048,4198,9888,14088,20188,28888};
  /// <summary>
  /// Set to 0 through 4 by the play_ methods, one value per fixed-stake tier from FourMatch_20_50
  /// up to FourMatch_1000_3000.
  /// </summary>
  public int levelPointScore;
	public GameObject gogotoshop;  //讓玩家小於1點按進房間時，跳出去商店購買
	public UILabel lalabel0;
	public UILabel lalabel1000;
	public UILabel lalabel5000;
	public UILabel lalabel10000;
	public UILabel lalabel20000;
	public GameObject bgshow;
  void Awake() {
    instance = this;
  }

	void OnEnable() {
		// Fewer than five parts would make the later reads of indices 1 to 4 throw, so a
		// five-entry fallback with empty boost markers is used instead.
		stageInfo = TextLocalization.Language.text("estage").Split('|');
		if (stageInfo.Length < 5) {
			stageInfo = new string[]{ "特別關卡", "19", string.Empty, string.Empty, string.Empty};
		}
		// The title always comes from its own key, replacing whatever index 0 held.
		stageInfo[0] = TextLocalization.Language.text("specialstg");
		int m = 0;
		// Counts up while the player can afford 50 times the next stage's point value and has the
		// wins winRequired asks at the current index, stopping at 18. Example: with enough coins
		// and 3 wins, indices 0 to 3 need 0, 0, 1 and 2 wins and pass, index 4 needs 5 and fails,
		// so m ends at 4.
		for (; m < 18 && PXSave.instance.coin >= MjConfig.PointValue(m+1)*50 && (int)PXSave.instance.win >= winRequired[m]; m++) {}
		// Point value of the reached stage; it is the stake shown on the first four items and,
		// times 50, the entry-coin text of item 0.
		int nextpoint = MjConfig.PointValue(m);
		estage = m;
		int b = m+5;
		int c = m+10;
		if (b > 19) b = 19;
    if (c > 19) c = 19;
		b = 0;
		// b is recomputed from coins alone, up to 38, and becomes the stage of items 1 to 8.
		for (; b < 38 && PXSave.instance.coin >= MjConfig.PointValue(b+1)*50; b++) {}

    m_ItemList[0].Setup(stageInfo[4], stageInfo[0], null, nextpoint, nextpoint*3, TextLocalization.Language.text("entercondition"),
      (nextpoint*50).ToString()+TextLocalization.Language.text("coin"), "estage", m);
    m_ItemList[1].Setup(string.Empty, TextLocalization.Language.text("godMode"), null, nextpoint, nextpoint*3,
      string.Empty, TextLocalization.Language.text("adsFree"), "estage5", b);
        m_ItemList[2].Setup(string.Empty, TextLocalization.Language.text("singleMatch"), null, nextpoint, nextpoint*3,
                            string.Empty, string.Empty, "singleMatch", b);
        m_ItemList[3].Setup(string.Empty, TextLocalization.Language.text("fourMatch"), null, nextpoint, nextpoint*3,
                            string.Empty, string.Empty, "fourMatch", b);

        #region 接受玩家金額輸入
	int m_ant_20_50 = 20;
	// Fixed stakes replace the computed ones for the tiered four-player items; only this tier's
	// second value is not triple the first (20*3-10 = 50), matching its 20/50 key.
	m_ItemList[4].Setup(string.Empty, TextLocalization.Language.text("FourMatch_20_50"), null, m_ant_20_50, m_ant_20_50*3-10,
		string.Empty, string.Empty, "FourMatch_20_50", b);
	int m_ant_50_150 = 50;
	m_ItemList[5].Setup(string.Empty, TextLocalization.Language.text("FourMatch_50_150"), null, m_ant_50_150, m_ant_50_150*3,
		string.Empty, string.Empty, "FourMatch_50_150", b);
	int m_ant_100_300 = 100;
	m_ItemList[6].Setup(string.Empty, TextLocalization.Language.text("FourMatch_100_300"), null, m_ant_100_300, m_ant_100_300*3,
		string.Empty, string.Empty, "FourMatch_100_300", b);
	int m_ant_500_1500 = 500;
	m_ItemList[7].Setup(string.Empty, TextLocalization.Language.text("FourMatch_500_1500"), null, m_ant_500_1500, m_ant_500_1500*3,
		string.Empty, string.Empty, "FourMatch_500_1500", b);
	int m_ant_1000_3000 = 1000;
	m_ItemList[8].Setup(string.Empty, TextLocalization.Language.text("FourMatch_1000_3000"), null, m_ant_1000_3000, m_ant_1000_3000*3,
		string.Empty, string.Empty, "FourMatch_1000_3000", b);
		#endregion

    // The boost badges show only when the localized description supplies a marker for them.
    coinUp.SetActive(stageInfo[3] != string.Empty);
    xpUP.SetActive(stageInfo[2] != string.Empty);
  }

  void Start() {
    // Runs after the first OnEnable has set up the items; assigning onClick rather than adding
    // keeps one handler per item.
    for (int i = 0; i < m_ItemList.Length; i++) {
      UIEventListener.Get(m_ItemList[i].gameObject).onClick = OnItemClick;
    }
  }
  public void StartGodMode2() {
    // Needs 60 credit; below that only a notice appears and no setting changes.
    if ((int)PXSave.instance.credit < 60) {
      TextEffect.Notice(TextLocalization.Language.text("cannotAffordCredit"));
      return;
    }
    MainHall.godMode = 2;
    MjGameControl.GameMode = GameMode.SinglePlayer;
    MjGameControl.instance.cheatControl.SwitchToSingle();
    // Stage and difficulty are fixed at 19 with no boosts, whatever stage OnEnable computed.
    MainHall.extraStage = 19;
    MainHall.eStageDiff = 19;
    MainHall.xUp = string.Empty;
    MainHall.cUp = string.Empty;
    OpenPanelButton.Open(null);
    PXHUD.instance.SetActive(false);
    MjGameControl.instance.StartGame();

    // The 60-credit spend is sent to the server after the game starts; the reply is dropped
    // through EmptyCallback.
    ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "credit", 60), ZallaDexLogin.GameServer.EmptyCallback);
  }

  public void StartGodMode3() {
    // The delay, the credit check and the start all happen in waitTwoSecCheatMode and cheatMode3.
    StartCoroutine(waitTwoSecCheatMode());
  }

  void OnItemClick(GameObject i_Go) {
    // The clicked object must carry an InTimeItem; the branches compare its key text with the keys
    // given to Setup in OnEnable.
    InTimeItem l_Item = i_Go.GetComponent<InTimeItem>();
    if (l_Item.GetKeyText() == "estage") {
      MainHall.godMode = 0;
      MjGameControl.GameMode = GameMode.SinglePlayer;

      estage = l_Item.stage;
      int d = 0;
      // TryParse leaves d at 0 when stageInfo[1] is not a number, which gives difficulty 0.
      int.TryParse(stageInfo[1],out d);
      MainHall.extraStage = estage;
      MainHall.eStageDiff = d;
      MainHall.xUp = stageInfo[2];
      MainHall.cUp = stageInfo[3];
      OpenPanelButton.Open(null);
      PXHUD.instance.SetActive(false);
      MjGameControl.instance.StartGame();
			Debug.Log("執行estage");
    } else if (l_Item.GetKeyText() == "estage5") {
      MjGameControl.GameMode = GameMode.SinglePlayer;
      // Same settings as the estage branch except godMode 1 and a fixed difficulty of 19.
      MainHall.godMode = 1;

      estage = l_Item.stage;
      int d = 0;
      int.TryParse(stageInfo[1],out d);
      MainHall.extraStage = estage;
      MainHall.eStageDiff = 19;
      MainHall.xUp = stageInfo[2];
      MainHall.cUp = stageInfo[3];
      OpenPanelButton.Open(null);
      PXHUD.instance.SetActive(false);
      MjGameControl.instance.StartGame();
      Debug.Log("執行estage5  ");
    } 
		else if (l_Item.GetKeyText() == "singleMatch") {
			MjGameControl.GameMode = GameMode.SingleMatch;
			MainHall.godMode = 0;

			estage = l_Item.stage;
			MainHall.extraStage = estage;
			MainHall.eStageDiff = 19;
			MainHall.xUp = stageInfo[2];
			MainHall.cUp = stageInfo[3];
			OpenPanelButton.Open(null);
			PXHUD.instance.SetActive(false);
			MjGameControl.instance.StartGame();
			// Entry costs three times the point value of the clicked item's stage, charged after
			// StartGame has been called.
			ItemCost c = new ItemCost(InGameCurrency.coin,MjConfig.PointValue(estage)*3);
			PXSave.pay(c);
			Debug.Log("執行singleMatch ");
		} 
		else if (l_Item.GetKeyText() == "fourMatch") {
			MjGameControl.GameMode = GameMode.FourMatch;
			MainHall.godMode = 0;
			
			estage = l_Item.stage;
			MainHall.extraStage = estage;
			MainHall.eStageDiff = 19;
			MainHall.xUp = stageInfo[2];
			MainHall.cUp = stageInfo[3];
			OpenPanelButton.Open(null);
			PXHUD.instance.SetActive(false);
			MjGameControl.instance.StartGame();
			// Charged the same way as singleMatch.
			ItemCost c = new ItemCost(InGameCurrency.coin,MjConfig.PointValue(estage)*3);
			PXSave.pay(c);
			Debug.Log("執行fourMatch");
		}
			#region 判斷玩家金錢
		else if (l_Item.GetKeyText() == "FourMatch_20_50") {
			// This tier only needs a positive balance, while the higher tiers need 1000, 5000,
			// 10000 and 20000 coins. Falling short opens the shop prompt showing only the label
			// for this tier's threshold.
			if(PXSave.instance.coin<=0){
				gogotoshop.SetActive(true);
				lalabel0.SetActive(true);
				lalabel1000.SetActive(false);
				lalabel5000.SetActive(false);
				lalabel10000.SetActive(false);
				lalabel20000.SetActive(false);
			}else{
				MjGameControl.GameMode = GameMode.FourMatch_20_50;
				MainHall.godMode = 0;
				// The mode is set now so waitTwoSec can pick the matching play_ method after the
				// delay.
				StartCoroutine(waitTwoSec());
			}
		}else if (l_Item.GetKeyText() == "FourMatch_50_150") {
			if(PXSave.instance.coin<1000){
                    gogotoshop.SetActive(true);
				lalabel0.SetActive(false);
				lalabel1000.SetActive(true);
				lalabel5000.SetActive(false);
				lalabel10000.SetActive(false);
				lalabel20000.SetActive(false);
			}else{
				MjGameControl.GameMode = GameMode.FourMatch_50_150;
				MainHall.godMode = 0;
				StartCoroutine(waitTwoSec());
			}
		}else if (l_Item.GetKeyText() == "FourMatch_100_300") {
			if(PXSave.instance.coin<5000){
				gogotoshop.SetActive(true);
				lalabel5000.SetActive(true);
				lalabel0.SetActive(false);
				lalabel1000.SetActive(false);
				lalabel10000.SetActive(false);
				lalabel20000.SetActive(false);
			}else{
				MjGameControl.GameMode = GameMode.FourMatch_100_300;
				MainHall.godMode = 0;
				StartCoroutine(waitTwoSec());
			}
		}else if (l_Item.GetKeyText() == "FourMatch_500_1500") {
			if(PXSave.instance.coin<10000){
				gogotoshop.SetActive(true);
				lalabel10000.SetActive(true);
				lalabel0.SetActive(false);
				lalabel1000.SetActive(false);
				lalabel5000.SetActive(false);
				lalabel20000.SetActive(false);
			}else{
				MjGameControl.GameMode = GameMode.FourMatch_500_1500;
				MainHall.godMode = 0;
				StartCoroutine(waitTwoSec());
			}
		}else if (l_Item.GetKeyText() == "FourMatch_1000_3000") {
			if(PXSave.instance.coin<20000){
				gogotoshop.SetActive(true);
				lalabel20000.SetActive(true);
				lalabel0.SetActive(false);
				lalabel1000.SetActive(false);
				lalabel5000.SetActive(false);
				lalabel10000.SetActive(false);
			}else{
				MjGameControl.GameMode = GameMode.FourMatch_1000_3000;
				MainHall.godMode = 0;
				StartCoroutine(waitTwoSec());
			}
		}
			#endregion
  }

	/// <summary>
	/// Shows the loading indicator and background cover for two seconds, then starts the tier named
	/// by GameMode. The checks are separate ifs, but GameMode holds a single value, so at most one
	/// play_ method runs.
	/// </summary>
	IEnumerator waitTwoSec() {
		Loading.WaitShow();
		bgshow.SetActive(true);
		yield return new WaitForSeconds(2);
		Loading.Hide();
		bgshow.SetActive(false);
		
		if(MjGameControl.GameMode == GameMode.FourMatch_20_50){
			play_20_50();
		}
		if (MjGameControl.GameMode == GameMode.FourMatch_50_150){
			play_50_150();
		}
		if (MjGameControl.GameMode == GameMode.FourMatch_100_300){
			play_100_300();
		}
		if (MjGameControl.GameMode == GameMode.FourMatch_500_1500){
			play_500_1500();
		}
		if (MjGameControl.GameMode == GameMode.FourMatch_1000_3000){
			play_1000_3000();
		}

		// The fixed-stake tiers leave the leave-room button visible, whereas cheatMode3 hides it.
		MjGameControl.instance.leaveRoomButton.SetActive(true);
		Debug.Log(" MainHall.MjPlus = " +MainHall.MjPlus);

	}
	/// <summary>
	/// Each play_ method starts the game and records its tier in levelPointScore. Every tier after
	/// this first one also pays a fee equal to the upper figure of its key: 150, 300, 1500 or 3000
	/// coins.
	/// </summary>
	private void play_20_50(){
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		levelPointScore = 0;
		Debug.Log("LevelOne = 20台/50底"+"mainhall type =" +MainHall.godMode +"模式 = "+MjGameControl.GameMode);
	}
	private void play_50_150(){
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		levelPointScore = 1;
		ItemCost c = new ItemCost(InGameCurrency.coin,150);
		PXSave.pay(c);
		Debug.Log("LevelOne = 50台/150底"+"mainhall type =" +MainHall.godMode);
	}
	private void play_100_300(){
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		levelPointScore = 2;
		ItemCost c = new ItemCost(InGameCurrency.coin,300);
		PXSave.pay(c);
		Debug.Log("LevelOne = 100台/300底"+"mainhall type =" +MainHall.godMode);
	}
	private void play_500_1500(){
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		levelPointScore = 3;
		ItemCost c = new ItemCost(InGameCurrency.coin,1500);
		PXSave.pay(c);
		Debug.Log("LevelOne = FourMatch_500_1500底"+"mainhall type =" +MainHall.godMode);
	}
	private void play_1000_3000(){
		OpenPanelButton.Open(null);
		PXHUD.instance.SetActive(false);
		MjGameControl.instance.StartGame();
		levelPointScore = 4;
		ItemCost c = new ItemCost(InGameCurrency.coin,3000);
		PXSave.pay(c);
		Debug.Log("LevelOne = FourMatch_1000_3000底+"+"mainhall type =" +MainHall.godMode);
	}

	/// <summary>
	/// Uses the same two-second cover as waitTwoSec, so the loading delay shows even when
	/// cheatMode3 then turns the request down.
	/// </summary>
	IEnumerator waitTwoSecCheatMode() {
		Loading.WaitShow();
		bgshow.SetActive(true);
		yield return new WaitForSeconds(2);
		Loading.Hide();
		bgshow.SetActive(false);

		cheatMode3();
	}


  private void cheatMode3() {
    // Needs 30 credit, checked only after the delay.
    if ((int)PXSave.instance.credit < 30) {
      TextEffect.Notice(TextLocalization.Language.text("cannotAffordCredit"));
      return;
    }

    // 先把錢扣掉
    ItemCost c = new ItemCost(InGameCurrency.coin,MjConfig.PointValue(estage)*3);
    PXSave.pay(c);

    MainHall.godMode = 3;
    MjGameControl.GameMode = GameMode.CustomMatch;
    // Multi-player setup, where StartGodMode2 switches to single.
    MjGameControl.instance.cheatControl.SwitchToMulti();

    MainHall.extraStage = 19;
    MainHall.eStageDiff = 19;
    MainHall.xUp = string.Empty;
    MainHall.cUp = string.Empty;
    OpenPanelButton.Open(null);
    PXHUD.instance.SetActive(false);
    MjGameControl.instance.StartGame();
    // Reads the avatar index that P5UI_FaceImageItem.showFaceImage stores under the same key;
    // PlayerPrefs gives 0 when nothing was saved.
    MjGameControl.instance.pictureID = PlayerPrefs.GetInt ("faceimage");
    // Both coins and the 30 credit are spent on this path, while StartGodMode2 spends only credit.
    ZallaDexLogin.GameServer.statsQuery(new ZallaDexLogin.StatsQuery(ZallaDexLogin.StatsAction.spend, "credit", 30), ZallaDexLogin.GameServer.EmptyCallback);
    Debug.Log("賭神多人"+"mainhall type =" +MainHall.godMode +"模式 = "+MjGameControl.GameMode);
    MjGameControl.instance.leaveRoomButton.SetActive(false);
  }

  void onCoinSpent(string error, string message) {
  }
}
