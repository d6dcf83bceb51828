/*
 * Handles the button that buys one artifact with TransCrystal. A click checks the connection, the
 * price and the 30-artifact cap. It then sends a buy request and, from that callback, a draw
 * request to the game server. The artifact number parsed from the draw reply is copied into
 * ArtifactForm's owned table and shown, and the currency is charged locally and reported. The
 * collider is disabled while requests are pending. SetSpendLabel shows the next price and greys
 * the sprites when it can't be paid or the cap is reached.
 */
using UnityEngine;
using SimpleJSON;
using ZallaDexLogin;
using DarkTonic.MasterAudio;
using TextLocalization;

public class AFBuyItem : MonoBehaviour {
	public UILabel m_SpendLabel;
	public UILabel m_BuyLabel;
	
	public ArtifactShow m_ShowPanel;
	public AFItem[] m_AFItem;
	
	private int m_AFnumber;
	
	
	public UISprite[] m_SetColor;
	
	void Start() {
		UIEventListener.Get(gameObject).onClick = OnAFBuy;
		
		SetSpendLabel();
	}
	
	public void TeachAFBuy() {
		OnAFBuy(gameObject);
	}
	
	void OnAFBuy(GameObject i_go) {
		MasterAudio.PlaySoundAndForget("Click");
		
		GameServer.Internetconnection(DrawArtifact);
	}
	
	void DrawArtifact() {
		// With owned count n the price is floor((n+1)·1.35^(n+1)). That gives 1 for the first
		// artifact, 3 for the second (2·1.8225) and 7 for the third (3·2.460375).
		double l_Spend = Mathf.FloorToInt(((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f,
																							(ArtifactForm.instance.GetAFHaveCount() + 1))));
		
		if (PXSave.canAfford(new ItemCost(InGameCurrency.TransCrystal, l_Spend)) && ArtifactForm.instance.GetAFHaveCount() < 30) {
			Loading.WaitShow();
			// Disabling the collider blocks repeat clicks until a server callback re-enables it.
			gameObject.GetComponent<BoxCollider>().enabled = false;
			
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, "AFbuy", 1),ItemBuyAFBuy);
		} else {
			for (int i = 0; i < m_SetColor.Length; ++i) {
				m_SetColor[i].color = new Color(0.5f,0.5f,0.5f);
			}
		}
	}
	
	void ItemBuyAFBuy(string error, string message) {
		if (error == null) {
			GameServer.itemQuery(new ItemQuery(ItemAction.draw, "AFbuy", 1),ItemBuyAF);
		} else {
			Loading.Hide();
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	void ItemBuyAF(string error, string message) {
		Loading.Hide();
		
		if (error == null) {
			JSONClass l_Json = new JSONClass();
			
			l_Json = (JSONClass)JSON.Parse(message);
			
			// The artifact number is the two characters at index 4 and 5 of the draw result's
			// text.
			m_AFnumber = int.Parse(l_Json["result"][0]["result"].ToString().Substring(4,2));
			
			// The price is computed before the count is incremented below, so it matches the price
			// checked before buying.
			double l_Spend = Mathf.FloorToInt(((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f,
																								(ArtifactForm.instance.GetAFHaveCount() + 1))));
			
			for (int i = 0; i < 3; ++i) {
				ArtifactForm.instance.m_AFHave[ArtifactForm.instance.GetAFHaveCount(),i] =
												ArtifactForm.instance.GetAFData(m_AFnumber,i);
			}
			
			// The count is incremented only after the row at the old count is filled.
			// SetSpendLabel then shows the price of the next purchase.
			ArtifactForm.instance.m_AFHaveCount++;
			
			m_ShowPanel.Show(m_AFnumber);
			
			m_AFItem[ArtifactForm.instance.GetAFHaveCount() - 1].SetInfor(m_AFnumber);
			
			SetSpendLabel();
			
			GameServer.statsQuery(new StatsQuery(StatsAction.spend, "TransCrystal", l_Spend), PxTapGameControl.instance.UpdateUI);
			
			PXSave.pay(InGameCurrency.TransCrystal, l_Spend);
			PXSave.save(true);
			PxTapGameControl.instance.UIUpdateNOW();
		}
		
		gameObject.GetComponent<BoxCollider>().enabled = true;
	}
	
	public void SetSpendLabel() {
		double l_Spend = Mathf.FloorToInt(((ArtifactForm.instance.GetAFHaveCount() + 1) * Mathf.Pow(1.35f,
																							(ArtifactForm.instance.GetAFHaveCount() + 1))));
		
		if (ArtifactForm.instance.GetAFHaveCount() < 30){
			m_SpendLabel.text = ACValue.instance.SetString(l_Spend);
			
			m_BuyLabel.text = Language.text("cohtap114");
			
			if (PXSave.instance.TransCrystal >= l_Spend) {
				for (int i = 0; i < m_SetColor.Length; ++i) {
					m_SetColor[i].color = new Color(1,1,1);
				}
			} else {
				for (int i = 0; i < m_SetColor.Length; ++i) {
					m_SetColor[i].color = new Color(0.5f,0.5f,0.5f);
				}
			}
		} else {
			m_SpendLabel.text = string.Empty;
			
			m_BuyLabel.text = Language.text("cohtap1141");
			
			for (int i = 0; i < m_SetColor.Length; ++i) {
				m_SetColor[i].color = new Color(0.5f,0.5f,0.5f);
			}
		}
	}
}
