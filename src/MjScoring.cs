/*
 * Runs the end-of-hand settlement for a four-seat mahjong table, settling coins only for seat 0.
 * Setup hides the table UI and derives the per-tai and base stakes from the mode. It then sums the
 * tai from the win bit masks, turns them into seat 0's coin change, packs this into a JSON result,
 * reports it to the server and starts scoreSequence. scoreSequence lists the tai lines one at a
 * time through AppendPoint or AppendPlusPoint, which grow the point field and the running totals,
 * then fills the name tags and picks the buttons once loading has closed. OnBattleReport applies
 * coinChange only after a successful report; a failed report offers to resend the same result.
 */
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 計算結算
/// </summary>
public class MjScoring : MBehaviour
{
    /// <summary>
    /// Set on every Setup so other code can reach the current settlement panel.
    /// </summary>
    public static MjScoring instance;
    /// <summary>
    /// Left column of tai lines; each AppendPoint or AppendPlusPoint adds one entry here and its
    /// tai text to scoreList at the same time, so the two lists stay row-aligned.
    /// </summary>
    public UISyncTextList textList;
    public UITextList scoreList;
    /// <summary>
    /// Rows are rotated so that row 0 is the winner's seat (or seat 0 on a drawn hand), and row i
    /// shows seat (winner + i) % 4.
    /// </summary>
    public MjNameTag[] nametags = new MjNameTag[4];
    /// <summary>
    /// Filled from the first 17 tiles of the winner's hand in scoreSequence.
    /// </summary>
    public UI2DSprite[] handSprites = new UI2DSprite[17];
    public GameObject hand;

    public UILabel scoreLabel;
    public UILabel scoreTitle;
    public GameObject nextButton;
    public GameObject quitButton;
    public GameObject checkValidWinButton;
    public GameObject showcheckVailObj;
    /// <summary>
    /// Running tai count for the on-screen breakdown; reset to 0 at the start of scoreSequence and
    /// raised by each AppendPoint or AppendPlusPoint call.
    /// </summary>
    int point;
    /// <summary>
    /// Kept so OnBattleReport, which receives no arguments about the hand, can tell whether seat 0
    /// won.
    /// </summary>
    int winner;
    /// <summary>
    /// Computed in Setup but applied to the saved currency only in OnBattleReport, after the server
    /// accepts the report.
    /// </summary>
    long coinChange;

    /// <summary>
    /// Only some branches in Setup reassign this, so in other modes it keeps the value from an
    /// earlier Setup call, or 3 if none has run.
    /// </summary>
    long baseScore = 3;
    long pointScore = 1;

    /// <summary>
    /// Held across callbacks so OnConfirmResend can send the identical payload again.
    /// </summary>
    SimpleJSON.JSONClass result;

    /// <summary>
    /// Tai values indexed in parallel with pointname0 by bit number 1..29 of win[0] in the plus
    /// rules; index 0 is a placeholder because bits start at 1.
    /// </summary>
    static int[] pointlist0 = {0,36,24,24,16,12,16,12,12,12,8,7,6,6,6,2,3,3,3,2,2,2,2,4,2,2,2,16,1,16};
    /// <summary>
    /// Tai values indexed in parallel with pointname1 by bit number 1..14 of win[1] in the plus
    /// rules; index 0 is again a placeholder.
    /// </summary>
    static int[] pointlist1 = {0,2,2,4,4,4,4,4,6,6,8,8,16,2,6};
	static string[] pointname0 = { "", "天胡", "地胡", "大四喜", "八仙過海", "小四喜", "七搶一", "大三元", "五暗刻", "清一色"
	                                , "天聽", "四暗刻", "小三元", "混一色", "碰碰胡", "不求人", "平胡", "三暗刻", "全求人", "花槓"
	                                , "自摸", "門清", "獨聽", "地聽", "槓上開花", "海底撈月" ,"河底撈魚", "四槓牌", "半求人", "字一色"};
	static string[] pointname1 = { "", "聽牌", "無字無花", "斷么九", "混全帶么", "三色同刻", "三色同順", "一氣通貫", "三連刻", "一色三順"
		, "混老頭", "純全帶么", "清老頭", "一盃口", "二盃口"};

    /// <summary>
    /// Boost factors looked up by the coinUp and xpUp keys; Setup clears any key not listed here so
    /// every later lookup finds its entry.
    /// </summary>
    static Dictionary<string, float> multiplier = new Dictionary<string, float>
        {
            {"ITC00", 1.1f}, {"ITC01", 1.2f}, {"ITC02", 1.3f}, {"ITC03", 1.4f}, {"ITC04", 1.5f},
            {"ITC05", 1.6f}, {"ITC06", 1.7f}, {"ITC07", 1.8f}, {"ITC08", 1.9f},
            {"ITE00", 1.1f}, {"ITE01", 1.2f}, {"ITE02", 1.3f}, {"ITE03", 1.4f}, {"ITE04", 1.5f},
            {"ITE05", 1.6f}, {"ITE06", 1.7f}, {"ITE07", 1.8f}, {"ITE08", 1.9f}
        };

    /// <summary>
    /// winner and loser are seat numbers, with a negative winner meaning no one won. east is the
    /// dealer seat, chain is the dealer's run count, and win holds the bit masks and counts that
    /// describe the winning hand.
    /// </summary>
    public void Setup(int _winner, int loser, int east, int chain, int[] win)
    {
        instance = this;

        // Hides the emoji controls while the settlement panel is shown.
        MjGameControl.instance.emojiControl.Toggle(false);

        // Default per-tai stake for the stage being played; the godMode branches below may
        // overwrite it.
        pointScore = MjConfig.PointValue(MainHall.extraStage < 0 ? MainHall.activeStage : MainHall.extraStage);

        if (MainHall.godMode == 0)
        {
            // Each level sets the per-tai stake and a base worth three stakes, except level 0: 20
            // * 3 - 10 = 50. A levelPointScore outside 0..4 keeps the config stake and the
            // previous baseScore.
            if (P5UI_301_InTime.instance.levelPointScore == 0)
            {
                pointScore = 20;
                baseScore = pointScore * 3 - 10;
            }
            else if (P5UI_301_InTime.instance.levelPointScore == 1)
            {
                pointScore = 50;
                baseScore = pointScore * 3;
            }
            else if (P5UI_301_InTime.instance.levelPointScore == 2)
            {
                pointScore = 100;
                baseScore = pointScore * 3;
            }
            else if (P5UI_301_InTime.instance.levelPointScore == 3)
            {
                pointScore = 500;
                baseScore = pointScore * 3;
            }
            else if (P5UI_301_InTime.instance.levelPointScore == 4)
            {
                pointScore = 1000;
                baseScore = pointScore * 3;
            }
            
        }
        else if (MainHall.godMode == 2)
        {
            pointScore = 20;
            baseScore = pointScore * 3;
        }
        else if (MainHall.godMode == 3)
        {
            pointScore = 10;
            baseScore = pointScore * 3;
        }

        winner = _winner;

        // Unknown boost keys are dropped here, so the multiplier lookups further down never hit a
        // missing key.
        if (MjGameControl.coinUp != null && !multiplier.ContainsKey(MjGameControl.coinUp)) { MjGameControl.coinUp = null; }
        if (MjGameControl.xpUp != null && !multiplier.ContainsKey(MjGameControl.xpUp)) { MjGameControl.xpUp = null; }

        // Hides the discard view, the players and the tile counter, and empties the lists, labels
        // and buttons, so nothing from a previous hand shows while the new one is scored.
        MjDiscard.instance.SetActive(false);
        GoUtil.SetActive(MjGameControl.instance.players, false);
        MjGameControl.instance.tileLeftLabel.cachedGameObject.SetActive(false);
        textList.textLabel.text = string.Empty;
        textList.Clear();
        scoreList.textLabel.text = string.Empty;
        scoreList.Clear();
        scoreLabel.text = string.Empty;
        scoreTitle.text = string.Empty;
        nextButton.SetActive(false);
        quitButton.SetActive(false);
        hand.SetActive(false);
        checkValidWinButton.SetActive(false);
        showcheckVailObj.SetActive(false);

        // With no winner, the name tags start from seat 0 instead.
        int playerID = winner < 0 ? 0 : winner;
        for (int i = 0; i < 4; i++)
        {
            // The third argument is the seat's wind position relative to the dealer; for example,
            // with playerID 2, i 0 and east 3 it is (4 + 2 + 0 - 3) % 4 = 3. No row is highlighted
            // yet.
            nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], string.Empty, (4 + playerID + i - east) % 4, false);
        }

        gameObject.SetActive(true);

        result = new SimpleJSON.JSONClass();
        // This local shadows the point field; the field is rebuilt separately by scoreSequence for
        // display.
        int point = 0;
        coinChange = 0;

        if (winner >= 0)
        {
            // Every entry of win is copied into result as win0, win1, and so on, so the server
            // sees the raw hand description.
            for (int i = 0; i < win.Length; i++)
            {
                result["win" + i].AsInt = win[i];
            }

            if (MainHall.MjPlus)
            {
                // In the plus rules, win[2]..win[7] are counts added straight in, with win[5] and
                // win[7] worth two tai each. For example, win[2]=1, win[5]=1, win[7]=1 gives 1 + 2
                // + 2 = 5 before the bit masks are counted.
                point = win[2] + win[3] + win[4] + win[5] * 2 + win[6] + win[7] * 2;

                // Bits 1..29 of win[0] and bits 1..14 of win[1] each add their table value. The i
                // <= 14 guard keeps the index inside pointlist1.
                for (int i = 1; i <= 29; i++)
                {
                    if (GoUtil.HasBit(win[0], i)) { point += pointlist0[i]; }
                    if (i <= 14 && GoUtil.HasBit(win[1], i)) { point += pointlist1[i]; }
                }
            }
            else
            {
                // The standard rules weight each set bit by its group: win[0] bits are worth 1,
                // then 2, 4, 5, 8 and 16 tai for win[1]..win[5]. For example, three bits in win[0]
                // and one in win[1] give 3 + 2 = 5.
                point = GoUtil.BitCount(win[0])
                    + GoUtil.BitCount(win[1]) * 2
                    + GoUtil.BitCount(win[2]) * 4
                    + GoUtil.BitCount(win[3]) * 5
                    + GoUtil.BitCount(win[4]) * 8
                    + GoUtil.BitCount(win[5]) * 16;
            }

            // A dealer win adds 1 + 2 * chain tai; chain 2 gives 5. scoreSequence shows this as 1
            // + chain + chain in three separate lines.
            if (_winner == east)
            {
                point += 1;

                if (chain > 0)
                {
                    point += chain * 2;
                }
            }
        }

        result["point"].AsInt = point;

        // Result codes: 0 means no winner. 1 and 2 mean seat 0 won, from a discard or by DrawWin.
        // 5 and 7 mean seat 0 paid, as discarder or by another seat's DrawWin. 6 means others
        // settled without seat 0.
        if (_winner < 0)
        {
            result["winner"].AsInt = 0;
        }
        else if (_winner == 0)
        {
            if (DrawWin(win))
            {
                result["winner"].AsInt = 2;
                // A DrawWin collects from all three other seats. For example, stake 50, base 150
                // and 5 tai give (250 + 150) * 3 = 1200. If the dealer is one of the payers, 1 + 2
                // * chain stakes are added: chain 1 adds 150, giving 1350.
                coinChange = (point * pointScore + baseScore) * 3;

                if (MjGameControl.east != 0)
                {
                    coinChange += (1 + (MjGameControl.chain * 2)) * pointScore;
                }
            }
            else
            {
                result["winner"].AsInt = 1;
                // Only the discarder pays here, with the dealer extra added when the discarder is
                // the dealer.
                coinChange = point * pointScore + baseScore;

                if (MjGameControl.east == loser)
                {
                    coinChange += (1 + (MjGameControl.chain * 2)) * pointScore;
                }
            }
        }
        else
        {
            if (DrawWin(win))
            {
                result["winner"].AsInt = 7;
                // Seat 0 pays one share, plus the dealer extra when seat 0 is the dealer.
                coinChange = -(point * pointScore + baseScore);

                if (MjGameControl.east == 0)
                {
                    coinChange -= (1 + (MjGameControl.chain * 2)) * pointScore;
                }
            }
            else if (loser == 0)
            {
                result["winner"].AsInt = 5;
                coinChange = -(point * pointScore + baseScore);

                if (MjGameControl.east == 0)
                {
                    coinChange -= (1 + (MjGameControl.chain * 2)) * pointScore;
                }
            }
            else
            {
                // Seat 0 neither wins nor pays, so coinChange stays 0.
                result["winner"].AsInt = 6;
            }
        }

        // The boost applies only to gains, and the cast truncates: 1350 * 1.3 gives 1755. Losses
        // are never scaled.
        if (coinChange > 0 && MjGameControl.coinUp != null)
        {
            coinChange = (long)(coinChange * multiplier[MjGameControl.coinUp]);
        }

        result["coin"].AsLong = coinChange;
        result["map"].AsInt = MainHall.activeStage;

        // godMode is checked before GameMode, so the cheat modes label the report whatever match
        // type is running.
        if (MainHall.godMode == 1)
        {
            result["gameMode"] = "cheat";
        }
        else if (MainHall.godMode == 2)
        {
            result["gameMode"] = "cheatExpert";
        }
        else if (MainHall.godMode == 3)
        {
            result["gameMode"] = "cheatAdv";
        }
        else if (MjGameControl.GameMode == GameMode.SingleMatch)
        {
            result["gameMode"] = "normal";
        }
        else if (MjGameControl.GameMode == GameMode.FourMatch_20_50)
        {
            result["gameMode"] = "fourMatch_20_50";
        }
        else if (MjGameControl.GameMode == GameMode.FourMatch_50_150)
        {
            result["gameMode"] = "fourmatch_50_150";
        }
        else if (MjGameControl.GameMode == GameMode.FourMatch_100_300)
        {
            result["gameMode"] = "fourmatch_100_300";
        }
        else if (MjGameControl.GameMode == GameMode.FourMatch_500_1500)
        {
            result["gameMode"] = "fourmatch_500_1500";
        }
        else if (MjGameControl.GameMode == GameMode.FourMatch_1000_3000)
        {
            result["gameMode"] = "fourmatch_1000_3000";
        }
        else if (MjGameControl.GameMode == GameMode.CustomMatch)
        {
            if (MjGameControl.host == 1)
            {
                result["gameMode"] = "public";
            }
            else
            {
                result["gameMode"] = "private";
            }
        }
        else
        {
            result["gameMode"] = "quick";
        }
		result["rule"] = MainHall.MjPlus ? "plus" : "standard";


        // The experience boost is only reported to the server; nothing here applies it locally.
        if (MjGameControl.xpUp != null) { result["xpUp"].AsFloat = multiplier[MjGameControl.xpUp]; }

        // The report and the animation run at the same time; scoreSequence waits on
        // Loading.isShowing before showing any buttons, so buttons appear only after this report's
        // callback hides the loading screen.
        Loading.Show();
        GameServer.reportBattle(result, OnBattleReport);

        StartCoroutine(scoreSequence(_winner, loser, east, chain, win));
    }

    void OnBattleReport(string error, SimpleJSON.JSONClass message)
    {
        Loading.Hide();

        // On a failed report no currency or stats change; the player can resend through
        // OnConfirmResend or drop it.
        if (error != null)
        {
            ConfirmationWindow.Create(TextLocalization.Language.text("reportFail"), OnConfirmResend);
            return;
        }
        else
        {
            InGameCurrency currency;
            // godMode 2 and above settle in GameCoin; every other mode settles in Coin.
            if (MainHall.godMode >= 2) { currency = InGameCurrency.GameCoin; }
            else { currency = InGameCurrency.Coin; }

            if (coinChange > 0)
            {
                PXSave.earnCurrency(currency, coinChange);
            }
            else if (coinChange < 0)
            {
                PXSave.pay(new ItemCost(currency, -coinChange));
            }
        }

        // Records the best tai total only for hands seat 0 won, read back from the reported
        // result.
        if (winner == 0 && result["point"].AsInt > (int)PXSave.instance.topPoint)
        {
            PXSave.instance.topPoint = result["point"].AsInt;
        }

        if ((double)PXSave.instance.coin > (double)PXSave.instance.topCoin)
        {
            // The best coin value is stored after an int cast, so any fraction is dropped.
            PXSave.instance.topCoin = (double)(int)(double)PXSave.instance.coin;
        }

        GameServer.playerStats["topPoint"].AsInt = (int)PXSave.instance.topPoint;
        if (winner == 0) { PXSave.instance.win++; }
        GameServer.playerStats["win"].AsInt = (int)PXSave.instance.win;


        // 玩家遊玩次數
        int playCount = 1;
        // Counts finished reports across sessions in PlayerPrefs; the first one stores 1.
        if (PlayerPrefs.HasKey("playCount"))
        {
            playCount = PlayerPrefs.GetInt("playCount") + 1;
        }
        PlayerPrefs.SetInt("playCount", playCount);

        if (MainHall.godMode == 0)
        {
            // Ads are considered only in godMode 0 and when gemBought is missing or below 12000.
            if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
            {
                float rate = 0.25f;
                float smallRate = 0.4f;
                // A localized value overrides each default rate only when the key resolves to
                // other text. If that text fails to parse, TryParse leaves the rate at 0, which
                // turns that roll off.
                if (TextLocalization.Language.text("ad1") != "ad1") { float.TryParse(TextLocalization.Language.text("ad1"), out rate); }
                if (TextLocalization.Language.text("ad2") != "ad2") { float.TryParse(TextLocalization.Language.text("ad2"), out smallRate); }

                float chartRate = 0.5f;
                if (TextLocalization.Language.text("cbrate") != "cbrate") { float.TryParse(TextLocalization.Language.text("cbrate"), out chartRate); }
                float admobRate = 0.5f;
                if (TextLocalization.Language.text("admobRate") != "admobRate") { float.TryParse(TextLocalization.Language.text("admobRate"), out admobRate); }
                // Thresholds are cumulative. With the defaults 0.5 and 0.5, a roll below 0.5 picks
                // the first ad call and a roll from 0.5 up to 1.0 picks the second.
                admobRate = admobRate + chartRate;
                float revmobRate = 0.5f;
                if (TextLocalization.Language.text("revmobRate") != "revmobRate") { float.TryParse(TextLocalization.Language.text("revmobRate"), out revmobRate); }
                revmobRate = revmobRate + admobRate;
                // For the first 25 plays the chance of an ad uses rate (0.25 by default); after
                // that it uses smallRate (0.4 by default).
                if (playCount <= 25)
                {
                    if (UnityEngine.Random.value < rate)
                    {
                        float v = UnityEngine.Random.value;
                        if (v < chartRate) { ZallaDexAds.AdsController.showChartboost(); }
                        else if (v < admobRate) { ZallaDexAds.AdsController.showAdmob(); }
                        else { ZallaDexAds.AdsController.showApplovin(); }
                    }
                }
                else
                {
                    if (UnityEngine.Random.value < smallRate)
                    {
                        float v = UnityEngine.Random.value;
                        if (v < chartRate) { ZallaDexAds.AdsController.showChartboost(); }
                        else if (v < admobRate) { ZallaDexAds.AdsController.showAdmob(); }
                        else { ZallaDexAds.AdsController.showApplovin(); }
                    }
                }
            }
        }        


        // Both queries run after each successful report, whether or not an ad was shown.
        GameServer.achieveQuery(OnAchieveUpdated);
        GameServer.dailyDoneQuery(OnDailyUpdated);
    }

    /// <summary>
    /// The error argument is not checked; the loop reads the current trophy list and claims each
    /// trophy that is achieved, not yet collected and present in titleBack.
    /// </summary>
    void OnAchieveUpdated(string error, string message)
    {
        for (int i = 0; i < GameServer.Trophy.Length; i++)
        {
            if (!GameServer.Trophy[i].collected && MjConfig.Instance.titleBack.ContainsKey(GameServer.Trophy[i].TrophyName)
                && GameServer.Trophy[i].achieved)
            {
                GameServer.trophyQuery(GameServer.Trophy[i].TrophyName, OnTrophyCollected);
            }
        }
    }

    void OnDailyUpdated(string error, string message)
    {

    }

    /// <summary>
    /// Failures are silent; on success the returned message is inserted into the getItem text and
    /// shown as a notice.
    /// </summary>
    void OnTrophyCollected(string error, string message)
    {
        if (error != null) { return; }
        TextEffect.Notice(TextLocalization.Language.text("getItem", message));
    }

    /// <summary>
    /// Declining leaves the hand unsettled: no currency, stats or achievement updates happen for
    /// it.
    /// </summary>
    void OnConfirmResend(bool confirm)
    {
        if (confirm)
        {
            Loading.Show();
            GameServer.reportBattle(result, OnBattleReport);
        }
    }

    IEnumerator scoreSequence(int winner, int loser, int east, int chain, int[] win)
    {
        // The short pause before the first line, like the 0.5 s waits after each line, is what
        // reveals the breakdown step by step.
        yield return new WaitForSeconds(0.5f);

        // On a drawn hand, only the label and sound are shown. Next and quit buttons appear here
        // only outside SingleMatch, and the coroutine ends before the payout rows are filled.
        if (winner < 0)
        {
            textList.Add("流局");
            MasterAudio.PlaySoundAndForget("x" + MjGameControl.soundID[0]);
            yield return new WaitForSeconds(0.5f);

            if (MjGameControl.GameMode != GameMode.SingleMatch)
            {
                nextButton.SetActive(true);
                quitButton.SetActive(true);
            }
            checkValidWinButton.SetActive(false);
            yield break;
        }

        List<string> strList = new List<string>();

        for (int i = 0; i < 17; i++)
        {
            // Copies the first 17 tile sprites of the winner's hand into the result display.
            handSprites[i].sprite2D = MjGameControl.instance.players[winner].Hand[i].sprite;
        }

        int playerID = winner < 0 ? 0 : winner;
        for (int i = 0; i < 4; i++)
        {
            // Now highlights the winner's and the loser's rows; the same rotation as in Setup
            // keeps row 0 on the winner.
            nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], string.Empty, (4 + playerID + i - east) % 4, winner == (playerID + i) % 4 || loser == (playerID + i) % 4);
        }

        hand.SetActive(true);

        // Resets the field so the AppendPoint and AppendPlusPoint calls below build the shown
        // total from zero.
        point = 0;

        if (winner == east)
        {
            AppendPoint("RESULT01", "１台", 1);
            strList.Add(MjGameControl.resultSound + "01");
            yield return new WaitForSeconds(0.5f);

            if (chain > 0)
            {
                // The chain tai are shown twice, so the three dealer lines add 1 + 2 * chain, the
                // same as the bonus counted in Setup.
                AppendPoint("RESULT02", chain.toFullWidthString() + "台", chain);
                yield return new WaitForSeconds(0.5f);

                AppendPoint("RESULT04", chain.toFullWidthString() + "台", chain);
                yield return new WaitForSeconds(0.5f);
            }
        }

        string taiType = string.Empty;

        if (MainHall.MjPlus)
        {
            // These counts are shown in the same order and with the same doubling for win[5] and
            // win[7] as the sum in Setup.
            if (win[2] > 0)
            {
                AppendPlusPoint("寶牌", win[2].toFullWidthString() + "台", win[2]);
                yield return new WaitForSeconds(0.5f);
            }
            if (win[3] > 0)
            {
                AppendPlusPoint("花牌", win[3].toFullWidthString() + "台", win[3]);
                yield return new WaitForSeconds(0.5f);
            }
            if (win[4] > 0)
            {
                AppendPlusPoint("風牌", win[4].toFullWidthString() + "台", win[4]);
                yield return new WaitForSeconds(0.5f);
            }
            if (win[5] > 0)
            {
                AppendPlusPoint("三元牌", (2 * win[5]).toFullWidthString() + "台", win[5] * 2);
                yield return new WaitForSeconds(0.5f);
            }
            if (win[6] > 0)
            {
                AppendPlusPoint("明槓", win[6].toFullWidthString() + "台", win[6]);
                yield return new WaitForSeconds(0.5f);
            }
            if (win[7] > 0)
            {
                AppendPlusPoint("暗槓", (2 * win[7]).toFullWidthString() + "台", win[7] * 2);
                yield return new WaitForSeconds(0.5f);
            }
			

			// Reads the hand of winPlayerSeat rather than players[winner] to count faces that
			// appear at least three times.
			var winnerTiles = MjGameControl.instance.players[MjGameControl.instance.winPlayerSeat].Hand;
					int pongCount = 0;
					int pongBaseCount = 0;

					// Holds each face already counted as a triple, so a face with four or more
					// copies is counted once.
					var pongCounted = new int[7]; 
					for (int i = 0; i < MjHand.playerTiles.Length; ++i)
					{
						var faceBuf = winnerTiles[i].face;
						// Counts copies of the face at position i, including that tile, among the
						// tiles after it.
						pongBaseCount = 1;

						for (int j = i + 1; j < MjHand.playerTiles.Length; ++j)
						{
							var faceBuf2 = winnerTiles[j].face;
							if (faceBuf == faceBuf2)
							{
								++pongBaseCount;
								// At the third copy, the face is recorded unless an earlier i
								// already recorded it. Either way the inner scan stops, because
								// the face has been settled.
								if (pongBaseCount == 3)
								{
									bool recorded = false;
									
									for (int k = 0; k < pongCount; ++k)
									{
										if (pongCounted[k] == faceBuf)
										{ recorded = true; }
									}
									if (recorded)
									{ break; }

									pongCounted[pongCount] = faceBuf;

									++pongCount;
									break; //"碰的法則"
								}
							}
						}
					}

					// 判断"不求人",单碰的情况，不再计下1台
					if (pongCount < 5)
					{
						// Bits 8 and 14 of win[0] are cleared when fewer than 5 triples were
						// found. Setup has already copied win into result and summed the tai, so
						// this changes only the lines listed below and the field total.
						if (GoUtil.HasBit(win[0], 8))
						{
							win[0] = GoUtil.DeleteBit(win[0], 8);
						}

						if (GoUtil.HasBit(win[0], 14))
						{
							win[0] = GoUtil.DeleteBit(win[0], 14);
						}

					}

            // Each remaining bit becomes one named line, with its value taken from the same tables
            // Setup used.
            for (int i = 1; i <= 29; i++)
            {
                if (GoUtil.HasBit(win[0], i))
                {
                    AppendPlusPoint(pointname0[i], pointlist0[i].toFullWidthString() + "台", pointlist0[i]);
                    yield return new WaitForSeconds(0.5f);
                }
            }

            for (int i = 1; i <= 14; i++)
            {
                if (GoUtil.HasBit(win[1], i))
                {
                    AppendPlusPoint(pointname1[i], pointlist1[i].toFullWidthString() + "台", pointlist1[i]);
                    yield return new WaitForSeconds(0.5f);
                }
            }

            // A hand with no tai still gets an explicit zero line.
            if (point == 0)
            {
                AppendPlusPoint("屁胡", "０台", 0);
                yield return new WaitForSeconds(0.5f);
            }
        }
        else
        {
            // Standard rules list the groups from the highest weight down: 16, 8, 5, 4, 2, then 1
            // tai per bit. Each bit has its own text key and sound suffix; the sounds are queued
            // in strList and played together at the end.
            if (win[5] != 0)
            {
                if (GoUtil.HasBit(win[5], 1))
                {
                    AppendPoint("RESULT41", "１６台", 16);
                    strList.Add(MjGameControl.resultSound + "16");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[5], 2))
                {
                    AppendPoint("RESULT40", "１６台", 16);
                    strList.Add(MjGameControl.resultSound + "33");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[5], 3))
                {
                    AppendPoint("RESULT38", "１６台", 16);
                    strList.Add(MjGameControl.resultSound + "32");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (win[4] != 0)
            {
                if (GoUtil.HasBit(win[4], 1))
                {
                    AppendPoint("RESULT36", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "24");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 2))
                {
                    AppendPoint("RESULT35", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "29");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 3))
                {
                    AppendPoint("RESULT37", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "30");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 4))
                {
                    AppendPoint("RESULT34", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "34");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 5))
                {
                    AppendPoint("RESULT33", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "23");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 6))
                {
                    AppendPoint("RESULT32", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "27");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 7))
                {
                    AppendPoint("RESULT31", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "26");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 8))
                {
                    AppendPoint("RESULT29", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "31");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[4], 9))
                {
                    AppendPoint("RESULT30", "８台", 8);
                    strList.Add(MjGameControl.resultSound + "25");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (win[3] != 0)
            {
                if (GoUtil.HasBit(win[3], 1))
                {
                    AppendPoint("RESULT28", "５台", 5);
                    strList.Add(MjGameControl.resultSound + "22");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (win[2] != 0)
            {
                if (GoUtil.HasBit(win[2], 1))
                {
                    AppendPoint("RESULT24", "４台", 4);
                    strList.Add(MjGameControl.resultSound + "28");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[2], 2))
                {
                    AppendPoint("RESULT25", "４台", 4);
                    strList.Add(MjGameControl.resultSound + "19");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[2], 3))
                {
                    AppendPoint("RESULT26", "４台", 4);
                    strList.Add(MjGameControl.resultSound + "20");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[2], 4))
                {
                    AppendPoint("RESULT27", "４台", 4);
                    strList.Add(MjGameControl.resultSound + "21");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (win[1] != 0)
            {
                if (GoUtil.HasBit(win[1], 1))
                {
                    AppendPoint("RESULT23", "２台", 2);
                    strList.Add(MjGameControl.resultSound + "14");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[1], 2))
                {
                    AppendPoint("RESULT22", "２台", 2);
                    strList.Add(MjGameControl.resultSound + "35");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[1], 3))
                {
                    AppendPoint("RESULT21", "２台", 2);
                    strList.Add(MjGameControl.resultSound + "17");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[1], 4))
                {
                    AppendPoint("RESULT20", "２台", 2);
                    strList.Add(MjGameControl.resultSound + "13");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            if (win[0] != 0)
            {
                if (GoUtil.HasBit(win[0], 1))
                {
                    AppendPoint("RESULT19", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "10");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 2))
                {
                    // This bit adds a line but queues no sound.
                    AppendPoint("RESULT18", "１台", 1);
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 3))
                {
                    AppendPoint("RESULT17", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "11");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 4))
                {
                    AppendPoint("RESULT16", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "37");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 5))
                {
                    AppendPoint("RESULT15", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "09");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 6))
                {
                    AppendPoint("RESULT43", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "06");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 7))
                {
                    AppendPoint("RESULT44", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "06");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 8))
                {
                    AppendPoint("RESULT45", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "06");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 9))
                {
                    AppendPoint("RESULT50", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 10))
                {
                    AppendPoint("RESULT51", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 11))
                {
                    AppendPoint("RESULT52", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 12))
                {
                    AppendPoint("RESULT53", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 13))
                {
                    AppendPoint("RESULT46", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 14))
                {
                    AppendPoint("RESULT47", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 15))
                {
                    AppendPoint("RESULT48", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 16))
                {
                    AppendPoint("RESULT49", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "05");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 17))
                {
                    AppendPoint("RESULT09", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "04");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 18))
                {
                    AppendPoint("RESULT08", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "04");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 19))
                {
                    AppendPoint("RESULT06", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "02");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 20))
                {
                    AppendPoint("RESULT05", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "03");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 21))
                {
                    AppendPoint("RESULT07", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "38");
                    yield return new WaitForSeconds(0.5f);
                }
                if (GoUtil.HasBit(win[0], 22))
                {
                    AppendPoint("RESULT11", "１台", 1);
                    strList.Add(MjGameControl.resultSound + "12");
                    yield return new WaitForSeconds(0.5f);
                }
            }

            // With no tai, an explicit zero line and its sound are added before playback.
            if (point == 0)
            {
                AppendPoint("RESULT42", "０台", 0);
                strList.Add(MjGameControl.resultSound + "39");
                yield return new WaitForSeconds(0.5f);
            }

            // Plays every queued result sound in order, once the whole breakdown has been listed.
            MjGameControl.playSoundList(strList);
        }

        // One payer's share is built from the displayed field total, for example 5 tai at stake 50
        // with base 150 gives 400.
        long tScore = point * pointScore + baseScore;

        long scoreGain = DrawWin(win) ? (tScore * 3) : tScore;
        // The dealer extra of 1 + 2 * chain stakes is added when the dealer is among the payers:
        // any DrawWin not won by the dealer, or a discard by the dealer.
        if ((DrawWin(win) && winner != MjGameControl.east) || loser == MjGameControl.east)
        {
            scoreGain += (1 + (MjGameControl.chain * 2)) * pointScore;
        }
        // Only seat 0's own win is scaled by the coin boost, matching the gains-only rule in
        // Setup.
        if (winner == 0 && MjGameControl.coinUp != null) { scoreGain = (long)(scoreGain * multiplier[MjGameControl.coinUp]); }

        // Row 0 shows the winner's gain. godMode 2 and above use ChangeString formatting; other
        // modes use MjStringChange.
        nametags[0].Setup(MjGameControl.playerNames[winner], MainHall.godMode >= 2 ? scoreGain.ChangeString() : scoreGain.MjStringChange(), (4 + winner - east) % 4, true);

        // On a DrawWin, all three other rows show -tScore, and the dealer's row also subtracts the
        // dealer extra.
        if (DrawWin(win))
        {
            for (int i = 1; i < 4; i++)
            {
                if ((playerID + i) % 4 == MjGameControl.east)
                {
                    nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], MainHall.godMode >= 2 ? (-tScore - (1 + (MjGameControl.chain * 2)) * pointScore).ChangeString() : (-tScore - (1 + (MjGameControl.chain * 2)) * pointScore).MjStringChange(), (4 + playerID + i - east) % 4, false);
                }
                else
                {
                    nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], MainHall.godMode >= 2 ? (-tScore).ChangeString() : (-tScore).MjStringChange(), (4 + playerID + i - east) % 4, false);
                }
            }
        }
        else
        {
            // On a discard win, only the loser's row shows a loss and is highlighted; the other
            // two rows show 0.
            for (int i = 1; i < 4; i++)
            {
                if (loser == (playerID + i) % 4)
                {
                    if (loser == east)
                    {
                        nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], MainHall.godMode >= 2 ? (-tScore - (1 + (MjGameControl.chain * 2)) * pointScore).ChangeString() : (-tScore - (1 + (MjGameControl.chain * 2)) * pointScore).MjStringChange(), (4 + playerID + i - east) % 4, true);
                    }
                    else
                    {
                        nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], MainHall.godMode >= 2 ? (-tScore).ChangeString() : (-tScore).MjStringChange(), (4 + playerID + i - east) % 4, true);
                    }
                }
                else
                {
                    nametags[i].Setup(MjGameControl.playerNames[(playerID + i) % 4], 0.ChangeString(), (4 + playerID + i - east) % 4, false);
                }
            }
        }

        // Waits until the report callback, or the resend prompt's outcome, has hidden the loading
        // screen.
        while (Loading.isShowing) { yield return null; }

        int stage = MainHall.extraStage < 0 ? MainHall.activeStage : MainHall.extraStage;
        quitButton.SetActive(true);

        // In godMode 2 and above, Next depends only on credit; a credit at or below zero is
        // clamped to 0 and Next stays hidden.
        if (MainHall.godMode >= 2)
        {
            if (PXSave.instance.credit <= 0)
            {
                PXSave.instance.credit = 0;
            }
            else
            {

                nextButton.SetActive(true);
            }

            checkValidWinButton.SetActive(true);
        }
        else if (PXSave.instance.coin >= MjConfig.PointValue(stage) * 40)
        {
            if (MjGameControl.GameMode == GameMode.SingleMatch)
            {
                nextButton.SetActive(true);
                checkValidWinButton.SetActive(true);
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch)
            {
                // In the four-match modes, after game 3 the match goes on only when the dealer
                // won; otherwise Next stays hidden and, if gemBought is missing or below 12000, an
                // ad is shown.
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
            else if (MjGameControl.GameMode == GameMode.CustomMatch)
            {
                // CustomMatch continues while rounds remain before circle, before game 3, or when
                // the dealer won.
                if (MjGameControl.round + 1 < MjGameControl.circle || MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                }

                checkValidWinButton.SetActive(true);
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch_20_50)
            {
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch_50_150)
            {
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch_100_300)
            {
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch_500_1500)
            {
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
            else if (MjGameControl.GameMode == GameMode.FourMatch_1000_3000)
            {
                if (MjGameControl.game < 3 || winner < 0 || winner == east)
                {
                    nextButton.SetActive(true);
                    checkValidWinButton.SetActive(true);
                }
                else
                {
                    nextButton.SetActive(false);

					if (GameServer.Achieve["gemBought"] == null || GameServer.Achieve["gemBought"].AsInt < 12000)
                    {
                        ZallaDexAds.AdsController.showApplovin();
                    }
                }
            }
        }

        // This final step overrides every branch above: the check button shows whenever seat 0 did
        // not win and is hidden when it did.
        if (winner != 0)
        {
            checkValidWinButton.SetActive(true);
        }
        else
        {
            checkValidWinButton.SetActive(false);
        }
    }



    /// <summary>
    /// Like AppendPoint, but the text is shown as given rather than looked up in the localization
    /// table. It also publishes the running stake plus base to MjHand.ptscoreVail. For example,
    /// after 5 tai at stake 50 and base 150, the labels read 250, 150 and 400.
    /// </summary>
    private void AppendPlusPoint(string txt, string score, int _point)
    {
        point += _point;

        textList.Add(txt);
        scoreList.Add(score);
        long s = point * pointScore;
        scoreLabel.text = (s).ToString("N0")
           + "\n" + (baseScore).ToString("N0")
           + "\n" + (s + baseScore).ToString("N0");
        scoreTitle.text = TextLocalization.Language.text("MA412")
            + "\n" + TextLocalization.Language.text("MA413")
            + "\n" + TextLocalization.Language.text("MA414");
        textList.scrollValue = 1f;

        MjHand.ptscoreVail = s + baseScore;
    }

    /// <summary>
    /// Adds _point to the running field total, adds the localized line and its tai text, and
    /// rewrites the three score labels as tai value, base and their sum. It then scrolls the list
    /// to the newest entry.
    /// </summary>
    void AppendPoint(string txt, string score, int _point)
    {
        point += _point;

        textList.Add(TextLocalization.Language.text(txt));
        scoreList.Add(score);
        long s = point * pointScore;
        scoreLabel.text = (s).ToString("N0")
           + "\n" + (baseScore).ToString("N0")
           + "\n" + (s + baseScore).ToString("N0");
        scoreTitle.text = TextLocalization.Language.text("MA412")
            + "\n" + TextLocalization.Language.text("MA413")
            + "\n" + TextLocalization.Language.text("MA414");
        textList.scrollValue = 1f;
    }

    /// <summary>
    /// True when the hand carries the bit that makes all three other seats pay: bit 20 of win[0] in
    /// the plus rules, bit 19 in the standard rules.
    /// </summary>
    bool DrawWin(int[] _win)
    {
        return MainHall.MjPlus ? GoUtil.HasBit(_win[0], 20) : GoUtil.HasBit(_win[0], 19);
    }
}
