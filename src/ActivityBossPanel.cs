/*
 * Drives the activity boss screen. On enable it checks the localized event window and asks the
 * game server for weekly boss and CP data. The reply assigns one boss to each of six slots, saves
 * the picks, and refills or resets each slot's HP item through use-then-buy item queries. It also
 * fills the boss rows and starts two coroutines: one counts down to the next CP point, the other
 * counts down the event and timed challenges. Every frame, Update maps the scroll offset to the
 * selected slot. The CP buttons pick how many CP an attack spends, and ResetBossHP restores the
 * selected slot's HP.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TextLocalization;
using GameSecurity;

/// <summary>
/// MonoBehaviour holding the panel's widgets and state. m_ABInfoJSON, m_SelectBoss and m_ABBossDate
/// are shared by Update, the server callbacks and the coroutines.
/// </summary>
public class ActivityBossPanel : MonoBehaviour {
	#region CP操作
	public UILabel m_CPLv;
	public UILabel m_CPValue;
	public UILabel m_CPCd;
	public UIProgressBar m_CPExpbar;
	public GameObject m_AddCPValue;
	#endregion
	#region CP点击攻击使用CP量
	public GameObject m_UseCP1Btn;
	public GameObject m_UseCP3Btn;
	public GameObject m_UseCP5Btn;
	public UISprite m_LockUseCP3Btn;
	public UISprite m_LockUseCP5Btn;
	#endregion
	#region 活动Boss专用
	public UILabel m_ABUptateTime;
	public UILabel m_ABChallengeTimeLeft;
	public UISprite m_ABLevel;
	public UISprite m_ABItemEquipmentIcon;
	public UISprite m_ABItemEquipmentForm;
	public UILabel m_ABItemTcCount;
	public UILabel m_ABAttack;
	public UILabel m_ABChallengeTime;
	/// <summary>
	/// Six rows, one per boss slot, indexed the same way as the six entries of the reply's wbInfo
	/// array and as m_SelectBoss.
	/// </summary>
	public ABBossDate[] m_ABBossDate;
	#endregion
	public GameObject m_Panel;
	public UIPanel m_BossScrollView;
	public UILabel m_PanelName;
	public GameObject m_TipBtn;

	/// <summary>
	/// Base damage per attack, reset on each server check to the player's MaxLevel with a floor of
	/// 50; the attack label shows it times the CP multiplier.
	/// </summary>
	public GameSecurity.safeDouble m_DMG = 50;
	/// <summary>
	/// Multiplier matching m_UseCP, taken from GetDmgMultiple, so it is 1, 5 or 10.
	/// </summary>
	public GameSecurity.safeInt m_DmgMultiple = 1;
	/// <summary>
	/// Challenge time limit, loaded from the cpInfo "lt" field and shown through the cohtap810
	/// text.
	/// </summary>
	public GameSecurity.safeFloat m_ChallengeBossTime = 30;
	/// <summary>
	/// Current CP and CP cap from the server's cpInfo. The cap also decides which of the 3 and 5 CP
	/// buttons are unlocked.
	/// </summary>
	public GameSecurity.safeInt m_CP = 1;
	public GameSecurity.safeInt m_CPMax = 1;
	/// <summary>
	/// Gem price of one CP refill, copied from the exchange rate whose target is "cpup".
	/// </summary>
	public GameSecurity.safeInt m_PayGem = 0;
	/// <summary>
	/// CP spent per attack, 1, 3 or 5, set by the three CP buttons.
	/// </summary>
	public int m_UseCP;
	/// <summary>
	/// Index 0-5 of the boss slot centred in the scroll view, recomputed every frame by Update.
	/// </summary>
	public int m_SelectBoss;
	/// <summary>
	/// The reply's "info" object. Each wbInfo entry is rewritten locally with bossNumber,
	/// reward01result and a possibly doubled bossHP. It stays null until the first successful
	/// server check, and Update does nothing until then.
	/// </summary>
	public SimpleJSON.JSONClass m_ABInfoJSON;

	/// <summary>
	/// Serializable so the row widgets can be assigned in the inspector. BossName and BossHP cache
	/// the slot's boss code and its current HP item count.
	/// </summary>
	[System.Serializable]
	public struct ABBossDate
	{
		public UILabel Name;
		public UISprite BossIcon;
		public UILabel HPValue;
		public UISprite HPBar;
		public string BossName;
		public double BossHP;
	}

	/// <summary>
	/// Wires the CP buttons, the refill button and the tip button to their handlers once, when the
	/// component starts.
	/// </summary>
	void Start () {
		UIEventListener.Get (m_UseCP1Btn).onClick = OnUseCP1;
		UIEventListener.Get (m_UseCP3Btn).onClick = OnUseCP3;
		UIEventListener.Get (m_UseCP5Btn).onClick = OnUseCP5;

		UIEventListener.Get (m_AddCPValue).onClick = OnAddCPvalue;
		UIEventListener.Get (m_TipBtn).onClick = OnTipAttack;

	}

	/// <summary>
	/// Picks the selected slot from the horizontal clip offset and shows that slot's level badge,
	/// reward quantity and reward icon. This re-runs every frame.
	/// </summary>
	void Update () {
		if(m_ABInfoJSON == null)
		{
			return;
		}
		// Slots are 700 units wide, and the first boundary is at 350. For example, an offset of
		// 1200 falls in 1050 to 1750 and selects slot 2. Anything at or past 3150 selects slot 5.
		if(m_BossScrollView.clipOffset.x < 350)
		{
			m_SelectBoss = 0;
			m_ABLevel.spriteName = "PICCmn62";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [0] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [0] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn53";
		}else if(m_BossScrollView.clipOffset.x >= 350 && m_BossScrollView.clipOffset.x < 1050)
		{
			m_SelectBoss = 1;
			m_ABLevel.spriteName = "PICCmn63";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [1] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [1] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn52";
		}else if(m_BossScrollView.clipOffset.x >= 1050 && m_BossScrollView.clipOffset.x < 1750)
		{
			m_SelectBoss = 2;
			m_ABLevel.spriteName = "PICCmn65";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [2] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [2] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn52";
		}else if(m_BossScrollView.clipOffset.x >= 1750 && m_BossScrollView.clipOffset.x < 2450)
		{
			m_SelectBoss = 3;
			m_ABLevel.spriteName = "PICCmn64";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [3] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [3] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn51";
		}else if(m_BossScrollView.clipOffset.x >= 2450 && m_BossScrollView.clipOffset.x < 3150)
		{
			m_SelectBoss = 4;
			m_ABLevel.spriteName = "PICCmn66";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [4] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [4] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn51";
		}else
		{
			m_SelectBoss = 5;
			m_ABLevel.spriteName = "PICCmn67";
			m_ABItemTcCount.text = "x"+(string)m_ABInfoJSON ["wbInfo"] [5] ["reward02qty"];
			m_ABItemEquipmentIcon.spriteName = SetItemIconName(m_ABInfoJSON ["wbInfo"] [5] ["reward01result"]);
			m_ABItemEquipmentForm.spriteName = "PICCmn51";
		}
	}

	/// <summary>
	/// Sets the title, then only contacts the server when the server time lies strictly between the
	/// localized ActivityBossStart and ActivityBossEnd dates. Otherwise it only shows the cohtap815
	/// notice, and the panel is not activated.
	/// </summary>
	void OnEnable()
	{
		m_PanelName.text = TextLocalization.Language.text("activityboss");
		// Both bounds are parsed from localization text, so the event window is controlled by the
		// language tables.
		if(Convert.ToDateTime(TextLocalization.Language.text("ActivityBossStart")) < ZallaDexLogin.GameServer.ServerTime && Convert.ToDateTime(TextLocalization.Language.text("ActivityBossEnd")) > ZallaDexLogin.GameServer.ServerTime)
		{
			Loading.WaitShow ();
			ZallaDexLogin.GameServer.weeklyBossQuery (new ZallaDexLogin.WeeklyBossQuery (ZallaDexLogin.WeeklyBossAction.wbcpCheck, null, 1), OnCheckServerWB);
		}else{
			TextEffect.Notice(TextLocalization.Language.text("cohtap815"));
		}
	}

	/// <summary>
	/// Callback for the wbcpCheck query. On error it only notifies the player and hides the loading
	/// indicator. On success it builds all panel state, refills HP items, starts both countdowns,
	/// shows the panel and saves.
	/// </summary>
	public void OnCheckServerWB(string err,string message)
	{
		if (err != null) {
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
			Loading.Hide ();
		}else if (message != null) {
			SimpleJSON.JSONClass m_reply = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(message);
			SimpleJSON.JSONClass _CPInfo = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(m_reply["info"]["cpInfo"].ToString());

			m_ABInfoJSON = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(m_reply["info"].ToString());
			// The candidate boss codes for this event come from a comma-separated localization
			// entry.
			string[] m_ABNumberList = TextLocalization.Language.text("ActivityBossNumber").Split(',');
			for(var i = 0;i<6;i++)
			{
				// Builds a code of WB, a random candidate as two digits, and the slot number. For
				// example, candidate "7" in slot i=2 gives "WB073".
				string m_Boss = "WB"+int.Parse(m_ABNumberList[UnityEngine.Random.Range(0,m_ABNumberList.Length)]).ToString("00")+(i+1);
				// A missing saved pick, or a saved pick from a different event end date, is
				// replaced with the new random code.
				if(PXSave.instance.AB_Number[i] == string.Empty || PXSave.instance.AB_Number[i] == null || PXSave.instance.ActivityBossOverTime != Convert.ToDateTime(TextLocalization.Language.text("ActivityBossEnd")))
				{
					PXSave.instance.AB_Number[i] = m_Boss;
				}
				// GetActivityBossHP reads only the slot digit, so this checks the slot's HP item.
				// When it is depleted, the slot is rerolled to the new random code; otherwise the
				// saved code is kept and used.
				if(GetActivityBossHP(m_Boss) <= 0)
				{
					PXSave.instance.AB_Number[i] = m_Boss;
				}else
				{
					m_Boss = PXSave.instance.AB_Number[i];
				}
				m_ABInfoJSON["wbInfo"][i]["bossNumber"] = m_Boss;
				m_ABInfoJSON["wbInfo"][i]["reward01result"] = m_Boss.Replace("WB","SOL");
				// 雙倍HP
				m_ABInfoJSON["wbInfo"][i]["bossHP"].AsInt = (int.Parse(m_Boss.Substring(2,2)) >= 25)?(m_ABInfoJSON["wbInfo"][i]["bossHP"].AsInt)*2:m_ABInfoJSON["wbInfo"][i]["bossHP"].AsInt;
			}

			// CP values are overwritten from the reply. The selection is reset to 1 CP, with the 1
			// CP button highlighted.
			this.m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;
			// Base damage is the player's MaxLevel but never less than 50. For example, level 30
			// gives 50 and level 80 gives 80.
			if(PXSave.instance.MaxLevel < 50)
				m_DMG = 50;
			else
				m_DMG = PXSave.instance.MaxLevel;
			m_DmgMultiple = 1;
			m_ChallengeBossTime = _CPInfo["lt"].AsFloat;
			m_UseCP = 1;
			// If several exchange rates target "cpup", the last one in the array sets the price.
			for(int i = 0;i < ZallaDexLogin.GameServer.ExchangeRate.Length;i++)
			{
				if(ZallaDexLogin.GameServer.ExchangeRate[i].to == "cpup")
				{
					m_PayGem = ZallaDexLogin.GameServer.ExchangeRate[i].pay;
				}
			}
			m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
			m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
			m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";

			// At a cap of 10 or more the bar shows full; below that it shows cpxp as a fraction of
			// cpnext.
			m_CPExpbar.value = (m_CPMax >= 10)?1f:_CPInfo["cpxp"].AsFloat/_CPInfo["cpnext"].AsFloat;
			NguiUtil.SetText (m_CPLv,"Lv."+m_CPMax);
			NguiUtil.SetText(m_CPValue,this.m_CP+" / "+m_CPMax);

			m_ABChallengeTime.text = TextLocalization.Language.text("cohtap810").Replace("[time]",m_ChallengeBossTime.ToString());
			m_ABAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * GetDmgMultiple(m_UseCP)));
			// A cap below 3 greys and locks both the 3 and 5 buttons. A cap of 3 or 4 unlocks only
			// 3, and a cap of 5 or more unlocks both.
			if(m_CPMax < 3)
			{
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(), new Color(0.5f, 0.5f, 0.5f));
				m_LockUseCP3Btn.SetActive(true);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(), new Color(0.5f, 0.5f, 0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else if(m_CPMax < 5 && m_CPMax >= 3)
			{
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(), new Color(1f, 1f, 1f));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(), new Color(0.5f, 0.5f, 0.5f));
				m_LockUseCP5Btn.SetActive(true);
			}else{
				NguiUtil.SetColor(m_UseCP3Btn.GetComponent<UISprite>(), new Color(1f, 1f, 1f));
				m_LockUseCP3Btn.SetActive(false);
				NguiUtil.SetColor(m_UseCP5Btn.GetComponent<UISprite>(), new Color(1f, 1f, 1f));
				m_LockUseCP5Btn.SetActive(false);
			}

			int m_Level = 0;
			// 活动Boss不论时间召唤，直接清除召唤幅物
			if(PXSave.instance.ActivityBossOverTime != Convert.ToDateTime(TextLocalization.Language.text("ActivityBossEnd")))
			{
				{
					// New event, because the saved end date differs from the current one. All
					// three challenge timers are cleared, and all six slots get fresh HP.
					PXSave.instance.ActivityBoss_SSRTime = default(System.DateTime);
					PXSave.instance.ActivityBoss_URTime = default(System.DateTime);
					PXSave.instance.ActivityBoss_LGTime = default(System.DateTime);

					// m_Level is parsed from the two characters of the code starting at index 3. A
					// value of 25 or more doubles the fresh HP amount bought below.
					int.TryParse(m_ABInfoJSON["wbInfo"] [0]["bossNumber"].ToString().Substring(3,2),out m_Level);
					// Leftover HP is used up entirely first. The use callback then buys the fresh
					// amount, so the buy never adds to old HP.
					if(ZallaDexLogin.GameServer.ItemList["ABNHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABNHP", ZallaDexLogin.GameServer.ItemList["ABNHP"].AsInt), OnUseBossNHP);
					}else
					{
						// No HP left, so the fresh amount is bought directly: 39000, or 78000 when
						// m_Level is at least 25.
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABNHP",(m_Level >= 25)?78000:39000), OnUpdateBossNHP);
					}

					int.TryParse(m_ABInfoJSON["wbInfo"] [1]["bossNumber"].ToString().Substring(3,2),out m_Level);
					if(ZallaDexLogin.GameServer.ItemList["ABRHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABRHP", ZallaDexLogin.GameServer.ItemList["ABRHP"].AsInt), OnUseBossRHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABRHP",(m_Level >= 25)?840000:420000), OnUpdateBossRHP);
					}

					int.TryParse(m_ABInfoJSON["wbInfo"] [2]["bossNumber"].ToString().Substring(3,2),out m_Level);
					if(ZallaDexLogin.GameServer.ItemList["ABSRHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABSRHP", ZallaDexLogin.GameServer.ItemList["ABSRHP"].AsInt), OnUseBossSRHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSRHP",(m_Level >= 25)?2700000:1350000), OnUpdateBossSRHP);
					}

					int.TryParse(m_ABInfoJSON["wbInfo"] [3]["bossNumber"].ToString().Substring(3,2),out m_Level);
					if(ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABSSRHP", ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt), OnUseBossSSRHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSSRHP",(m_Level >= 25)?38400000:19200000), OnUpdateBossSSRHP);
					}

					int.TryParse(m_ABInfoJSON["wbInfo"] [4]["bossNumber"].ToString().Substring(3,2),out m_Level);
					if(ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABURHP", ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt), OnUseBossURHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABURHP",(m_Level >= 25)?86400000:43200000), OnUpdateBossURHP);
					}

					int.TryParse(m_ABInfoJSON["wbInfo"] [5]["bossNumber"].ToString().Substring(3,2),out m_Level);
					if(ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABLGHP", ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt), OnUseBossLGHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABLGHP",(m_Level >= 25)?240000000:120000000), OnUpdateBossLGHP);
					}
				}
			}else
			{
				// Same event as before. The first three slots are only refilled when their HP item
				// has run out.
				int.TryParse(m_ABInfoJSON["wbInfo"] [0]["bossNumber"].ToString().Substring(3,2),out m_Level);
				if(ZallaDexLogin.GameServer.ItemList["ABNHP"].AsInt <= 0)
				{
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABNHP",(m_Level >= 25)?78000:39000), OnUpdateBossNHP);
				}

				int.TryParse(m_ABInfoJSON["wbInfo"] [1]["bossNumber"].ToString().Substring(3,2),out m_Level);
				if(ZallaDexLogin.GameServer.ItemList["ABRHP"].AsInt <= 0)
				{
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABRHP",(m_Level >= 25)?840000:420000), OnUpdateBossRHP);
				}

				int.TryParse(m_ABInfoJSON["wbInfo"] [2]["bossNumber"].ToString().Substring(3,2),out m_Level);
				if(ZallaDexLogin.GameServer.ItemList["ABSRHP"].AsInt <= 0)
				{
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSRHP",(m_Level >= 25)?2700000:1350000), OnUpdateBossSRHP);
				}

				int.TryParse(m_ABInfoJSON["wbInfo"] [3]["bossNumber"].ToString().Substring(3,2),out m_Level);
				// A set timer that has passed is reset, and the slot's HP is used up and
				// re-bought. A negative difference above -700000 days means the timer is set and
				// expired. default(DateTime) lies in year 1, so its difference from the current
				// server time is far below -700000 days.
				if(PXSave.instance.ActivityBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays > -700000)
				{
					PXSave.instance.ActivityBoss_SSRTime = default(System.DateTime);
					if(ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABSSRHP", ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt), OnUseBossSSRHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSSRHP",(m_Level >= 25)?38400000:19200000), OnUpdateBossSSRHP);
					}
				}else if(ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt <= 0)
				{
					// If the timer is unset or still running but the HP is gone, the timer is
					// cleared and fresh HP is bought.
					PXSave.instance.ActivityBoss_SSRTime = default(System.DateTime);
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSSRHP",(m_Level >= 25)?38400000:19200000), OnUpdateBossSSRHP);
				}

				int.TryParse(m_ABInfoJSON["wbInfo"] [4]["bossNumber"].ToString().Substring(3,2),out m_Level);
				if(PXSave.instance.ActivityBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays > -700000)
				{
					PXSave.instance.ActivityBoss_URTime = default(System.DateTime);
					if(ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABURHP", ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt), OnUseBossURHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABURHP",(m_Level >= 25)?86400000:43200000), OnUpdateBossURHP);
					}
				}else if(ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt <= 0)
				{
					PXSave.instance.ActivityBoss_URTime = default(System.DateTime);
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABURHP",(m_Level >= 25)?86400000:43200000), OnUpdateBossURHP);
				}

				int.TryParse(m_ABInfoJSON["wbInfo"] [5]["bossNumber"].ToString().Substring(3,2),out m_Level);
				if(PXSave.instance.ActivityBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalSeconds < 0 && PXSave.instance.ActivityBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime).TotalDays > -700000)
				{
					PXSave.instance.ActivityBoss_LGTime = default(System.DateTime);
					if(ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt > 0)
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, "ABLGHP", ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt), OnUseBossLGHP);
					}else
					{
						ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABLGHP",(m_Level >= 25)?240000000:120000000), OnUpdateBossLGHP);
					}
				}else if(ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt <= 0)
				{
					PXSave.instance.ActivityBoss_LGTime = default(System.DateTime);
					ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABLGHP",(m_Level >= 25)?240000000:120000000), OnUpdateBossLGHP);
				}
			}
			// The current end date is recorded only after the refill decisions, because those
			// decisions compare against the previously saved date.
			PXSave.instance.ActivityBossOverTime = Convert.ToDateTime(TextLocalization.Language.text("ActivityBossEnd"));

			// Fills each row from the patched wbInfo. The bar fraction is the HP item count over
			// the slot's (possibly doubled) bossHP.
			for(int i = 0;i<6;i++)
			{
				m_ABBossDate[i].BossName = m_ABInfoJSON["wbInfo"][i]["bossNumber"];
				m_ABBossDate[i].BossHP = GetActivityBossHP(m_ABBossDate[i].BossName);
				m_ABBossDate[i].Name.text = TextLocalization.Language.text(m_ABInfoJSON["wbInfo"][i]["bossNumber"]);
				m_ABBossDate[i].BossIcon.spriteName = SetBakemonoIconName(m_ABInfoJSON["wbInfo"][i]["bossNumber"]);
				m_ABBossDate[i].HPValue.text = ACValue.instance.SetString(m_ABBossDate[i].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
				m_ABBossDate[i].HPBar.fillAmount = (float)(m_ABBossDate[i].BossHP / m_ABInfoJSON["wbInfo"][i]["bossHP"].AsDouble);
			}
			// The cpt field is multiplied by 60 and passed as seconds to CPcdtime, which treats it
			// as an offset from 1970-01-01.
			StartCoroutine(CPcdtime(_CPInfo["cpt"].AsInt*60));
			StartCoroutine(ABChallengeTime ());
			// The panel becomes visible only after a successful reply, and the new picks and
			// timers are saved.
			m_Panel.SetActive(true);
			PXSave.save(true);
			Loading.Hide ();
		}
	}

	#region 活动Boss血量机制从后面往前一个一个加
	/*	活动Boss血量机制	*/
	private void OnUseBossLGHP(string err,string message)
	{
		// Use-then-buy chain for slot 5. Once the old HP is used, it buys the fresh amount and
		// hands the result to OnUpdateBossLGHP; an error only shows a notice.
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [5]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABLGHP",(m_Level >= 25)?240000000:120000000), OnUpdateBossLGHP);
		}
	}
	/// <summary>
	/// Final step for slot 5. It re-reads the HP item and redraws that row's value and bar.
	/// </summary>
	private void OnUpdateBossLGHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [5]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[5].BossHP = GetActivityBossHP(m_ABBossDate[5].BossName);
			m_ABBossDate[5].HPValue.text = ACValue.instance.SetString(m_ABBossDate[5].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
			m_ABBossDate[5].HPBar.fillAmount = (float)(m_ABBossDate[5].BossHP / m_ABInfoJSON["wbInfo"][5]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// Slot 4 version of the use-then-buy chain, with fresh amounts of 43200000 or 86400000.
	/// </summary>
	private void OnUseBossURHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [4]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABURHP",(m_Level >= 25)?86400000:43200000), OnUpdateBossURHP);
		}
	}
	/// <summary>
	/// Redraws row 4 from the ABURHP item after a successful buy.
	/// </summary>
	private void OnUpdateBossURHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [4]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[4].BossHP = GetActivityBossHP(m_ABBossDate[4].BossName);
			m_ABBossDate[4].HPValue.text = ACValue.instance.SetString(m_ABBossDate[4].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
			m_ABBossDate[4].HPBar.fillAmount = (float)(m_ABBossDate[4].BossHP / m_ABInfoJSON["wbInfo"][4]["bossHP"].AsDouble);
		}
	}

	/// <summary>
	/// Slot 3 version of the use-then-buy chain, with fresh amounts of 19200000 or 38400000.
	/// </summary>
	private void OnUseBossSSRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [3]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSSRHP",(m_Level >= 25)?38400000:19200000), OnUpdateBossSSRHP);
		}
	}
	/// <summary>
	/// Redraws row 3 from the ABSSRHP item after a successful buy.
	/// </summary>
	private void OnUpdateBossSSRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [3]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[3].BossHP = GetActivityBossHP(m_ABBossDate[3].BossName);
			m_ABBossDate[3].HPValue.text = ACValue.instance.SetString(m_ABBossDate[3].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
			m_ABBossDate[3].HPBar.fillAmount = (float)(m_ABBossDate[3].BossHP / m_ABInfoJSON["wbInfo"][3]["bossHP"].AsDouble);
		}
	}
	/// <summary>
	/// Slot 2 version of the use-then-buy chain, with fresh amounts of 1350000 or 2700000.
	/// </summary>
	private void OnUseBossSRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [2]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSRHP",(m_Level >= 25)?2700000:1350000), OnUpdateBossSRHP);
		}
	}
	/// <summary>
	/// Redraws row 2 from the ABSRHP item after a successful buy.
	/// </summary>
	private void OnUpdateBossSRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [2]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[2].BossHP = GetActivityBossHP(m_ABBossDate[2].BossName);
			m_ABBossDate[2].HPValue.text = ACValue.instance.SetString(m_ABBossDate[2].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
			m_ABBossDate[2].HPBar.fillAmount = (float)(m_ABBossDate[2].BossHP / m_ABInfoJSON["wbInfo"][2]["bossHP"].AsDouble);
		}
	}
	/// <summary>
	/// Slot 1 version of the use-then-buy chain, with fresh amounts of 420000 or 840000.
	/// </summary>
	private void OnUseBossRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [1]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABRHP",(m_Level >= 25)?840000:420000), OnUpdateBossRHP);
		}
	}
	/// <summary>
	/// Redraws row 1 from the ABRHP item after a successful buy.
	/// </summary>
	private void OnUpdateBossRHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [1]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[1].BossHP = GetActivityBossHP(m_ABBossDate[1].BossName);
			m_ABBossDate[1].HPValue.text = ACValue.instance.SetString(m_ABBossDate[1].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
			m_ABBossDate[1].HPBar.fillAmount = (float)(m_ABBossDate[1].BossHP / m_ABInfoJSON["wbInfo"][1]["bossHP"].AsDouble);
		}
	}
	/// <summary>
	/// Slot 0 version of the use-then-buy chain, with fresh amounts of 39000 or 78000.
	/// </summary>
	private void OnUseBossNHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [0]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else
		{
			ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABNHP",(m_Level >= 25)?78000:39000), OnUpdateBossNHP);
		}
	}
	/// <summary>
	/// Redraws row 0 from the ABNHP item after a successful buy.
	/// </summary>
	private void OnUpdateBossNHP(string err,string message)
	{
		int m_Level = 0;
		int.TryParse(m_ABInfoJSON["wbInfo"] [0]["bossNumber"].ToString().Substring(3,2),out m_Level);
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else{
			m_ABBossDate[0].BossHP = GetActivityBossHP(m_ABBossDate[0].BossName);
			m_ABBossDate[0].HPValue.text = ACValue.instance.SetString(m_ABBossDate[0].BossHP)+" / "+ACValue.instance.SetString(m_ABInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
			m_ABBossDate[0].HPBar.fillAmount = (float)(m_ABBossDate[0].BossHP / m_ABInfoJSON["wbInfo"][0]["bossHP"].AsDouble);
		}
	}
	#endregion

	/// <summary>
	/// Hides any open tooltip and the panel, so the next OnEnable shows it again only after a fresh
	/// server reply.
	/// </summary>
	void OnDisable()
	{
		UITooltip.Hide ();
		m_Panel.SetActive(false);
	}

	/* tip */
	private void OnTipAttack(GameObject go)
	{
		UITooltip.Show(TextLocalization.Language.text("cohtap822"));
	}

	#region CP系統使用
	/// <summary>
	/// Selects 1 CP per attack, highlights its button, and redraws the attack value as m_DMG times
	/// 1.
	/// </summary>
	private void OnUseCP1(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("Click");
		m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP = 1;
		m_DmgMultiple = GetDmgMultiple(m_UseCP);
		m_ABAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * m_DmgMultiple));
	}

	/// <summary>
	/// Selects 3 CP per attack, which multiplies damage by 5.
	/// </summary>
	private void OnUseCP3(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("Click");
		// With a cap below 3 it only shows a notice, and the previous selection stays.
		if(m_CPMax < 3)
		{
			TextEffect.Notice(TextLocalization.Language.text("cohtap808"));
			return;
		}
		m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP = 3;
		m_DmgMultiple = GetDmgMultiple(m_UseCP);
		m_ABAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * m_DmgMultiple));
	}

	/// <summary>
	/// Selects 5 CP per attack, which multiplies damage by 10; it is refused with a notice when the
	/// cap is below 5.
	/// </summary>
	private void OnUseCP5(GameObject i_go)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget ("Click");
		if(m_CPMax < 5)
		{
			TextEffect.Notice(TextLocalization.Language.text("cohtap808"));
			return;
		}
		m_UseCP1Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP3Btn.GetComponent<UISprite>().spriteName = "BTNCmn02B";
		m_UseCP5Btn.GetComponent<UISprite>().spriteName = "BTNCmn02C";
		m_UseCP = 5;
		m_DmgMultiple = GetDmgMultiple(m_UseCP);
		m_ABAttack.text = TextLocalization.Language.text("cohtap811").Replace("[atk]",ACValue.instance.SetString(m_DMG * m_DmgMultiple));
	}
	#endregion

	/// <summary>
	/// Offers a paid CP refill only when CP is below the cap. The dialog shows the cap and the
	/// m_PayGem price and reports its answer to CheckBuyCPItem.
	/// </summary>
	private void OnAddCPvalue(GameObject i_go)
	{
		if(m_CP >= m_CPMax)
		{
			return;
		}
		ConfirmationWindow.Create(TextLocalization.Language.text("cohtap809").Replace("[CP]",m_CPMax.ToString()),new ItemCost(InGameCurrency.gem,m_PayGem),CheckBuyCPItem);
	}

	/// <summary>
	/// Opens the same refill dialog as the refill button, but without checking whether CP is
	/// already full.
	/// </summary>
	public void TipBuyCPItem()
	{
		ConfirmationWindow.Create(TextLocalization.Language.text("cohtap809").Replace("[CP]",m_CPMax.ToString()),new ItemCost(InGameCurrency.gem,m_PayGem),CheckBuyCPItem);
	}

	/// <summary>
	/// Continues only when the player confirmed and can afford the gems. It then buys one "cpup"
	/// item while the loading indicator is shown.
	/// </summary>
	private void CheckBuyCPItem(bool value)
	{
		if(!value)
			return;
		if(!PXSave.canAfford(new ItemCost(InGameCurrency.gem,m_PayGem)))
		{
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
			return;
		}
		Loading.WaitShow ();
		ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "cpup", 1), OnBuyCPItem);
	}
	/// <summary>
	/// Second step of the refill. After the item purchase succeeds, it sends the cpup weekly boss
	/// action; an error hides the loading indicator and notifies the player.
	/// </summary>
	private void OnBuyCPItem(string err,string message)
	{
		if(err != null)
		{
			Loading.Hide ();
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}
		else
		{
			ZallaDexLogin.GameServer.weeklyBossQuery (new ZallaDexLogin.WeeklyBossQuery (ZallaDexLogin.WeeklyBossAction.cpup, null, 1), OnBuyCP);
		}
	}

	/// <summary>
	/// Last step of the refill. Gems are deducted locally only after the server reply, then the CP
	/// values, bar and label are refreshed and a countdown is started.
	/// </summary>
	private void OnBuyCP(string err,string message)
	{
		Loading.Hide ();
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text ("reportFail"));
		}else if (message != null) {
			PXSave.pay(new ItemCost(InGameCurrency.gem,m_PayGem));
			SimpleJSON.JSONClass m_reply = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(message);
			SimpleJSON.JSONClass _CPInfo = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(m_reply["info"]["cpInfo"].ToString());

			this.m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;

			m_CPExpbar.value = _CPInfo["cpxp"].AsFloat/_CPInfo["cpnext"].AsFloat;
			NguiUtil.SetText (m_CPLv,"Lv."+m_CPMax);
			m_CPValue.text = this.m_CP+" / "+m_CPMax;

			if(_CPInfo != null)
			{
				StartCoroutine(CPcdtime(_CPInfo["cpt"].AsInt*60));
			}
		}
	}

	/// <summary>
	/// Runs for as long as the component runs, every half second. It shows the time left in the
	/// event and, for slots 3 to 5, the time left on that slot's challenge timer.
	/// </summary>
	private IEnumerator ABChallengeTime()
	{
		TimeSpan _ServerUptateTime = new TimeSpan();
		TimeSpan _ABChallengeTime = new TimeSpan();
		int _number;
		while( true )
        {
			// Slots 3, 4 and 5 have their own saved timers; the other slots measure against the
			// event end.
			if(m_SelectBoss == 3)
			{
				_ABChallengeTime = PXSave.instance.ActivityBoss_SSRTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else if(m_SelectBoss == 4)
			{
				_ABChallengeTime = PXSave.instance.ActivityBoss_URTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else if(m_SelectBoss == 5)
			{
				_ABChallengeTime = PXSave.instance.ActivityBoss_LGTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}else
			{
				_ABChallengeTime = PXSave.instance.ActivityBossOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			}
			// 活动Boss更新时间
			_ServerUptateTime = PXSave.instance.ActivityBossOverTime.Subtract(ZallaDexLogin.GameServer.ServerTime);
			// When the event end has passed, the panel's parent object is deactivated.
			if(_ServerUptateTime.TotalMilliseconds > 0)
			{
				m_ABUptateTime.text = TextLocalization.Language.text("waitAction")+"\n"+_ServerUptateTime.Days+TextLocalization.Language.text("day")+_ServerUptateTime.Hours+TextLocalization.Language.text("hour")+_ServerUptateTime.Minutes+TextLocalization.Language.text("minute")+_ServerUptateTime.Seconds+TextLocalization.Language.text("sec");
			}else
			{
				this.gameObject.transform.parent.gameObject.SetActive(false);
			}
			// For slots 3 to 5 the challenge label shows total hours:minutes:seconds. For example,
			// 1 day 2 h 5 min 9 s shows "26:05:09". Slots 0 to 2 show nothing.
			if(_ABChallengeTime.TotalMilliseconds > 0)
			{
				if(m_SelectBoss < 3)
				{
					m_ABChallengeTimeLeft.text = "";
				}else
				{
					m_ABChallengeTimeLeft.text = TextLocalization.Language.text("cohtap814").Replace("[time]",((_ABChallengeTime.Hours+_ABChallengeTime.Days*24)+":"+_ABChallengeTime.Minutes.ToString("00")+":"+_ABChallengeTime.Seconds.ToString("00")));
				}
			}else
			{
				_number = m_SelectBoss;
				// An unset timer (default DateTime, far below -700000 days) shows the cohtap812
				// text. The coroutine then pauses until the player scrolls to another slot.
				if(_ABChallengeTime.TotalDays <= -700000)
				{
					m_ABChallengeTimeLeft.text = TextLocalization.Language.text("cohtap812");
					yield return new WaitWhile(()=> (_number == m_SelectBoss));
				}else
				{
					// A set timer that has run out deactivates the panel's parent object.
					this.gameObject.transform.parent.gameObject.SetActive(false);
				}
			}
			yield return new WaitForSeconds(0.5f);
        }
	}

	/// <summary>
	/// Counts down to the next CP point and then asks the server for fresh CP data. If CP is
	/// already at the cap, it only hides the label.
	/// </summary>
	private IEnumerator CPcdtime(int i_TimeINT)
	{
		if(m_CP >= m_CPMax)
		{
			m_CPCd.SetActive(false);
			yield return null;
		}else
		{
			m_CPCd.SetActive(true);
			int _dstime = 0;
			// The DSTime entry is an hour offset. When the lookup returns the key itself, the
			// offset stays 0.
			if(TextLocalization.Language.text("DSTime") != "DSTime")
			{
				int.TryParse(TextLocalization.Language.text("DSTime"),out _dstime);
			}
			
			// The target time is the Unix epoch plus i_TimeINT seconds, moved back 3 hours plus
			// the DSTime offset.
			DateTime _cpnexttime = new DateTime (1970, 1, 1, 0, 0, 0).AddSeconds(i_TimeINT).AddHours(-3-_dstime);
			
			TimeSpan _cpcdtime = _cpnexttime.Subtract (ZallaDexLogin.GameServer.ServerTime);
			
			// The label is rebuilt from the Hours, Minutes and Seconds parts every half second
			// until the target time passes.
			while( _cpcdtime.TotalMilliseconds > 0 )
			{
				m_CPCd.text = _cpcdtime.Hours.ToString("00")+":"+_cpcdtime.Minutes.ToString("00")+":"+_cpcdtime.Seconds.ToString("00");
				_cpcdtime = _cpnexttime.Subtract (ZallaDexLogin.GameServer.ServerTime);
				yield return new WaitForSeconds(0.5f);
			}
			
				// When the countdown ends, a wbcpCheck query is sent, and its reply is handled by
				// CheckServerCP.
				ZallaDexLogin.GameServer.weeklyBossQuery (new ZallaDexLogin.WeeklyBossQuery (ZallaDexLogin.WeeklyBossAction.wbcpCheck, null, 1), CheckServerCP);
		}
	}

	/// <summary>
	/// On success, it reloads the CP values, bar and labels and starts the next countdown; on error
	/// it shows the confirmResumeGame notice.
	/// </summary>
	private void CheckServerCP(string err,string message)
	{
		if(err != null)
		{
			TextEffect.Notice (TextLocalization.Language.text("confirmResumeGame"));
		}
		else if (message != null) {
			SimpleJSON.JSONClass m_reply = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(message);
			SimpleJSON.JSONClass _CPInfo = (SimpleJSON.JSONClass)SimpleJSON.JSONNode.Parse(m_reply["info"]["cpInfo"].ToString());

			this.m_CP = _CPInfo["cp"].AsInt;
			m_CPMax = _CPInfo["cpmax"].AsInt;

			m_CPExpbar.value = _CPInfo["cpxp"].AsFloat/_CPInfo["cpnext"].AsFloat;
			NguiUtil.SetText (m_CPLv,"Lv."+m_CPMax);
			m_CPValue.text = this.m_CP+" / "+m_CPMax;

			if(_CPInfo != null)
			{
				StartCoroutine(CPcdtime(_CPInfo["cpt"].AsInt*60));
			}
		}
	}

	/// <summary>
	/// Turns a reward code into an icon name by swapping SOL for WB, keeping four characters and
	/// appending 1. For example, "SOL073" becomes "WB071".
	/// </summary>
	public string SetItemIconName(string i_name)
	{
		return i_name.Replace("SOL","WB").Substring(0,4)+"1";
	}

	/// <summary>
	/// Keeps the first four characters of a boss code and appends 1, so "WB073" becomes "WB071".
	/// </summary>
	public string SetBakemonoIconName(string i_name)
	{
		return i_name.Substring(0,4)+"1";
	}
	// 比例方式,使用CP 1時乘1,3時乘5,5時乘10
	public int GetDmgMultiple(int i_UseCP)
	{
		// Any value other than 1 or 3 falls to the default, so 5 (or an unexpected 2) gives 10.
		switch(i_UseCP)
		{
		case 1:
			return 1;
		case 3:
			return 5;
		default:
			return 10;
		}
	}

	// 取得活動Boss血量
	public double GetActivityBossHP(string i_ABname)
	{
		// The fifth character is the slot digit appended in OnCheckServerWB. For example, "WB073"
		// reads '3' and returns the ABSRHP count. Digits outside 1 to 5 fall back to ABLGHP.
		switch(int.Parse(i_ABname.Substring(4,1)))
		{
		case 1:
			return ZallaDexLogin.GameServer.ItemList["ABNHP"].AsDouble;
		case 2:
			return ZallaDexLogin.GameServer.ItemList["ABRHP"].AsDouble;
		case 3:
			return ZallaDexLogin.GameServer.ItemList["ABSRHP"].AsDouble;
		case 4:
			return ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsDouble;
		case 5:
			return ZallaDexLogin.GameServer.ItemList["ABURHP"].AsDouble;
		default:
			return ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsDouble;
		}
	}

	/// <summary>
	/// Restores HP for the selected slot when its item has run out. It sets the row's cached HP to
	/// the fresh amount and buys that amount, with PxTapGameControl's OnUpdateBossHP as the
	/// callback.
	/// </summary>
	public void ResetBossHP()
	{
		bool _isFightToServer = false;
		int m_Level = 0;
		// Uses the same index-3 level parse as the refill code, so levels of 25 or more get the
		// doubled amount.
		int.TryParse(m_ABInfoJSON["wbInfo"] [m_SelectBoss]["bossNumber"].ToString().Substring(3,2),out m_Level);
		switch(m_SelectBoss)
		{
		case 0:
			if(ZallaDexLogin.GameServer.ItemList["ABNHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				// The cached HP is set before the buy reply arrives, so the row already holds the
				// fresh value.
				m_ABBossDate[0].BossHP = (m_Level >= 25)?78000:39000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABNHP",(m_Level >= 25)?78000:39000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		case 1:
			if(ZallaDexLogin.GameServer.ItemList["ABRHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				m_ABBossDate[1].BossHP = (m_Level >= 25)?840000:420000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABRHP",(m_Level >= 25)?840000:420000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		case 2:
			if(ZallaDexLogin.GameServer.ItemList["ABSRHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				m_ABBossDate[2].BossHP = (m_Level >= 25)?2700000:1350000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSRHP",(m_Level >= 25)?2700000:1350000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		case 3:
			if(ZallaDexLogin.GameServer.ItemList["ABSSRHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				// For the timed slots 3 to 5, the challenge timer is also cleared, which makes
				// ABChallengeTime show the unset-timer text.
				PXSave.instance.ActivityBoss_SSRTime = default(System.DateTime);
				m_ABBossDate[3].BossHP = (m_Level >= 25)?38400000:19200000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABSSRHP",(m_Level >= 25)?38400000:19200000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		case 4:
			if(ZallaDexLogin.GameServer.ItemList["ABURHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				PXSave.instance.ActivityBoss_URTime = default(System.DateTime);
				m_ABBossDate[4].BossHP = (m_Level >= 25)?86400000:43200000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABURHP",(m_Level >= 25)?86400000:43200000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		default:
			if(ZallaDexLogin.GameServer.ItemList["ABLGHP"].AsInt <= 0)
			{
				_isFightToServer = true;
				PXSave.instance.ActivityBoss_LGTime = default(System.DateTime);
				m_ABBossDate[5].BossHP = (m_Level >= 25)?240000000:120000000;
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.buy, "ABLGHP",(m_Level >= 25)?240000000:120000000), PxTapGameControl.instance.OnUpdateBossHP);
			}
			break;
		}
		// 如果不是及時回血，就直接AB
		if(!_isFightToServer)
		{
			// When HP remained and no purchase was made, the same callback is invoked at once with
			// no error and no message.
			PxTapGameControl.instance.OnUpdateBossHP(null,null);
		}
	}
}
