/*
 * Runs a daily gem shop of equipment, boxes and upgrade items. Init ties each server exchange-rate
 * entry whose remarks hold "store" and "sale" to a shop slot, and each slot to a "DSH" daily
 * mission that records whether it was bought today. Selecting a slot caches that entry, shows its
 * name, ability and price, and plays a preview effect. Buying calls the server exchange and then
 * the daily collect, and gems are deducted locally and goods granted through EarnEM only after
 * both calls succeed. OnEnable checks whether the daily reset hour has passed since login and
 * either shows the update prompt or counts down to the next reset.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System;
using System.Collections.Generic;
using ZallaDexLogin;
using SimpleJSON;
using DarkTonic.MasterAudio;

public class EquipmentShop : MonoBehaviour {
	public UILabel m_UpdateTimeTxt;
	public GameObject m_UpdateUI;
	public GameObject m_UpdateBtn;
	public GameObject m_HeroPos;
	public GameObject[] m_NowHeros;
	public UILabel m_NameAbyTxt;
	public UILabel m_SpGemTxt;
	public UILabel m_BtnTxt;
	public GameObject m_Btn;
	public GameObject m_BuyMask;
	public EarnEquipment m_BoxEM;
	public EquipmentItem[] m_Item;
	
	/// <summary>
	/// Daily missions whose trophy name starts with "DSH", in GameServer.Daily order. They are
	/// indexed by zero-based shop slot, so that order must match the slot numbers in the
	/// exchange-rate remarks.
	/// </summary>
	public static DailyMission[] ShopDaily;
	
	/// <summary>
	/// Hour offset read from the localized "DSTime" text and added to the base reset hour of 14. It
	/// stays 0 when the key has no translation.
	/// </summary>
	private int m_DStime = 0;
	private bool inited = false;
	private GFXS m_LongEffect;
	private GFX m_ShortEffect;
	private GFX m_ef4xxS;
	/// <summary>
	/// Toggles between 0 and 1 so character 0 alternates its left and right attack preview on each
	/// 4xx selection.
	/// </summary>
	private int m_efcount;
	/// <summary>
	/// Copy of the box purchase reply. OnCollect reads its "wpInfo" array to fill the box reward
	/// view.
	/// </summary>
	private JSONClass _BoxContent;
	
	private string _nowID = string.Empty;
	private string _nowName = string.Empty;
	private string _nowAby = string.Empty;
	private string _nowFrom = string.Empty;
	private string _nowRemarks = string.Empty;
	private string _nowReadme = string.Empty;
	private GameSecurity.safeDouble _nowBuy = 0d;
	/// <summary>
	/// _nowMPos indexes GameServer.ExchangeRate, while _nowSPos is the zero-based shop slot used
	/// for ShopDaily and m_Item.
	/// </summary>
	private GameSecurity.safeInt _nowMPos = 0;
	private GameSecurity.safeInt _nowSPos = 0;
	/// <summary>
	/// Holds columns 0–3 of the matched EquipmentForm row (code whose first digit is the category,
	/// id, ability value, and the grade used to pick the earn effect), plus the count to add in
	/// slot 4.
	/// </summary>
	private string[] m_NowData = new string[5];
	
	public void Init(){
		ShopDaily = GameServer.Daily.Where(x => x.TrophyName[0] == 'D' && x.TrophyName[1] == 'S' && x.TrophyName[2] == 'H').ToArray();
		for(int i = 0; i < GameServer.ExchangeRate.Length; i++){
			if(GameServer.ExchangeRate[i].remarks.IndexOf("store") >= 0 && GameServer.ExchangeRate[i].remarks.IndexOf("sale") >= 0){
				// Stripping both words leaves the 1-based slot number. For example, "store3sale"
				// leaves "3" and fills m_Item[2]. The loop index i is passed on, and
				// OnClickBuyInfo later reads it back as the item's m_EMNumber.
				int k = int.Parse(GameServer.ExchangeRate[i].remarks.Replace("store", string.Empty).Replace("sale", string.Empty));
				m_Item[k - 1].SetMEShop(GameServer.ExchangeRate[i].to, i, GameServer.ExchangeRate[i].readme, GameServer.ExchangeRate[i].from);
			}
		}
		m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt010");
		UIEventListener.Get(m_Btn).onClick = OnClickBuy;
		UIEventListener.Get(m_UpdateBtn).onClick = OnClickReturn;
		for(int a = 0; a < m_Item.Length; a++){
			UIEventListener.Get(m_Item[a].gameObject).onClick = OnClickBuyInfo;
		}
		// Set last so OnEnable calls Init only once, before its first use of the wired items.
		inited = true;
	}
	
	/// <summary>
	/// Tutorial hooks that drive the same handlers as a real click, selecting the first slot and
	/// then pressing buy.
	/// </summary>
	public void TeachSelectItem(){
		OnClickBuyInfo(m_Item[0].gameObject);
	}
	
	public void TeachBuyItem(){
		OnClickBuy(m_Btn);
	}
	
	private void OnClickBuyInfo(GameObject i_go){
		MasterAudio.PlaySoundAndForget("Click");
		
		// The item's number is an index into ExchangeRate, and every cached field below comes from
		// that one entry.
		_nowMPos = i_go.GetComponent<EquipmentItem>().m_EMNumber;
		_nowFrom = GameServer.ExchangeRate[_nowMPos].from;
		_nowID = GameServer.ExchangeRate[_nowMPos].to;
		_nowBuy = GameServer.ExchangeRate[_nowMPos].pay;
		_nowRemarks = GameServer.ExchangeRate[_nowMPos].remarks;
		_nowReadme = GameServer.ExchangeRate[_nowMPos].readme;
		_nowSPos = int.Parse(_nowRemarks.Replace("store", string.Empty).Replace("sale", string.Empty)) - 1;
		
		m_SpGemTxt.text = _nowBuy.ToString();
		
		// A collected daily means the slot was already bought this cycle, so the button is greyed
		// and its collider disabled to block a second purchase.
		if(ShopDaily[_nowSPos].collected){
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
			m_Btn.GetComponent<BoxCollider>().enabled = false;
			m_BtnTxt.text = TextLocalization.Language.text("21119");
			NguiUtil.SetColor(m_BtnTxt, Color.gray);
		}else{
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
			m_Btn.GetComponent<BoxCollider>().enabled = true;
			m_BtnTxt.text = TextLocalization.Language.text("buy");
			NguiUtil.SetColor(m_BtnTxt, Color.white);
		}
		
		// Each non-equipment case closes any running long preview first, so only one looping
		// effect is ever left open.
		if(_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox"){
			if(m_LongEffect != null){
				m_LongEffect.SetClose();
			}
			_nowName = TextLocalization.Language.text(_nowID);
			_nowAby = TextLocalization.Language.text(_nowID + "Aby");
		}else if(_nowID == "Peeling" || _nowID == "PetRandomUP"){
			if(m_LongEffect != null){
				m_LongEffect.SetClose();
			}
			_nowName = TextLocalization.Language.text(_nowID);
			_nowAby = TextLocalization.Language.text(_nowID + "Aby");
		}else{
			if(m_LongEffect != null){
				m_LongEffect.SetClose();
			}
			// Finds the equipment row whose id column matches the entry's target, then stops at
			// the first match.
			for(int i = 0; i < EquipmentForm.instance.m_EMData.GetLength(0); i ++){
				if(EquipmentForm.GetEMData(i, 1) == _nowID){
					m_NowData[0] = EquipmentForm.GetEMData(i, 0);
					m_NowData[1] = EquipmentForm.GetEMData(i, 1);
					m_NowData[2] = EquipmentForm.GetEMData(i, 2);
					m_NowData[3] = EquipmentForm.GetEMData(i, 3);
					m_NowData[4] = GameServer.ExchangeRate[i_go.GetComponent<EquipmentItem>().m_EMNumber].receive.ToString();
					
					_nowName = TextLocalization.Language.text(m_NowData[1]);
					
					// The first digit of the code picks the ability caption. For example, code
					// "402" gives 4 and the "cohtap118" prefix. Only category 1 inserts a "+"
					// before the value.
					switch(int.Parse(m_NowData[0].Substring(0, 1))){
					case 1:
						_nowAby = TextLocalization.Language.text("cohtap032") + "+" + m_NowData[2] + "%";
						break;
					case 2:
						_nowAby = TextLocalization.Language.text("cohtap127") + m_NowData[2] + "%";
						break;
					case 3:
						_nowAby = TextLocalization.Language.text("cohtap126") + m_NowData[2] + "%";
						break;
					case 4:
						_nowAby = TextLocalization.Language.text("cohtap118") + m_NowData[2] + "%";
						break;
					case 5:
						_nowAby = TextLocalization.Language.text("cohtap123") + m_NowData[2] + "%";
						break;
					default:
						_nowAby = TextLocalization.Language.text("cohtap125") + m_NowData[2] + "%";
						break;
					}
					break;
				}
			}
			// Codes 400–499 get a one-shot preview. Every other code gets a looping GFXS that is
			// kept in m_LongEffect until the next selection or OnDisable closes it.
			if(int.Parse(m_NowData[0]) >= 400 && int.Parse(m_NowData[0]) < 500){
				if(PxTapGameControl.instance.m_Character == 0){
					// Only character 0 spawns an attack effect first. The item effect is then
					// placed at that effect's first child's x and the hero's y.
					m_ef4xxS = m_efcount == 0 ? ObjectPool.instance.GetObj<GFX>("GKLatkmahon") : ObjectPool.instance.GetObj<GFX>("GKRatkmahon");
					m_ef4xxS.Setup(m_HeroPos.transform.position);
					m_ShortEffect = ObjectPool.instance.GetObj<GFX>("ShowEF/ef" + m_NowData[0]);
					Transform blackfx = m_ef4xxS.transform.GetChild(0);
					m_ShortEffect.Setup(new Vector3(blackfx.transform.position.x, m_HeroPos.transform.position.y));
					// Abs(0-1)=1 and Abs(1-1)=0, so the counter flips between the two attack
					// effects.
					m_efcount = Mathf.Abs(m_efcount - 1);
				}else{
					m_ShortEffect = ObjectPool.instance.GetObj<GFX>("ShowEF/ef" + m_NowData[0]);
					m_ShortEffect.Setup(m_HeroPos.transform.position);
				}
			}else{
				m_LongEffect = ObjectPool.instance.GetObj<GFXS>("ShowEF/ef" + m_NowData[0]);
				m_LongEffect.SetOpen(m_HeroPos.transform.position);
			}
		}
		
		m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt011") + ": " + _nowName + "\n" + TextLocalization.Language.text("EMtxt012") + ": " + _nowAby;
	}
	
	private void OnClickBuy(GameObject i_go){
		MasterAudio.PlaySoundAndForget("Click");
		
		// The price is read back from the label that OnClickBuyInfo filled. The button stays
		// disabled until a selection sets it.
		if(PXSave.canAfford(new ItemCost(InGameCurrency.gem, double.Parse(m_SpGemTxt.text)))){
			Loading.WaitShow();
			// The loading overlay stays up across both server calls and is hidden in OnBuyisOK on
			// failure or in OnCollect.
			GameServer.currencyExchangeTap(_nowFrom, _nowID, (int)_nowBuy, _nowRemarks, _nowReadme, OnBuyisOK);
		}else{
			TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
		}
	}
	
	private void OnBuyisOK(string err, JSONClass message){
		if(err == null){
			MasterAudio.PlaySoundAndForget("Get");
			if(_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox"){
				// Re-parses the reply text into a separate JSONClass so the box contents survive
				// until OnCollect runs.
				_BoxContent = (JSONClass)JSON.Parse(message.ToString());
			}
			// The purchase is then marked on the slot's daily trophy, and the local grant waits
			// for that reply.
			GameServer.dailyQuery(ShopDaily[_nowSPos].TrophyName, OnCollect);
		}else{
			TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
			Loading.Hide();
		}
	}
	
	private void OnCollect(string err, string message){
		Loading.Hide();
		if(err == null){
			// Setting collected locally keeps a reselected slot disabled without another query.
			ShopDaily[_nowSPos].collected = true;
			TextEffect.Notice(TextLocalization.Language.text("earn") + "【" + TextLocalization.Language.text(_nowID) + "】");
			
			// Gems are deducted locally only here, after both the exchange and the collect
			// succeeded.
			PXSave.pay(InGameCurrency.gem, _nowBuy);
			PxTapGameControl.instance.UIUpdateNOW();
			if(_nowID == "SmallBox" || _nowID == "MiddleBox" || _nowID == "BigBox"){
				// Each "wpInfo" entry fills box reward slot i and is granted as one unit of the
				// matching equipment row.
				for(int i = 0; i < _BoxContent["wpInfo"].Count; i ++){
					m_BoxEM.m_Item[i].SetMEShop(_BoxContent["wpInfo"][i]["toCur"], i, _BoxContent["wpInfo"][i]["readme"], "gem", true);
					for(int j = 0; j < EquipmentForm.instance.m_EMData.GetLength(0); j ++){
						string ToEID = _BoxContent["wpInfo"][i]["toCur"];
						if(EquipmentForm.GetEMData(j, 1) == ToEID){
							m_NowData[0] = EquipmentForm.GetEMData(j, 0);
							m_NowData[1] = EquipmentForm.GetEMData(j, 1);
							m_NowData[2] = EquipmentForm.GetEMData(j, 2);
							m_NowData[3] = EquipmentForm.GetEMData(j, 3);
							m_NowData[4] = 1.ToString();
							EarnEM();
							break;
						}
					}
				}
				m_BoxEM.SetBoxEM(_BoxContent["wpInfo"].Count);
			}else if(_nowID == "Peeling" || _nowID == "PetRandomUP"){
				if(_nowID == "Peeling"){
					PXSave.instance.Peeling ++;
				}else{
					PxTapGameControl.instance.ShowPetUP(1);
				}
			}else{
				// Uses m_NowData as left by the last OnClickBuyInfo. The grade in column 3 picks
				// the effect: 0 or 1 gives "BuyItem", 2 gives "EMEranA", and anything else gives
				// "EMEranS".
				EarnEM();
				
				GFX _effect;
				if(int.Parse(m_NowData[3]) == 0 || int.Parse(m_NowData[3]) == 1){
					_effect = ObjectPool.instance.GetObj<GFX>("BuyItem");
				}else if(int.Parse(m_NowData[3]) == 2){
					_effect = ObjectPool.instance.GetObj<GFX>("EMEranA");
				}else{
					_effect = ObjectPool.instance.GetObj<GFX>("EMEranS");
				}
				_effect.Setup(m_Item[_nowSPos].transform.position);
			}
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
			m_Btn.GetComponent<BoxCollider>().enabled = false;
			m_BtnTxt.text = TextLocalization.Language.text("21119");
			NguiUtil.SetColor(m_BtnTxt, Color.gray);
		}else{
			TextEffect.Notice(TextLocalization.Language.text("EMtxt013"));
			// The collect failed after the exchange succeeded, so no local deduction was made. An
			// earn of _nowBuy gems is sent through statsQuery, with UpdateUI as the callback, and
			// the button is re-enabled.
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, "gem", _nowBuy), PxTapGameControl.instance.UpdateUI);
			NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.white);
			m_Btn.GetComponent<BoxCollider>().enabled = true;
			m_BtnTxt.text = TextLocalization.Language.text("buy");
			NguiUtil.SetColor(m_BtnTxt, Color.white);
		}
		
		// Ability totals and the equipment field are refreshed on both branches.
		EquipmentForm.SetEMAby();
		PxTapGameControl.instance.m_Clontrol.m_EquipmentField.SetValue();
		
		// Hero 3 is unlocked once total equipment level reaches 50, provided it is not yet owned
		// and the m_ChangeCharacter3 flag is set. The save runs before the battle report and the
		// hero grant.
		if(EquipmentForm.GetAllLv() >= 50 && !PXSave.instance.Heros[3] && PxTapGameControl.instance.m_ChangeCharacter3){
			PXSave.instance.NowHeros ++;
			PXSave.instance.Heros[3] = true;
			PXSave.save(true);
			PxTapGameControl.instance.BeforeReportBattle();
			HeroCharacter.EarnHero(3);
		}
		
		PXSave.save(true);
	}
	
	private void OnClickReturn(GameObject i_go){
		// Saves, then reloads through the "loading" scene.
		PXSave.save(true);
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("loading");
	}
	
	private void OnEnable(){
		if(!inited){
			Init();
		}
		// Only the current character's model stays active, and it becomes m_HeroPos, the anchor
		// for every preview effect.
		for(int a = 0; a < m_NowHeros.Length; a ++){
			m_NowHeros[a].SetActive(false);
		}
		
		m_NowHeros[PxTapGameControl.instance.m_Character].SetActive(true);
		m_HeroPos = m_NowHeros[PxTapGameControl.instance.m_Character];
		
		// Resets to the no-selection state: empty price, greyed and disabled button.
		m_NameAbyTxt.text = TextLocalization.Language.text("EMtxt010");
		m_SpGemTxt.text = string.Empty;
		NguiUtil.SetColor(m_Btn.GetComponent<UISprite>(), Color.gray);
		m_Btn.GetComponent<BoxCollider>().enabled = false;
		m_BtnTxt.text = TextLocalization.Language.text("buy");
		NguiUtil.SetColor(m_BtnTxt, Color.gray);
		
		// text returns the key itself when there is no translation, so the offset is parsed only
		// when "DSTime" is defined. For example, "-1" gives a reset hour of 13.
		if(TextLocalization.Language.text("DSTime") != "DSTime"){
			int.TryParse(TextLocalization.Language.text("DSTime"), out m_DStime);
		}
		int i_ServerUpdate = 14 + m_DStime;
		
		// Past today's reset hour, the shop is stale if the login was more than 23 hours ago, was
		// before the reset hour, or was on a different day of the month. The 23-hour test catches
		// the same day number in another month.
		if(int.Parse(GameServer.ServerTime.ToString("HH")) >= i_ServerUpdate){
			if(GameServer.ServerTime.Subtract(GameServer.loginTime).TotalHours > 23){
				m_UpdateUI.SetActive(true);
				m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
			}else if(int.Parse(GameServer.loginTime.ToString("HH")) < i_ServerUpdate || GameServer.ServerTime.ToString("dd") != GameServer.loginTime.ToString("dd")){
				m_UpdateUI.SetActive(true);
				m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
			}else{
				m_UpdateUI.SetActive(false);
				m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " 23:59:59";
				// Otherwise the shop is still current and counts down. OnEnable starts a new
				// coroutine each time, and Unity stops it when the object is deactivated.
				StartCoroutine(ShopOverTime(i_ServerUpdate));
			}
		}else{
			m_UpdateUI.SetActive(false);
			m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " 23:59:59";
			StartCoroutine(ShopOverTime(i_ServerUpdate));
		}
	}
	
	private void OnDisable(){
		if(m_LongEffect != null){
			m_LongEffect.SetClose();
		}
		// The buy mask appears on leaving when CheckisBuy finds a box slot that is achieved but
		// not collected.
		m_BuyMask.SetActive(CheckisBuy());
	}
	
	private IEnumerator ShopOverTime(int i_ServerUpdate){
		int _isHour = int.Parse(GameServer.ServerTime.ToString("HH"));
		int _day;
		int _month;
		int _year;
		// Before the reset hour, the target is today at that hour; otherwise it is tomorrow. For
		// example, at 15:30 with reset 14, the target is tomorrow 14:00 and the countdown starts
		// at 22:30:0.
		if(_isHour < i_ServerUpdate){
			_day = GameServer.ServerTime.Day;
			_month = GameServer.ServerTime.Month;
			_year = GameServer.ServerTime.Year;
		}else{
			DateTime _NewTime = GameServer.ServerTime.AddDays(1);
			_day = _NewTime.Day;
			_month = _NewTime.Month;
			_year = _NewTime.Year;
		}
		string _OverTime = _year + "-" + _month + "-" + _day + " " + i_ServerUpdate + ":00:00";
		DateTime _UpdateTime = Convert.ToDateTime(_OverTime);
		
		while(true){
			TimeSpan _TimeLeftT = _UpdateTime.Subtract(GameServer.ServerTime);
			// Hours, Minutes and Seconds are printed without zero padding, for example 3:5:9. The
			// span stays under a day, so Hours is enough.
			m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt005") + " " + _TimeLeftT.Hours + ":" + _TimeLeftT.Minutes + ":" + _TimeLeftT.Seconds;
			// Once the target passes, the countdown text written above is replaced each second by
			// the update prompt. The loop never exits on its own.
			if(_TimeLeftT.TotalMilliseconds <= 0){
				m_UpdateUI.SetActive(true);
				m_UpdateTimeTxt.text = TextLocalization.Language.text("EMtxt009");
			}
			yield return new WaitForSeconds(1);
		};
	}
	
	/// <summary>
	/// Only entries whose readme names a box are checked. It returns true at the first slot whose
	/// daily is achieved but not collected.
	/// </summary>
	public bool CheckisBuy(){
		for(int i = 0; i < GameServer.ExchangeRate.Length; i++){
			if(GameServer.ExchangeRate[i].readme == "SmallBox" || GameServer.ExchangeRate[i].readme == "MiddleBox" || GameServer.ExchangeRate[i].readme == "BigBox"){
				int _BoxID = int.Parse(GameServer.ExchangeRate[i].remarks.Replace("store", string.Empty).Replace("sale", string.Empty)) - 1;
				if(ShopDaily[_BoxID].achieved && !ShopDaily[_BoxID].collected){
					return true;
				}
			}
		}
		return false;
	}
	
	private void EarnEM(){
		// The id is added to the new-item list at most once.
		if(!EquipmentForm.instance.m_NewEMItem.Contains(m_NowData[1])){
			EquipmentForm.instance.m_NewEMItem.Add(m_NowData[1]);
		}
		// The code's first digit minus one selects the category table. For example, "402" gives 3,
		// which is m_4xxShiRei, and 6 or higher falls to m_6xxShiRei.
		int EMnumH = int.Parse(m_NowData[0].Substring(0, 1)) - 1;
		bool ChangeAby = false;
		// If the category already holds this id, m_NowData[4] is added to that row's count column
		// (4) as integer text.
		for(int i = 0; i < EquipmentForm.GetEMQuantity(EMnumH); i ++){
			if(EquipmentForm.GetEMHave(EMnumH, i, 1) == m_NowData[1]){
				ChangeAby = true;
				switch(EMnumH){
				case 0:
					EquipmentForm.instance.m_1xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_1xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				case 1:
					EquipmentForm.instance.m_2xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_2xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				case 2:
					EquipmentForm.instance.m_3xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_3xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				case 3:
					EquipmentForm.instance.m_4xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_4xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				case 4:
					EquipmentForm.instance.m_5xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_5xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				default:
					EquipmentForm.instance.m_6xxShiRei[i, 4] = (int.Parse(EquipmentForm.instance.m_6xxShiRei[i, 4]) + int.Parse(m_NowData[4])).ToString();
					break;
				}
				break;
			}
		}
		// For a new id, all five columns are written at row GetEMQuantity(category), and
		// m_EquipmentQuantity is incremented only after those writes, so every column lands on the
		// same row.
		if(!ChangeAby){
			switch(EMnumH){
			case 0:
				EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_1xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			case 1:
				EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_2xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			case 2:
				EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_3xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			case 3:
				EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_4xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			case 4:
				EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_5xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			default:
				EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 0] = m_NowData[0];
				EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 1] = m_NowData[1];
				EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 2] = m_NowData[2];
				EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 3] = m_NowData[3];
				EquipmentForm.instance.m_6xxShiRei[EquipmentForm.GetEMQuantity(EMnumH), 4] = m_NowData[4];
				break;
			}
			EquipmentForm.instance.m_EquipmentQuantity[EMnumH] ++;
		}
	}
}
