/*
 * Drives the weekly boss panel. On enable it asks the game server for the weekly boss and CP info
 * and stores it in m_WBInfoJSON. From then on, Update maps the scroll position of the boss list to
 * one of six bosses and shows that boss's rewards. Each boss's current HP lives as an item count
 * in GameServer.ItemList; when a new week starts, or a boss is depleted, or its timer lapses, the
 * panel spends the leftover item and buys the full amount again, and a matching callback redraws
 * that boss's HP bar. The CP choice (1, 3 or 5) sets the shown damage multiplier, and two
 * coroutines tick the CP cooldown and the boss deadlines every half second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using GameSecurity;

public class WeekBossPanel : MonoBehaviour {

	/// <summary>
	/// Display slot for one boss. Index i matches entry i of the server's wbInfo array, and
	/// BossName holds that entry's bossNumber, whose fifth character picks the HP item in
	/// GetWeekBossHP.
	/// </summary>
	[Serializable]
	public struct WBBossDate{
		public UILabel Name;
		public UISprite BossIcon;
		public UILabel HPValue;
		public UISprite HPBar;
		public string BossName;
		/// <summary>
		/// Current HP, read from the boss's item count. The maximum is not stored here; it comes
		/// from the wbInfo bossHP field.
		/// </summary>
		public double BossHP;
	}

	public UILabel m_CPLv;
	public UILabel m_CPValue;
	public UILabel m_CPCd;
	public UIProgressBar m_CPExpbar;
	public GameObject m_AddCPValue;
	public GameObject m_UseCP1Btn;
	public GameObject m_UseCP3Btn;
	public GameObject m_UseCP5Btn;
	public UISprite m_LockUseCP3Btn;
	public UISprite m_LockUseCP5Btn;

	public UILabel m_WBUptateTime;
	public UILabel m_WBChallengeTimeLeft;
	public UISprite m_WBLevel;
	public UISprite m_WBItemEquipmentIcon;
	public UISprite m_WBItemEquipmentForm;
	public UILabel m_WBItemTcCount;
	public UILabel m_WBAttack;
	public UILabel m_WBChallengeTime;
	public WBBossDate[] m_WBBossDate;

	public GameObject m_Panel;
	public UIPanel m_BossScrollView;

	public UILabel m_PanelName;

	/// 傷害
	public GameSecurity.safeDouble m_DMG = 50;

	/// <summary>
	/// Set from GetDmgMultiple when a CP button is pressed, so it is 1, 5 or 10.
	/// </summary>
	public GameSecurity.safeInt m_DmgMultiple = 1;
	/// <summary>
	/// Challenge length taken from cpInfo lt; it is only used in the challenge time text.
	/// </summary>
	public GameSecurity.safeFloat m_ChallengeBossTime = 30;
	/// <summary>
	/// Current CP and the CP maximum. m_CPMax also gates the 3 and 5 buttons and is shown as the CP
	/// level after "Lv.".
	/// </summary>
	public GameSecurity.safeInt m_CP = 1;
	public GameSecurity.safeInt m_CPMax = 1;
	/// <summary>
	/// Gem price of one CP refill, taken from the exchange rate whose target is cpup.
	/// </summary>
	public GameSecurity.safeInt m_PayGem = 0;

	/// <summary>
	/// Chosen CP spend (1, 3 or 5). It is reset to 1 on each full server check.
	/// </summary>
	public int m_UseCP = 0;
	/// <summary>
	/// Index 0 to 5 into m_WBBossDate and wbInfo. Update rewrites it every frame from the scroll
	/// offset, and both WBChallengeTime and ResetBossHP read it.
	/// </summary>
	public int m_SelectBoss = 0;
	public GameObject m_TipBtn;

	/// <summary>
	/// Holds the server's info object. It stays null until the first successful check, and Update
	/// does nothing until then.
	/// </summary>
	public JSONClass m_WBInfoJSON;

	void Start () {
		UIEventListener.Get (m_UseCP1Btn).onClick = OnUseCP1;
		UIEventListener.Get (m_UseCP3Btn).onClick = OnUseCP3;
		UIEventListener.Get (m_UseCP5Btn).onClick = OnUseCP5;
		UIEventListener.Get (m_AddCPValue).onClick = OnAddCPvalue;
		UIEventListener.Get (m_TipBtn).onClick = OnTipAttack;
	}
	/// <summary>
	/// Each 700-unit band of the scroll view's horizontal clip offset selects one boss, with the
	/// first band ending at 350. For example, an offset of 1200 falls between 1050 and 1750 and
	/// picks boss 2, and anything from 3150 up picks boss 5. The chosen boss's level badge, reward
	/// quantity and reward icon are then shown, so wbInfo must hold at least six entries.
	/// </summary>
	void Update(){
		if (m_WBInfoJSON == null) {
			return;
		}
		if(m_BossScrollView.clipOffset.x < 350){
			m_SelectBoss = 0;
			m_WBLevel.spriteName = "PICCmn62";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [0] ["reward02qty"];
			// reward01result becomes a sprite name through SetItemIconName, which needs at least
			// four characters after the SOL replacement.
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [0] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn53";
		}else if(m_BossScrollView.clipOffset.x >= 350 & m_BossScrollView.clipOffset.x < 1050){
			m_SelectBoss = 1;
			m_WBLevel.spriteName = "PICCmn63";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [1] ["reward02qty"];
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [1] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn52";
		}else if(m_BossScrollView.clipOffset.x >= 1050 & m_BossScrollView.clipOffset.x < 1750){
			m_SelectBoss = 2;
			m_WBLevel.spriteName = "PICCmn65";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [2] ["reward02qty"];
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [2] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn52";
		}else if(m_BossScrollView.clipOffset.x >= 1750 & m_BossScrollView.clipOffset.x < 2450){
			m_SelectBoss = 3;
			m_WBLevel.spriteName = "PICCmn64";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [3] ["reward02qty"];
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [3] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn51";
		}else if(m_BossScrollView.clipOffset.x >= 2450 & m_BossScrollView.clipOffset.x < 3150){
			m_SelectBoss = 4;
			m_WBLevel.spriteName = "PICCmn66";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [4] ["reward02qty"];
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [4] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn51";
		}else {
			m_SelectBoss = 5;
			m_WBLevel.spriteName = "PICCmn67";
			m_WBItemTcCount.text = "x" + (string)m_WBInfoJSON ["wbInfo"] [5] ["reward02qty"];
			m_WBItemEquipmentIcon.spriteName = SetItemIconName (m_WBInfoJSON ["wbInfo"] [5] ["reward01result"]);
			m_WBItemEquipmentForm.spriteName = "PICCmn51";
		}
	}

	/// <summary>
	/// The server is only queried once the localized start date lies before server time. Before
	/// that, only a notice is shown and m_Panel stays hidden. Convert.ToDateTime throws if the
	/// localized text is not a date.
	/// </summary>
	void OnEnable(){
		m_PanelName.text = TextLocalization.Language.text("weekboss");
		if(Convert.ToDateTime(TextLocalization.Language.text ("newSysStartDate")) < GameServer.ServerTime){
			Loading.WaitShow ();
			// OnCheckServerWB hides the loading overlay shown here, either on error or after the
			// panel is built.
			GameServer.weeklyBossQuery (new WeeklyBossQuery(WeeklyBossAction.wbcpCheck, null, 1), OnCheckServerWB);
		}else{
			TextEffect.Notice (TextLocalization.Language.text("cohtap815"));
		}
	}

	/// <summary>
	/// Builds the whole panel from the reply in this order: CP values, damage, button states, the
	/// weekly reset decision, the six boss rows, then both coroutines and a save.
	/// </summary>
	void OnCheckServerWB(string err, string message){
		
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
			Loading.Hide ();
			return;
		}
		if (message != null){
			JSONClass _info = JSON.Parse(message) as JSONClass;
			JSONClass _CPInfo = JSON.Parse(_info ["info"]["cpInfo"].ToString()) as JSONClass;
			m_WBInfoJSON = JSON.Parse(_info ["info"].ToString()) as JSONClass;

			m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;

			// Base damage is the save's MaxLevel with a floor of 50. MaxLevel 30 gives 50, and
			// MaxLevel 120 gives 120.
			m_DMG = Math.Max (50, (int)PXSave.instance.MaxLevel);
			m_DmgMultiple = 1;
			m_ChallengeBossTime = _CPInfo ["lt"].AsFloat;
			m_UseCP = 1;
			// If several exchange rates target cpup, the last one wins. If none does, m_PayGem
			// keeps its earlier value.
			for(int i = 0; i < GameServer.ExchangeRate.Length; i++){
				if(GameServer.ExchangeRate[i].to == "cpup"){
					m_PayGem = (int)GameServer.ExchangeRate[i].pay;
				}
			}
			// The CP1 button gets the C sprite and the others get B, matching m_UseCP = 1. The CP
			// buttons swap these sprites the same way.
			m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
			m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			// From CP level 10 on, the bar is full. Below that, cpxp 30 of cpnext 120, for
			// example, gives 0.25.
			m_CPExpbar.value = m_CPMax >= 10 ? 1 : (_CPInfo["cpxp"].AsFloat / _CPInfo["cpnext"].AsFloat);
			NguiUtil.SetText (m_CPLv, "Lv." + m_CPMax);
			NguiUtil.SetText (m_CPValue, m_CP + " / " + m_CPMax);
			m_WBChallengeTime.text = TextLocalization.Language.text ("cohtap810").Replace ("[time]", m_ChallengeBossTime.ToString ());
			m_WBAttack.text = TextLocalization.Language.text ("cohtap811").Replace ("[atk]", ACValue.instance.SetString(m_DMG * GetDmgMultiple(m_UseCP)));
			// A CPMax below 3 greys and locks both the 3 and 5 buttons, 3 or 4 unlocks only the 3
			// button, and 5 or more unlocks both. OnUseCP3 and OnUseCP5 check the same limits.
			if(m_CPMax < 3){
				NguiUtil.SetColor (m_UseCP3Btn.GetComponent<UISprite>(), new Color (0.5f, 0.5f, 0.5f));
				m_LockUseCP3Btn.SetActive(true);
				NguiUtil.SetColor (m_UseCP5Btn.GetComponent<UISprite>(), new Color (0.5f, 0.5f, 0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else if(m_CPMax < 5 & m_CPMax >= 3){
				NguiUtil.SetColor (m_UseCP3Btn.GetComponent<UISprite>(), new Color (1, 1, 1));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor (m_UseCP5Btn.GetComponent<UISprite>(), new Color (0.5f, 0.5f, 0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else{
				NguiUtil.SetColor (m_UseCP3Btn.GetComponent<UISprite>(), new Color (1, 1, 1));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor (m_UseCP5Btn.GetComponent<UISprite>(), new Color (1, 1, 1));
				m_LockUseCP5Btn.SetActive(false);
			}
			// Finds the next weekly reset by stepping from the localized start date in 7-day
			// steps, snapping each step to 14:00, until it passes server time. For example, with
			// server time 10 days after the start, two steps land on the start plus 14 days at
			// 14:00.
			DateTime _weekboss_startTime = Convert.ToDateTime (TextLocalization.Language.text ("newSysStartDate"));
			DateTime _weekboss_uptade = _weekboss_startTime;

			while(_weekboss_uptade < GameServer.ServerTime){
				_weekboss_uptade = _weekboss_uptade.AddDays(7);
				_weekboss_uptade = Convert.ToDateTime(_weekboss_uptade.Year + "-" + _weekboss_uptade.Month + "-" + _weekboss_uptade.Day + " 14:00:00");
			}

			// If the saved deadline is still ahead and equals the computed reset, this is the same
			// week: only depleted bosses, or timed bosses whose timer ran out, are refilled. Any
			// other case (first visit or a new week) takes the full reset below.
			if(PXSave.instance.WeekBossOverTime > GameServer.ServerTime && PXSave.instance.WeekBossOverTime == _weekboss_uptade){
				// For the first three bosses, an HP item count of zero or less means the boss is
				// beaten. Its full HP is bought again, and OnUpdateBoss* redraws the row.
				if(GameServer.ItemList ["WBNHP"].AsInt <= 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBNHP", 39000), // buy WBNHP 39000
						OnUpdateBossNHP
					);
				}
				if(GameServer.ItemList ["WBRHP"].AsInt <= 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBRHP", 420000), // buy WBRHP 420000
						OnUpdateBossRHP
					);
				}
				if(GameServer.ItemList ["WBSRHP"].AsInt <= 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBSRHP", 1350000), // buy WBSRHP 1350000
						OnUpdateBossSRHP
					);
				}
				// Bosses 3 to 5 keep a deadline in the save. A deadline in the past that is not
				// the default DateTime (which lies far below -700000 days from now) means the
				// timer ran out: the deadline is cleared, any leftover HP is used up, and the use
				// callback then buys full HP.
				if(PXSave.instance.WeekBoss_SSRTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.WeekBoss_SSRTime.Subtract(GameServer.ServerTime).TotalDays > -700000){
					PXSave.instance.WeekBoss_SSRTime = new DateTime();
					if(GameServer.ItemList ["WBSSRHP"].AsInt > 0){
						GameServer.itemQuery (
							new ItemQuery (ItemAction.use, "WBSSRHP", GameServer.ItemList ["WBSSRHP"].AsInt),
							OnUseBossSSRHP
						);
					}else{
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBSSRHP", 19200000), // buy WBSSRHP 19200000
							OnUpdateBossSSRHP
						);
					}
				}else{
					// If the timer is still running or unset, the boss is refilled only when its
					// HP is gone, and the deadline is cleared as well.
					if(GameServer.ItemList ["WBSSRHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_SSRTime = new DateTime();
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBSSRHP", 19200000), // buy WBSSRHP 19200000
							OnUpdateBossSSRHP
						);
					}
				}
				if(PXSave.instance.WeekBoss_URTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.WeekBoss_URTime.Subtract(GameServer.ServerTime).TotalDays > -700000){
					PXSave.instance.WeekBoss_URTime = new DateTime();
					if(GameServer.ItemList ["WBURHP"].AsInt > 0){
						GameServer.itemQuery (
							new ItemQuery (ItemAction.use, "WBURHP", GameServer.ItemList ["WBURHP"].AsInt),
							OnUseBossURHP
						);
					}else{
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBURHP", 43200000), // buy WBURHP 43200000
							OnUpdateBossURHP
						);
					}
				}else{
					if(GameServer.ItemList ["WBURHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_URTime = new DateTime();
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBURHP", 43200000), // buy WBURHP 43200000
							OnUpdateBossURHP
						);
					}
				}

				if(PXSave.instance.WeekBoss_LGTime.Subtract(GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.WeekBoss_LGTime.Subtract(GameServer.ServerTime).TotalDays > -700000){
					PXSave.instance.WeekBoss_LGTime = new DateTime();
					if(GameServer.ItemList ["WBLGHP"].AsInt > 0){
						GameServer.itemQuery (
							new ItemQuery (ItemAction.use, "WBLGHP", GameServer.ItemList ["WBLGHP"].AsInt),
							OnUseBossLGHP
						);
					}else{
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBLGHP", 120000000), // buy WBLGHP 120000000
							OnUpdateBossLGHP
						);
					}
				}else{
					if(GameServer.ItemList ["WBLGHP"].AsInt <= 0){
						PXSave.instance.WeekBoss_LGTime = new DateTime();
						GameServer.itemQuery (
							new ItemQuery (ItemAction.buy, "WBLGHP", 120000000), // buy WBLGHP 120000000
							OnUpdateBossLGHP
						);
					}
				}
			}else{
				// 重置Server時間 以及所有Boss HP
				PXSave.instance.WeekBossOverTime = _weekboss_uptade;
				PXSave.instance.WeekBoss_SSRTime = new DateTime();
				PXSave.instance.WeekBoss_URTime = new DateTime();
				PXSave.instance.WeekBoss_LGTime = new DateTime();
				// Each boss with leftover HP first spends all of it, and OnUseBoss* then buys the
				// full amount. Whichever path a boss takes, it ends at full HP.
				if(GameServer.ItemList ["WBNHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBNHP", GameServer.ItemList ["WBNHP"].AsInt),
						OnUseBossNHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBNHP", 39000), // buy WBNHP 39000
						OnUpdateBossNHP
					);
				}
				if(GameServer.ItemList ["WBRHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBRHP", GameServer.ItemList ["WBRHP"].AsInt),
						OnUseBossRHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBRHP", 420000), // buy WBRHP 420000
						OnUpdateBossRHP
					);
				}
				if(GameServer.ItemList ["WBSRHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBSRHP", GameServer.ItemList ["WBSRHP"].AsInt),
						OnUseBossSRHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBSRHP", 1350000), // buy WBSRHP 1350000
						OnUpdateBossSRHP
					);
				}
				if(GameServer.ItemList ["WBSSRHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBSSRHP", GameServer.ItemList ["WBSSRHP"].AsInt),
						OnUseBossSSRHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBSSRHP", 19200000), // buy WBSSRHP 19200000
						OnUpdateBossSSRHP
					);
				}
				if(GameServer.ItemList ["WBURHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBURHP", GameServer.ItemList ["WBURHP"].AsInt),
						OnUseBossURHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBURHP", 43200000), // buy WBURHP 43200000
						OnUpdateBossURHP
					);
				}
				if(GameServer.ItemList ["WBLGHP"].AsInt > 0){
					GameServer.itemQuery (
						new ItemQuery (ItemAction.use, "WBLGHP", GameServer.ItemList ["WBLGHP"].AsInt),
						OnUseBossLGHP
					);
				}else{
					GameServer.itemQuery (
						new ItemQuery (ItemAction.buy, "WBLGHP", 120000000), // buy WBLGHP 120000000
						OnUpdateBossLGHP
					);
				}
			}

			// Fills the six rows from wbInfo. BossHP is read from the item count at this moment,
			// so a row whose refill is still in flight shows the old value until its OnUpdateBoss*
			// callback redraws it.
			for (int i = 0; i < 6; i++){
				m_WBBossDate[i].BossName = m_WBInfoJSON["wbInfo"] [i] ["bossNumber"];
				m_WBBossDate[i].BossHP = GetWeekBossHP(m_WBBossDate [i].BossName);
				m_WBBossDate[i].Name.text = TextLocalization.Language.text (m_WBInfoJSON["wbInfo"] [i] ["bossNumber"]);
				m_WBBossDate[i].BossIcon.spriteName = SetBakemonoIconName (m_WBInfoJSON["wbInfo"] [i] ["bossNumber"]);
				m_WBBossDate[i].HPValue.text = ACValue.instance.SetString (m_WBBossDate[i].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [i] ["bossHP"].AsDouble);
				// The bar fill is current HP over maximum HP; for example, 19500 of 39000 gives
				// 0.5.
				m_WBBossDate[i].HPBar.fillAmount = (float)(m_WBBossDate[i].BossHP / m_WBInfoJSON ["wbInfo"] [i] ["bossHP"].AsDouble);
			}


			// cpt is multiplied by 60 to give seconds, which CPcdtime turns into a date.
			StartCoroutine (CPcdtime (_CPInfo ["cpt"].AsInt  * 60));
			StartCoroutine (WBChallengeTime ());
			m_Panel.SetActive (true);
			// Persists the deadlines changed above.
			PXSave.save(true);
			Loading.Hide ();
		}
	}

	/// <summary>
	/// Second step of refilling boss 5 once its leftover HP is used up: it buys the full amount and
	/// lets OnUpdateBossLGHP redraw. The other OnUseBoss* methods do the same for their own bosses.
	/// </summary>
	void OnUseBossLGHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBLGHP", 120000000), // buy WBLGHP 120000000
				OnUpdateBossLGHP
			);
		}
	}
	/// <summary>
	/// Rereads boss 5's HP from the item list and redraws its text and bar. Each OnUpdateBoss*
	/// handles one index: NHP 0, RHP 1, SRHP 2, SSRHP 3, URHP 4, LGHP 5.
	/// </summary>
	void OnUpdateBossLGHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[5].BossHP = GetWeekBossHP(m_WBBossDate [5].BossName);
			m_WBBossDate[5].HPValue.text = ACValue.instance.SetString (m_WBBossDate[5].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [5] ["bossHP"].AsDouble);
			m_WBBossDate[5].HPBar.fillAmount = (float)(m_WBBossDate[5].BossHP / m_WBInfoJSON ["wbInfo"] [5] ["bossHP"].AsDouble);
		}
	}

	void OnUseBossURHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBURHP", 43200000), // buy WBURHP 43200000
				OnUpdateBossURHP
			);
		}
	}
	void OnUpdateBossURHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[4].BossHP = GetWeekBossHP(m_WBBossDate [4].BossName);
			m_WBBossDate[4].HPValue.text = ACValue.instance.SetString (m_WBBossDate[4].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [4] ["bossHP"].AsDouble);
			m_WBBossDate[4].HPBar.fillAmount = (float)(m_WBBossDate[4].BossHP / m_WBInfoJSON ["wbInfo"] [4] ["bossHP"].AsDouble);
		}
	}

	void OnUseBossSSRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBSSRHP", 19200000), // buy WBSSRHP 19200000
				OnUpdateBossSSRHP
			);
		}
	}
	void OnUpdateBossSSRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[3].BossHP = GetWeekBossHP(m_WBBossDate [3].BossName);
			m_WBBossDate[3].HPValue.text = ACValue.instance.SetString (m_WBBossDate[3].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [3] ["bossHP"].AsDouble);
			m_WBBossDate[3].HPBar.fillAmount = (float)(m_WBBossDate[3].BossHP / m_WBInfoJSON ["wbInfo"] [3] ["bossHP"].AsDouble);
		}
	}

	void OnUseBossSRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBSRHP", 1350000), // buy WBSRHP 1350000
				OnUpdateBossSRHP
			);
		}
	}
	void OnUpdateBossSRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[2].BossHP = GetWeekBossHP(m_WBBossDate [2].BossName);
			m_WBBossDate[2].HPValue.text = ACValue.instance.SetString (m_WBBossDate[2].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [2] ["bossHP"].AsDouble);
			m_WBBossDate[2].HPBar.fillAmount = (float)(m_WBBossDate[2].BossHP / m_WBInfoJSON ["wbInfo"] [2] ["bossHP"].AsDouble);
		}
	}

	void OnUseBossRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBRHP", 420000), // buy WBRHP 420000
				OnUpdateBossRHP
			);
		}
	}
	void OnUpdateBossRHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[1].BossHP = GetWeekBossHP(m_WBBossDate [1].BossName);
			m_WBBossDate[1].HPValue.text = ACValue.instance.SetString (m_WBBossDate[1].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [1] ["bossHP"].AsDouble);
			m_WBBossDate[1].HPBar.fillAmount = (float)(m_WBBossDate[1].BossHP / m_WBInfoJSON ["wbInfo"] [1] ["bossHP"].AsDouble);
		}
	}

	void OnUseBossNHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			GameServer.itemQuery (
				new ItemQuery (ItemAction.buy, "WBNHP", 39000), // buy WBNHP 39000
				OnUpdateBossNHP
			);
		}
	}
	void OnUpdateBossNHP(string err, string message){
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text("reportFail"));
		}else{
			m_WBBossDate[0].BossHP = GetWeekBossHP(m_WBBossDate [0].BossName);
			m_WBBossDate[0].HPValue.text = ACValue.instance.SetString (m_WBBossDate[0].BossHP) + " / " + ACValue.instance.SetString (m_WBInfoJSON["wbInfo"] [0] ["bossHP"].AsDouble);
			m_WBBossDate[0].HPBar.fillAmount = (float)(m_WBBossDate[0].BossHP / m_WBInfoJSON ["wbInfo"] [0] ["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// Hides the content, so the next OnEnable shows it only after a fresh server check.
	/// </summary>
	void OnDisable(){
		UITooltip.Hide ();
		m_Panel.SetActive (false);
	}

	void OnTipAttack (GameObject go){
		UITooltip.Show(TextLocalization.Language.text("cohtap822"));
	}

	/// <summary>
	/// CP 1 is always allowed, and the label shows base damage times 1.
	/// </summary>
	void OnUseCP1(GameObject i_go) {
		MasterAudio.PlaySoundAndForget("Click");
		m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP = 1;
		m_DmgMultiple = GetDmgMultiple (m_UseCP);
		m_WBAttack.text = TextLocalization.Language.text ("cohtap811").Replace ("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
	}

	/// <summary>
	/// Needs a CPMax of at least 3; otherwise only a notice is shown and the selection stays. For
	/// example, base damage 120 with CP 3 shows 600.
	/// </summary>
	void OnUseCP3(GameObject i_go) {
		MasterAudio.PlaySoundAndForget("Click");
		if(m_CPMax < 3){
			TextEffect.Notice (TextLocalization.Language.text ("cohtap808"));
		} else {
			m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
			m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP = 3;
			m_DmgMultiple = GetDmgMultiple (m_UseCP);
			m_WBAttack.text = TextLocalization.Language.text ("cohtap811").Replace ("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
		}
	}

	/// <summary>
	/// Needs a CPMax of at least 5. CP 5 uses the multiplier 10.
	/// </summary>
	void OnUseCP5(GameObject i_go) {
		MasterAudio.PlaySoundAndForget("Click");
		if(m_CPMax < 5){
			TextEffect.Notice (TextLocalization.Language.text ("cohtap808"));
		} else {
			m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
			m_UseCP = 5;
			m_DmgMultiple = GetDmgMultiple (m_UseCP);
			m_WBAttack.text = TextLocalization.Language.text ("cohtap811").Replace ("[atk]", ACValue.instance.SetString(m_DMG * m_DmgMultiple));
		}
	}

	/// <summary>
	/// Offers a paid refill only while CP is below its maximum. TipBuyCPItem opens the same dialog
	/// without that check.
	/// </summary>
	void OnAddCPvalue(GameObject i_go){
		if (m_CP < m_CPMax) {
			ConfirmationWindow.Create (TextLocalization.Language.text ("cohtap809").Replace ("[CP]", m_CPMax.ToString()), new ItemCost (InGameCurrency.gem, m_PayGem), CheckBuyCPItem);
		}
	}

	public void TipBuyCPItem(){
		ConfirmationWindow.Create (TextLocalization.Language.text ("cohtap809").Replace ("[CP]", m_CPMax.ToString()), new ItemCost (InGameCurrency.gem, m_PayGem), CheckBuyCPItem);
	}

	/// <summary>
	/// Runs after the dialog. If declined, nothing happens; with too few gems, a notice appears;
	/// otherwise one cpup item is bought. OnBuyCPItem then tells the weekly boss server, and
	/// OnBuyCP deducts the gems locally and redraws CP.
	/// </summary>
	void CheckBuyCPItem(bool value) {
		if(!value) {
			return;
		}
		if(!PXSave.canAfford(new ItemCost(InGameCurrency.gem, m_PayGem))) {
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			return;
		}

		Loading.WaitShow();
		GameServer.itemQuery (new ItemQuery(ItemAction.buy, "cpup", 1), OnBuyCPItem);
		
	}

	/// <summary>
	/// On success, the loading overlay stays up until OnBuyCP hides it.
	/// </summary>
	void OnBuyCPItem (string err, string message){
		if (err != null) {
			Loading.Hide ();
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		GameServer.weeklyBossQuery (new WeeklyBossQuery(WeeklyBossAction.cpup, null, 1), OnBuyCP);

	}

	void OnBuyCP (string err, string message){
		Loading.Hide ();
		if (err != null) {
			TextEffect.Notice(TextLocalization.Language.text("reportFail"));
			return;
		}
		if (message != null) {
			// Gems are deducted locally only after both server calls have succeeded.
			PXSave.pay(new ItemCost(InGameCurrency.gem, m_PayGem));
			JSONClass _info = JSON.Parse(message) as JSONClass;
			JSONClass _CPInfo = JSON.Parse(_info ["info"]["cpInfo"].ToString()) as JSONClass;

			m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;
			// Unlike the first check, this has no full-bar case for level 10 and up.
			m_CPExpbar.value = (_CPInfo["cpxp"].AsFloat / _CPInfo["cpnext"].AsFloat);
			NguiUtil.SetText (m_CPLv, "Lv." + m_CPMax);
			m_CPValue.text = m_CP + " / " + m_CPMax;
			if(_CPInfo != null){
				StartCoroutine (CPcdtime (_CPInfo ["cpt"].AsInt * 60));
			}
		}
	}

	/// <summary>
	/// Runs every half second while the panel is alive. The weekly deadline drives the top
	/// countdown and shuts the parent panel once it passes. The selected boss's deadline (its own
	/// timer for bosses 3 to 5, the weekly one otherwise) drives the challenge line.
	/// </summary>
	IEnumerator WBChallengeTime(){
		TimeSpan _ServerUptateTime = new TimeSpan ();
		TimeSpan _WBChallengeTime = new TimeSpan ();
		int _number;
		while (true) {
			if(m_SelectBoss == 3){
				_WBChallengeTime = PXSave.instance.WeekBoss_SSRTime.Subtract(GameServer.ServerTime);
			}else if(m_SelectBoss == 4){
				_WBChallengeTime = PXSave.instance.WeekBoss_URTime.Subtract(GameServer.ServerTime);
			}else if(m_SelectBoss == 5){
				_WBChallengeTime = PXSave.instance.WeekBoss_LGTime.Subtract(GameServer.ServerTime);
			}else{
				_WBChallengeTime = PXSave.instance.WeekBossOverTime.Subtract(GameServer.ServerTime);
			}
			_ServerUptateTime = PXSave.instance.WeekBossOverTime.Subtract(GameServer.ServerTime);
			
			if (_ServerUptateTime.TotalMilliseconds > 0) {
				// Days, hours, minutes and seconds are each followed by a localized unit word.
				m_WBUptateTime.text = TextLocalization.Language.text ("waitAction") + "\n" + _ServerUptateTime.Days + TextLocalization.Language.text ("day") + _ServerUptateTime.Hours + TextLocalization.Language.text ("hour") + _ServerUptateTime.Minutes + TextLocalization.Language.text ("minute") + _ServerUptateTime.Seconds + TextLocalization.Language.text ("sec");
			} else {
				transform.parent.gameObject.SetActive(false);
			}
			if (_WBChallengeTime.TotalMilliseconds > 0) {
				// Bosses 0 to 2 have no timer of their own, so their line stays blank.
				if(m_SelectBoss < 3){
					m_WBChallengeTimeLeft.text = string.Empty;
				}else{
					// Days are folded into hours: 1 day, 2 hours, 5 minutes and 3 seconds shows as
					// 26:05:03.
					m_WBChallengeTimeLeft.text = TextLocalization.Language.text("cohtap814").Replace("[time]", (_WBChallengeTime.Hours + _WBChallengeTime.Days * 24) + ":" + _WBChallengeTime.Minutes.ToString ("00") + ":" + _WBChallengeTime.Seconds.ToString ("00"));
				}
			} else {
				_number = m_SelectBoss;
				// A default deadline (timer not started) lies far below -700000 days. In that case
				// the line shows a notice and the coroutine waits until another boss is selected.
				// A real deadline in the past closes the parent panel instead.
				if (_WBChallengeTime.TotalDays <= -700000) {
					m_WBChallengeTimeLeft.text = TextLocalization.Language.text ("cohtap812");
					yield return new WaitWhile (()=>(_number == m_SelectBoss));
				}else{
					transform.parent.gameObject.SetActive (false);
				}
			}
			yield return new WaitForSeconds (0.5f);
		}
	}

	/// <summary>
	/// Shows the countdown to the next CP point; when CP is full, it hides the label and ends.
	/// i_TimeINT is seconds since 1970, shifted back by 3 hours plus the localized DSTime value, so
	/// DSTime 1 moves it back 4 hours. When the countdown reaches zero, the server is asked for CP
	/// again, and CheckServerCP restarts this coroutine.
	/// </summary>
	IEnumerator CPcdtime(int i_TimeINT){
		if (m_CP >= m_CPMax) {
			m_CPCd.SetActive(false);
			yield return null;
		} else {
			m_CPCd.SetActive(true);
			int _dstime = 0;
			// DSTime is only parsed when the lookup returns something other than the key itself. A
			// non-numeric value leaves the offset at 0.
			if (TextLocalization.Language.text ("DSTime") != "DSTime") {
				int.TryParse (TextLocalization.Language.text ("DSTime"), out _dstime);
			}
			DateTime _cpnexttime = new DateTime(1970, 1, 1, 0, 0, 0).AddSeconds(i_TimeINT).AddHours(-3 - _dstime);
			TimeSpan _cpcdtime = _cpnexttime.Subtract(GameServer.ServerTime);

			while (_cpcdtime.TotalMilliseconds > 0) {
				m_CPCd.text = _cpcdtime.Hours.ToString("00") + ":" + _cpcdtime.Minutes.ToString("00") + ":" + _cpcdtime.Seconds.ToString("00");
				_cpcdtime = _cpnexttime.Subtract(GameServer.ServerTime);
				yield return new WaitForSeconds(0.5f);
			}
			// 發送 重新下載CP值
			GameServer.weeklyBossQuery(new WeeklyBossQuery(WeeklyBossAction.wbcpCheck, null, 1), CheckServerCP);
		}

	}

	/// <summary>
	/// Refreshes CP from the wbcpCheck reply and starts a new cooldown. An error shows a notice and
	/// stops the cycle.
	/// </summary>
	void CheckServerCP(string err, string message){
		if (err != null) {
			TextEffect.Notice(TextLocalization.Language.text("confirmResumeGame"));
			return;
		}
		if (message != null){
			JSONClass _info = JSON.Parse(message) as JSONClass;
			JSONClass _CPInfo = JSON.Parse(_info ["info"]["cpInfo"].ToString()) as JSONClass;
			
			m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;
			m_CPExpbar.value = (_CPInfo["cpxp"].AsFloat / _CPInfo["cpnext"].AsFloat);
			NguiUtil.SetText (m_CPLv, "Lv." + m_CPMax);
			m_CPValue.text = m_CP + " / " + m_CPMax;
			if(_CPInfo != null){
				StartCoroutine (CPcdtime (_CPInfo ["cpt"].AsInt * 60));
			}
		}
	}

	/// <summary>
	/// Replaces SOL with WB, keeps the first four characters and appends 1, so ABCDxyz gives ABCD1.
	/// Substring throws if fewer than four characters remain.
	/// </summary>
	public string SetItemIconName(string i_name){
		return i_name.Replace ("SOL", "WB").Substring(0,4) + "1";
	}
	/// <summary>
	/// Keeps the first four characters and appends 1. Substring throws on names shorter than four
	/// characters.
	/// </summary>
	public string SetBakemonoIconName(string i_name){
		return i_name.Substring(0,4) + "1";
	}

	/// <summary>
	/// Any value other than 1 or 3, including 5, gives 10.
	/// </summary>
	public int GetDmgMultiple(int i_UseCP){
		switch (i_UseCP) {
		case 1:
			return 1;
		case 3:
			return 5;
		default:
			return 10;
		}
	}

	/// <summary>
	/// The fifth character of the boss number picks the HP item: digits 1 to 5 map to NHP, RHP,
	/// SRHP, SSRHP and URHP, and any other digit maps to LGHP. int.Parse throws if that character
	/// is not a digit, and Substring throws on names shorter than five characters.
	/// </summary>
	public double GetWeekBossHP(string i_WBname){
		switch(int.Parse (i_WBname.Substring (4, 1))){
		case 1:
			return GameServer.ItemList["WBNHP"].AsDouble;
		case 2:
			return GameServer.ItemList["WBRHP"].AsDouble;
		case 3:
			return GameServer.ItemList["WBSRHP"].AsDouble;
		case 4:
			return GameServer.ItemList["WBSSRHP"].AsDouble;
		case 5:
			return GameServer.ItemList["WBURHP"].AsDouble;
		default:
			return GameServer.ItemList["WBLGHP"].AsDouble;
		}
	}

	/// <summary>
	/// Refills the selected boss on request. If its HP item is depleted, the row's local HP is set
	/// to full, the timer is cleared for bosses 3 to 5, and full HP is bought with
	/// PxTapGameControl's OnUpdateBossHP as the callback. Otherwise that callback runs directly
	/// with a null error and message, so it is invoked once in either case.
	/// </summary>
	public void ResetBossHP(){
		bool notResetHP = false;
		switch (m_SelectBoss) {
		case 0:
			if (GameServer.ItemList ["WBNHP"].AsInt <= 0) {
				notResetHP = true;
				m_WBBossDate[0].BossHP = 39000;
				GameServer.itemQuery (
					new ItemQuery(ItemAction.buy, "WBNHP", 39000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		case 1:
			if (GameServer.ItemList ["WBRHP"].AsInt <= 0) {
				notResetHP = true;
				m_WBBossDate[1].BossHP = 420000;
				GameServer.itemQuery (
					new ItemQuery(ItemAction.buy, "WBRHP", 420000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		case 2:
			if (GameServer.ItemList ["WBSRHP"].AsInt <= 0) {
				notResetHP = true;
				m_WBBossDate[2].BossHP = 1350000;
				GameServer.itemQuery (
					new ItemQuery(ItemAction.buy, "WBSRHP", 1350000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		case 3:
			if (GameServer.ItemList ["WBSSRHP"].AsInt <= 0) {
				notResetHP = true;
				PXSave.instance.WeekBoss_SSRTime = new DateTime ();
				m_WBBossDate[3].BossHP = 19200000;
				GameServer.itemQuery (
					new ItemQuery (ItemAction.buy, "WBSSRHP", 19200000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		case 4:
			if (GameServer.ItemList ["WBURHP"].AsInt <= 0) {
				notResetHP = true;
				PXSave.instance.WeekBoss_URTime = new DateTime ();
				m_WBBossDate[4].BossHP = 43200000;
				GameServer.itemQuery (
					new ItemQuery (ItemAction.buy, "WBURHP", 43200000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		default:
			if (GameServer.ItemList ["WBLGHP"].AsInt <= 0) {
				notResetHP = true;
				PXSave.instance.WeekBoss_LGTime = new DateTime ();
				m_WBBossDate[5].BossHP = 120000000;
				GameServer.itemQuery (
					new ItemQuery (ItemAction.buy, "WBLGHP", 120000000),
					PxTapGameControl.instance.OnUpdateBossHP
				);
			}
			break;
		}
		if (!notResetHP) {
			PxTapGameControl.instance.OnUpdateBossHP(null, null);
		}
	}
}
