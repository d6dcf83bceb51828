using UnityEngine;
using TextLocalization;

/// <summary>A tile of the mall: shows an offer (what it gives, its price, how many the player owns); a click asks the mall to buy it.</summary>
public class MallItem : MBehaviour
{
	public UILabel m_Name;
	public UILabel m_Price;
	public UILabel m_Owned;
	public UISprite m_Icon;

	public MallItemData data;

	public void Setup(MallItemData i_Data)
	{
		data = i_Data;
		SetActive(true);
		ZallaDexLogin.ExchangeRate rate = data.exchange;
		m_Icon.spriteName = rate.to;
		if (data.m_ItemType == MallItemType.Stone) {
			m_Name.text = rate.receive.ToString("N0") + " " + Language.text("21003");
			m_Price.text = IxnoVex.IapController.instance.getPriceString(rate.to);
		} else {
			if (data.m_ItemType == MallItemType.Coin || data.m_ItemType == MallItemType.Credit) {
				m_Name.text = rate.receive.ToString("N0") + " " + Language.text(rate.to == "coin" ? "21004" : "credit");
			} else {
				m_Name.text = Language.text(rate.to);
			}
			m_Price.text = rate.pay.ToString("N0") + " " + rate.from;
		}
		SimpleJSON.JSONNode owned = ZallaDexLogin.GameServer.ItemList[rate.to];
		m_Owned.text = owned != null ? "x" + owned.AsInt : string.Empty;
	}

	void OnClick()
	{
		P5UI_210_Mall.Instance.OnItemClicked(this);
	}
}
