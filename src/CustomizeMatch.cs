/*
 * Lets the player pick a game type, number of games, time limit, rule and a stake tier for a
 * custom match, then creates that match. Each choice is held as a button index and highlighted by
 * swapping sprites, and all choices reset to defaults whenever the panel is enabled. Confirm turns
 * the indices and the static Mode into a CreateGame call and charges coins for tiers 1 to 4.
 */
using UnityEngine;
using ZalladexConnection;

public class CustomizeMatch : MBehaviour {

	static string ON = "SetBtn_On", OFF = "SetBtn_Off";
	
	/// <summary>
	/// Shared flag that other panels set before this one is used; CheatRoomList sets it to 1, and
	/// Confirm copies it into the mode bits.
	/// </summary>
	public static int Mode;
	int numGame = 1;
	int timeLimit = 1;
	int rule = 1;
	int type;
	int m_setTaiDei;

	//點太貴或是金幣不足
	public UILabel lable0, lable1000, lable5000, lable10000, lable20000;
	public GameObject gotoshop;

	public ButtonGeneric[] typeButtons = new ButtonGeneric[2];
	public ButtonGeneric[] numGameButtons = new ButtonGeneric[3];
	public ButtonGeneric[] timeLimitButtons = new ButtonGeneric[3];
	public ButtonGeneric[] ruleButtons = new ButtonGeneric[2];
	public ButtonGeneric[] m_setTaiDeiButtons = new ButtonGeneric[5];



	/// <summary>
	/// Runs each time the panel opens, so these defaults overwrite the field initializers above.
	/// </summary>
	void OnEnable () {
		SetType(0);
		SetNumGame(0);
		SetTimeLimit(1);
		SetRule(1);
		SetTaiDei(0);
	}

	void Start () {
		typeButtons[0].SetTrigger(() => SetType(0));
		typeButtons[1].SetTrigger(() => SetType(1));
		
		numGameButtons[0].SetTrigger(() => SetNumGame(0));
		numGameButtons[1].SetTrigger(() => SetNumGame(1));
		numGameButtons[2].SetTrigger(() => SetNumGame(2));
		
		timeLimitButtons[0].SetTrigger(() => SetTimeLimit(0));
		timeLimitButtons[1].SetTrigger(() => SetTimeLimit(1));
		timeLimitButtons[2].SetTrigger(() => SetTimeLimit(2));
		
		ruleButtons[0].SetTrigger(() => SetRule(0));
		ruleButtons[1].SetTrigger(() => SetRule(1));

		m_setTaiDeiButtons[0].SetTrigger(() => SetTaiDei(0));
		m_setTaiDeiButtons[1].SetTrigger(() => SetTaiDei(1));
		m_setTaiDeiButtons[2].SetTrigger(() => SetTaiDei(2));
		m_setTaiDeiButtons[3].SetTrigger(() => SetTaiDei(3));
		m_setTaiDeiButtons[4].SetTrigger(() => SetTaiDei(4));
	}
	
	/// <summary>
	/// Each setter records the chosen index and lights only that button, e.g. SetNumGame(2) gives
	/// buttons 0 and 1 the off sprite.
	/// </summary>
	void SetType (int _type) {
		type = _type;
		for(int i = 0; i < typeButtons.Length; i++) typeButtons[i].SetSprite(i == type ? ON : OFF);
	}
	
	void SetNumGame (int _numGame) {
		numGame = _numGame;
		for(int i = 0; i < numGameButtons.Length; i++) numGameButtons[i].SetSprite(i == numGame ? ON : OFF);
	}
	
	void SetTimeLimit (int _timeLimit) {
		timeLimit = _timeLimit;
		for(int i = 0; i < timeLimitButtons.Length; i++) timeLimitButtons[i].SetSprite(i == timeLimit ? ON : OFF);
	}
	
	void SetRule (int _rule) {
		rule = _rule;
		for(int i = 0; i < ruleButtons.Length; i++) ruleButtons[i].SetSprite(i == rule ? ON : OFF);
	}

	/// <summary>
	/// When coins fall below the chosen tier's threshold (0, 1000, 5000, 10000 or 20000 for tiers 0
	/// to 4), the shop link and the one matching warning label are shown. For example, tier 2 with
	/// 3000 coins shows lable5000 alone.
	/// </summary>
	void SetTaiDei (int _taidei) {
		m_setTaiDei = _taidei;
		
		if(m_setTaiDei == 0 && PXSave.instance.coin<=0){
			gotoshop.SetActive(true);
			lable0.SetActive(true);
			lable1000.SetActive(false);
			lable5000.SetActive(false);
			lable10000.SetActive(false);
			lable20000.SetActive(false);
		}else if(m_setTaiDei == 1 && PXSave.instance.coin<1000){
			gotoshop.SetActive(true);
			lable0.SetActive(false);
			lable1000.SetActive(true);
			lable5000.SetActive(false);
			lable10000.SetActive(false);
			lable20000.SetActive(false);
		}else if(m_setTaiDei == 2 && PXSave.instance.coin<5000){
			gotoshop.SetActive(true);
			lable0.SetActive(false);
			lable1000.SetActive(false);
			lable5000.SetActive(true);
			lable10000.SetActive(false);
			lable20000.SetActive(false);
		}else if(m_setTaiDei == 3 && PXSave.instance.coin<10000){
			gotoshop.SetActive(true);
			lable0.SetActive(false);
			lable1000.SetActive(false);
			lable5000.SetActive(false);
			lable10000.SetActive(true);
			lable20000.SetActive(false);
		}else if(m_setTaiDei == 4 && PXSave.instance.coin<20000){
			gotoshop.SetActive(true);
			lable0.SetActive(false);
			lable1000.SetActive(false);
			lable5000.SetActive(false);
			lable10000.SetActive(false);
			lable20000.SetActive(true);
		}
		
		for(int i = 0; i < m_setTaiDeiButtons.Length; i++) m_setTaiDeiButtons[i].SetSprite(i == m_setTaiDei ? ON : OFF);
	}
	
	public void Confirm () {
		SetActive(false);
		MjGameControl.PrepareMultiplayer(GameMode.CustomMatch);
		if(Mode == 1) {
			MainHall.godMode = 3;
			MjGameControl.instance.cheatControl.SwitchToMulti();

		}
		
		int mode = Mode;
		// Bit 2 marks rule 1, and CheatRoomItem reads it back to show the swap-time label; e.g.
		// Mode 1 with rule 1 gives 3.
		if(rule == 1) mode |= 2;

		//台底
		if(m_setTaiDei == 0){
			P5UI_301_InTime.instance.levelPointScore = 0;

		}else if(m_setTaiDei == 1){
			P5UI_301_InTime.instance.levelPointScore = 1;
			
			ItemCost cost = new ItemCost(InGameCurrency.coin, 150);
			PXSave.pay(cost);
			
		}else if(m_setTaiDei == 2){
			P5UI_301_InTime.instance.levelPointScore = 2;

			ItemCost cost = new ItemCost(InGameCurrency.coin, 300);
			PXSave.pay(cost);

		}else if(m_setTaiDei == 3){
			P5UI_301_InTime.instance.levelPointScore = 3;
			
			ItemCost cost = new ItemCost(InGameCurrency.coin, 1500);
			PXSave.pay(cost);
		}else if(m_setTaiDei == 4){
			P5UI_301_InTime.instance.levelPointScore = 4;
			
			ItemCost cost = new ItemCost(InGameCurrency.coin, 3000);
			PXSave.pay(cost);

		}else P5UI_301_InTime.instance.levelPointScore = 0;
		
		// Button indices are sent rather than displayed values, so numGame 0 means the first
		// button.
		MjGameControl.instance.CreateGame(type, numGame, timeLimit, mode);
		
	}
	
	void onCoinSpent (string error, string message) {
		
	}

}
