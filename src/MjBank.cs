/*
 * Shows and drives the first building in the server build list. It displays the building's level,
 * a ten-coin fill gauge and a refill countdown, both derived from server time minus the cooldown
 * stamp, plus the production at the current and next rank. Upgrade either completes a pending
 * upgrade or asks to buy one, running through OnUpgradeConfirm, onUpgradeBought and
 * onUpgradeComplete. Collect claims the reward and credits coins locally. Both flows refresh the
 * view by calling OnEnable again.
 */
using UnityEngine;
using System.Text;
using SimpleJSON;
using Zalladex = ZallaDexLogin.GameServer;

public class MjBank : MonoBehaviour {

	public UILabel lvLabel, des, timerLabel;
	public UnityEngine.GameObject upgradeButton;
	public UISprite[] coinSprites = new UISprite[10];

    private ItemCost cost;
    private bool countingDown;

	void OnEnable () {
		Debug.Log("if build list is null?" + Zalladex.BuildList.Length);
		lvLabel.text = "Lv" + Zalladex.BuildList[0].rank.ToString();
		// One coin lights per 2160 seconds since the cooldown, e.g. 4320 seconds lights two.
		// Values of 10 or more light all ten, and negative values light none.
		SetCoinSprite((int)((Zalladex.ServerTime - Zalladex.BuildList[0].cooldown).TotalSeconds / 2160));
		StringBuilder sb = new StringBuilder();
		sb.Append(TextLocalization.Language.text("prodRate")).Append("\n");
		sb.Append(productionAt(Zalladex.BuildList[0].rank).ToString()).Append("\n");
		sb.Append(TextLocalization.Language.text("prodRateNext")).Append("\n");
		sb.Append(productionAt(Zalladex.BuildList[0].rank + 1).ToString());
		des.text = sb.ToString();
		if(Zalladex.BuildList[0].rank > 199) upgradeButton.SetActive(false);
        // The countdown runs until 21600 seconds after the cooldown, e.g. 21000 seconds elapsed
        // leaves 600.
        double timeSec = 21600 - (Zalladex.ServerTime - Zalladex.BuildList[0].cooldown).TotalSeconds;
        if(timeSec > 0) {
            timerLabel.text = TextLocalization.Language.timer((int) timeSec);
            countingDown = true;
        }
        else {
            timerLabel.text = string.Empty;
            countingDown = false;
        }
	}

    void Update () {
        if(!countingDown) return;
        // The label updates on every fourth frame, and polling stops once the countdown reaches
        // zero.
        if(Time.frameCount % 4 > 0) return;
        double timeSec = 21600 - (Zalladex.ServerTime - Zalladex.BuildList[0].cooldown).TotalSeconds;
        if(timeSec > 0) {
            timerLabel.text = TextLocalization.Language.timer((int) timeSec);
        }
        else {
            timerLabel.text = string.Empty;
            countingDown = false;
        }
    }
	
	
	
	public void SetCoinSprite(int i_num) {
		for(int i = 0; i < coinSprites.Length; i++) {
			if(i < i_num) {
				coinSprites[i].spriteName = "PIC21104";
			}
			else {
				coinSprites[i].spriteName = "PIC21103";
			}
		}
	}
	
	/// <summary>
	/// Finds the BuildReq entry of type coinProd with the given rank, or returns -1 when no entry
	/// matches.
	/// </summary>
	int GetBrIDX(int rank) {
		for(int i = 0; i < Zalladex.BuildReq["array"].Count; i++) {
			if((string)Zalladex.BuildReq["array"][i]["type"] == "coinProd" && Zalladex.BuildReq["array"][i]["rank"].AsInt == rank) {
				return i;
			}
		}
		return -1;
	}
	
	ItemCost Cost () {
		int i = GetBrIDX(Zalladex.BuildList[0].rank + 1);
		return new ItemCost((((string)Zalladex.BuildReq["array"][i]["currency"] == "gem")?InGameCurrency.gem:InGameCurrency.coin), Zalladex.BuildReq["array"][i]["price"].AsInt);
	}

	/// <summary>
	/// Ranks below 2 produce 20; higher ranks produce a tenth of that rank's price, e.g. a price of
	/// 500 gives 50.
	/// </summary>
	int productionAt (int rank) {
		if(rank < 2) return 20;
		int i = GetBrIDX(rank);
		return Zalladex.BuildReq["array"][i]["price"].AsInt / 10;
	}
	
	public void Upgrade () {
		// A positive upgrade field sends the complete request directly, without a confirmation or
		// a cost.
		if(Zalladex.BuildList[0].upgrade > 0) {
			Zalladex.buildQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.complete, Zalladex.BuildList[0].id, 0),
				onUpgradeComplete);
		}
		else {
			cost = Cost();
			ConfirmationWindow.Create(TextLocalization.Language.text("21202"), cost, OnUpgradeConfirm);
		}
	}
	
	void OnUpgradeConfirm (bool confirm) {
		if(confirm) {
			// Affordability is checked locally before any request; the cost is deducted only after
			// the server accepts the upgrade.
			if(!PXSave.canAfford(cost)) {
				TextEffect.Notice(TextLocalization.Language.text("cannotAfford"));
				return;
			}
			Debug.Log("金庫升級");
			Loading.Show();
			Zalladex.buildQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.upgrade, Zalladex.BuildList[0].id, Zalladex.BuildList[0].type, 0),
				onUpgradeBought);
		}
	}
	
	void onUpgradeBought (string error, string message) {
		if(error != null) {
			Loading.Hide();
			return;
		}
		Zalladex.buildQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.complete, Zalladex.BuildList[0].id, 0),
			onUpgradeComplete);
		PXSave.pay(cost);
	}
	
	void onUpgradeComplete (string error, string message) {
		Loading.Hide();
		if(error != null) return;
		OnEnable();
		TextEffect.Notice(TextLocalization.Language.text("21110") + " Lv" + Zalladex.BuildList[0].rank.ToString());
	}
	
	public void Collect () {
		Loading.Show();
		Zalladex.buildQuery(new ZallaDexLogin.BuildQuery(ZallaDexLogin.BuildAction.collect, Zalladex.BuildList[0].id, 0),
			onCollect);
	}
	
	void onCollect (string error, string message) {
		Loading.Hide();
		if(error != null) return;
		OnEnable();
		// The reply message is parsed as JSON, and its reward field is credited as coins locally.
		JSONClass json = (JSONClass) JSONNode.Parse(message);
		int coins = json["reward"].AsInt;
		PXSave.earnCurrency(InGameCurrency.coin, coins);
		TextEffect.Notice(TextLocalization.Language.text("getCoin") + coins.ToString("N0"));
		PXHUD.instance.UpdateLocalNotifications();
	}
}
