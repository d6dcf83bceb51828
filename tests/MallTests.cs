using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	public class MallTests
	{
		/// <summary>
		/// Path of the first item shown; show on it prints the item's name, its price and any owned
		/// count.
		/// </summary>
		const string Tile = "P5UI_210_Mall/m_ScrollView/buttonTemplate";

		// currency the player holds on the server and in the save
		static void Give(string stat, int amount)
		{
			// Earns both on the server and in the save so the two figures agree; the stat name is
			// parsed as an InGameCurrency for the save.
			GameServer.statsQuery(new StatsQuery(StatsAction.earn, stat, amount), GameServer.EmptyCallback);
			PXSave.earnCurrency(stat.ParseEnum<InGameCurrency>(), amount);
		}

		static Play Tab(string tab)
		{
			Play play = new Play().Loaded();
			play.Do("send P5UI_210_Mall/m_OptionUI set_value " + tab);
			return play;
		}

		static void Buy(Play play)
		{
			play.Do("click " + Tile);
			play.Do("click ConfirmationWindow/m_YesButton");
		}

		[Fact]
		public void MallListsACategoryAndScrollsThroughIt()
		{
			Play play = Tab("Coin boosts");
			Assert.Equal(Tile + "/m_Name: Coin boost ×1.1\n" + Tile + "/m_Price: 10 gem\n", play.Do("show " + Tile));
			// Six clicks right make ×1.2 the first item; three clicks back bring ×1.1 to the front
			// again.
			for (int i = 0; i < 6; i++) play.Do("click P5UI_210_Mall/m_RightArrowButton");
			Assert.StartsWith(Tile + "/m_Name: Coin boost ×1.2\n", play.Do("show " + Tile));
			for (int i = 0; i < 3; i++) play.Do("click P5UI_210_Mall/m_LeftArrowButton");
			Assert.StartsWith(Tile + "/m_Name: Coin boost ×1.1\n", play.Do("show " + Tile));
		}

		[Fact]
		public void GemsBuyCoinsAndItemsOrTheBuyGemsPromptShows()
		{
			Play play = Tab("Coins");
			// With no gems the buy opens the buy-gems prompt and gives no coins.
			Buy(play);
			Assert.NotNull(GameObject.Find("P5UI_210_Mall/m_GoGemBuy"));
			Assert.Equal(0, (double)PXSave.instance.coin);

			Give("gem", 120);
			// Coins cost 10 gems here: 120 − 10 = 110, the same on the save and on the server.
			Buy(play);
			Assert.Equal(1000, (double)PXSave.instance.coin);
			Assert.Equal(110, (double)PXSave.instance.gem);
			Assert.Equal(110, GameServer.playerStats["gem"].AsInt);

			play.Do("send P5UI_210_Mall/m_OptionUI set_value Portraits");
			// Portrait 2 costs 100 gems, which leaves 10, and the item now shows owned x1.
			Buy(play);
			Assert.Equal("TextEffect/m_Label: You got Portrait 2!\n", play.Do("show TextEffect"));
			Assert.Equal(Tile + "/m_Name: Portrait 2\n" + Tile + "/m_Price: 100 gem\n" + Tile + "/m_Owned: x1\n", play.Do("show " + Tile));
			Assert.Equal(10, (double)PXSave.instance.gem);

			play.Do("send P5UI_210_Mall/m_OptionUI set_value Coin boosts");
			// The last 10 gems buy the first coin boost, which sets coinUp, and no cloned item
			// rows remain.
			Buy(play);
			Assert.Equal("ITC00", PXSave.instance.coinUp);
			Assert.Null(GameObject.Find("P5UI_210_Mall/m_ScrollView/buttonTemplate(Clone)"));
		}

		[Fact]
		public void StoreAnswersUnpaidAndGoBuyGemsOpensTheGemTab()
		{
			Play play = Tab("Gems");
			Assert.StartsWith(Tile + "/m_Name: 100 Gems\n", play.Do("show " + Tile));
			// An unpaid store answer only shows the preparing text: no gems are added and no
			// receipt is kept under lastt.
			play.Do("click " + Tile);
			Assert.Equal("TextEffect/m_Label: Preparing to Purchase\n", play.Do("show TextEffect"));
			Assert.Equal(0, (double)PXSave.instance.gem);
			Assert.False(PlayerPrefs.HasKey("lastt"));

			play.Do("send P5UI_210_Mall/m_OptionUI set_value All");
			play.Do("click " + Tile); // a face image for gems the player lacks
			play.Do("click ConfirmationWindow/m_YesButton");
			// The prompt's button switches the mall to the Gems tab; a second later the prompt and
			// the loading screen are both gone.
			play.Do("click P5UI_210_Mall/m_GoGemBuy/P5UI_210gobuygem/gobuygem");
			Assert.StartsWith(Tile + "/m_Name: 100 Gems\n", play.Do("show " + Tile));
			play.Do("wait 1");
			Assert.Null(GameObject.Find("P5UI_210_Mall/m_GoGemBuy"));
			Assert.False(Loading.isShowing);
		}

		[Fact]
		public void PaidPurchaseStillNeedsTheServersVerification()
		{
			Play play = Tab("Gems");
			AndroidInAppPurchaseManager.TestPay("tssb.gem.10");
			play.Do("click " + Tile);
			Assert.Equal("ConfirmationWindow/m_Message: Purchase verification failed. Retry?\n", play.Do("show ConfirmationWindow"));
			// A receipt stays under lastt while verification has not passed.
			Assert.StartsWith("1000", PlayerPrefs.GetString("lastt"));
			play.Do("click ConfirmationWindow/m_YesButton"); // the retry is refused again
			play.Do("click ConfirmationWindow/m_NoButton");
			Assert.Equal(0, (double)PXSave.instance.gem);
			Assert.Equal(0, GameServer.playerStats["gem"].AsInt);

			play.Restart(); // the kept receipt is sent again at the start, and refused
			play.Loaded();
			Assert.Equal("ConfirmationWindow/m_Message: Purchase verification failed. Retry?\n", play.Do("show ConfirmationWindow"));
		}

		[Fact]
		public void MyCardPaymentFailsOrIsCancelledWithoutGems()
		{
			Play play = new Play().Loaded();
			play.Do("click P5UI_210_Mall/MyCardTrade");
			Assert.Equal("TextEffect/m_Label: Payment error 1: the order could not be made.\n", play.Do("show TextEffect"));
			// A payment callback with pay result 3 is shown as error 3.
			play.Do("send P5UI_210_Mall/MyCardTrade PayCompleted {\"returnCode\":\"1\",\"payResult\":\"3\"}");
			Assert.Equal("TextEffect/m_Label: Payment error 3: the payment could not be checked.\n", play.Do("show TextEffect"));
			play.Do("send P5UI_210_Mall/MyCardTrade PayCancel");
			Assert.Equal("TextEffect/m_Label: The payment was cancelled.\n", play.Do("show TextEffect"));
			Assert.Equal(0, (double)PXSave.instance.gem);
		}

		[Fact]
		public void AppliedTitleShowsOnTheHudAndTheServerAndTheCollection()
		{
			Play play = new Play().Loaded();
			// A reported win and a trophy query for the title id are stored on the server; the
			// restart then loads them.
			JSONClass won = new JSONClass();
			won["winner"].AsInt = 1;
			GameServer.reportBattle(won, (e, m) => { });
			GameServer.trophyQuery("TLE00001", GameServer.EmptyCallback);
			play.Restart();
			play.Loaded();

			// Steps to the next title and applies it. The save, both HUD sprites and the nick on
			// the server change, and the panel closes.
			play.Do("click P5UI_125/m_RightButton");
			play.Do("click P5UI_125/m_ApplyButton");
			Assert.Equal("TLE00001", PXSave.instance.playerTitle);
			Assert.Equal("TLEBG01", GameObject.Find("PXHUD/titleBack").GetComponent<UISprite>().spriteName);
			Assert.Equal("TLE00001", GameObject.Find("PXHUD/title").GetComponent<UISprite>().spriteName);
			// The server keeps the nick as name|title.
			Assert.Contains("\"nick\":\"Player1|TLE00001\"", File.ReadAllText(Path.Combine(play.Data, "server.json")));
			Assert.Null(GameObject.Find("P5UI_125"));

			UISprite[] sprites = GameObject.Find("TitlePanel").GetComponentsInChildren<UISprite>();
			Assert.Equal(new[] { Color.white, Color.white, Color.gray, Color.gray, Color.gray, Color.gray }, System.Array.ConvertAll(sprites, s => s.color));
			play.Do("click TitlePanel/template");
			Assert.Equal("UITooltip/text: First Win\n", play.Do("show UITooltip"));
		}

		[Fact]
		public void ChosenFaceImageIsKeptAndWallpapersListTheOwned()
		{
			Play play = new Play().Loaded();
			Give("coin", 5000);
			Give("gem", 100);
			// Buys a wallpaper and a face image on the server with the coins and gems given, then
			// restarts so that the load lists them.
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, "PICITD03", 1), GameServer.EmptyCallback);
			GameServer.itemQuery(new ItemQuery(ItemAction.buy, "FaceImage02", 1), GameServer.EmptyCallback);
			play.Restart();
			play.Loaded();

			// Only owned wallpapers are listed, 1 and 3.
			Assert.Equal("P5UI_DeskTab/m_ScrollView/m_ItemList[0]/m_Name: Wallpaper 1\nP5UI_DeskTab/m_ScrollView/m_ItemList[0](Clone)/m_Name: Wallpaper 3\n", play.Do("show P5UI_DeskTab"));
			play.Do("click P5UI_DeskTab/m_LeftButton");
			Assert.Equal(1, GameObject.Find("P5UI_DeskTab").GetComponent<P5UI_DeskTab>().m_NowSelectIndex);
			play.Do("click P5UI_FaceImageItem/m_LeftButton");
			play.Do("click P5UI_FaceImageItem/m_ApplyButton");
			// The applied face image choice is kept in PlayerPrefs as 1.
			Assert.Equal(1, PlayerPrefs.GetInt("faceimage"));
			Assert.Equal("FaceButton/facelabel: 顯示FB頭像\n", play.Do("show FaceButton"));
			Assert.Null(GameObject.Find("P5UI_FaceImageItem"));
		}

		[Fact]
		public void BankCoinsAccrueAndUpgradingRaisesTheProduction()
		{
			Play play = new Play().Loaded();
			// Moves the server clock two hours ahead; collecting then yields 40 to 41 coins.
			GameServer.Shift = System.TimeSpan.FromHours(2);
			play.Do("send MjBank Collect");
			Assert.InRange((double)PXSave.instance.coin, 40, 41);

			play.Do("send MjBank Upgrade");
			play.Do("click ConfirmationWindow/m_YesButton");
			// Upgrading with only about 40 coins is refused.
			Assert.Equal("TextEffect/m_Label: Not enough coins\n", play.Do("show TextEffect"));

			Give("coin", 400);
			play.Do("send MjBank Upgrade");
			play.Do("click ConfirmationWindow/m_YesButton");
			// Everything from timerLabel onward is cut off because the timer text changes with
			// time. Level 2 shows 40 now and 60 at the next level.
			Assert.Equal("MjBank/lvLabel: Lv2\nMjBank/des: Coins made\n40\nCoins made at the next level\n60\n", play.Do("show MjBank").Split("MjBank/timerLabel")[0]);
			// The upgrade took 400 of the 440 or so coins, leaving the earlier 40 to 41.
			Assert.InRange((double)PXSave.instance.coin, 40, 41);
		}
	}
}
