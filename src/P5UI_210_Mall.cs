/*
 * Runs the in-game mall: a horizontally scrolling strip of eight reused item buttons shows a
 * window of m_DataList, which ResetDataList builds from the server's exchange rates for the tab
 * chosen in the popup. Update recycles the buttons as the panel scrolls, moving m_Start by one and
 * shifting the panel back by one button width. A click routes by item type to a store purchase, a
 * currency exchange or an item buy, each behind a confirmation dialog whose callback reads the
 * from, to, pay, cost and lastButton fields set just before it. Store purchase results arrive in
 * the static transaction handlers, which credit gems and save.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class P5UI_210_Mall : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the most recently awakened mall; other scripts, such as the gem-buy button,
    /// reach the popup through it.
    /// </summary>
    public static P5UI_210_Mall Instance;

    public GameObject m_GoGemBuy;
    public UILabel m_coin_;
    public UILabel m_gem_;
    public UILabel m_cread_;
    public UIWidget myButton;
    public GameObject bnakNoCoin;
    //Scroll
    public GameObject m_LeftArrowButton;
    public GameObject m_RightArrowButton;
    public UIPopupList m_OptionUI;
    /// <summary>
    /// Maps each localized tab label to its item type; RefreshList rebuilds it with Add, so two
    /// tabs with the same translated label would throw.
    /// </summary>
    Dictionary<string, MallItemType> m_OptionList;
    public MallItem buttonTemplate;
    MallItem[] m_ItemList;
    /// <summary>
    /// Index in m_DataList shown by the first button slot; slot i shows entry m_Start + i.
    /// </summary>
    public int m_Start;
    public UIPanel m_ScrollPanel;
    public UIScrollView m_ScrollView;
    public int m_NowCenterIndex;
    public float buttonWidth = 250;
    MallItemData[] m_DataList;
    MallItemType currentTab;
    /// <summary>
    /// These id lists sort server exchange entries into tabs by matching an entry's to field.
    /// </summary>
    public static List<string> wallpaper = new List<string>() { "PICITD01", "PICITD02", "PICITD03", "PICITD04", "PICITD05", "PICITD06", "PICITD07", "PICITD08", "PICITD09", "PICITD10" };
    public static List<string> tileback = new List<string>() { "PICITP01", "PICITP02", "PICITP03", "PICITP04", "PICITP05", "PICITP06", "PICITP07", "PICITP08", "PICITP09", "PICITP10", "PICITP11", "PICITP12", "PICITP13", "PICITP14", "PICITP15", "PICITP16", "PICITP17", "PICITP18", "PICITP19", "PICITP20" };
    public static List<string> coinUp = new List<string>() { "ITC00", "ITC01", "ITC02", "ITC03", "ITC04", "ITC05", "ITC06", "ITC07", "ITC08" };
    public static List<string> xpUp = new List<string>() { "ITE00", "ITE01", "ITE02", "ITE03", "ITE04", "ITE05", "ITE06", "ITE07", "ITE08" };
    public static List<string> cheat = new List<string>() { "SPY001", "SPY002", "SPY003", "SPY004", "SPY005", "SPY006", "DR001", "DR002", "DR003", "DR004", "DR005", "SP001", "SP002", "SP003", "SP004", "SP005" };
    public static List<string> faceimage = new List<string>() { "FaceImage01", "FaceImage02", "FaceImage03", "FaceImage04", "FaceImage05", "FaceImage06" };
    /// <summary>
    /// amt[i] is the receive amount shown for the store product skus[i]; the two arrays must stay
    /// in the same order, and ResetDataList reads six entries of each.
    /// </summary>
    int[] amt = new int[] { 100, 600, 1200, 3300, 7200, 12750 };
    string[] skus = new string[] { "tssb.gem.10", "tssb.gem.60", "tssb.gem.120", "tssb.gem.300", "tssb.gem.600", "tssb.gem.850" };
    /// <summary>
    /// from, to, pay, cost and lastButton hold the pending purchase between the click, the
    /// confirmation callback and the server reply; a new click overwrites them.
    /// </summary>
    string from;
    string to;
    int pay;
    ItemCost cost;
    MallItem lastButton;

    /// <summary>
    /// Enlarges and raises the mall's menu button while the mall is open; OnDisable undoes both, so
    /// the two must stay paired.
    /// </summary>
    void OnEnable() {
        NguiUtil.TweenSize(myButton, 1.25f, 8f);
        myButton.depth += 1;
    }

    void OnDisable() {
        NguiUtil.TweenSize(myButton, 1f, 8f);
        myButton.depth -= 1;
    }

    void Awake() {
        Instance = this;
        // The eight slots are the template plus seven clones under the same parent, each one
        // buttonWidth further right; with the default 250, slot 3 sits 750 right of the template.
        m_ItemList = new MallItem[8];
        m_ItemList[0] = buttonTemplate;
        for (int i = 1; i < 8; i++) {
            m_ItemList[i] = GameObject.Instantiate(buttonTemplate);
            m_ItemList[i].transform.parent = buttonTemplate.transform.parent;
            m_ItemList[i].transform.localScale = buttonTemplate.transform.localScale;
            m_ItemList[i].transform.localPosition = buttonTemplate.transform.localPosition + Vector3.right * buttonWidth * i;
        }

        UIEventListener.Get(m_LeftArrowButton).onClick = OnLeftArrowClick;
        UIEventListener.Get(m_RightArrowButton).onClick = OnRightArrowClick;
        m_OptionList = new Dictionary<string, MallItemType>();
        // Builds the tab list now and again on every language change so labels follow the current
        // language; OnDestroy unsubscribes.
        RefreshList();
        SystemSettings.SettingData.instance.onLanguageUpdate += RefreshList;
    }
    void Start() {
        // Registers the product ids with the store controller and routes finished transactions to
        // the static OnTransactionCompleted.
        IxnoVex.IapController.instance.Init(skus, ZallaDexLogin.GameServer.EmptyCallback, OnTransactionCompleted);
    }
    void OnDestroy() {
        SystemSettings.SettingData.instance.onLanguageUpdate -= RefreshList;
    }
    void RefreshList() {
        m_OptionUI.Clear();
        m_OptionList.Clear();
        // Insertion order here is the order the tabs appear in the popup.
        m_OptionList.Add(TextLocalization.Language.text("21010"), MallItemType.ALL);
        m_OptionList.Add(TextLocalization.Language.text("cheatItem"), MallItemType.CheatItem);
        m_OptionList.Add(TextLocalization.Language.text("FaceImage"), MallItemType.FaceImage);
        m_OptionList.Add(TextLocalization.Language.text("21004"), MallItemType.Coin);
        m_OptionList.Add(TextLocalization.Language.text("credit"), MallItemType.Credit);
        m_OptionList.Add(TextLocalization.Language.text("21003"), MallItemType.Stone);
        m_OptionList.Add(TextLocalization.Language.text("21005"), MallItemType.Desk);
        m_OptionList.Add(TextLocalization.Language.text("21006"), MallItemType.Flower);
        m_OptionList.Add(TextLocalization.Language.text("21008"), MallItemType.ExpUP);
        m_OptionList.Add(TextLocalization.Language.text("21009"), MallItemType.GoldUp);
        foreach (KeyValuePair<string, MallItemType> one in m_OptionList) {
            m_OptionUI.AddItem(one.Key);
        }
        // Selects the all-items tab by its localized label.
        m_OptionUI.value = TextLocalization.Language.text("21010");
    }
    void Update() {
        // Recycles buttons as the panel scrolls: past -1000 the window moves right, above -700 it
        // moves left if it can. Each flip moves the panel by 250, and the 300-wide gap between the
        // thresholds keeps one flip from triggering the opposite one; for example, -1010 becomes
        // -760 after flipRight, still below -700.
        if (m_ScrollPanel.transform.localPosition.x < -1000f) {
            flipRight();
        } else if (m_ScrollPanel.transform.localPosition.x > -700 && m_Start > 0) {
            flipLeft();
        }
    }

    void flipRight() {
        // Stops once the last data entry sits in the final slot; with 10 entries m_Start goes no
        // higher than 2, showing entries 2 to 9.
        if (m_Start + 8 >= m_DataList.Length) {
            return;
        }
        m_Start += 1;
        ResetItemList();
        // Moving the panel right by one slot while shifting the clip offset left keeps the visible
        // content in place after the data moved left by one entry; the fixed 250 matches the slot
        // spacing only while buttonWidth is 250.
        m_ScrollPanel.transform.localPosition += new Vector3(250f, 0, 0);
        m_ScrollPanel.clipOffset -= new Vector2(250f, 0);
    }

    void flipLeft() {
        // Mirror of flipRight; Update calls it only while m_Start is above zero.
        m_Start -= 1;
        ResetItemList();
        m_ScrollPanel.transform.localPosition -= new Vector3(250f, 0, 0);
        m_ScrollPanel.clipOffset += new Vector2(250f, 0);
    }

    void ResetItemList() {
        for (int i = 0; i < m_ItemList.Length; i++) {
            int index = m_Start + i;
            // Slots past the end of the data are hidden, so short lists show fewer buttons.
            if (index < m_DataList.Length) {
                m_ItemList[i].Setup(m_DataList[index]);
            } else {
                m_ItemList[i].SetActive(false);
            }
        }
    }


    public void OnItemClicked(MallItem button) {
        lastButton = button;
        MallItemData data = button.data;
        // Gem packs go straight to the store using the product id kept in exchange.to, with no
        // confirmation here.
        if (data.m_ItemType == MallItemType.Stone) {
            confirmBuy(data.exchange.to);
        } else if (data.m_ItemType == MallItemType.Coin) {
            from = data.exchange.from;
            to = data.exchange.to;
            pay = data.exchange.pay;
            // Gem-to-coin and gem-to-credit trades are priced in gems and confirmed through
            // OnBuyDialogue, which calls the exchange service.
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), new ItemCost(InGameCurrency.gem, pay), OnBuyDialogue);
        } else if (data.m_ItemType == MallItemType.Credit) {
            from = data.exchange.from;
            to = data.exchange.to;
            pay = data.exchange.pay;
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), new ItemCost(InGameCurrency.gem, pay), OnBuyDialogue);
        } else {
            from = data.exchange.from;
            to = data.exchange.to;
            pay = data.exchange.pay;
            // Other items are priced in the currency named by exchange.from, which must parse as
            // an InGameCurrency, and are bought through OnItemDialogue.
            cost = new ItemCost(from.ParseEnum<InGameCurrency>(), pay);
            if (data.m_ItemType == MallItemType.CheatItem) {
                // Cheat items show their description, looked up as the item id plus "Des", above
                // the confirm text.
                ConfirmationWindow.Create(TextLocalization.Language.text(data.exchange.to + "Des") + '\n' + TextLocalization.Language.text("confirmBuy"), cost, OnItemDialogue);
            } else {
                ConfirmationWindow.Create(TextLocalization.Language.text("confirmBuy"), cost, OnItemDialogue);
            }
        }
    }
    void OnBuyDialogue(bool result) {
        if (result) {
            Loading.WaitShow();
            // Loading stays shown until OnExchangeCompleted hides it.
            ZallaDexLogin.GameServer.currencyExchange(from, to, pay, OnExchangeCompleted);
        }
    }
    void OnItemDialogue(bool result) {
        if (result) {
            Loading.WaitShow();
            // Buys one unit of the item in to; the reply goes to OnItemBought.
            ZallaDexLogin.GameServer.itemQuery(new ZallaDexLogin.ItemQuery(ZallaDexLogin.ItemAction.buy, to, 1), OnItemBought);
        }
    }
    void OnExchangeCompleted(string error, string message) {
        Loading.Hide();
        if (error == null) {
            // The local balance is reduced only after the server accepts; any from value other
            // than "coin" is charged as gems.
            PXSave.pay(new ItemCost(from == "coin" ? InGameCurrency.coin : InGameCurrency.gem, pay));
            if (to == "coin") {
                int coin = 0;
                // The reply text is the amount received; if it does not parse, coin stays 0 and
                // nothing is added.
                int.TryParse(message, out coin);
                PXSave.earnCurrency(InGameCurrency.coin, coin);
                TextEffect.Notice(TextLocalization.Language.text("getCoin") + coin.ToString("N0"));
            } else if (to == "credit") {
                int coin = 0;
                int.TryParse(message, out coin);
                PXSave.earnCurrency(InGameCurrency.credit, coin);
                TextEffect.Notice(TextLocalization.Language.text("getCredit") + coin.ToString("N0")); 
            } 
        } else {
            // Any error opens the gem purchase panel.
            m_GoGemBuy.SetActive(true);
        }
    }
    void OnItemBought(string error, string message) {
        Loading.Hide();
        if (error == null) {
            PXSave.pay(cost);
            // The notice takes the item id as its argument; cheat items get no notice.
            if (lastButton.data.m_ItemType != MallItemType.CheatItem) {
                TextEffect.Notice(TextLocalization.Language.text("getItem", to));
            }
            // Gold and experience boosts depend on PXSave.xpUp and coinUp, which decide what those
            // tabs list, so items are fetched again and the current tab is rebuilt with the scroll
            // reset. Other items only redraw the clicked button.
            if (lastButton.data.m_ItemType == MallItemType.GoldUp || lastButton.data.m_ItemType == MallItemType.ExpUP) {
                PXSave.instance.FetchItem();
                ResetDataList();
                m_Start = 0;
                ResetItemList();
                m_ScrollPanel.transform.localPosition = new Vector3(-410, 0, 0);
                m_ScrollPanel.clipOffset = new Vector2(410, 0);
            } else {
                lastButton.Setup(lastButton.data);
            }
            // Spending coin can complete an achievement, so achievements are requested again.
            if (cost.currency == InGameCurrency.coin) {
                ZallaDexLogin.GameServer.achieveQuery(OnAchieveUpdated);
            }
        } else {
            m_GoGemBuy.SetActive(true);
        }
    }
    /// <summary>
    /// Claims every trophy reported as achieved but not yet collected; the error argument is not
    /// checked and each claim's reply is ignored.
    /// </summary>
    static void OnAchieveUpdated(string error, string message) {
        for (int i = 0; i < ZallaDexLogin.GameServer.Trophy.Length; i++) {
            if (ZallaDexLogin.GameServer.Trophy[i].achieved && !ZallaDexLogin.GameServer.Trophy[i].collected) {
                ZallaDexLogin.GameServer.trophyQuery(ZallaDexLogin.GameServer.Trophy[i].TrophyName, OnTrophyCollected);
            }
        }
    }
    static void OnTrophyCollected(string error, string message) {
    }
    void OnLeftArrowClick(GameObject i_Go) {
        m_ScrollView.Scroll(-1f);
    }
    void OnRightArrowClick(GameObject i_Go) {
        m_ScrollView.Scroll(1f);
    }
    /// <summary>
    /// When the popup is localized its value is a key and is translated first, so the lookup uses
    /// the same label RefreshList stored; an unknown label throws KeyNotFoundException.
    /// </summary>
    public void OnOptionSelect() {
        if (UIPopupList.current != null) {
            string text = UIPopupList.current.isLocalized ? Localization.Get(UIPopupList.current.value) : UIPopupList.current.value;
            ResetDataList(m_OptionList[text]);

            m_Start = 0;
            ResetItemList();
            // -410 with clip offset 410 is the start position; it is above -700, and with m_Start
            // at 0 Update leaves it alone.
            m_ScrollPanel.transform.localPosition = new Vector3(-410, 0, 0);
            m_ScrollPanel.clipOffset = new Vector2(410, 0);
        }
    }
    void ResetDataList() {
        ResetDataList(currentTab);
    }
    /// <summary>
    /// Rebuilds m_DataList for a tab and records it in currentTab, so the no-argument overload can
    /// rebuild the same tab after a purchase. Types the switch does not handle leave the previous
    /// list in place.
    /// </summary>
    void ResetDataList(MallItemType i_Type) {
        currentTab = i_Type;
        if (i_Type == MallItemType.ALL) {
            // The all tab joins groups in a fixed order: face images, cheat items, gem-to-coin,
            // gem-to-credit, the six gem packs, then wallpapers, tile backs and boosts in server
            // order.
            List<MallItemData> list = new List<MallItemData>();

            var faceimg = from x in ZallaDexLogin.GameServer.ExchangeRate where faceimage.Contains(x.to) select x;
            foreach (var one in faceimg) {
                list.Add(new MallItemData(MallItemType.FaceImage, one));
            }
            var spy = from x in ZallaDexLogin.GameServer.ExchangeRate where cheat.Contains(x.to) select x;
            foreach (var one in spy) {
                list.Add(new MallItemData(MallItemType.CheatItem, one));
            }
            var coin2gem = from x in ZallaDexLogin.GameServer.ExchangeRate where x.to == "coin" && x.@from == "gem" select x;
            foreach (var one in coin2gem) {
                list.Add(new MallItemData(MallItemType.Coin, one));
            }
            var credit = from x in ZallaDexLogin.GameServer.ExchangeRate where x.to == "credit" && x.@from == "gem" select x;
            foreach (var one in credit) {
                list.Add(new MallItemData(MallItemType.Credit, one));
            }

            for (int i = 0; i < 6; i++) {
                // Gem packs are not server exchange entries; they are built from skus and amt,
                // with to holding the product id.
                list.Add(new MallItemData(MallItemType.Stone, new ZallaDexLogin.ExchangeRate() { to = skus[i], receive = amt[i] }));
            }
            foreach (var one in ZallaDexLogin.GameServer.ExchangeRate) {
                if (wallpaper.Contains(one.to)) {
                    list.Add(new MallItemData(MallItemType.Desk, one));
                } else if (tileback.Contains(one.to)) {
                    list.Add(new MallItemData(MallItemType.Flower, one));
                } else {
                    // Once the save has a current boost id, only that exact entry is listed;
                    // otherwise every id in the boost list is.
                    if (PXSave.instance.xpUp != null) {
                        if (PXSave.instance.xpUp == one.to) {
                            list.Add(new MallItemData(MallItemType.ExpUP, one));
                        }
                    } else if (xpUp.Contains(one.to)) {
                        list.Add(new MallItemData(MallItemType.ExpUP, one));
                    }
                    if (PXSave.instance.coinUp != null) {
                        if (PXSave.instance.coinUp == one.to) {
                            list.Add(new MallItemData(MallItemType.GoldUp, one));
                        }
                    } else if (coinUp.Contains(one.to)) {
                        list.Add(new MallItemData(MallItemType.GoldUp, one));
                    }
                }
            }
            m_DataList = list.ToArray();
        } else {
            switch (i_Type) {
            case MallItemType.FaceImage:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where faceimage.Contains(x.to)
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;
            case MallItemType.CheatItem:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where cheat.Contains(x.to)
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;
            case MallItemType.Coin:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where x.to == "coin" && x.@from == "gem"
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;
            case MallItemType.Credit:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where x.to == "credit" && x.@from == "gem"
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;

            case MallItemType.Stone:
                m_DataList = new MallItemData[6];
                for (int i = 0; i < 6; i++) {
                    m_DataList[i] = new MallItemData(i_Type, new ZallaDexLogin.ExchangeRate() { to = skus[i], receive = amt[i] });
                }
                break;
            case MallItemType.Desk:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where wallpaper.Contains(x.to)
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;
            case MallItemType.Flower:
                m_DataList = (
                    from x in ZallaDexLogin.GameServer.ExchangeRate
                    where tileback.Contains(x.to)
                    select
                        new MallItemData(i_Type, x)
                ).ToArray();
                break;
            case MallItemType.ExpUP:
                // Same current-boost rule as in the all tab.
                if (PXSave.instance.xpUp != null) {
                    m_DataList = (
                        from x in ZallaDexLogin.GameServer.ExchangeRate
                        where x.to == PXSave.instance.xpUp
                        select
                            new MallItemData(i_Type, x)
                    ).ToArray();
                } else {
                    m_DataList = (
                        from x in ZallaDexLogin.GameServer.ExchangeRate
                        where xpUp.Contains(x.to)
                        select
                            new MallItemData(i_Type, x)
                    ).ToArray();
                }
                break;
            case MallItemType.GoldUp:
                if (PXSave.instance.coinUp != null) {
                    m_DataList = (
                        from x in ZallaDexLogin.GameServer.ExchangeRate
                        where x.to == PXSave.instance.coinUp
                        select
                            new MallItemData(i_Type, x)
                    ).ToArray();
                } else {
                    m_DataList = (
                        from x in ZallaDexLogin.GameServer.ExchangeRate
                        where coinUp.Contains(x.to)
                        select
                            new MallItemData(i_Type, x)
                    ).ToArray();
                }
                break;
            }
        }
    }

    #region Purchase
    /// <summary>
    /// Store purchase callback. The product id is split on dots and its third part picks the pack;
    /// for example "tssb.gem.120" gives "120", which credits 1200 gems and adds 30 to the vip
    /// achievement. Unknown ids change nothing.
    /// </summary>
    public static void OnTransactionCompleted(string error, string message) {
        if (error == null) {
            bool success = false;
            // index keeps the full product id for the report below, because message is
            // overwritten.
            string index = message;
            string pay = "0";
            string get = "0";
            string[] str = message.Split('.');
            if (str.Length > 2) {
                message = str[2];
            }
            if (message == "10") {
                success = true;
                pay = "31";
                get = "100";
                PXSave.earnCurrency(InGameCurrency.gem, 100);
            } else if (message == "60") {
                success = true;
                pay = "190";
                get = "600";
                PXSave.earnCurrency(InGameCurrency.gem, 600);
            } else if (message == "120") {
                success = true;
                pay = "380";
                get = "1200";
                PXSave.earnCurrency(InGameCurrency.gem, 1200);
                ZallaDexLogin.GameServer.Achieve["vip"].AsInt += 30;
            } else if (message == "300") {
                success = true;
                pay = "940";
                get = "3300";
                PXSave.earnCurrency(InGameCurrency.gem, 3300);
            } else if (message == "600") {
                success = true;
                pay = "1880";
                get = "7200";
                PXSave.earnCurrency(InGameCurrency.gem, 7200);
            } else if (message == "850") {
                success = true;
                pay = "2660";
                get = "12750";
                PXSave.earnCurrency(InGameCurrency.gem, 12750);
            }
            if (success) {
                TextEffect.Notice(TextLocalization.Language.text("buygem") + ": " + get);
                // Saves and reports only after a recognized pack was credited.
                PXSave.save(true);
                PxTapGameControl.instance.BeforeReportBattle();
                PxTapGameControl.instance.BeforeReportBattleIAP(index, "GoogleIAP", "TWD", pay, get);
            }
        }
    }
    /// <summary>
    /// Second purchase callback: takes the third dot-separated part of the reply and looks it up
    /// among the values of the exchange gem map, then the promo map. A matching value is parsed as
    /// the gem count, so a reply ending in 1280 credits 1280 gems and adds 30 to vip. Values that
    /// do not parse are skipped and the search continues.
    /// </summary>
    public static void MyCardTransactionCompleted(string error, string message) {
        if (error == null) {
            int gem = 0;
            int pay = 0;
            string[] str = message.Split('.');
            if (str.Length > 2) {
                message = str[2];
            }
            bool success = false;
            foreach (var one in MyCardTrade.mapExcGem) {
                if (message == one.Value) {
                    gem = 0;
                    if (int.TryParse(one.Value, out gem)) {
                        success = true;
                        PXSave.earnCurrency(InGameCurrency.gem, gem);
                        if (gem == 1280) {
                            ZallaDexLogin.GameServer.Achieve["vip"].AsInt += 30;
                        }
                        break;
                    }
                }
            }
            if (!success) {
                foreach (var one in MyCardTrade.mapPromo) {
                    if (message == one.Value) {
                        gem = 0;
                        if (int.TryParse(one.Value, out gem)) {
                            success = true;
                            PXSave.earnCurrency(InGameCurrency.gem, gem);
                            break;
                        }
                    }
                }
            }

            if (success) {
                TextEffect.Notice(TextLocalization.Language.text("buygem") + ": " + message);
                PXSave.save(true);
                PxTapGameControl.instance.BeforeReportBattle();
            }
        }
    }
    /// <summary>
    /// Shows a notice and hands the product id to the store controller; the result comes back
    /// through OnTransactionCompleted.
    /// </summary>
    public void confirmBuy(string sku) {
        TextEffect.Notice("Preparing to Purchase");
        IxnoVex.IapController.instance.buy(sku);
    }
    #endregion
}

/// <summary>
/// Content of one button: the tab type used to route its click, plus the exchange entry it shows.
/// </summary>
public struct MallItemData {
    public MallItemType m_ItemType;
    public ZallaDexLogin.ExchangeRate exchange;
    public MallItemData(MallItemType _type, ZallaDexLogin.ExchangeRate _rate) {
        m_ItemType = _type;
        exchange = _rate;
    }
}
