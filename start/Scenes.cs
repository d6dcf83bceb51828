using UnityEngine;
using UnityEngine.StandIn;

namespace Start
{
	/// <summary>The scenes' root objects, as the Unity scenes hold them (the scenes themselves are not written).</summary>
	public static class Scenes
	{
		public static void Register()
		{
			Runtime.AddScene("first", First);
			Runtime.AddScene("loading", Loading);
		}

		/// <summary>The first scene: the loader of the scene "loading".</summary>
		static void First()
		{
			new GameObject("ObbFirstLoadScene").AddComponent<ObbFirstLoadScene>();
		}

		/// <summary>The scene "loading": the game's controllers, forms and panels.</summary>
		static void Loading()
		{
			GameObject loading = new GameObject("Loading");
			loading.AddComponent<Loading>();
			GameObject label = Child(loading, "Label");
			label.AddComponent<UILabel>();
			label.AddComponent<LoadingLabel>();
			label.SetActive(false); // hidden until the game shows it (Loading.WaitShow, Show)
			EventPanel eventPanel = new GameObject("EventPanel").AddComponent<EventPanel>();
			eventPanel.m_ToggleBtn = Child(eventPanel.gameObject, "m_ToggleBtn").AddComponent<UIToggle>();
			eventPanel.m_ToggleBtn.onChange.Add(new EventDelegate(eventPanel, "CheckShowState")); // as the scene wires it
			new GameObject("P5UI_Act").AddComponent<P5UI_Act>();
			// the in-app web page's button (its sprite greys while pressed)
			GameObject webButton = new GameObject("WebviewButton");
			webButton.AddComponent<UISprite>();
			WebviewButton web = webButton.AddComponent<WebviewButton>();
			web.url = "http://www.studio.example/";
			web.sound = "Click";
			// the open tab panels: the current mission, the Facebook invite and share
			P5UI_310_Mission mission = new GameObject("P5UI_310_Mission").AddComponent<P5UI_310_Mission>();
			mission.m_ReceiveButton = Button(mission, "m_ReceiveButton", "Collect");
			new GameObject("P5UI_200").AddComponent<P5UI_200>();

			// the game's title, in the player's language
			GameObject title = new GameObject("Title");
			title.AddComponent<UILabel>();
			AlternativeTerms terms = title.AddComponent<AlternativeTerms>();
			terms.Chinese = "十六張麻將";
			terms.English = "16-Tile Mahjong";

			GameObject hud = new GameObject("PXHUD");
			hud.AddComponent<PXHUD>();
			new GameObject("TextEffect").AddComponent<TextEffect>();
			new GameObject("SprayCGValue").AddComponent<SprayCGValue>();
			BattleScene.Build();
			new GameObject("UITooltip").AddComponent<UITooltip>();
			Mall();

			// the titles: the player's titles to choose from (the choice shows on the HUD), the title tab, the collection
			P5UI_125 titles = Carousel<P5UI_125, TitleItem>("P5UI_125");
			titles.hudTitle = new[] { Child(hud, "titleBack").AddComponent<UISprite>(), Child(hud, "title").AddComponent<UISprite>() };
			titles.taitlePanel = titles.gameObject;
			Carousel<P5UI_125_TitleTab, TitleItem>("P5UI_125_TitleTab");
			new GameObject("TitlePanel").AddComponent<TitlePanel>();

			// the wallpapers the player owns, to choose from
			P5UI_DeskTab desk = Carousel<P5UI_DeskTab, DeskItem>("P5UI_DeskTab");
			// the face images the player owns, to choose from (the choice shows on the face button), and the button
			new GameObject("FaceButton").AddComponent<FaceButton>();
			P5UI_FaceImageItem face = Carousel<P5UI_FaceImageItem, FaceImageItem>("P5UI_FaceImageItem");
			face.facepanel = face.gameObject;

			new GameObject("MjBank").AddComponent<MjBank>();
			Social();
			// the titles, wallpapers and face images: open at the start; a button of the menu opens each again
			GameObject menu = GameObject.Find("Menu");
			UIEventListener.Get(Child(menu, "Titles")).onClick = go => OpenPanelButton.Open(titles);
			UIEventListener.Get(Child(menu, "Wallpapers")).onClick = go => OpenPanelButton.Open(desk);
			UIEventListener.Get(Child(menu, "FaceImages")).onClick = go => OpenPanelButton.Open(face);
			Mahjong();
			MahjongCheats();
		}

		/// <summary>The guild window (my guild with its chat, or the guild list), the friend lists, the mail panel, the profile: closed
		/// until a button of the menu opens one (one at a time); the new-mail badge.</summary>
		static void Social()
		{
			GuildControl guild = new GameObject("Guild").AddComponent<GuildControl>();
			GuildPanel mine = Child(guild.gameObject, "MyGuild").AddComponent<GuildPanel>();
			guild.MyGuild = mine.gameObject;
			mine.myPanel = Child(mine.memberTab = Child(mine.gameObject, "memberTab"), "myPanel").AddComponent<UIPanel>();
			mine.button = Child(mine.myPanel.gameObject, "button").AddComponent<GuildMemberItem>();
			mine.applicantTab = Child(mine.gameObject, "applicantTab");
			mine.applicantTab.SetActive(false);
			mine.myPanel2 = Child(mine.applicantTab, "myPanel2").AddComponent<UIPanel>();
			mine.button2 = Child(mine.myPanel2.gameObject, "button2").AddComponent<GuildMemberItem>();
			mine.button2.selected = Child(mine.button2.gameObject, "selected").AddComponent<UISprite>();
			mine.button2.selected.gameObject.SetActive(false); // applicants are not selected: they have accept and reject
			mine.mottoEdit = Child(mine.mottoPanel = Child(mine.gameObject, "mottoPanel"), "mottoEdit").AddComponent<UIInput>();
			GuildChat chat = Child(mine.gameObject, "GuildChat").AddComponent<GuildChat>();
			chat.myInput = TextInput(chat, "myInput", "OnInputChange", "OnInputSubmit");
			GuildListPanel list = Child(guild.gameObject, "GuildList").AddComponent<GuildListPanel>();
			guild.GuildList = list.gameObject;
			list.myPanel = Child(list.gameObject, "myPanel").AddComponent<UIPanel>();
			list.button = Child(list.myPanel.gameObject, "button").AddComponent<GuildListItem>();
			list.search = TextInput(list, "search", "OnSearchChange", "OnSearchSubmit");
			list.createName = TextInput(list, "createName", "OnCreateChange", "OnCreateSubmit");

			SendMail mail = new GameObject("SendMail").AddComponent<SendMail>();
			mail.receiverID = TextInput(mail, "receiverID", "FixID", null);
			mail.coin = TextInput(mail, "coin", "FixCoin", null);
			GameObject friends = new GameObject("Friends");
			GameObject.Find("NewAtvice").GetComponent<NewAtvice>().m_FriendPanel = friends; // the HUD's friend button opens it too
			ExistFriendPanel exist = Child(friends, "ExistFriend").AddComponent<ExistFriendPanel>();
			exist.m_SendMail = mail;
			FriendRows(exist, exist.buttons, exist.m_DataScrollView = Child(exist.gameObject, "m_DataScrollView"));
			InviteFriendPanel invite = Child(friends, "InviteFriend").AddComponent<InviteFriendPanel>();
			FriendRows(invite, invite.buttons, invite.m_DataScrollView = Child(invite.gameObject, "m_DataScrollView"));
			SearchFriendPanel search = Child(friends, "SearchFriend").AddComponent<SearchFriendPanel>();
			FriendRows(search, search.buttons, search.m_DataScrollView = Child(search.gameObject, "m_DataScrollView"));
			Child(friends, "MjFriend").AddComponent<MjFriend>();
			GameObject profile = new GameObject("MjProfile");
			profile.AddComponent<MjProfile>();

			GameObject menu = new GameObject("Menu");
			GameObject[] panels = { guild.gameObject, friends, mail.gameObject, profile };
			string[] buttons = { "Guild", "Friends", "Mail", "Profile" };
			for (int i = 0; i < panels.Length; i++)
			{
				GameObject panel = panels[i];
				panel.SetActive(false);
				UIEventListener.Get(Child(menu, buttons[i])).onClick = go => OpenPanelButton.Open(panel);
			}

			// the new-mail badge on the mail box's button; the mail box (not in the scripts) is closed
			NewMail badge = new GameObject("NewMail").AddComponent<NewMail>();
			(badge.m_NewMailMask = Child(badge.gameObject, "m_NewMailMask").AddComponent<UISprite>()).gameObject.SetActive(false);
			(badge.m_MailPanel = Child(badge.gameObject, "m_MailPanel")).SetActive(false);
		}

		/// <summary>The table's cheat parts, hidden until a cheat mode shows them: the cheat button, which opens the cheat panel (its
		/// panels 0-2), the start-hand presets, the tile swap's panel (its gem cost, swap and done buttons); the score board's next and quit.</summary>
		static void MahjongCheats()
		{
			MjGameControl table = GameObject.Find("MjGameControl").GetComponent<MjGameControl>();
			table.cheatControl = Hidden<CheatControl>(table.gameObject, "cheatControl");
			for (int i = 0; i < 3; i++) table.cheatControl.panels[i] = Child(table.cheatControl.gameObject, "panels[" + i + "]");
			table.cheatControl.sureWinButton = Button(table.cheatControl, "sureWinButton", "SureWin");
			(table.cheatButton = Child(table.gameObject, "cheatButton")).SetActive(false);
			UIEventListener.Get(table.cheatButton).onClick = go => table.cheatControl.SetActive(true);
			table.startHandCheat = Hidden<StartHandControl>(table.gameObject, "startHandCheat");
			(table.godModePanel = Child(table.gameObject, "godModePanel")).SetActive(false);
			table.gemCostLabel = Child(table.godModePanel, "gemCostLabel").AddComponent<UILabel>();
			Button(table, "swapButton", "ChangeTiles", table.godModePanel);
			table.godModeStartButton = Button(table, "godModeStartButton", "FinishCheat", table.godModePanel);
			(table.bountyTab = Child(table.gameObject, "bountyTab")).SetActive(false); // the bounty tiles of an online plus game
			table.scoring.nextButton = Button(table, "nextButton", "NextMatch", table.scoring.gameObject);
			table.scoring.quitButton = Button(table, "quitButton", "ReturnToMenu", table.scoring.gameObject);
		}

		/// <summary>The mahjong hall, closed until the menu's MainHall button opens it; the table, which MjGameControl hides until a
		/// game starts, with its buttons, HUD and score board hidden.</summary>
		static void Mahjong()
		{
			// three stage buttons, each with its stage's words in the Chinese and the English layout
			MainHall hall = new GameObject("MainHall").AddComponent<MainHall>();
			hall.m_ItemList = new MainHallButton[3];
			for (int i = 0; i < 3; i++)
			{
				MainHallButton button = hall.m_ItemList[i] = Child(hall.gameObject, "m_ItemList[" + i + "]").AddComponent<MainHallButton>();
				GameObject tw = Child(button.gameObject, "tw"), en = Child(button.gameObject, "en");
				for (int j = 0; j < 4; j++) button.tw_word[j] = Child(tw, "tw_word[" + j + "]").AddComponent<UISprite>();
				for (int j = 0; j < 3; j++) button.en_word[j] = Child(en, "en_word[" + j + "]").AddComponent<UISprite>();
			}
			hall.gameObject.SetActive(false);
			UIEventListener.Get(Child(GameObject.Find("Menu"), "MainHall")).onClick = go => OpenPanelButton.Open(hall.gameObject);
			// the special rooms (the special stage, practice, the online games, the four-game stakes): the panel open at the start (so it
			// wakes: the score board reads its stake from it) until another panel opens; the menu's InTime button opens it again
			P5UI_301_InTime inTime = new GameObject("P5UI_301_InTime").AddComponent<P5UI_301_InTime>();
			inTime.m_ItemList = new InTimeItem[9];
			inTime.gogotoshop = Child(inTime.gameObject, "gogotoshop");
			foreach (int need in new[] { 0, 1000, 5000, 10000, 20000 })
			{
				UILabel label = Child(inTime.gogotoshop, "lalabel" + need).AddComponent<UILabel>();
				label.text = need == 0 ? "Not enough coins" : "Needs " + need.ToString("N0") + " coins";
				typeof(P5UI_301_InTime).GetField("lalabel" + need).SetValue(inTime, label);
			}
			inTime.gogotoshop.SetActive(false);
			(inTime.bgshow = Child(inTime.gameObject, "bgshow")).SetActive(false);
			OpenPanelButton.Open(inTime);
			UIEventListener.Get(Child(GameObject.Find("Menu"), "InTime")).onClick = go => OpenPanelButton.Open(inTime);

			new GameObject("TileSprite").AddComponent<TileSprite>();
			new GameObject("MjDiscard").AddComponent<MjDiscard>();
			MjGameControl table = new GameObject("MjGameControl").AddComponent<MjGameControl>();
			for (int i = 0; i < 4; i++) table.Kong[i] = Hidden<MeldButton>(table.gameObject, "Kong[" + i + "]");
			for (int i = 0; i < 3; i++) table.Chow[i] = Hidden<MeldButton>(table.gameObject, "Chow[" + i + "]");
			table.Pong = Hidden<MeldButton>(table.gameObject, "Pong");
			table.CancelMeld = Hidden<MeldButton>(table.gameObject, "CancelMeld");
			table.ReachButton = Hidden<MeldButton>(table.gameObject, "ReachButton");
			table.WinButton = Hidden<MeldButton>(table.gameObject, "WinButton");
			table.SelfWinButton = Hidden<MeldButton>(table.gameObject, "SelfWinButton");
			table.gameHUD = Hidden<P5UI_MA2_PlayerInfo>(table.gameObject, "gameHUD");
			table.scoring = Hidden<MjScoring>(table.gameObject, "scoring");

			// the room lists (a row a room, cloned from the hidden template; its players popup) and the custom room form, whose
			// button "create" in each list opens it: closed until the menu's MjRoomList or CheatRoomList button opens one
			CustomizeMatch custom = new GameObject("CustomizeMatch").AddComponent<CustomizeMatch>();
			Button(custom, "confirm", "Confirm");
			Child(custom.gotoshop = Child(custom.gameObject, "gotoshop"), "Label").AddComponent<TextLocalization.LocalizedLabel>().key = "cannotAfford";
			custom.gotoshop.SetActive(false); // shown when the stake is more than the coins allow
			custom.gameObject.SetActive(false);
			MjRoomList rooms = new GameObject("MjRoomList").AddComponent<MjRoomList>();
			(rooms.template = Hidden<MjRoomItem>(rooms.gameObject, "template")).gameObject.AddComponent<UISprite>();
			rooms.showPlayer = Hidden<MjShowPlayer>(rooms.gameObject, "showPlayer");
			CheatRoomList cheatRooms = new GameObject("CheatRoomList").AddComponent<CheatRoomList>();
			(cheatRooms.template = Hidden<CheatRoomItem>(cheatRooms.gameObject, "template")).gameObject.AddComponent<UISprite>();
			cheatRooms.showPlayer = Hidden<MjShowPlayer>(cheatRooms.gameObject, "showPlayer");
			foreach (GameObject list in new[] { rooms.gameObject, cheatRooms.gameObject })
			{
				list.SetActive(false);
				UIEventListener.Get(Child(list, "create")).onClick = go => OpenPanelButton.Open(custom);
				UIEventListener.Get(Child(GameObject.Find("Menu"), list.name)).onClick = go => OpenPanelButton.Open(list);
			}
		}

		static T Hidden<T>(GameObject parent, string name) where T : Component
		{
			GameObject go = Child(parent, name);
			go.SetActive(false);
			return go.AddComponent<T>();
		}

		static UIInput TextInput(MonoBehaviour owner, string name, string onChange, string onSubmit)
		{
			UIInput input = Child(owner.gameObject, name).AddComponent<UIInput>();
			input.onChange.Add(new EventDelegate(owner, onChange));
			if (onSubmit != null) input.onSubmit.Add(new EventDelegate(owner, onSubmit));
			return input;
		}

		/// <summary>The mall: the category list runs OnOptionSelect; the tiles sit in the scroll view; the "buy gems" popup starts hidden; a MyCard button.</summary>
		static void Mall()
		{
			P5UI_210_Mall mall = new GameObject("P5UI_210_Mall").AddComponent<P5UI_210_Mall>();
			mall.m_ScrollView = Child(mall.gameObject, "m_ScrollView").AddComponent<UIScrollView>();
			mall.m_ScrollPanel = mall.m_ScrollView.gameObject.AddComponent<UIPanel>();
			mall.buttonTemplate = Child(mall.m_ScrollView.gameObject, "buttonTemplate").AddComponent<MallItem>();
			mall.m_OptionUI = Child(mall.gameObject, "m_OptionUI").AddComponent<UIPopupList>();
			mall.m_OptionUI.onChange.Add(new EventDelegate(mall, "OnOptionSelect"));
			mall.m_GoGemBuy = Child(mall.gameObject, "m_GoGemBuy");
			Child(mall.m_GoGemBuy, "Label").AddComponent<TextLocalization.LocalizedLabel>().key = "cannotAffordGem";
			Child(mall.m_GoGemBuy, "P5UI_210gobuygem").AddComponent<P5UI_210gobuygem>();
			mall.m_GoGemBuy.SetActive(false);
			Child(mall.gameObject, "MyCardTrade").AddComponent<MyCardTrade>(); // the MyCard button of the smallest pack
		}

		/// <summary>A carousel panel: a scroll view that centres on a child, holding the first cell.</summary>
		static T Carousel<T, TItem>(string name) where T : Component where TItem : Component
		{
			T panel = new GameObject(name).AddComponent<T>();
			GameObject scroll = Child(panel.gameObject, "m_ScrollView");
			scroll.AddComponent<UIPanel>();
			typeof(T).GetField("m_ScrollView").SetValue(panel, scroll.AddComponent<UIScrollView>());
			typeof(T).GetField("m_ScrollCenter").SetValue(panel, scroll.AddComponent<UICenterOnChild>());
			typeof(T).GetField("m_ItemList").SetValue(panel, new[] { Child(scroll, "m_ItemList[0]").AddComponent<TItem>() });
			return panel;
		}

		/// <summary>Six friend rows in the list's scroll view, their buttons wired as the row prefab wires them.</summary>
		static void FriendRows(MonoBehaviour panel, FriendButt[] rows, GameObject scrollView)
		{
			for (int i = 0; i < rows.Length; i++)
			{
				FriendButt row = rows[i] = Child(scrollView, "buttons[" + i + "]").AddComponent<FriendButt>();
				row.m_ManagerPanel = panel.gameObject;
				row.m_deleteButton = Button(row, "m_deleteButton", "OnDelButtonClick");
				row.m_inviteButton = Button(row, "m_inviteButton", "OnInviteButtonClick");
				row.m_acceptButton = Button(row, "m_acceptButton", "OnAcceptButtonClick");
				row.m_refuseButton = Button(row, "m_refuseButton", "OnRefuseButtonClick");
				row.m_cancelButton = Button(row, "m_cancelButton", "OnCancelButtonClick");
				row.mailButton = Button(row, "mailButton", "OnMailButtonClick");
			}
		}

		static GameObject Button(MonoBehaviour target, string name, string method, GameObject parent = null)
		{
			GameObject go = Child(parent ?? target.gameObject, name);
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
			return go;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}
	}
}
