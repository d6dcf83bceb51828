/*
 * Runs a four-seat mahjong table in two ways. In single-player, StartGame rolls dice in
 * StartSequence and then runs the GameFlow coroutine, which draws from the static drawPool through
 * TopTile and its siblings, and NextMatch moves the dealer and round between hands. In
 * multiplayer, CreateGame, JoinGame or StartGame register EventReceived with the room connection.
 * EventReceived runs setup events such as nick, order and startHand at once and queues play events
 * in actionQueue, which MultiLoop consumes one at a time. The step field makes StartMulti and
 * MultiFlow wait for the order and startHand events, and player choices go back to the room as
 * queries from Meld, Reach and SendThrow. The static east, round, game and chain values are shared
 * by both paths and by the scoring screen.
 */
using GameSecurity;
using System;
using System.Collections;
using System.Collections.Generic;
using ZalladexConnection;
using ZallaDexLogin;
using SimpleJSON;
using System.Linq;
using UnityEngine;

/// <summary>
/// Giant game management class
/// </summary>
public class MjGameControl : MBehaviour
{
    // Some global properties
    public static GameMode GameMode = GameMode.SinglePlayer;
    /// <summary>
    /// This list contains the drawable tiles from the pool.
    /// Count of this list is the count of tiles left to be drawn.
    /// </summary>
    private static List<int> drawPool = new List<int>();

    /// <summary>
    /// Set in Awake. The static members (TopTile, CheatTile, playSoundList and others) reach
    /// labels, hands and coroutines through it, so they need Awake to have run first.
    /// </summary>
    public static MjGameControl instance;
    /// <summary>
    /// Count of consecutive hands kept by the same dealer. NextMatch adds one when the dealer wins
    /// or the hand is drawn and resets it to 0 otherwise; in multiplayer it is overwritten from the
    /// server's "next" and "points" events.
    /// </summary>
    public static GameSecurity.safeInt chain = new safeInt(0);

    // HUD and UI handler
    public P5UI_MA2_PlayerInfo gameHUD;
    /// <summary>
    /// Receives winner, loser, dealer seat, chain and point bits in CheckHand. It also owns the
    /// next, quit and check buttons that NextMatch hides while it waits for the server.
    /// </summary>
    public MjScoring scoring;

    // Hands and tags
    public MjHand[] players = new MjHand[4];
    /// <summary>
    /// Names by local seat, where index 0 is the local player. GameFlow feeds them to the name
    /// tags; multiplayer copies pNames into it.
    /// </summary>
    public static string[] playerNames = new string[4];
	/// <summary>
	/// Seat whose Win() was last triggered. It is set next to every Win() call in both flows and in
	/// CheckHand.
	/// </summary>
	public int winPlayerSeat = 0;
    public MjNameTag[] nameTags = new MjNameTag[4];
    public int pictureID;

    // Turn handling staffs
    public UISprite roundBanner;
    public GameObject[] roundSprite = new GameObject[4];
    public GameObject[] gameSprite = new GameObject[4];

    // Buttons
    public MeldButton[] Kong = new MeldButton[4];
    public MeldButton Pong;
    public MeldButton[] Chow = new MeldButton[3];
    public MeldButton CancelMeld;
    public MeldButton ReachButton;
    public MeldButton WinButton;
	public MeldButton SelfWinButton;

    // Tile pool handler
    public UILabel tileLeftLabel;
	/// <summary>
	/// One counter per tile face, 34 in all. Each starts at 4 and is refilled with 4 whenever a new
	/// pool is built.
	/// </summary>
	public static int[] TileLeft;
	// Cheat Panel
	public GameObject godModePanel;
	public GameObject godModeStartButton;
	public UILabel gemCostLabel;
	// Auto Button
	public GameObject autoOnButton;
	public GameObject autoOffButton;
	/// <summary>
	/// True while the room plays for this player. NextMultiMatch reads it to show the off button
	/// again after a hand.
	/// </summary>
	private bool autoing;
	// Multiplayer Handling
	public CountDownLabel waitPlayers;
	public CountDownLabel waitAction;
	public GameObject leaveRoomButton;
	public StartHandControl startHandCheat;
	public GameObject cheatButton;
	public CheatControl cheatControl;
	public EmojiControl emojiControl;
	/// <summary>
	/// Name of the prepared starting hand that GameFlow deals to seat 0, e.g. "SH002". Null means a
	/// normal deal.
	/// </summary>
	public static string startCheat = null;
	/// <summary>
	/// Seconds given to the waitAction countdown before the default discard, meld or reach fires.
	/// It comes from the server's timeLimit, and 8 is used when that is absent.
	/// </summary>
	private int actionTime = 8;
	// Temp Var for Multi Tile Count;
	private int multiTileLeft;
	
    // Game seat direction flags
    public static int east;
    /// <summary>
    /// round is the prevailing wind index and game is the hand index within it; both run 0–3. They
    /// index direction, roundSprite and gameSprite, so a value outside 0–3 would throw there. east
    /// is the local seat of the dealer, or of server order index 0.
    /// </summary>
    public static int round;
    public static int game;
    /// <summary>
    /// Seat that dealt first. In single-player, when the dealer position comes back to it the round
    /// wind advances.
    /// </summary>
    public static int firstEast;

    // Misc
    private string[] soundIDs = { "a", "b", "c", "d", "e", "f", "g", "h" };
    /// <summary>
    /// Multiplayer names in local seat order starting with the local player. nick appends in join
    /// order; order, drop and resume rebuild it.
    /// </summary>
    public static List<string> pNames = new List<string>();
    /// <summary>
    /// First four entries of the shuffled soundIDs. Only soundID[0] is used in the shown code, as
    /// the voice suffix for announcer clip names.
    /// </summary>
    public static string[] soundID = { "a", "b", "c", "d" };
    /// <summary>
    /// Result voice group picked in changeSoundID from soundID[0].
    /// </summary>
    public static string resultSound = "a";
    public static int host;
    public UIAtlas[] UIAtlases;
    public UIAtlas[] MJAtlases;

    public GameObject bountyTab;
    public UI2DSprite[] bountySprites = new UI2DSprite[2];
    /// <summary>
    /// Two tile faces received in the "bounty" event. MultiFlow shows them only when
    /// MainHall.MjPlus is set.
    /// </summary>
    [System.NonSerialized] public int[] bountyFace = new int[2];

    public GameObject faceObj;

    public GameObject bg;

    public GameObject restartObjOne;
    public GameObject restartObjTwo;
    public GameObject restartBGBG;
    public GameObject restartCheatRoomOne;
    public GameObject restartCheatRoomTwo;


    // Meld speech button alignment
    private Dictionary<int, Vector3> meldButtonPosition = new Dictionary<int, Vector3>()
        {
            { 10, new Vector3( 142.6f, -136f, 0)}, // gangs
            
            { 20, new Vector3( 142.6f, -136f, 0)}, // pongs
            { 21, new Vector3( 142.6f,    0f, 0)},

            { 30, new Vector3( 142.6f, -136f, 0)}, // chows
            { 31, new Vector3( 142.6f,    0f, 0)},
            { 32, new Vector3( 142.6f,  136f, 0)},

            { 40, new Vector3(-117.4f, -136f, 0)}, // gang & win
            { 41, new Vector3(-117.4f,    0f, 0)},
            { 42, new Vector3(-117.4f,  136f, 0)},
            { 43, new Vector3( 402.6f,  -73f, 0)},

            { 50, new Vector3(-117.4f, -136f, 0)}, // chow & win
            { 51, new Vector3(-117.4f,    0f, 0)},
            { 52, new Vector3(-117.4f,  136f, 0)},
            { 53, new Vector3( 402.6f,  -73f, 0)},
            { 54, new Vector3( 402.6f,   73f, 0)}
        };

    // Multiplayer Handling
    private int turn;
    /// <summary>
    /// Seat that made the last discard. GameFlow skips it when checking claims, and single-player
    /// CheckHand uses it as the loser of a discard win.
    /// </summary>
    [System.NonSerialized] public int oldTurn;

    /// <summary>
    /// True while meld, reach or win buttons are up. GameFlow spins on it, and MeldSequence or
    /// DrawKongSequence clears it after the choice.
    /// </summary>
    [System.NonSerialized] public bool melding = false;
    /// <summary>
    /// Last choice made through the buttons: 0 is pass, 6 is win and 7 is reach. GameFlow also uses
    /// 2 as a "check again" marker, so a concealed kong (DrawKongSequence sets 2) makes the reach
    /// loop run once more.
    /// </summary>
    [System.NonSerialized] public int lastMeld = 0;

    private bool gameEnded = false;
    /// <summary>
    /// Faces the local player may declare as concealed kongs. ReachCheck fills it in single-player
    /// and the server list fills it in multiplayer; Kong[i] and DrawKong index into it.
    /// </summary>
    private List<MjTile> gongFace;
    /// <summary>
    /// Winning local seat for the current hand, or -1 for a draw. In single-player NextMatch reads
    /// it to decide whether the dealer stays.
    /// </summary>
    private int winner = -1;
    private int loser = -1;
    private bool firstRound = true;

    public static string xpUp;
    public static string coinUp;
    private bool bgmFast = false;
    private bool bgmStart = false;
    /// <summary>
    /// Multiplayer setup phase. It is 0 while players join, 1 after the "order" event and 2 after
    /// "startHand". nick ignores joins once it is above 0, and endGame resets it.
    /// </summary>
    private int step = 0;
    /// <summary>
    /// Tile of the last multiplayer meld prompt or meld. ShowMeld uses it for button sprites when
    /// not in single-player.
    /// </summary>
    public static MjTile LastTile;

    // Multiplayer
    private Dictionary<int, string> nicks;
    /// <summary>
    /// Numeric id of the local player. The login id string is parsed with its dots removed, and it
    /// is the key used to find the local player in the server's seat orders.
    /// </summary>
    private int pid;
    /// <summary>
    /// Player ids by local seat, where index 0 is the local player. It is filled by order and
    /// resume.
    /// </summary>
    private int[] playersID = new int[4];
    private bool gameReady = false;

    /// <summary>
    /// Event name to handler. Events named here run as soon as they arrive; any other named event
    /// waits in actionQueue for MultiLoop.
    /// </summary>
    private Dictionary<string, GenericCallback<JSONClass>> methods = new Dictionary<string, GenericCallback<JSONClass>>();
    /// <summary>
    /// Play events in arrival order. MultiLoop removes the head only after that event's animation
    /// coroutine has finished, so events stay ordered.
    /// </summary>
    private List<JSONClass> actionQueue = new List<JSONClass>();
    public static int circle;

    /// <summary>
    /// Tiles picked for the next paid swap, and the cost multiplier. The multiplier starts at 1 and
    /// doubles after each paid swap.
    /// </summary>
    private GameSecurity.safeInt changeCount;
    private GameSecurity.safeInt changeRound;
    private GameSecurity.safeInt gemCost;
    private string[] direction = new string[] { "東", "南", "西", "北" };
    /// <summary>
    /// Pool id held back for a cheat draw, where 0 means none. TopTile and BottomTile step around
    /// it, and ReservedTile hands it out and clears it.
    /// </summary>
    private static int reserved = 0;

    /// <summary>
    /// Set after a short loss of focus. MultiLoop then replays queued events silently until it has
    /// caught up; resumed marks that the wait for the queue to settle has been done.
    /// </summary>
    private bool resumingFromPause = false;
    private bool resumed = false;

    private System.DateTime suspendTime;
    /// <summary>
    /// Becomes true on the first loss of focus, so a focus gain before that is ignored.
    /// </summary>
    private bool restartInit = false;

    /// <summary>
    /// Maps a server order index to a local seat. With the local player at server index 1, order
    /// sets east to 3, so index 1 maps to seat 0 and index 2 to seat 1.
    /// </summary>
    private int SeatOf(int pos){ return (pos + east) % 4; }

    /// <summary>
    /// Sets up static state before a multiplayer match. God mode is turned off and extraStage is
    /// set to the number of stage thresholds the coin total reaches.
    /// </summary>
    public static void PrepareMultiplayer(GameMode mode)
    {
        GameMode = mode;
        MainHall.godMode = 0;

        int stageIdx = 0;
        // Counts thresholds PointValue(n)*50 for n = 1, 2, … that coin still meets, up to 38. With
        // coin between the first and second threshold the result is 1.
        while (stageIdx < 38 && PXSave.instance.coin >= MjConfig.PointValue(stageIdx + 1) * 50)
            stageIdx++;
        MainHall.extraStage = stageIdx;
        MainHall.eStageDiff = 19;
        MainHall.xUp = "";
        MainHall.cUp = "";
        OpenPanelButton.Open(null);
        PXHUD.instance.SetActive(false);
    }

    /// <summary>
    /// Runs once per component. The event table has to be filled here, before any room callback can
    /// reach EventReceived, and Dictionary.Add would throw on a repeated name.
    /// </summary>
    void Awake()
    {
        instance = this;
        winPlayerSeat = 0;
        
        createPool();

        // Pools tile sprites by style and pools dice and effect objects. Later code takes them
        // with GetObj or by name, for example in StartSequence and PlayGFX.
        ObjectPool.instance.RegisterObj<SpriteSet>("stand", "Tile/", 17);

        ObjectPool.instance.RegisterObj<SpriteSet>("standL", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("standR", "Tile/", 17);
        ObjectPool.instance.RegisterObj<SpriteSet>("standU", "Tile/", 17);

        ObjectPool.instance.RegisterObj<SpriteSet>("faceup", "Tile/", 100);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupL", "Tile/", 25);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupR", "Tile/", 25);
        ObjectPool.instance.RegisterObj<SpriteSet>("faceupU", "Tile/", 25);

        ObjectPool.instance.RegisterObj<SpriteSet>("facedown", "Tile/", 20);
        ObjectPool.instance.RegisterObj<SpriteSet>("facedownU", "Tile/", 20);
        ObjectPool.instance.RegisterObj<SpriteSet>("facedownLR", "Tile/", 40);

        
        ObjectPool.instance.RegisterObj<DiceRoll>("dice", "GFX/", 3);
        ObjectPool.instance.RegisterObj<GFX>("win", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("drawWin", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("lose", "GFX/", 1);
        ObjectPool.instance.RegisterObj<GFX>("pong", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("chow", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("kong", "GFX/", 4);
        ObjectPool.instance.RegisterObj<GFX>("reach", "GFX/", 4);
        TileLeft = new int[34].Populate(4); // teminate value
		// Multiplayer Methods 
		methods.Add("nick", nick);
		methods.Add("drop", drop);
		methods.Add("order", order);
		methods.Add("startHand",startHand);
		methods.Add("endSwap",endSwap);
		methods.Add("swap",swap);
		methods.Add("next",NextMultiMatch);
		methods.Add("resume", resume);
		methods.Add("chat", chat);
		methods.Add("bounty", bounty);
    }

    // Use this for initialization
    void Start()
    {
        // Keeps the table hidden until StartGame, CreateGame or JoinGame turns it on.
        SetActive(false);
    }

    /// <summary>
    /// Preparing a single player game.
    /// </summary>
    public void NextMatch()
    {
        // Single-player path: settles dealer, chain and wind for the next hand, rebuilds the pool
        // and restarts GameFlow. The other modes ask the server instead.
        if (GameMode == GameMode.SinglePlayer)
        {
            string mjbgm = "game" + UnityEngine.Random.Range(0, 1);

            MjDiscard.instance.SetActive(false);
            players.SetActive(false);
            gameEnded = false;
            bgmFast = false;
            bgmStart = false;
            scoring.SetActive(false);

            // The dealer stays when the dealer won or the hand was a draw (winner -1). Otherwise
            // the deal passes on; e.g. with firstEast 2, going from east 1 to east 2 advances
            // round.
            if (winner == east || winner == -1)
            {
                chain = chain + 1;
            }
            else
            {
                chain = 0;
                east = (east + 1) % 4;
                game = (game + 1) % 4;

                if (east == firstEast)
                {
                    round = (round + 1) % 4;
                }
            }

            // Only set when the local seat 0 is the dealer with chain above 3; chain 4 gives 5.
            // Every other case gives 0.
            MjHand.winTooMuch = (east == 0 && chain > 3) ? ((int)chain + 1) : 0;

            // A fresh shuffled 144-tile pool and full face counts are needed before the hands are
            // cleared and GameFlow deals again.
            createPool();
            TileLeft = new int[34].Populate(4);

            MjDiscard.instance.Restart();
            for (int i = 0; i < 4; i++)
            {
                players[i].Clear();
            }

            StartCoroutine(GameFlow());
        }
        else
        {
            // Multiplayer: send "next" and wait with the loading screen. The server's "next" event
            // reaches NextMultiMatch, which hides the loading screen again.
            Next();
            scoring.nextButton.SetActive(false);
            scoring.quitButton.SetActive(false);
            scoring.checkValidWinButton.SetActive(false);
            scoring.showcheckVailObj.SetActive(false);
            Loading.Show();
        }
    }

    /// <summary>
    /// Preparing a multiplayer game.
    /// </summary>
    private void NextMultiMatch(JSONClass json)
    {
        Loading.Hide();
        gameEnded = false;
        // The server decides the dealer. A chain of 0 means the deal passed, so east and game move
        // on; game 3 becomes 0 and round goes up by one.
        chain = json["chain"].AsInt;

        if (chain == 0)
        {
            east = (east + 1) % 4;
            game++;
            if (game >= 4)
            {
                game -= 4;
                round++;
            }
        }
        // Local count of tiles in a 144-tile wall. DrawMultiTile lowers it, since the multiplayer
        // pool lives on the server.
        multiTileLeft = 144;
        string mjbgm = "game" + UnityEngine.Random.Range(0, 1);

        MjDiscard.instance.SetActive(false);
        players.SetActive(false);
        scoring.SetActive(false);

        MjDiscard.instance.Restart();
        for (int i = 0; i < 4; i++)
        {
            players[i].Clear();
        }

        if (autoing)
        {
            autoOffButton.SetActive(true);
        }

        StartCoroutine(MultiFlow());
    }

    /// <summary>
    /// Return to Main Menu and clean the entire game up.
    /// </summary>
    public void ReturnToMenu()
    {
        // Tears down the connection, UI and hands, then resets pool and static seat, round and
        // chain values so a later StartGame begins clean.
        ZalladexConnection.MultiplayerNetwork.instance.Disconnect();
		emojiControl.Toggle(false);
		autoOnButton.SetActive(false);
		autoOffButton.SetActive(false);
        leaveRoomButton.SetActive(false);
        nameTags.SetActive(false);
        MjDiscard.instance.SetActive(false);
        players.SetActive(false);

        createPool();
        TileLeft = new int[34].Populate(4);

        MjDiscard.instance.Restart();
        for (int i = 0; i < 4; i++)
        {
            players[i].Clear();
        }

        chain = 0;
        east = 0;
        round = 0;
        game = 0;
        winner = -1;
        gameEnded = false;
        bgmFast = false;
        bgmStart = false;

        scoring.SetActive(false);

        SetActive(false);
        gameHUD.SetActive(false);
        bountyTab.SetActive(false);

        CancelMeld.SetActive(false);
        Kong.SetActive(false);
        Pong.SetActive(false);
        Chow.SetActive(false);
        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);
        tileLeftLabel.SetActive(false);
        godModePanel.SetActive(false);
        cheatButton.SetActive(false);
        cheatControl.SetActive(false);
		if (GameMode != GameMode.SinglePlayer) {
			MultiplayerNetwork.instance.Disconnect();
		}
        restartObjOne.SetActive(true);
        restartObjTwo.SetActive(true);
        // Stops both countdowns so no default action fires on the menu.
        waitAction.Shutdown();
        waitPlayers.Shutdown();
        restartObjTwo.SetActive(false);
        restartObjOne.SetActive(false);
    }

    /// <summary>
    /// connect to room and create room
    /// </summary> 
    public void CreateGame(int _type,int _numGame,int _timeLimit,int _mode)
    {
        autoing = false;
        autoOffButton.SetActive(false);
        autoOnButton.SetActive(false);

        CancelMeld.action = delegate () { Meld(0); };
        Kong[0].action = delegate() { Meld(1); };
        Pong.action = delegate () { Meld(2); };
        Chow[0].action = delegate () { Meld(3); };
        Chow[1].action = delegate () { Meld(4); };
        Chow[2].action = delegate () { Meld(5); };
        WinButton.action = delegate () { Meld(6); };

        SelfWinButton.action = delegate () { Reach(6); };
        ReachButton.action = delegate () { Reach(7); };

        string mjbgm = "game" + UnityEngine.Random.Range(0, 1);

        coinUp = PXSave.instance.coinUp;
        xpUp = PXSave.instance.xpUp;

        firstRound = true;

        pNames.Clear();
        pNames.Add(PXSave.instance.playerName);
		// int.Parse throws on a non-numeric id, so this assumes the login id is digits and dots
		// only.
		pid = int.Parse (ZallaDexLogin.GameServer.playerInfo.pid.Replace (".", ""));

        nicks = new Dictionary<int, string>();
        nicks.Add(pid, PXSave.instance.playerName);

        step = 0;
        round = 0;
        gameReady = false;
        actionQueue.Clear();

        // make modee value (int)
        int _RoomType = 11;
        // Number of games 0, 1 or 2 gives room types 11, 12 or 13, and bit 0 of _mode adds 10;
        // e.g. numGame 1 with mode 1 gives 22. RoomJoined treats resumed room types above 20 as
        // god-mode rooms.
        switch (_numGame)
        {
            case 0:
                _RoomType = 11;
                break;
            case 1:
                _RoomType = 12;
                break;
            case 2:
                _RoomType = 13;
                break;
        }

        if( (_mode & 1) == 1)          
        _RoomType += 10;

        // Bit 1 of _mode selects the Plus rules. MjTitleUIPlus keeps the choice so
        // CustomRoomJoined can restore MjPlus.
        if ((_mode & 2) == 2)
            MainHall.MjPlus = true;
        else
            MainHall.MjPlus = false;
        MainHall.MjTitleUIPlus = MainHall.MjPlus;
        int time = 5;
        // Time limit 0, 1 or 2 gives 8, 5 or 3 seconds per action; any other value keeps 5.
        switch(_timeLimit)
        {
            case 0:
                time = 8;
                break;
            case 1:
                time = 5;
                break;
            case 2:
                time = 3;
                break;
        }

        // CustomRoomJoined runs when the room answers. _type 1 is passed as the boolean flag.
        ZalladexConnection.MultiplayerNetwork.instance.CreateRoom(CustomRoomJoined, _RoomType, time, _mode, _type == 1);

		ZalladexConnection.MultiplayerNetwork.RegisterEventReceiver(EventReceived);
        SetActive(true);
		leaveRoomButton.SetActive(true);
    }
    /// <summary>
    /// Joins an existing custom room.
    /// </summary> 
    /// <param name="data">room number and else data</param> 
    public void JoinGame(SimpleJSON.JSONClass data)
    { 
        autoing = false;
        autoOffButton.SetActive(false);
        autoOnButton.SetActive(false);

        CancelMeld.action = delegate () { Meld(0); };
        Kong[0].action = delegate() { Meld(1); };
        Pong.action = delegate () { Meld(2); };
        Chow[0].action = delegate () { Meld(3); };
        Chow[1].action = delegate () { Meld(4); };
        Chow[2].action = delegate () { Meld(5); };
        WinButton.action = delegate () { Meld(6); };

        SelfWinButton.action = delegate () { Reach(6); };
        ReachButton.action = delegate () { Reach(7); };

        string mjbgm = "game" + UnityEngine.Random.Range(0, 1);

        coinUp = PXSave.instance.coinUp;
        xpUp = PXSave.instance.xpUp;

        firstRound = true;

        pNames.Clear();
        pNames.Add(PXSave.instance.playerName);

		pid = int.Parse (ZallaDexLogin.GameServer.playerInfo.pid.Replace (".", ""));

        nicks = new Dictionary<int, string>();
        nicks.Add(pid, PXSave.instance.playerName);

        step = 0;
        round = 0;
        gameReady = false;
        actionQueue.Clear();
        ZalladexConnection.MultiplayerNetwork.instance.JoinCustomRoom(CustomRoomJoined,data["roomID"].AsInt, data["port"].AsInt);
		ZalladexConnection.MultiplayerNetwork.RegisterEventReceiver(EventReceived);
        SetActive(true);
		leaveRoomButton.SetActive(true);
    }

    /// <summary>
    /// Initial setup for each game matches.
    /// </summary>
    public void StartGame()
    {
        autoing = false;
        autoOffButton.SetActive (false);
        bountyTab.SetActive (false);
        leaveRoomButton.SetActive(false);

        if (GameMode == GameMode.SinglePlayer)
        {
            autoOnButton.SetActive(false);

            CancelMeld.action = delegate () { Meld(0); };
            Kong[0].action = delegate() { Meld(1); };
            Pong.action = delegate () { Meld(2); };
            Chow[0].action = delegate () { Meld(3); };
            Chow[1].action = delegate () { Meld(4); };
            Chow[2].action = delegate () { Meld(5); };
            WinButton.action = delegate () { Meld(6); };

            SelfWinButton.action = delegate () { Meld(6); };
            ReachButton.action = delegate () { Meld(7); };
        }
        else
        {
			autoOnButton.SetActive (false);
			CancelMeld.action = delegate () {
                Meld(0);

            };
			Kong[0].action = delegate() {

                Meld(1);
            };
			Pong.action = delegate ()
            {
                Meld(2);


            };
			Chow[0].action = delegate () {
                Meld(3);


            };
			Chow[1].action = delegate () {
                Meld(4);


            };
			Chow[2].action = delegate () {
                Meld(5);

            };
			WinButton.action = delegate ()
            {
                Meld(6);


            };

            SelfWinButton.action = delegate ()
            {
                Reach(6);


            };
			ReachButton.action = delegate () {
                Reach(7);


            };

            pNames.Clear();
            pNames.Add(PXSave.instance.playerName);

			pid = int.Parse (ZallaDexLogin.GameServer.playerInfo.pid.Replace (".", ""));

            nicks = new Dictionary<int, string>();
            nicks.Add(pid, PXSave.instance.playerName);

            step = 0;
            gameReady = false;
            actionQueue.Clear();

            // make modee value (int)
			if (MainHall.godMode == 3) {
				MultiplayerNetwork.instance.JoinCreateRoom(RoomJoined, 9);
				MainHall.MjPlus = true;

            }
			else if (GameMode == GameMode.FourMatch) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.SingleMatch) {
				MultiplayerNetwork.instance.JoinCreateRoom(RoomJoined, 6);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.FourMatch_20_50) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.FourMatch_50_150) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.FourMatch_100_300) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.FourMatch_500_1500) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}
			else if (GameMode == GameMode.FourMatch_1000_3000) {
				MultiplayerNetwork.instance.JoinCreateRoom (RoomJoined, 8);
				MainHall.MjPlus = true;
			}

			MultiplayerNetwork.RegisterEventReceiver(EventReceived);
            SetActive(true);

            return;
        }

        string mjbgm = "game" + UnityEngine.Random.Range(0, 1);

        playerNames[0] = PXSave.instance.playerName;

        Ranking[] localRanking = ZallaDexLogin.GameServer.readLeaderboard("playerLvl");
        // Opponents get random leaderboard names, the part before '|'. A pick equal to the
        // player's own name is redrawn with i--, and Any guarantees that some other name exists,
        // so the loop can finish; the same name may fill two seats.
        if (localRanking != null && localRanking.Any(r => r.nick.Split('|')[0] != PXSave.instance.playerName))
        {
            for (int i = 1; i < 4; i++)
            {
                string[] detailNameString = localRanking[UnityEngine.Random.Range(0, localRanking.Length)].nick.Split(new char[] {'|'});
                playerNames[i] = detailNameString[0];

                if (detailNameString[0] == PXSave.instance.playerName)
                {
                    i--;
                }
            }
        }
        else
        {
            // Without a usable leaderboard the opponents get "MjPlayer" followed by a random
            // number.
            for (int i = 1; i < 4; i++)
            {
                playerNames[i] = "MjPlayer" + UnityEngine.Random.Range(1001, 9999);
            }
        }
		coinUp = PXSave.instance.coinUp;
		xpUp = PXSave.instance.xpUp;
		// A negative extraStage means boost items are spent through the server, and the item list
		// is refreshed afterwards. Otherwise the boosts and stage come from MainHall.
		if (MainHall.extraStage < 0) {
			if (coinUp != null) {
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, coinUp, 1), OnItemConsumed);
			}
			if (xpUp != null) {
				ZallaDexLogin.GameServer.itemQuery (new ZallaDexLogin.ItemQuery (ZallaDexLogin.ItemAction.use, xpUp, 1), OnItemConsumed);
			}
		} else {
			coinUp = MainHall.cUp;
			xpUp = MainHall.xUp;
			MainHall.activeStage = MainHall.eStageDiff;

		}

        firstRound = true;

        SetActive(true);
        StartCoroutine(StartSequence());
    }

    /// <summary>
    /// Rolls three dice to choose the first dealer, then hands control to GameFlow.
    /// </summary>
    private IEnumerator StartSequence()
    {
        changeSoundID();

        MjDiscard.instance.SetActive(false);
        players.SetActive(false);
        tileLeftLabel.cachedGameObject.SetActive(false);

        DiceRoll dice1 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice2 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        DiceRoll dice3 = ObjectPool.instance.GetObj<DiceRoll>("dice");
        dice1.roll(new Vector3(0, 10, 2));
        dice2.roll(new Vector3(-2, 10, -1));
        dice3.roll(new Vector3(2, 10, -1));

        while (!(dice1.isDone && dice2.isDone && dice3.isDone))
            yield return null;
        
        // east == 0 -> 東 = 1
        // east == 1 -> 南 = 2
        // east == 2 -> 西 = 3
        // east == 3 -> 北 = 4

        int sum = dice1.face + dice2.face + dice3.face;
        // The dice sum picks the dealer seat; e.g. a sum of 10 gives (10 - 1) % 4 = 1. The round
        // wind starts at east.
        east = (sum - 1) % 4;
        firstEast = east;
        round = 0;

        yield return new WaitForSeconds(0.5f);
        dice1.Release();
        dice2.Release();
        dice3.Release();

        StartCoroutine(GameFlow());
    }

    /// <summary>
    /// Shows the local tag while others join, then waits until the "order" event sets step to 1
    /// before MultiFlow.
    /// </summary>
    private IEnumerator StartMulti()
    {
		pictureID = PlayerPrefs.GetInt ("faceimage");
        bountyTab.SetActive (false);
		multiTileLeft = 144;

        MjDiscard.instance.SetActive(false);
        players.SetActive(false);
        tileLeftLabel.cachedGameObject.SetActive(false);

        nameTags[0].Setup(pNames[0], (4 - east) % 4, pictureID);
        waitPlayers.SetActive(true);
        while (step < 1)
        {
            yield return null;
        }
        waitPlayers.SetActive(false);

        StartCoroutine(MultiFlow());
    }

	/// <summary>
	/// Answer to JoinCreateRoom. For a new seat it sends nick and picture and waits in StartMulti.
	/// For a resumed seat it restores mode flags from roomType and waits for the server's "resume"
	/// event.
	/// </summary>
	private void RoomJoined(JSONClass roomData)
	{
		if (roomData ["resume"] == null) {
			pictureID = PlayerPrefs.GetInt ("faceimage");
			TcpFormPlain query = new TcpFormPlain ();
			query.AddField ("nick", PXSave.instance.playerName);
			query.AddField ("pic", pictureID);
			MultiplayerNetwork.instance.Query (query);
			StartCoroutine (StartMulti ());
		} else {
			switch (roomData ["roomType"].AsInt) {
			// Types 0, 6 and 7 map to a single match and 4, 5, 8 and 9 to a four-match; types 5, 7
			// and 9 turn on god mode and its panel. Any other type is a custom match, with god
			// mode for values above 20 and Plus taken from bit 1 of "mode".
			case 0:
				MjGameControl.GameMode = GameMode.SingleMatch;
				break;
			case 4:
				MjGameControl.GameMode = GameMode.FourMatch;
				break;
			case 5:
				MjGameControl.GameMode = GameMode.FourMatch;
				MainHall.godMode = 3;
				cheatControl.SelectPanel(0);
				break;
			case 6:
				MjGameControl.GameMode = GameMode.SingleMatch;
				MainHall.godMode = 0;
				MainHall.MjPlus = true;
				break;
			case 7:
				MjGameControl.GameMode = GameMode.SingleMatch;
				MainHall.godMode = 3;
				cheatControl.SelectPanel(0);
				MainHall.MjPlus = true;
				break;
			case 8:
				MjGameControl.GameMode = GameMode.FourMatch;
				MainHall.godMode = 0;
				MainHall.MjPlus = true;
				break;
			case 9:
				MjGameControl.GameMode = GameMode.FourMatch;
				MainHall.godMode = 3;
				cheatControl.SelectPanel(0);
				MainHall.MjPlus = true;
				break;
			default:
				MjGameControl.GameMode = GameMode.CustomMatch;
				if (roomData ["roomType"].AsInt > 20) {
					MainHall.godMode = 3;
					cheatControl.SwitchToMulti ();
				} else {
					MainHall.godMode = 0;
				}
				MainHall.MjPlus = (roomData ["mode"].AsInt & 2) == 2;
				break;
			}
			waitPlayers.SetActive (true);
		}
		
		// reconnect disconnect
        MultiplayerNetwork.RegisterDisconnectCB(OnDisconnect);
	}

	/// <summary>
	/// Answer to CreateRoom or JoinCustomRoom. A room number of 0 means the room was not joined, so
	/// the game goes back to the menu.
	/// </summary>
	private void CustomRoomJoined(JSONClass roomData)
	{
        if (roomData ["room"].AsInt == 0) {
            ReturnToMenu ();
            return;
        }

		if (MainHall.MjTitleUIPlus) {
			MainHall.MjPlus = true;
		}else {
			MainHall.MjPlus = false;
		}

		pictureID = PlayerPrefs.GetInt("faceimage");
		TcpFormPlain query = new TcpFormPlain();
		query.AddField("nick", PXSave.instance.playerName);
		query.AddField("pic", pictureID);
		ZalladexConnection.MultiplayerNetwork.instance.Query(query);
		StartCoroutine(StartMulti());

        // reconnect disconnect
        MultiplayerNetwork.RegisterDisconnectCB(OnDisconnect);
	}

    /// <summary>
    /// Ignored while the component is disabled. Otherwise the table is torn down and the player is
    /// asked whether to rejoin; OnConfirmResume does the rejoin.
    /// </summary>
    private void OnDisconnect()
    {
        if (!this.enabled)
        {
            return;
        }
        ReturnToMenu();

        ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), OnConfirmResume);
    }
    /// <summary>
    /// Confirmation callback used after a long suspension: always tears down, then rejoins if
    /// confirmed.
    /// </summary>
    public void CheckReturnToMenu(bool confirm){
        ReturnToMenu();
        OnConfirmResume(confirm);
    }
    /// <summary>
    /// Rejoins the way a menu start would. The listed match modes get godMode 0 and all others,
    /// including FourMatch and CustomMatch, get 3. extraStage is recomputed as in
    /// PrepareMultiplayer and StartGame is called.
    /// </summary>
    private void OnConfirmResume(bool confirm)
    {
        if (confirm)
        {
            // 進行相關遊戲模式的設定
            if (GameMode == GameMode.SingleMatch) {
                MainHall.godMode = 0;
            } else if (GameMode == GameMode.FourMatch_20_50) {
                MainHall.godMode = 0;
            } else if (GameMode == GameMode.FourMatch_50_150) {
                MainHall.godMode = 0;
            } else if (GameMode == GameMode.FourMatch_100_300) {
                MainHall.godMode = 0;
            } else if (GameMode == GameMode.FourMatch_500_1500) {
                MainHall.godMode = 0;
            } else if (GameMode == GameMode.FourMatch_1000_3000) {
                MainHall.godMode = 0;
            } else {
                MainHall.godMode = 3;
            }
            MainHall.MjPlus = true;

            // 取得玩家等級
            int stageIdx = 0;
            while (stageIdx < 38 && PXSave.instance.coin >= MjConfig.PointValue(stageIdx + 1) * 50)
                stageIdx++;
            MainHall.extraStage = stageIdx;
            MainHall.eStageDiff = 19;
            MainHall.xUp = "";
            MainHall.cUp = "";
            // 進行類似點擊加開始遊戲的動作
            OpenPanelButton.Open(null);
            PXHUD.instance.SetActive(false);
            MjGameControl.instance.StartGame();
        }
    }

    /// <summary>
    /// Dispatches room messages by their "evnt" name, and messages without one are dropped. Every
    /// message hides the leave button, since players may no longer leave once the room is active.
    /// </summary>
    private void EventReceived(JSONClass json)
    {
        if (json["evnt"] != null)
        {
            if (methods.ContainsKey((string)json["evnt"]))
            {
                methods[(string)json["evnt"]](json);
            }
            else
            {
                actionQueue.Add(json);
            }
        }
		leaveRoomButton.SetActive(false);
    }

    /// <summary>
    /// At the start of the game, update name tag list when a player joins the game.
    /// </summary>
    private void nick(JSONClass json)
    {
        if (step > 0)
        {
            return;
        }

        if (nameTags.Length <= pNames.Count)
        {
            return;
        }

        // Wind shown on the tag is relative to east; with east 0 the second arrival (count 1)
        // shows wind 1.
        nameTags[pNames.Count].Setup((string)json["nick"], (4 + pNames.Count - east) % 4, json["pic"].AsInt);

        pNames.Add((string)json["nick"]);
        if (!nicks.ContainsKey(json["pid"].AsInt))
        {
            nicks.Add(json["pid"].AsInt, (string)json["nick"]);
        }
    }

    /// <summary>
    /// At the start of the game, a player leaves the game, update list to maintain players in order
    /// </summary>
    private void drop(JSONClass json)
    {
        for (int i = 1; i < 4; i++)
        {
            nameTags[i].SetActive(false);
        }
        string myName = pNames[0];
        pNames.Clear();
		pNames.Add(myName);

        for (int i = 0; i < json["pid"].Count; i++)
        {
            if (json["pid"][i].AsInt != pid)
            {
                nameTags[pNames.Count].Setup(nicks[json["pid"][i].AsInt], (4 + pNames.Count - east) % 4, nameTags[pNames.Count].faceImageIndex);
                pNames.Add(nicks[json["pid"][i].AsInt]);
            }
        }
    }

    /// <summary>
    /// Restores a hand after rejoining. Names and seat order come from the server, the queued
    /// history is replayed silently, the HUD is rebuilt, and MultiLoop starts directly without the
    /// round banner.
    /// </summary>
    private void resume(JSONClass json)
    {
        multiTileLeft = 144;
        waitPlayers.SetActive(false);

        nameTags.SetActive(false);
        
        MjDiscard.instance.SetActive(true);
        players.SetActive(true);

        for (int i = 0; i < json["nicks"].Count; i++)
        {
            if (!nicks.ContainsKey(int.Parse(((JSONClass)json["nicks"]).getKeyAt(i))))
            {
                nicks.Add(int.Parse(((JSONClass)json["nicks"]).getKeyAt(i)), json["nicks"][i]);
            }
        }

        pNames.Clear ();
        for (int i = 0; i < 4; i++)
        {
            if (json ["order"]["pid"][i].AsInt == pid) {
                // Same seating rule as order: with the local player at server index 2, east is 2
                // and playersID[0] holds the local id.
                east = (4 - i) % 4;
                for (int j = 0; j < 4; j++) {
                    playersID [j] = json ["order"]["pid"][(i + j) % 4].AsInt;
                    pNames.Add (nicks [playersID [j]]);
                }
                break;
            }
        }

        round = json["order"]["round"].AsInt;
		game = json["order"]["east"].AsInt;
        if (json["order"]["circle"] != null) {
			circle = json["order"]["game"].AsInt;
			MjGameControl.GameMode = GameMode.CustomMatch;
            actionTime = json["order"]["timeLimit"].AsInt;
        }
        // Replaying the history through the silent handlers rebuilds hands and discards without
        // animation before live events are handled.
        for (int i = 0; i < json["queue"].Count; i++)
        {
            resumeEvnt((JSONClass)json["queue"][i]);
        }


        for (int i = 0; i < 4; i++)
        {
            if (pNames.Count > i)
            {
                playerNames[i] = pNames[i];
            }
        }

        // Builds the round title from round wind and game index; round 0 and game 1 give "東風南局".
        string turnString = direction[round];
        turnString = turnString + "風";
        turnString = turnString + direction[game];
        turnString = turnString + "局";

        gameHUD.Setup(PXSave.instance.playerName, turnString, PXSave.instance.coin.ToString("N0"), firstRound);
        firstRound = false;
        tileLeftLabel.cachedGameObject.SetActive(true);

        waitPlayers.Shutdown();



        StartCoroutine(MultiLoop());
    }

    /// <summary>
    /// Silent form of the MultiLoop handlers, used only for resume history. startHand deals and
    /// calls BeginSilent, and a win still goes through winTest.
    /// </summary>
    private void resumeEvnt(JSONClass json)
    {
        if ((string)json["evnt"] == "startHand")
        {
            
			for (int i = 0; i < 4; i++)
			{
				players[SeatOf(i)].SetWind(i);
				players[SeatOf(i)].StartingHand(json["hand"][i]);
			}
            players.SetActive(true);
			for (int i = 0; i < 4; i++) {
				players[i].BeginSilent ();
			}
        }
		else if ((string)json["evnt"] == "throw")
        {
            players[SeatOf(json["player"].AsInt)].ThrowSilent(json["tile"].AsInt);
        }
        else if ((string)json["evnt"] == "draw")
        {
            players[SeatOf(json["player"].AsInt)].DrawSilent(json["tile"]);
        }
        else if ((string)json["evnt"] == "meld")
        {
            LastTile = json["tile"].AsInt;
            players[SeatOf(json["player"].AsInt)].MeldSilent(LastTile, json["meld"].AsInt);
        }
        else if ((string)json["evnt"] == "win")
        {
            int realWinner = winTest(SeatOf(json["player"].AsInt));
            // Wraps an out-of-range seat back into 0–3.
            if (realWinner > 3) realWinner %= 4;
            players[realWinner].Win();
			winPlayerSeat = realWinner;
        }
        else if ((string)json["evnt"] == "reach")
        {
            players[SeatOf(json["player"].AsInt)].Reach();
        }
        else if ((string)json["evnt"] == "drawKong")
        {
            players[SeatOf(json["player"].AsInt)].DrawKong(json["kong"].AsInt);
        }
    }

    /// <summary>
    /// Runs the hand's own win check on all four seats, starting with the claimed seat and going
    /// round. If the checks leave MjHand.realWinner other than -1, that seat replaces the claimed
    /// one.
    /// </summary>
    private int winTest(int _firstTest) {
        players [_firstTest].weldenixCheckValidWinFunction ();
        players [(_firstTest + 1) % 4].weldenixCheckValidWinFunction ();
        players [(_firstTest + 2) % 4].weldenixCheckValidWinFunction ();
        players [(_firstTest + 3) % 4].weldenixCheckValidWinFunction ();
        int realWinner = _firstTest;

        if (MjHand.realWinner != -1)
            realWinner = MjHand.realWinner;

        return realWinner;
    }

    /// <summary>
    /// Fixes seating once the room is full. east is chosen so the local player is seat 0, names and
    /// ids are stored by local seat, and tags are re-labelled; step 1 then releases StartMulti.
    /// </summary>
    private void order(JSONClass json)
    {
		leaveRoomButton.SetActive(false);

        pNames.Clear();
		for (int i = 0; i < 4; i++)
        {
            if (json["pid"][i].AsInt == pid)
            {
                east = (4 - i) % 4;
				for (int j = 0; j < 4; j++)
				{
					playersID[j] = json["pid"][(i + j) % 4].AsInt;
					pNames.Add (json ["nicks" ][(i + j) % 4]);
					if (!nicks.ContainsKey(playersID[j])) {
						nicks.Add (playersID [j], pNames [pNames.Count - 1]);
					}
				}
                break;
            }
        }
		for(int i = 0; i < 4; i++)
		{
			nameTags[i].Setup(nameTags[i].faceNick, (4 + i - east) % 4, nameTags[i].faceImageIndex);
		}

        game = json["game"].AsInt;

        if(json["timeLimit"] != null)
        {
            actionTime = json["timeLimit"].AsInt;
        }
        else
        {
            actionTime = 8;
        }

        // Only custom rooms send "circle", so its presence switches the mode.
        if (json["circle"] != null)
        {
            MjGameControl.GameMode = GameMode.CustomMatch;
            circle = json["circle"].AsInt;
        }

        step = 1;
    }

    /// <summary>
    /// Deals the server's hands: hand i belongs to server index i and goes to local seat SeatOf(i)
    /// with wind i. step 2 then lets MultiFlow continue.
    /// </summary>
    private void startHand(JSONClass json)
    {
        for (int i = 0; i < 4; i++)
        {
            players[SeatOf(i)].SetWind(i);
            players[SeatOf(i)].StartingHand(json["hand"][i]);
        }

        step = 2;
    }

    /// <summary>
    /// Ends the swap phase on every hand. FinishCheat closes the god-mode panel if it is still
    /// open.
    /// </summary>
    private void endSwap(JSONClass json)
    {
        for (int i = 0; i < 4; i++)
        {
            players[i].finishMultiSwapTile();
        }

        FinishCheat();
    }
		
    /// <summary>
    /// Copies the replaced and new tile ids into arrays for the swapping seat's hand.
    /// </summary>
    private void swap(JSONClass json)
    {
        int[] old = new int[json["tiles"].Count];
        int[] newTiles = new int[json["newTiles"].Count];
        for (int i = 0; i < old.Length; i++)
        {
            old[i] = json["tiles"][i].AsInt;
        }
        for (int i = 0; i < newTiles.Length; i++)
        {
            newTiles[i] = json["newTiles"][i].AsInt;
        }
        players[SeatOf(json["player"].AsInt)].Swap(old, newTiles);
    }

    private void chat(JSONClass json)
    {
        emojiControl.ShowMsg(SeatOf(json["player"].AsInt), json["msg"]);
    }

    private void bounty(JSONClass json)
    {
        bountyFace[0] = json["faces"][0].AsInt;
        bountyFace[1] = json["faces"][1].AsInt;
    }

    private void OnItemConsumed(string error, string message)
    {
        PXSave.instance.FetchItem();
    }

    /// <summary>
    /// Picks a random announcer voice. The eight ids are shuffled, the first four kept, and
    /// resultSound taken by pairs; soundID[0] "f" gives "c".
    /// </summary>
    private void changeSoundID()
    {
        System.Random rnd = new System.Random();
        soundIDs = soundIDs.OrderBy(x => rnd.Next()).ToArray();
        for (int i = 0; i < soundID.Length; i++)
        {
            soundID[i] = soundIDs[i];
        }
        if (soundID[0] == "a" || soundID[0] == "b")
        {
            resultSound = "a";
        }
        else if (soundID[0] == "c" || soundID[0] == "d")
        {
            resultSound = "b";
        }
        else if (soundID[0] == "e" || soundID[0] == "f")
        {
            resultSound = "c";
        }
        else if (soundID[0] == "g" || soundID[0] == "h")
        {
            resultSound = "d";
        }
    }

#region Cheat Mode
    /// <summary>
    /// Opens the paid tile-swap panel with nothing picked and a multiplier of 1. The start button
    /// shows only when skipping is allowed.
    /// </summary>
    public void EnableGodmode(bool allowSkip = false)
    {
		gemCostLabel.text = "0";
        changeCount = 0;
        changeRound = 1;
		godModePanel.SetActive(true);
        godModeStartButton.SetActive(allowSkip);
        TextEffect.Notice(TextLocalization.Language.text("pickTiles"));
    }

    /// <summary>
    /// Cost shown is tiles times multiplier; three tiles in the second paid round (multiplier 2)
    /// show 6.
    /// </summary>
    public void AddChangeTile(int count)
    {
        changeCount += count;
		gemCostLabel.text = (changeCount * changeRound).ToString();
    }

    /// <summary>
    /// Does nothing with no tiles picked, and refuses before confirming when gems fall short. The
    /// cost is stored for the payment callback.
    /// </summary>
    public void ChangeTiles()
    {
        if (changeCount == 0)
            return;

        gemCost = changeCount * changeRound;
        if (PXSave.instance.gem < gemCost)
        {
            TextEffect.Notice(TextLocalization.Language.text("cannotAffordGem"));
            return;
        }
        ConfirmationWindow.Create(TextLocalization.Language.text("confirmSwap"), new ItemCost(InGameCurrency.gem, gemCost), OnConfirmSwap);
    }

    /// <summary>
    /// Payment is asked of the server; the swap itself waits for OnSwapCostPaid.
    /// </summary>
    private void OnConfirmSwap(bool confirm)
    {
        if (!confirm)
            return;
        Loading.Show();
        GameServer.statsQuery(new StatsQuery(StatsAction.spend, "gem", gemCost), OnSwapCostPaid);
    }

    /// <summary>
    /// Only a successful payment swaps tiles, deducts locally and doubles the multiplier (1, 2, 4,
    /// …). On error only the loading screen is hidden.
    /// </summary>
    private void OnSwapCostPaid(string error, string message)
    {
        Loading.Hide();

        if (error == null)
        {
            players[0].SwapTiles();
            PXSave.pay(new ItemCost(InGameCurrency.gem, gemCost));
            godModeStartButton.SetActive(true);
            changeCount = 0;
            changeRound = changeRound * 2;
            gemCostLabel.text = "0";
        }
    }

    /// <summary>
    /// Runs only while the panel is open, so repeated calls do nothing. In rooms the server is told
    /// the swap phase is over.
    /// </summary>
    public void FinishCheat()
    {
		if (!godModePanel.activeSelf) {
			return;
		}


        players[0].busyCheating = false;
        godModePanel.SetActive(false);

      
        if (GameMode != GameMode.SinglePlayer)
        {
            TcpFormPlain query = new TcpFormPlain();
            query.AddField("evnt", "swapEnd");
            MultiplayerNetwork.instance.Query(query);
        }

    }

    /// <summary>
    /// Plays the round title as voice clips one after another; round 1 with voice "c" plays "1c",
    /// "windc", the game clip, then "roundc".
    /// </summary>
    private IEnumerator sayRoundName()
    {

        yield return StartCoroutine(DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished(round.ToString() + soundID[0]));
        yield return StartCoroutine(DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished("wind" + soundID[0]));
        yield return StartCoroutine(DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished(game.ToString() + soundID[0]));
        DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("round" + soundID[0]);
    }

    public static void playSoundList(List<string> strList)
    {
        instance.StartCoroutine(instance.playList(strList));
    }
    /// <summary>
    /// Consumes the list: each clip is removed after it finishes, so the caller's list ends empty.
    /// </summary>
    private IEnumerator playList(List<string> strList)
    {
        while (strList.Count > 0)
        {
            yield return StartCoroutine(DarkTonic.MasterAudio.MasterAudio.PlaySoundAndWaitUntilFinished(strList[0]));
            strList.RemoveAt(0);
        }
    }
#endregion

    /// <summary>
    /// Multiplayer hand opening: tags, banner and voice, then a wait for startHand (step 2). After
    /// that hands begin, HUD and bounty appear, and MultiLoop starts once all four hands report
    /// started.
    /// </summary>
    private IEnumerator MultiFlow()
    {
        string turnString = direction[round];
        turnString = turnString + "風";
        turnString = turnString + direction[game];
        turnString = turnString + "局";
        
        for (int i = 0; i < 4; i++)
        {
            playerNames[i] = pNames[i];
        }

		for (int i = 0; i < 4; i++)
		{
			nameTags[i].Setup(nameTags[i].faceNick, (4 + i - east) % 4, nameTags[i].faceImageIndex);
		}
		// Hides all round and game sprites, then shows only the current pair.
		roundSprite.SetActive(false);
        gameSprite.SetActive(false);

        roundSprite[round].SetActive(true);
        gameSprite[game].SetActive(true);

        yield return new WaitForSeconds(0.5f);
        List<string> strlist = new List<string>();
		strlist.Add (round.ToString() + soundID[0]);
		strlist.Add ("wind" + soundID[0]);
		strlist.Add (game.ToString() + soundID[0]);
		strlist.Add ("round" + soundID[0]);
		playSoundList (strlist);

        NguiUtil.FadeIn(roundBanner, 1);
        yield return new WaitForSeconds(2.5f);
        NguiUtil.FadeOut(roundBanner, 1);
        yield return new WaitForSeconds(1.5f);

        nameTags.SetActive(false);

        MjDiscard.instance.SetActive(true);
        players.SetActive(true);

        // The dealer acts first.
        turn = east;
        oldTurn = 0;

        yield return null;

        while (step < 2)
            yield return null;
		
		for (int i = 0; i < 4; i++)
		{
			players[i].Begin();
		}		

        gameHUD.Setup(PXSave.instance.playerName, turnString, PXSave.instance.coin.ToString("N0"), firstRound);
        firstRound = false;

        tileLeftLabel.cachedGameObject.SetActive(true);

		emojiControl.Toggle (true);

        if (MainHall.MjPlus)
        {
			
            bountySprites[0].sprite2D = TileSprite.instance.sprites[bountyFace[0]];
            bountySprites[1].sprite2D = TileSprite.instance.sprites[bountyFace[1]];
            bountyTab.SetActive(true);
        }

        // Waits for all dealing animations before handling play events.
        while (!players[0].started || !players[1].started || !players[2].started || !players[3].started)
            yield return null;
        

        StartCoroutine(MultiLoop());
    }

    /// <summary>
    /// Applies queued room events, at most one per frame.
    /// </summary>
    private IEnumerator MultiLoop()
    {
        while (true)
        {
            yield return null;
            // After a short focus loss, waits 0.6 s and then until the queue stops growing between
            // frames, so the backlog is complete before catch-up.
            if (resumingFromPause && !resumed)
            {
                yield return new WaitForSeconds(0.6f);
                int qCount = actionQueue.Count;
                yield return null;
                while(qCount != actionQueue.Count)
                {
                    qCount = actionQueue.Count;
                    yield return null;
                }
                resumed = true;
            }

            // Catch-up stops with one event or none left, so the latest event plays with
            // animation.
            if (resumingFromPause && actionQueue.Count <= 1)
            {
                resumingFromPause = false;
            }

            // Catch-up: apply the head event silently. The "points" event is skipped here and only
            // removed.
            if (resumingFromPause)
            {
                if ((string)actionQueue[0]["evnt"] == "throw")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].ThrowSilent(actionQueue[0]["tile"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "draw")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].DrawSilent(actionQueue[0]["tile"]);
                }
                else if ((string)actionQueue[0]["evnt"] == "meld")
                {
                    LastTile = actionQueue[0]["tile"].AsInt;
                    players[SeatOf(actionQueue[0]["player"].AsInt)].MeldSilent(LastTile, actionQueue[0]["meld"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "win")
                {
                    int realWinner = winTest(SeatOf(actionQueue[0]["player"].AsInt));
                    if (realWinner > 3) realWinner %= 4;
                    players[realWinner].Win();
                    winPlayerSeat = realWinner;
                }
                else if ((string)actionQueue[0]["evnt"] == "reach")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].Reach();
                }
                else if ((string)actionQueue[0]["evnt"] == "drawKong")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].DrawKong(actionQueue[0]["kong"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "points")
                {

                }

                actionQueue.RemoveAt(0);
            }
            else if (actionQueue.Count > 0)
            {
				
                // Normal handling. Throw, draw and meld yield the hand's animation before the
                // event is removed. The give* events show choices and start a countdown whose
                // default runs if the player does not answer.
                if ((string)actionQueue[0]["evnt"] == "throw")
                {
                    waitAction.Shutdown();
                    players[0].discardTurn = false;
                    HideButtons();

                    yield return players[SeatOf(actionQueue[0]["player"].AsInt)].Throw(actionQueue[0]["tile"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "giveDiscard")
                {
                    waitAction.Shutdown();
                    players[0].GiveDiscardTurn();
                    waitAction.Setup(actionTime, DefaultDiscard);
                    nameTags[0].SetActive(true);
                    for (int i = 1; i < nameTags.Length; i++)
                    {
                        nameTags[i].SetActive(false);
                    }
                }
                else if ((string)actionQueue[0]["evnt"] == "draw")
                {
                    waitAction.Shutdown();
                    HideButtons();

                    yield return players[SeatOf(actionQueue[0]["player"].AsInt)].Draw(actionQueue[0]["tile"]);
                }
                else if ((string)actionQueue[0]["evnt"] == "giveMeld")
                {
                    LastTile = actionQueue[0]["tile"].AsInt;
                    ShowMeld(actionQueue[0]["meld"].AsInt);
                    waitAction.Setup(actionTime, DefaultMeld);
                }
                else if ((string)actionQueue[0]["evnt"] == "meld")
                {
                    waitAction.Shutdown();
                    LastTile = actionQueue[0]["tile"].AsInt;
                    yield return players[SeatOf(actionQueue[0]["player"].AsInt)].Meld(LastTile, actionQueue[0]["meld"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "win")
                {
                    waitAction.Shutdown();
                    int realWinner = winTest(SeatOf(actionQueue[0]["player"].AsInt));
                    if (realWinner > 3) realWinner %= 4;
                    players[realWinner].Win();
                    winPlayerSeat = realWinner;
                }
                else if ((string)actionQueue[0]["evnt"] == "giveReach")
                {
                    ShowReach(actionQueue[0]["reach"].AsInt, actionQueue[0]["kong"]);
                    waitAction.Setup(actionTime, DefaultReach);
                }
                else if ((string)actionQueue[0]["evnt"] == "reach")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].Reach();
                }
                else if ((string)actionQueue[0]["evnt"] == "drawKong")
                {
                    players[SeatOf(actionQueue[0]["player"].AsInt)].DrawKong(actionQueue[0]["kong"].AsInt);
                }
                else if ((string)actionQueue[0]["evnt"] == "points")
                {
                    // Winner and loser arrive as server indices and are turned into local seats; a
                    // negative winner means a draw and is kept.
                    winner = actionQueue[0]["player"].AsInt;

					if (winner >= 0) {
						winner = SeatOf(winner);
					}

					if (actionQueue [0] ["loser"] != null) {
						loser = SeatOf(actionQueue [0] ["loser"].AsInt);
					}

                    if (actionQueue[0]["chain"] != null)
                    {
                        chain = actionQueue[0]["chain"].AsInt;
                    }

					// Copies the point values for CheckHand. The queue is then cleared and the
					// loop exits, since this event ends the hand.
					int[] allPoints = new int[actionQueue [0] ["points"].Count];
					if (actionQueue [0] ["points"] != null) {
						for (int i = 0; i < allPoints.Length; i++) {
							allPoints [i] = actionQueue [0] ["points"] [i].AsInt;
						}
					}
                    StartCoroutine(CheckHand(allPoints));
                    actionQueue.Clear();

                   yield break;
                }

                actionQueue.RemoveAt(0);

            }
        }
    }

    /// <summary>
    /// Timeout discard: taps hand slot 16.
    /// </summary>
    private void DefaultDiscard()
    {
        players[0].TapTile(16);
    }

    /// <summary>
    /// Timeout answers: pass on a meld, or Reach(0) on an own-turn prompt.
    /// </summary>
    private void DefaultMeld()
    {
        Meld(0);
    }

    private void DefaultReach()
    {
        Reach(0);
    }

    /// <summary>
    /// Single-player hand loop. It deals, lets the dealer act, then repeats: check claims on the
    /// last discard, let the AI or the local player take it, or give the next seat its turn. It
    /// exits when a win or gameEnded is reached.
    /// </summary>
    private IEnumerator GameFlow()
    {

        string turnString = direction[round];
        turnString = turnString + "風";
        turnString = turnString + direction[game];
        turnString = turnString + "局";

        for (int i = 0; i < 4; i++)
        {
            nameTags[i].Setup(playerNames[i], (4 + i - east) % 4, nameTags[i].faceImageIndex);
        }

		roundSprite.SetActive(false);
        gameSprite.SetActive(false);

        roundSprite[round].SetActive(true);
        gameSprite[game].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        List<string> strlist = new List<string>();
		strlist.Add (round.ToString() + soundID[0]);
		strlist.Add ("wind" + soundID[0]);
		strlist.Add (game.ToString() + soundID[0]);
		strlist.Add ("round" + soundID[0]);
		playSoundList (strlist);

        NguiUtil.FadeIn(roundBanner, 1);
        yield return new WaitForSeconds(2.5f);
        NguiUtil.FadeOut(roundBanner, 1);
        yield return new WaitForSeconds(1.5f);

        nameTags.SetActive(false);

        // God mode 2 shows the starting-hand picker and waits until its object is closed.
        if (MainHall.godMode == 2)
        {
            startCheat = null;
            startHandCheat.SetActive(true);
            yield return null;
            while (startHandCheat.gameObject.activeSelf)
            {
                yield return null;
            }
        }
       
        
        MjDiscard.instance.SetActive(true);
        players.SetActive(true);

        turn = east;
        oldTurn = 0;

        System.Random rnd;

        if (startCheat == null)
        {
            for (int i = 0; i < 4; i++)
            {
                // Each seat gets its wind relative to the dealer; with east 2, seat 0 gets wind 2.
                players[i].StartingHand((4 + i - east) % 4);
            }
        }
        else
        {
            // Seat 0 gets the chosen preset; any slot not filled by it and all other seats are
            // dealt with TopTile. Preset code treats ids as four consecutive numbers per face, so
            // face f uses ids 4f+1 to 4f+4.
            MjTile[][] startHands = {
                    new MjTile[16],
                    new MjTile[16],
                    new MjTile[16],
                    new MjTile[16]
            };
            //id 01 force the first seat to get nine tiles of one suit
            if (startCheat == "SH001")
            {
                // CheatTile takes nine tiles of one random suit from the pool.
                int suit = UnityEngine.Random.Range(0, 3);

                for (int i = 0; i < 9; i++)
                {
                    startHands[0][i] = CheatTile(suit);
                }
                for (int i = 9; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            //id 02 two sets of four of a kind
            else if (startCheat == "SH002")
            {
                // Two different faces, all four copies each; face 5 gives ids 21–24.
                int kong1 = UnityEngine.Random.Range(0, 34);
                int kong2 = UnityEngine.Random.Range(0, 34);
                while (kong1 == kong2) kong2 = UnityEngine.Random.Range(0, 34);

                for (int i = 0; i < 4; i++)
                {
                    startHands[0][i] = kong1 * 4 + 1 + i;
                    drawPool.Remove(startHands[0][i]);
                }

                for (int i = 0; i < 4; i++)
                {
                    startHands[0][4 + i] = kong2 * 4 + 1 + i;
                    drawPool.Remove(startHands[0][4 + i]);
                }

                for (int i = 8; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            //id 03
            else if (startCheat == "SH003")
            {
                rnd = new System.Random();
                // Eight distinct random ids from 125 to 136.
                int[] trinity = Enumerable.Range(125, 12).OrderBy(x => rnd.Next()).ToArray();
                for (int i = 0; i < 8; i++)
                {
                    startHands[0][i] = trinity[i];
                    drawPool.Remove(startHands[0][i]);
                }
                for (int i = 8; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            //id 04 pairs of all four winds
            else if (startCheat == "SH004")
            {
                int[] fourWind = { 109, 110, 113, 114, 117, 118, 121, 122 };
                for (int i = 0; i < 8; i++)
                {
                    startHands[0][i] = fourWind[i];
                    drawPool.Remove(startHands[0][i]);
                }
                for (int i = 8; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            //id 05
            else if (startCheat == "SH005")
            {
                // Three faces from the first 27: three copies each of the first two and two of the
                // third, eight tiles in all.
                int pair1 = UnityEngine.Random.Range(0, 27);
                int pair2 = UnityEngine.Random.Range(0, 27);
                int pair3 = UnityEngine.Random.Range(0, 27);

                while (pair2 == pair1) pair2 = UnityEngine.Random.Range(0, 26);
                while (pair3 == pair1 || pair3 == pair2) pair3 = UnityEngine.Random.Range(0, 26);

                int[] threePairs = { pair1 * 4 + 1, pair1 * 4 + 2, pair1 * 4 + 3,
										  pair2 * 4 + 1, pair2 * 4 + 2, pair2 * 4 + 3,
										  pair3 * 4 + 1, pair3 * 4 + 2 };
                for (int i = 0; i < 8; i++)
                {
                    startHands[0][i] = threePairs[i];
                    drawPool.Remove(startHands[0][i]);
                }
                for (int i = 8; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            //id 06 four straights
            else if (startCheat == "SH006")
            {
                // Four runs of three faces, each starting at 0–6 within a suit (suit × 9). Each
                // run uses a different copy number, so runs on the same faces do not share ids; a
                // start of 10 gives 41, 45, 49.
                int straight1 = UnityEngine.Random.Range(0, 7) + UnityEngine.Random.Range(0, 3) * 9;
                int straight2 = UnityEngine.Random.Range(0, 7) + UnityEngine.Random.Range(0, 3) * 9;
                int straight3 = UnityEngine.Random.Range(0, 7) + UnityEngine.Random.Range(0, 3) * 9;
                int straight4 = UnityEngine.Random.Range(0, 7) + UnityEngine.Random.Range(0, 3) * 9;
                int[] fourStraights = { straight1 * 4 + 1, straight1 * 4 + 5, straight1 * 4 + 9,
										  straight2 * 4 + 2, straight2 * 4 + 6, straight2 * 4 + 10,
										  straight3 * 4 + 3, straight3 * 4 + 7, straight3 * 4 + 11,
										  straight4 * 4 + 4, straight4 * 4 + 8, straight4 * 4 + 12 };
                for (int i = 0; i < 12; i++)
                {
                    startHands[0][i] = fourStraights[i];
                    drawPool.Remove(startHands[0][i]);
                }
                for (int i = 12; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
                Array.Sort(startHands[0]);
            }
            else
            {
                for (int i = 0; i < 16; i++)
                {
                    startHands[0][i] = TopTile;
                }
            }
            for (int i = 1; i < 4; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    startHands[i][j] = TopTile;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                players[i].StartingHand((4 + i - east) % 4, startHands[i]);
            }
        }

        gameHUD.Setup(PXSave.instance.playerName, turnString, PXSave.instance.coin.ToString("N0"), firstRound);
        firstRound = false;

        tileLeftLabel.cachedGameObject.SetActive(true);


        // 等到發完牌才開始打麻將
        while (!players[0].started || !players[1].started || !players[2].started || !players[3].started)
            yield return null;


        // Reshuffles the remaining wall after dealing.
        shufflePool();

        // Dealer's first turn. ReachCheck gives bits: 3 wins at once, and otherwise buttons
        // appear. The loop repeats while lastMeld is 2 (after a concealed kong) and ends on pass,
        // reach, a win, or no options.
        if (turn == 0)
        {
            lastMeld = 2;
            while (lastMeld == 2)
            {
                int reachCheck = players[0].ReachCheck(out gongFace);
                if (reachCheck > 0)
                {
                    if (GoUtil.HasBit(reachCheck, 3))
                    {
						players[0].Win();
						winPlayerSeat = 0;
						yield break;
                    }
                    ShowReach(reachCheck);

                    while (melding)
                    {
                        yield return null;
                    }

                    if (lastMeld == 6 || gameEnded)
                    {
                        yield break;
                    }
                }
                else
                {
                    lastMeld = 0;
                }
            }

            players[0].GiveDiscardTurn();
            while (players[0].discardTurn)
            {
                yield return null;
            }
            
            oldTurn = turn;
            turn = turn + 1;
        }

        // Claim bits per seat for the last discard: 0 kong, 1 pong, 2–4 chow positions, 5 win. The
        // discarder gets 0.
        int[] meldable = new int[4];
        MjTile lastDiscard = 0;

        while (true)
        {
            if (MjDiscard.LastTile > 0)
            {
                lastDiscard = MjDiscard.LastTile;
                for (int i = 0; i < 4; i++)
                {
                    if (i == oldTurn)
                    {
                        meldable[i] = 0;
                        continue;
                    }
                    meldable[i] = players[i].MeldableCheck(MjDiscard.LastTile, i != turn);
                }

                bool playerCanWin = false;
                //1-3號玩家胡牌
                for (var c = 1; c < 4; c++) {

                    if (GoUtil.HasBit(meldable[(oldTurn + c) %4] , 5)) {
                        if ((oldTurn + c) % 4 == 0) {
                            playerCanWin = true;
                            break;
                        }
                        // With CannotLose set and the local player discarding, one AI win is
                        // skipped and an effect plays. The flag is used up.
                        if (oldTurn == 0 && CheatControl.CannotLose)
                        {
                            // 不能輸(牌桌特效)
                            CheatControl.CannotLose = false;
                            players[0].PlayGFX("SP002");
                            break;
                        }
                        turn = c;
                        gameEnded = true;
                        bgmFast = false;
                        bgmStart = false;
                        int realWinner = winTest ((oldTurn + c) % 4);
                        if (realWinner > 3) realWinner %= 4;
                        players [realWinner].Win ();
                        winPlayerSeat = realWinner;
                        yield break;
                    }

                }

                // An AI kong or pong beats the local player's options. Setting meldable[0] to -1
                // blocks both the local prompt and the AI chow pass below.
                if (!playerCanWin)
                {
                    //1到3輪流先看牌
                    for (var c = 1; c < 4; c++) {
                        
                        if (GoUtil.HasBit(meldable[c], 0)) {
                            turn = c;
                            yield return players[c].AiMeld(MjDiscard.LastTile, 0);
                            oldTurn = turn;
                            turn = turn + 1;
                            meldable[0] = -1;
                            break;
                        }
                        if (GoUtil.HasBit(meldable[c], 1)) {
                            turn = c;
                            yield return players[c].AiMeld(MjDiscard.LastTile, 1);
                            oldTurn = turn;
                            turn = turn + 1;
                            meldable[0] = -1;
                            break;
                        }
                    }
                }


                if (meldable[0] > 0)
                {
                    ShowMeld(meldable[0]);

                    while (melding)
                    {
                        yield return null;
                    }

                    if (lastMeld == 6 || gameEnded)
                    {
                        yield break;
                    }

                    // After a local meld the own-turn reach loop runs again before the player
                    // discards.
                    if (lastMeld != 0)
                    {
                        lastMeld = 2;
                        while (lastMeld == 2)
                        {
                            int reachCheck = players[0].ReachCheck(out gongFace);
                            if (reachCheck > 0)
                            {
                                if (GoUtil.HasBit(reachCheck, 3))
                                {
                                    players[0].Win();
                                    winPlayerSeat = 0;
                                    yield break;
                                }
                                ShowReach(reachCheck);

                                while (melding)
                                {
                                    yield return null;
                                }

                                if (lastMeld == 6 || gameEnded)
                                {
                                    yield break;
                                }
                            }
                            else
                            {
                                lastMeld = 0;
                            }
                        }

                        players[0].GiveDiscardTurn();
                        while (players[0].discardTurn)
                        {
                            yield return null;
                        }

                        oldTurn = turn;
                        turn = turn + 1;

                    }
                    else
                    {
                        // The local player passed, so the first AI seat in order with a chow takes
                        // it, checking bits 3, 2, 4.
                        for (var c = 1; c < 4; c++)
                        {
                            if (GoUtil.HasBit(meldable[c], 3))
                            {
                                turn = c;
                                yield return players[c].AiMeld(MjDiscard.LastTile, 3);
                                oldTurn = turn;
                                turn = turn + 1;
                                break;
                            }
                            if (GoUtil.HasBit(meldable[c], 2))
                            {
                                turn = c;
                                yield return players[c].AiMeld(MjDiscard.LastTile, 2);
                                oldTurn = turn;
                                turn = turn + 1;
                                break;
                            }
                            if (GoUtil.HasBit(meldable[c], 4))
                            {
                                turn = c;
                                yield return players[c].AiMeld(MjDiscard.LastTile, 4);
                                oldTurn = turn;
                                turn = turn + 1;
                                break;
                            }
                        }
                    }
                }
                else if (meldable[0] > -1)
                {
                    for (var c = 1; c < 4; c++)
                    {
                        if (GoUtil.HasBit(meldable[c], 3))
                        {
                            turn = c;
                            yield return players[c].AiMeld(MjDiscard.LastTile, 3);
                            oldTurn = turn;
                            turn = turn + 1;
                            break;
                        }
                        if (GoUtil.HasBit(meldable[c], 2))
                        {
                            turn = c;
                            yield return players[c].AiMeld(MjDiscard.LastTile, 2);
                            oldTurn = turn;
                            turn = turn + 1;
                            break;
                        }
                        if (GoUtil.HasBit(meldable[c], 4))
                        {
                            turn = c;
                            yield return players[c].AiMeld(MjDiscard.LastTile, 4);
                            oldTurn = turn;
                            turn = turn + 1;
                            break;
                        }
                    }
                }
            }
						
            if (gameEnded)
            {
                yield break;
            }

            if (turn > 3)
            {
                turn = 0;
            }

            // A claim produced a new discard, so claims are checked again before anyone draws.
            if (MjDiscard.LastTile != lastDiscard)
            {
                continue;
            }

            // AI seats play their own turn. Seat 0 draws, runs the reach loop and then discards.
            if (turn > 0)
            {
                yield return new WaitForSeconds(0.5f);
                yield return players[turn].AiTurn();
            }
            else
            {
                
                yield return players[0].Draw();
                if (gameEnded)
                {
                    yield break;
                }

                lastMeld = 2;
                while (lastMeld == 2)
                {
                    int reachCheck = players[0].ReachCheck(out gongFace);
                    if (reachCheck > 0)
                    {
                        if (GoUtil.HasBit(reachCheck, 3))
                        {
							
							players[0].Win();
							winPlayerSeat = 0;
							yield break;
                        }
                        ShowReach(reachCheck);
                        while (melding)
                        {
                            yield return null;
                        }

                        if (lastMeld == 6 || gameEnded)
                        {
                            yield break;
                        }
                    }
                    else
                    {
                        lastMeld = 0;
                    }
                }
                players[0].GiveDiscardTurn();
                while (players[0].discardTurn)
                {
                    yield return null;
                }
                
            }

            if (gameEnded)
            {
                yield break;
            }

            oldTurn = turn;
            turn++;
            if (turn > 3)
            {
                turn = 0;
				
            }

        }
    }

    /// <summary>
    /// Tells the room to play for this player and fires the pending countdown at once, so the
    /// current decision takes its default.
    /// </summary>
    public void AutoOn(){
		TcpFormPlain query = new TcpFormPlain ();
		query.AddField ("evnt","auto");
		query.AddField ("status",1);
		MultiplayerNetwork.instance.Query (query);

		autoOnButton.SetActive (false);
		autoOffButton.SetActive (true);
		autoing = true;
        waitAction.Execute ();
    }

	public void AutoOff ()
	{
		TcpFormPlain query = new TcpFormPlain ();
		query.AddField ("evnt", "auto");
		query.AddField ("status", 0);
		MultiplayerNetwork.instance.Query (query);

		autoOnButton.SetActive (true);
		autoOffButton.SetActive (false);
		autoing = false;
	}

    public void Next()
    {
        TcpFormPlain query = new TcpFormPlain();
        query.AddField("evnt", "next");
        MultiplayerNetwork.instance.Query(query);
    }

    public void SendThrow(int t)
    {
        TcpFormPlain query = new TcpFormPlain();
        query.AddField("evnt", "throw");
        query.AddField("tile", t);
        MultiplayerNetwork.instance.Query(query);
    }

    /// <summary>
    /// Returns the first seat after the current turn whose reachFace holds the face, or -1 if none.
    /// </summary>
    public int RobKongCheck(int face)
    {
        for (int i = 1; i < 4; i++)
        {
            if (players[(turn + i) % 4].reachFace.Contains(face))
            {
                return (turn + i) % 4;
            }
        }
        return -1;
    }

    /// <summary>
    /// Mask 32 is bit 5 alone, so only the Win button and pass appear.
    /// </summary>
    public void ShowRobKong()
    {
        ShowMeld(32);
    }

    /// <summary>
    /// Shows answer buttons for a claim mask. Layout key is option count × 10 + position; mask 6
    /// (pong and chow) places Pong at key 20 and Chow[0] at 21. Kong[0] is re-bound to Meld(1),
    /// since ShowReach may have bound it to DrawKong.
    /// </summary>
    private void ShowMeld(int meldable)
    {
        if ( GameMode == GameMode.SinglePlayer )
        {
            melding = true;
            CancelMeld.SetActive(true);

            int buttonPos = GoUtil.BitCount(meldable) * 10;
            int offset = 0;
            for (int i = 0; i < 6; i++)
            {
                if (GoUtil.HasBit(meldable, i))
                {
                    switch (i)
                    {
                        case 0:
                            Kong[0].SetupPong(meldButtonPosition[buttonPos + offset], MjDiscard.LastTile.sprite);
                            Kong[0].action = delegate () { Meld(1); };
                            break;
                        case 1:
                            Pong.SetupPong(meldButtonPosition[buttonPos + offset], MjDiscard.LastTile.sprite);
                            break;
                        case 2:
                            // Chow buttons show the discard as the lowest (bit 2), middle (bit 3)
                            // or highest (bit 4) tile of the run.
                            Chow[0].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { MjDiscard.LastTile.sprite, MjDiscard.LastTile.shift(1).sprite, MjDiscard.LastTile.shift(2).sprite });
                            break;
                        case 3:
                            Chow[1].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { MjDiscard.LastTile.shift(-1).sprite, MjDiscard.LastTile.sprite, MjDiscard.LastTile.shift(1).sprite });
                            break;
                        case 4:
                            Chow[2].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { MjDiscard.LastTile.shift(-2).sprite, MjDiscard.LastTile.shift(-1).sprite, MjDiscard.LastTile.sprite });
                            break;
                        case 5:
                            WinButton.SetActive(true);
                            break;
                    }
                    offset++;
                }
            }
        }
        else
        {
			CancelMeld.action = delegate () {
				Meld (0);


			};


            melding = true;
            CancelMeld.SetActive(true);

            int buttonPos = GoUtil.BitCount(meldable) * 10;
            int offset = 0;
            for (int i = 0; i < 6; i++)
            {
                if (GoUtil.HasBit(meldable, i))
                {
                    switch (i)
                    {
                        case 0:
                            Kong[0].SetupPong(meldButtonPosition[buttonPos + offset], LastTile.sprite);
                            Kong[0].action = delegate ()
							{
								Meld (1);
							};
                            break;
                        case 1:
                            Pong.SetupPong(meldButtonPosition[buttonPos + offset], LastTile.sprite);
                            break;
                        case 2:
                            Chow[0].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { LastTile.sprite, LastTile.shift(1).sprite, LastTile.shift(2).sprite });
                            break;
                        case 3:
                            Chow[1].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { LastTile.shift(-1).sprite, LastTile.sprite, LastTile.shift(1).sprite });
                            break;
                        case 4:
                            Chow[2].SetupChow(meldButtonPosition[buttonPos + offset], new Sprite[] { LastTile.shift(-2).sprite, LastTile.shift(-1).sprite, LastTile.sprite });
                            break;
                        case 5:
                            WinButton.SetActive(true);
                            break;
                    }
                    offset++;
                }
            }
        }
    }

    /// <summary>
    /// Single-player handles the choice locally. Rooms get bit option - 1: Meld(2) sends 2 and
    /// Meld(6) sends 32, while Meld(0) sends 1 &lt;&lt; -1, which C# masks to 1 &lt;&lt; 31.
    /// </summary>
    private void Meld(int option)
    {
        if (GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine(MeldSequence(option));
        }
        else
        {
            HideButtons();

            TcpFormPlain query = new TcpFormPlain();
            query.AddField("evnt", "meld");
            query.AddField("meld", 1 << (option - 1));
            MultiplayerNetwork.instance.Query(query);
        }
    }

    /// <summary>
    /// Sends own-turn choices unchanged: 0 pass, 6 self-win, 7 reach.
    /// </summary>
    private void Reach(int option)
    {
        HideButtons();

        TcpFormPlain query = new TcpFormPlain();
        query.AddField("evnt", "reach");
        query.AddField("meld", option);

        MultiplayerNetwork.instance.Query(query);
    }

    private void HideButtons()
    {
        CancelMeld.SetActive(false);
        Kong.SetActive(false);
        Pong.SetActive(false);
        Chow.SetActive(false);
        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);
    }

    /// <summary>
    /// Applies a local button choice. Pass, win and reach end at once; any other option melds the
    /// last discard with option - 1 and makes seat 0 the current turn.
    /// </summary>
    private IEnumerator MeldSequence(int option)
    {
        CancelMeld.SetActive(false);
        Kong.SetActive(false);
        Pong.SetActive(false);
        Chow.SetActive(false);
        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);

        lastMeld = option;

        if (option == 0)
        {
            melding = false;
            yield break;
        }
        if (option == 6)
        {
            melding = false;
            gameEnded = true;
            bgmFast = false;
            bgmStart = false;
			players[0].Win();
			winPlayerSeat = 0;
            yield break;
        }
        if (option == 7)
        {
            melding = false;
            players[0].Reach();
            yield break;
        }


        turn = 0;
        yield return players[0].Meld(MjDiscard.LastTile, option - 1);

        melding = false;
    }

    /// <summary>
    /// A concealed kong in a room is sent as reach code 8 with the chosen face from gongFace.
    /// </summary>
    private void DrawKong(int option)
    {
        if (GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine(DrawKongSequence(option));
        }
        else
        {
            HideButtons();
            TcpFormPlain query = new TcpFormPlain();
            query.AddField("evnt", "reach");
            Debug.Log(option.ToString() + ":" + (1 << (option - 1)).ToString());
            query.AddField("meld", 8);
            query.AddField("face", gongFace[option].face);
            MultiplayerNetwork.instance.Query(query);
        }
    }

    /// <summary>
    /// Setting lastMeld to 2 makes the GameFlow reach loop check again after the kong replacement
    /// draw.
    /// </summary>
    private IEnumerator DrawKongSequence(int option)
    {
        CancelMeld.SetActive(false);
        Kong.SetActive(false);
        Pong.SetActive(false);
        Chow.SetActive(false);
        SelfWinButton.SetActive(false);
        WinButton.SetActive(false);
        ReachButton.SetActive(false);

        lastMeld = 2;

        turn = 0;
        yield return players[0].DrawKong(gongFace[option]);

        melding = false;
    }

    /// <summary>
    /// Own-turn prompt: bit 0 self-win, bit 1 reach, bit 2 kongs, laid out by gongFace count × 10 +
    /// index. All four kong buttons are re-bound to DrawKong.
    /// </summary>
    private void ShowReach(int reachCheck)
    {
        melding = true;
        CancelMeld.SetActive(true);

        if (GoUtil.HasBit(reachCheck, 0))
        {
            SelfWinButton.SetActive(true);
        }

        if (GoUtil.HasBit(reachCheck, 1))
        {
            ReachButton.SetActive(true);
        }

        if (GoUtil.HasBit(reachCheck, 2))
        {
            int buttonPos = gongFace.Count * 10;
            for (int i = 0; i < gongFace.Count; i++)
            {
                Kong[i].SetupPong(meldButtonPosition[buttonPos + i], gongFace[i].sprite);
            }
            Kong[0].action = delegate () { DrawKong(0); };
            Kong[1].action = delegate () { DrawKong(1); };
            Kong[2].action = delegate () { DrawKong(2); };
            Kong[3].action = delegate () { DrawKong(3); };

        }
    }

    /// <summary>
    /// Room form: pass sends Reach(0), and gongFace is rebuilt from the server's kong list before
    /// the buttons are laid out.
    /// </summary>
    private void ShowReach(int reachCheck, JSONNode kong)
    {
        CancelMeld.action = delegate ()
		{
			Reach(0);


		};

        melding = true;
        CancelMeld.SetActive(true);

        if (GoUtil.HasBit(reachCheck, 0))
        {
            SelfWinButton.SetActive(true);
        }

        if (GoUtil.HasBit(reachCheck, 1))
        {
            ReachButton.SetActive(true);
        }

        if (GoUtil.HasBit(reachCheck, 2))
        {
            int buttonPos = kong.Count*10;
            gongFace = new List<MjTile>();
            for (int i = 0; i < kong.Count; i++)
            {
                gongFace.Add(kong[i].AsInt);
                Kong[i].SetupPong(meldButtonPosition[buttonPos + i], ((MjTile)kong[i].AsInt).sprite);
            }
            Kong[0].action = delegate ()
			{
				DrawKong(0);


			};
			Kong[1].action = delegate () {
				DrawKong(1);


			};
			Kong[2].action = delegate () {
				DrawKong(2);


			};
			Kong[3].action = delegate()
			{
				DrawKong(3);
			};
        }
    }

    /// <summary>
    /// Called when a hand ends. A winner index is shifted by east into local seats, while -1 stays
    /// a draw. Only single-player scores here; rooms wait for the "points" event.
    /// </summary>
    public void endGame(int _winner)
    {

        winner = _winner;
		if (winner >= 0) {
			winner = (winner + east) % 4;
		}
        gameEnded = true;
        bgmFast = false;
        bgmStart = false;
         step = 0;

        if (GameMode == GameMode.SinglePlayer)
        {
            StartCoroutine(CheckHand());
        }
    }

    /// <summary>
    /// Single-player result: effects and Lose on the other seats, then a wait for a touch or about
    /// 5 s, then scoring. The draw branch passes no points.
    /// </summary>
    private IEnumerator CheckHand()
    {
        yield return null;
        if (winner < 0)
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < 4; i++)
            {
                if (winner != i)
                {
                    players[i].Lose();
                }
            }
            yield return new WaitForSeconds(0.5f);
            float timer = 0;
            while (Input.touchCount == 0 && timer <= 5)
            {
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            gameHUD.SetActive(false);
            loser = -1;
            scoring.Setup(-1, -1, east, chain, null);
            yield break;
        }

        int[] points = players[winner].GetPoints();
		loser = -1;
        // Bit 19 of points[0] plays the drawWin effect with loser -1. Otherwise the loser is the
        // one-flower holder when bit 3 of points[4] is set, else the last discarder.
        if (GoUtil.HasBit(points[0], 19))
        {
            players[winner].PlayGFX("drawWin");
        }
        else
        {
			players[winner].PlayGFX("win");
			winPlayerSeat = winner;
            if (GoUtil.HasBit(points[4], 3))
            {
                loser = oneFlowerHolder;
            }
            else
            {
                loser = oldTurn;
            }
            players[loser].PlayGFX("lose");
        }
        yield return new WaitForSeconds(1);
        for (int i = 0; i < 4; i++)
        {
            if (winner != i)
            {
                players[i].Lose();
            }
        }
        yield return new WaitForSeconds(0.5f);

        float t = 0;
        while (Input.touchCount == 0 && t <= 5)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }

        gameHUD.SetActive(false);
        scoring.Setup(winner, loser, east, chain, points);
    }

    /// <summary>
    /// Room result. Bit 19 or, under Plus rules, bit 20 selects the drawWin effect, and winner and
    /// loser come from the "points" event.
    /// </summary>
    private IEnumerator CheckHand(int[] win)
    {
        yield return null;
        if (winner < 0)
        {
            yield return new WaitForSeconds(1f);
            for (int i = 0; i < 4; i++)
            {
                if (winner != i)
                {
                    players[i].Lose();
                }
            }
            yield return new WaitForSeconds(0.5f);
            float timer = 0;
            while (Input.touchCount == 0 && timer <= 5)
            {
                timer += Time.unscaledDeltaTime;
                yield return null;
            }

            gameHUD.SetActive(false);
            scoring.Setup(-1, -1, east, chain, null);
            yield break;
        }

        if ((!MainHall.MjPlus && GoUtil.HasBit(win[0], 19)) || (MainHall.MjPlus && GoUtil.HasBit(win[0], 20)))
        {
            players[winner].PlayGFX("drawWin");
        }
        else if (winner >= players.Length || loser >= players.Length)
        {
            // Security guard, do not delete
            Debug.Break();
        }
        else
        {
            players[winner].PlayGFX("win");
			winPlayerSeat = winner;
            players[loser].PlayGFX("lose");

        }
		yield return new WaitForSeconds(1);
        for (int i = 0; i < 4; i++)
        {
            if (winner != i)
            {
                players[i].Lose();
            }
        }
        yield return new WaitForSeconds(0.5f);

        float t = 0;
        while (Input.touchCount == 0 && t <= 5)
        {
            t += Time.unscaledDeltaTime;
            yield return null;
        }
        gameHUD.SetActive(false);
        bountyTab.SetActive(false);
        scoring.Setup(winner, loser, east, chain, win);
		autoOffButton.SetActive (false);

    }
    // create draw pool
    private void createPool()
    {
        // Ids 1–144 ordered by random keys, giving a new shuffled wall.
        System.Random rnd = new System.Random();
        int[] ret = Enumerable.Range(1, 144).OrderBy(x => rnd.Next()).ToArray();
        drawPool = new List<int>(ret);
    }

    // shuffle draw pool
    private void shufflePool()
    {
        System.Random rnd = new System.Random();
        drawPool = drawPool.OrderBy(x => rnd.Next()).ToList();
    }

    public void OutOfTile()
    {
        Debug.Log("Draw Game");
        gameEnded = true;
        bgmFast = false;
        bgmStart = false;
        endGame(-1);
    }

    /// <summary>
    /// Reports which of five tile groups still have a tile in the pool, with the first id seen for
    /// each. Rooms report all five available. Fewer than 5 tiles report none, and the scan stops
    /// once all five are found.
    /// </summary>
    public static void CheckSuit(out bool[] suitAvail, out int[] reservableTile)
    {
        if (GameMode != GameMode.SinglePlayer)
        {
            suitAvail = new bool[5] { true, true, true, true, true };
            reservableTile = new int[5];
            return;
        }

         
        int suitLeft = 0;
        bool[] tmpAvail = new bool[5];
        int[] tmpTile = new int[5];
        
        if (drawPool.Count < 5)
        {
            suitAvail = tmpAvail;
			reservableTile = tmpTile;
            return;
        }

        for (int i = 0; i < drawPool.Count; i++)
        {
            // Id ranges: below 37 slot 0, 37–72 slot 1, 109–136 slot 3, and 137 up slot 4.
            if (drawPool[i] < 37)
            {
                if (tmpAvail[0] == false)
                {
                    tmpAvail[0] = true;
                    tmpTile[0] = drawPool[i];
                    suitLeft++;
                }
            }
            else if (drawPool[i] >= 73 && drawPool[i] < 109) // 條 (ids 73-108) in slot 2, 筒 in slot 1, as CheatTile and the room server number the suits
            {
                if (tmpAvail[2] == false)
                {
                    tmpAvail[2] = true;
                    tmpTile[2] = drawPool[i];
                    suitLeft++;
                }
            }
            else if (drawPool[i] < 109)
            {
                if (tmpAvail[1] == false)
                {
                    tmpAvail[1] = true;
                    tmpTile[1] = drawPool[i];
                    suitLeft++;
                }
            }
            else if (drawPool[i] < 137)
            {
                if (tmpAvail[3] == false)
                {
                    tmpAvail[3] = true;
                    tmpTile[3] = drawPool[i];
                    suitLeft++;
                }
            }
            else if (tmpAvail[4] == false)
            {
                tmpAvail[4] = true;
                tmpTile[4] = drawPool[i];
                suitLeft++;
            }
            if (suitLeft >= 5)
            {
                suitAvail = tmpAvail;
                reservableTile = tmpTile;
                return;
            }
        }
        suitAvail = tmpAvail;
        reservableTile = tmpTile;
    }

    public static void ReserveTile(int _tile)
    {
        reserved = _tile;
    }

    public static void ReserveTileMulti(int _suit)
    {
        TcpFormPlain query = new TcpFormPlain();
        query.AddField("evnt", "drawCheat");
        query.AddField("suit", _suit);
        MultiplayerNetwork.instance.Query(query);
    }

    /// <summary>
    /// Reserves the first pool tile whose face is in reachFaces and marks the next draw as a sure
    /// win. With no match nothing changes.
    /// </summary>
    public static void ReserveTile(List<int> reachFaces)
    {
        foreach (int tile in drawPool)
        {
            if (reachFaces.Contains(MjTile.faceDict[tile]))
            {
                reserved = tile;
                CheatControl.cheatDraw = CheatDraw.sureWin;
                break;
            }
        }
    }

    /// <summary>
    /// Lowers the local room count, never below 0.
    /// </summary>
    public void DrawMultiTile(int count)
    {
        multiTileLeft -= count;
        if (multiTileLeft < 0) multiTileLeft = 0;
        tileLeftLabel.text = multiTileLeft.ToString();
        checkFastBGM();
    }

    public static bool singleFlower
    {
        get
        {
            for (int i = 0; i < 4; i++)
            {
                if (instance.players[i].flowerCount == 1)
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// First seat holding exactly one flower. With none it returns 0, the same value as seat 0.
    /// </summary>
    public static int oneFlowerHolder
    {
        get
        {
            for (int i = 0; i < 4; i++)
            {
                if (instance.players[i].flowerCount == 1)
                    return i;
            }

            return 0;
        }
    }

    public static bool isPoolEmpty
    {
        get { return (drawPool.Count == 0); }
    }

    /// <summary>
    /// Draw that avoids helping a hand. With 3 or more tiles, up to five times it swaps the front
    /// tile with a random later one while the front is meldable for that player, then draws the
    /// front. An empty pool gives 0.
    /// </summary>
    public static MjTile BadTile(MjHand player)
    {
        if (drawPool.Count < 1)
            return 0;
        
        MjTile tile;
        
        if (drawPool.Count < 3)
        {
            tile = drawPool[0];
            drawPool.RemoveAt(0);
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            instance.checkFastBGM();
            return tile;
        }

        for (int i = 0; i < 5; i++)
        {
            if (player.MeldableCheck(drawPool[0],false) > 0)
            {
                int rnd = UnityEngine.Random.Range(1, drawPool.Count);
                int tmp = drawPool[0];
                drawPool[0] = drawPool[rnd];
                drawPool[rnd] = tmp;
            }
            else
            {
                break;
            }
        }
        tile = drawPool[0];
        drawPool.RemoveAt(0);
        instance.tileLeftLabel.text = drawPool.Count.ToString();
        instance.checkFastBGM();
        return tile;
    }

    /// <summary>
    /// Puts the given tiles back, reshuffles, and draws the same number, skipping ids above 136.
    /// </summary>
    public static List<MjTile> SwapTiles(List<MjTile> tileToChange)
    {
        for ( int i = 0; i < tileToChange.Count; i++){
            drawPool.Add(tileToChange[i]);
        }
        instance.shufflePool();
        List<MjTile> newTiles = new List<MjTile>();
        int tempcount = 0;
        for ( int i = 0; i < tileToChange.Count; i++){
            while (drawPool[tempcount] > 136)
            { tempcount++; }
            newTiles.Add(drawPool[tempcount]);
            drawPool.RemoveAt(tempcount);
        }

        return newTiles;

    }

    /// <summary>
    /// Puts one tile at the end without a reshuffle and draws from the front.
    /// </summary>
    public static MjTile SwapTile(int oldTile){
        drawPool.Add(oldTile);

        return TopTile;

    }

    /// <summary>
    /// Hands out the reserved tile and clears the reservation and cheat draw. With nothing reserved
    /// it is a normal TopTile draw; an empty pool gives 0.
    /// </summary>
    public static MjTile ReservedTile
    {
        get
        {
            if (reserved == 0)
            {
                return TopTile;
            }

            if (drawPool.Count < 1)
                return 0;

            MjTile tile = reserved;
            drawPool.Remove(reserved);
            reserved = 0;
            CheatControl.cheatDraw = CheatDraw.none;
            
            
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            instance.checkFastBGM();
            return tile;
        }
    }

    /// <summary>
    /// Draws from the front but steps over a reserved front tile to index 1; a single reserved tile
    /// is still drawn. It updates the counter and music state, and returns 0 when empty.
    /// </summary>
    public static MjTile TopTile
    {
        get {
            if (drawPool.Count < 1)
                return 0;
            MjTile tile;
            if (drawPool.Count > 1 && drawPool[0] == reserved)
            {
                tile = drawPool[1];
                drawPool.RemoveAt(1);
            }
            else
            {
                tile = drawPool[0];
                drawPool.RemoveAt(0);
            }
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            instance.checkFastBGM();
            return tile;
        }
    }

    /// <summary>
    /// Same as TopTile from the back of the pool.
    /// </summary>
    public static MjTile BottomTile
    {
        get {
            if (drawPool.Count < 1)
                return 0;
            MjTile tile;
            if (drawPool.Count > 1 && drawPool[drawPool.Count-1] == reserved)
            {
                tile = drawPool[drawPool.Count - 2];
                drawPool.RemoveAt(drawPool.Count - 2);
            }
            else
            {
                tile = drawPool[drawPool.Count - 1];
                drawPool.RemoveAt(drawPool.Count - 1);
            }
            instance.tileLeftLabel.text = drawPool.Count.ToString();
            instance.checkFastBGM();
            return tile;
        }
    }

    /// <summary>
    /// Group boundaries: group s covers ids from suitRange[s] up to, but not including, suitRange[s
    /// + 1]; s 0–3.
    /// </summary>
    private static int[] suitRange = { 1, 37, 73, 109, 137 };
    /// <summary>
    /// Takes the last pool tile in the group, or index 0 when the group has none.
    /// </summary>
    public static MjTile CheatTile(int suit)
    {
        if (drawPool.Count < 1)
            return 0;
        int drawFrom = 0;
        for (int i = drawPool.Count - 1; i >= 0; i-- )
        {
            if (drawPool[i] >= suitRange[suit] && drawPool[i] < suitRange[suit+1])
            {
                drawFrom = i;
                break;
            }
        }

        MjTile tile = drawPool[drawFrom];
        drawPool.RemoveAt(drawFrom);
        instance.tileLeftLabel.text = drawPool.Count.ToString();
        instance.checkFastBGM();
        return tile;

    }

    /// <summary>
    /// Searching from the back, takes the first tile whose face matches a target and removes that
    /// target from the caller's list. With no match it takes index 0 and found stays false.
    /// </summary>
    public static MjTile FindTile(List<MjTile> targets, out bool found)
    {
        found = false;
        if (drawPool.Count < 1)
            return 0;
        int drawFrom = 0;
        MjTile tile;
        for (int i = drawPool.Count - 1; i >= 0; i--)
        {
            tile = drawPool[i];
            for (int j = 0; j < targets.Count; j++ )
            {
                if (tile.face == targets[j].face)
                {
                    drawFrom = i;
                    targets.RemoveAt(j);
                    found = true;
                    break;
                }
            }
            if (drawFrom > 0)
                break;
        }

        tile = drawPool[drawFrom];
        drawPool.RemoveAt(drawFrom);
        instance.tileLeftLabel.text = drawPool.Count.ToString();
        instance.checkFastBGM();
        return tile;

    }

    /// <summary>
    /// Removes one occurrence of each given id.
    /// </summary>
    public static void RemoveTiles(MjTile[] tiles)
    {
        foreach (MjTile i in tiles)
            drawPool.Remove(i);
    }

    /// <summary>
    /// Marks the music stages once fewer than 80 and fewer than 35 tiles remain, counting the pool
    /// or the room count.
    /// </summary>
    private void checkFastBGM()
    {
        if (MjGameControl.GameMode == GameMode.SinglePlayer)
        {
            if (drawPool.Count < 80 && !bgmStart)
            {
                bgmStart = true;
                string mjbgm = "game" + UnityEngine.Random.Range(0, 1);
            }
            if (drawPool.Count < 35 && !bgmFast)
            {
                bgmFast = true;
            }
        }
        else
        {
            if (multiTileLeft < 80 && !bgmStart)
            {
                bgmStart = true;
                string mjbgm = "game" + UnityEngine.Random.Range(0, 1);
            }
            if (multiTileLeft < 35 && !bgmFast)
            {
                bgmFast = true;
            }
        }
    }

    /// <summary>
    /// Unity passes true on gaining focus, so the flag is inverted to mean "lost". Only rooms
    /// react: a return within 30 s starts MultiLoop catch-up, and a longer absence offers to
    /// reconnect.
    /// </summary>
    void OnApplicationFocus(bool pauseStatus)
    {
        if (MjGameControl.GameMode == GameMode.SinglePlayer)
        {
            return;
        }
        pauseStatus = !pauseStatus;
        if (pauseStatus)
        {
            restartInit = true;
            suspendTime = DateTime.Now;

        }
        else
        {
            if (!restartInit)
            {
                return;
            }
            double t = (DateTime.Now - suspendTime).TotalSeconds;
            if (t > 30)
            {
                StartCoroutine(delayDisconnect());
            }
            else
            {
                resumingFromPause = true;
                resumed = false;
                
            }

            

        }
    }


    void gorestart()
    {
    }


    /// <summary>
    /// Shows loading and background for half a real-time second, then asks to rejoin through
    /// CheckReturnToMenu.
    /// </summary>
    private IEnumerator delayDisconnect()
    {
        Loading.Show();
        bg.SetActive(true);
        yield return new WaitForSecondsRealtime(0.5f);
        Loading.Hide();
        bg.SetActive(false);


        ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), CheckReturnToMenu);

    }
}
