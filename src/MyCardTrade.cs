/*
 * Runs a MyCard purchase on Android, from a chosen price tier to a gem grant. OnClick starts a
 * connectivity check through GameServer and passes StartPay as its callback. StartPay fills the
 * shared trade fields from mySale and starts GetAuthCode, which posts them to the billing server;
 * if the reply's ReturnCode is "1", it passes the returned AuthCode and this GameObject's name to
 * the Java payment SDK. PayCompleted and PayCancel are the public string-taking entry points for
 * the SDK's result. PayCompleted may replace the gem amount through a promo code and, if the
 * result passes, TradeQuery posts the AuthCode again and credits AmountGem.
 */
using UnityEngine;
using System.Collections;
using System;
using SimpleJSON;
using System.Security.Cryptography;
using System.Text;
using ZallaDexLogin;
using System.Collections.Generic;

public class MyCardTrade : MonoBehaviour
{
		public MyCardTrade ()
		{
		}

		/// <summary>
		/// The same string goes into the GetAuthCode form, the TradeQuery form, the hash input in
		/// getHash and the SDK's SetIsTestServer call.
		/// </summary>
		const string SandBoxMode = "true";//是否為Sandbox模式: true為Sandbox模式, false為一般模式 (一般模式將會跟MyCard以真實金額進行交易)
#region URL

	public const string TestURLtest = "http://test.b2b.mycard520.com.tw/MyBillingPay/api/AuthGlobal"; //Sandbox模式URL
	public const string TestURLreal = "https://b2b.mycard520.com.tw/MyBillingPay/api/AuthGlobal"; //一般模式URL
	const string URLuse = "test";
	public static string TestURL{
		get{
			return TestURLtest;
		}

	}
#endregion URL

	#region 廠商設定

	public const string GameMark = "YOUR_GAME_ID"; //廠商代表遊戲id
	public const string ZalladexServer31URLtest = "http://billing.example/MyCard/Test/MyCardTradeResult31Test.php?GameID="; //測試7-11堂溝通URL
	public const string ZalladexServer33URLtest = "http://billing.example/MyCard/Test/MyCardTradeResult33Test.php?GameID="; //測試7-11堂溝通URL
	public const string ZalladexServer31URL = "http://billing.example/MyCard/MyCardTradeResult31.php?GameID="; //7-11堂溝通URL
	public const string ZalladexServer33URL = "http://billing.example/MyCard/MyCardTradeResult33.php?GameID="; //7-11堂溝通URL

	/// <summary>
	/// Endpoint used by GetAuthCode: the test result script with GameMark appended as the GameID
	/// query value.
	/// </summary>
	public static string es31url{
		get{
			return ZalladexServer31URLtest+GameMark;
		}
	}
	/// <summary>
	/// Endpoint used by TradeQuery, built the same way from the other test script.
	/// </summary>
	public static string es33url{
		get{
			return ZalladexServer33URLtest+GameMark;
		}
	}

	//廠商內容跟金額
	//可以調整要換成善靈的比率
	public const int VIPGem = 1280;
	#endregion

	#region 參數與property宣告
	AndroidJavaClass MyCardSDK;
	public SaleType mySale = new SaleType ();

	/// <summary>
	/// Price sent as Amount for each tier. Every defined SaleType member has an entry here and in
	/// mapExcGem, so the lookups in StartPay find a value for any declared tier.
	/// </summary>
	static Dictionary<SaleType, string> mapExcPoint = new Dictionary<SaleType, string> {
		{SaleType.MyCard_30,"30"},
		{SaleType.MyCard_50,"50"},
		{SaleType.MyCard_90,"90"},
		{SaleType.MyCard_150,"150"},
		{SaleType.MyCard_300,"300"},
		{SaleType.MyCard_350,"350"},
		{SaleType.MyCard_400,"400"},
		{SaleType.MyCard_450,"450"},
		{SaleType.MyCard_500,"500"},
		{SaleType.MyCard_750,"750"},
		{SaleType.MyCard_1000,"1000"},
		{SaleType.MyCard_1150,"1150"},
		{SaleType.MyCard_1490,"1490"},
		{SaleType.MyCard_2000,"2000"},
		{SaleType.MyCard_3000,"3000"},
		{SaleType.MyCard_5000,"5000"},
		{SaleType.MyCard_10000,"10000"}
		};
	/// <summary>
	/// Gems credited for each tier unless a promo code replaces them. For example, MyCard_300 gives
	/// Amount "300" and AmountGem "960".
	/// </summary>
	public static Dictionary<SaleType, string> mapExcGem = new Dictionary<SaleType, string> {
		{SaleType.MyCard_30,"90"},
		{SaleType.MyCard_50,"160"},
		{SaleType.MyCard_90,"280"},
		{SaleType.MyCard_150,"480"},
		{SaleType.MyCard_300,"960"},
		{SaleType.MyCard_350,"1120"},
		{SaleType.MyCard_400,"1280"},
		{SaleType.MyCard_450,"1440"},
		{SaleType.MyCard_500,"1750"},
		{SaleType.MyCard_750,"2620"},
		{SaleType.MyCard_1000,"3500"},
		{SaleType.MyCard_1150,"4020"},
		{SaleType.MyCard_1490,"5210"},
		{SaleType.MyCard_2000,"7000"},
		{SaleType.MyCard_3000,"11400"},
		{SaleType.MyCard_5000,"24000"},
		{SaleType.MyCard_10000,"48000"}
	};
	/// <summary>
	/// Maps a promo code to a gem override, applied in PayCompleted. A code mapped to null, such as
	/// A0000, or a code not listed leaves the tier's gem amount in place. For example, D7990 sets
	/// AmountGem to "4550" whatever tier was bought.
	/// </summary>
	public static Dictionary<string, string> mapPromo = new Dictionary<string, string> {
		{"A0000",null},
		{"D7989","1104"},
		{"D7990","4550"},

		{"D7979","1104"},
		{"D7980","4550"},
		{"D7988","1344"},

		{"D7971","2275"},
		{"D7975","4550"},

		{"D7972","2275"},
		{"D7976","4550"},

		{"D7973","2275"},
		{"D7977","4550"},

		{"D7974","2275"},
		{"D7978","4550"},
	};
	/// <summary>
	/// Purchase tiers with contiguous values 0 to 16; each one keys the two price maps above.
	/// </summary>
	public enum SaleType {
		MyCard_30=0,
		MyCard_50=1,
		MyCard_90=2,
		MyCard_150=3,
		MyCard_300=4,
		MyCard_350=5,
		MyCard_400=6,
		MyCard_450=7,
		MyCard_500=8,
		MyCard_750=9,
		MyCard_1000=10,
		MyCard_1150=11,
		MyCard_1490=12,
		MyCard_2000=13,
		MyCard_3000=14,
		MyCard_5000=15,
		MyCard_10000=16
	}
	
	/// <summary>
	/// Trade state shared across the steps. StartPay writes it, GetAuthCode sends it and overwrites
	/// AuthCode and FacTradeSeq from the reply, PayCompleted may replace AmountGem, and TradeQuery
	/// reads AuthCode, Amount and AmountGem.
	/// </summary>
	string AuthCode, FacTradeSeq, FacServiceId, ServerId, CustomerId, ProductName, Amount,AmountGem, Key, Currency, ItemCode, PaymentType;
	string ErrorMsg,payresult,paymentConfirmResult;
	ZallaDexLogin.GetAuthCodeResult authcodeOBJ;
	ZallaDexLogin.SDKResult sdkOBJ;
	string getTradeData=string.Empty;
	#endregion
	
	
	#region 交易過程
	
	//交易進入點
	public void OnClick ()
	{
		//先測試網路是否可以連上我們的伺服器
		StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardStart")));	
		// StartPay is passed here as the callback; nothing in this class calls it any other way.
		GameServer.instance.MyCardInternetTest (StartPay);
	}
	string PromoCode=string.Empty;
	
	int toolbarId;
	string[] toolbarInfo;
	/// <summary>
	/// Resets every trade field for a new attempt from mySale and the player's id, clears AuthCode,
	/// then starts GetAuthCode.
	/// </summary>
	public void StartPay ()
	{
		//初始化MyCardTrade參數
		FacTradeSeq = "FacTradeSeq";
		FacServiceId = "YOUR_FAC_SERVICE_ID";//遊戲名稱或服務代碼
		ServerId = GameMark;//遊戲伺服器號碼
		CustomerId=GameServer.playerInfo.id.ToString ();
	
		PaymentType = string.Empty;
		ItemCode = string.Empty;
		
		ProductName = "實體卡";
		Amount = mapExcPoint [mySale];
		AmountGem=mapExcGem[mySale];
		Currency = "TWD"; //貨幣種類(固定TWD)
		
		Key = "Key";
		
		//初始化授權碼
		AuthCode = string.Empty;
		
		
		toolbarInfo = new string[]{ "Test Server", "Real Server" };

		StartCoroutine(GetAuthCode());
	}
	/// <summary>
	/// Concatenates the trade fields in a fixed order, with the literal "1" after FacTradeSeq. It
	/// hashes the UTF-8 bytes with SHA-256 and writes each byte as two lowercase hex digits, giving
	/// 64 characters. Changing the field order or the format changes the result.
	/// </summary>
	string getHash(){
		string PreEncrypt = FacServiceId + FacTradeSeq + "1" + CustomerId + PaymentType + ItemCode + ProductName + Amount + Currency + SandBoxMode + Key;
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] hashValue;
		byte[] message = encoding.GetBytes (PreEncrypt);
		SHA256Managed hashString = new SHA256Managed ();         
		hashValue = hashString.ComputeHash (message);
		string hex = "";
		foreach (byte x in hashValue) {
			string hexString = String.Format ("{0,0:x2}", x);
			hex += hexString;
		}
		Debug.LogError ("Encrypt=" + hex);
		return hex;
	}
	//取得授權碼
	IEnumerator GetAuthCode ()
	{
		// The form carries the fields StartPay set; Amount is already a string, so ToString leaves
		// it as is.
		WWWForm form = new WWWForm ();
		
		form.AddField ("TradeType", "1");
		form.AddField ("ServerId", ServerId);
		form.AddField ("CustomerId", CustomerId);
		form.AddField ("PaymentType", PaymentType);
		form.AddField ("ItemCode", ItemCode);
		form.AddField ("ProductName", ProductName);
		form.AddField ("Amount", Amount.ToString());
		form.AddField ("Currency", Currency);
		form.AddField ("SandBoxMode", SandBoxMode);

		WWW getData = new WWW (es31url, form);
		bool testReady=false;
		// Makes up to three attempts. Each attempt polls ten times at 0.2 s, so about 2 s per
		// attempt and about 6 s in all before the delay message. An unfinished request is replaced
		// by a new one with the same form instead of being awaited longer.
		for(int i2=0;i2<3;i2++)
		{
			testReady=false;
			for(int i10=0;i10<10;i10++)
			{
				if(getData.isDone)
				{
					testReady=true;
					break;
				}
				yield return new WaitForSeconds(0.2f);
			}
			if(testReady)break;
			getData = new WWW (es31url, form);
		}
		if(testReady)
		{
			
			// A request that finished can still carry a transport error, which gets its own
			// message.
			if (getData.error != null) {
				StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardError01")));	
				
			} else {
				// The cast requires the body to be a JSON object.
				JSONClass _jsonObj = (JSONClass)JSONNode.Parse (getData.text);
				authcodeOBJ = JSONTransGACR (_jsonObj);
				if(authcodeOBJ == null) Debug.LogError ("authcodeOBJ is Null");
				if(authcodeOBJ.ReturnCode == null) Debug.LogError ("authcodeOBJ.ReturnCode is Null");
				if(authcodeOBJ.ReturnCode == "1") Debug.LogError ("authcodeOBJ.ReturnCode = 1");
				else Debug.LogError(String.Format("o.ReturnCode={0}",authcodeOBJ.ReturnCode));
				// Only ReturnCode "1" goes on. The reply's AuthCode and FacTradeSeq replace the
				// values set in StartPay before the SDK starts.
				if (authcodeOBJ.ReturnCode == "1") {
		
					AuthCode = authcodeOBJ.AuthCode;
					FacTradeSeq = authcodeOBJ.FacTradeSeq;
					// AndroidJavaClass makes this step Android-only. StartPayment receives this
					// GameObject's name along with the AuthCode.
					MyCardSDK = new AndroidJavaClass ("tw.com.mycard.paymentsdk.unity.MyCardSDK");
					MyCardSDK.CallStatic ("SetIsTestServer", SandBoxMode);
					MyCardSDK.CallStatic ("StartPayment", gameObject.name, AuthCode);
				} else {
					StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardError02")));	
				}
			}
		}
		else
		{
			StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardDelay")));	
		}
			
	}
	
	//issue 3 : 交易狀態查詢
	IEnumerator TradeQuery ()
	{
		// Posts only the AuthCode from GetAuthCode and the SandBoxMode flag.
		WWWForm form = new WWWForm ();
		
		form.AddField ("AuthCode", AuthCode);
		form.AddField ("SandBoxMode", SandBoxMode);
		
		WWW getData = new WWW (es33url, form);
		yield return getData;
		// On a transport error, the error text is kept in getTradeData and nothing is credited.
		if (getData.error != null) {
			StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardError03")));	
			Debug.LogError(getData.error);
			getTradeData = getData.error;
		} else {
			
			getTradeData = getData.text;
			// Credits AmountGem, possibly a promo value, and reports the purchase with Amount as
			// the price in TWD.
			P5UI_210_Mall.MyCardTransactionCompleted(null, AmountGem);
			PxTapGameControl.instance.BeforeReportBattleIAP ("MyCard", "MyCard" + Amount + " 點", "TWD", Amount, AmountGem);
		}
	}
	string paycpt=String.Empty;
	string payccl=String.Empty;
	//交易成功返回
	public void PayCompleted (string result)
	{
		StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardWait")));	
		paycpt = "OK!! ";
		payresult = result;
		//取得查詢結果
		JSONClass _jsonObj = (JSONClass)JSONNode.Parse(payresult);
		sdkOBJ = JSONTransSDKR(_jsonObj);
		PromoCode=sdkOBJ.PromoCode;
		string promoGem;
		// The promo override runs before the ReturnCode check, so a recognised code sets the
		// amount TradeQuery later credits.
		if(PromoCode!=null && mapPromo.TryGetValue(PromoCode,out promoGem) && promoGem!=null)
		{
			AmountGem=promoGem;
		}
		if(sdkOBJ == null) Debug.LogError ("sdkOBJ is Null");
		if(sdkOBJ.ReturnCode == null) Debug.LogError ("sdkOBJ.ReturnCode is Null");
		if(sdkOBJ.ReturnCode == "1") Debug.LogError ("sdkOBJ.ReturnCode = 1");
		else Debug.LogError(String.Format("sdkOBJ.ReturnCode={0}",sdkOBJ.ReturnCode));
		// Goes on to the server query only when ReturnCode is "1" and PayResult is "3". Any other
		// pair shows an error and credits nothing.
		if (sdkOBJ.ReturnCode.Equals ("1") && sdkOBJ.PayResult.Equals ("3")) {
			//呼叫查詢交易狀態，檢查是否有付款成功。
			StartCoroutine (TradeQuery());			
		} else
			StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardError04")));	

	}
	
	//交易取消返回
	public void PayCancel (string result)
	{
		// Records the cancel and notifies the player; no server call is made and AuthCode is left
		// unchanged.
		payccl = "OK!! ";
		StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardCancel")));	
		StartCoroutine(ShowDialogTOK(TextLocalization.Language.text("reportMyCardCancel")));	
		payresult = "PayCancel";
	}
	#endregion
	/// <summary>
	/// Shows the message through TextEffect.Notice, then waits 2 s. Callers start it with
	/// StartCoroutine and carry on, so the wait delays nothing else.
	/// </summary>
	IEnumerator ShowDialogTOK (string _msg)
	{
		TextEffect.Notice(_msg);
		TextEffect.Notice(_msg);
		TextEffect.Notice(_msg);
		TextEffect.Notice(_msg);
		yield return new WaitForSeconds(2.0f);
	}
	
	#region decode

	/// <summary>
	/// Reads the server's auth reply with PascalCase keys. Of these fields, GetAuthCode uses
	/// ReturnCode, AuthCode and FacTradeSeq.
	/// </summary>
	private ZallaDexLogin.GetAuthCodeResult JSONTransGACR (JSONClass _jsonClass)
	{
		ZallaDexLogin.GetAuthCodeResult _result = new ZallaDexLogin.GetAuthCodeResult ();
		
		_result.ReturnCode = (string)_jsonClass ["ReturnCode"];
		_result.ReturnMsg = (string)_jsonClass ["ReturnMsg"];
		_result.AuthCode = (string)_jsonClass ["AuthCode"];
		_result.TradeSeq = (string)_jsonClass ["TradeSeq"];
		_result.FacTradeSeq = (string)_jsonClass ["FacTradeSeq"];
		
		return _result;
	}
	/// <summary>
	/// Reads the SDK result, whose keys are camelCase unlike the server reply. PayCompleted checks
	/// ReturnCode, PayResult and PromoCode.
	/// </summary>
	private ZallaDexLogin.SDKResult JSONTransSDKR (JSONClass _jsonClass)
	{
		ZallaDexLogin.SDKResult _result = new ZallaDexLogin.SDKResult ();
		
		_result.ReturnCode = (string)_jsonClass ["returnCode"];
		_result.ReturnMsg = (string)_jsonClass ["returnMsg"];
		_result.PayResult = (string)_jsonClass ["payResult"];
		_result.FacTradeSeq = (string)_jsonClass ["facTradeSeq"];
		_result.PaymentType = (string)_jsonClass ["paymentType"];
		_result.Amount = (string)_jsonClass ["amount"];
		_result.Currency = (string)_jsonClass ["currency"];
		_result.MyCardTradeNo = (string)_jsonClass ["myCardTradeNo"];
		_result.MyCardType = (string)_jsonClass ["myCardType"];
		_result.PromoCode = (string)_jsonClass ["promoCode"];
		_result.SerialId = (string)_jsonClass ["serialId"];
		
		return _result;
	}

	#endregion
}
