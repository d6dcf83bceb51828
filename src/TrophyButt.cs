/*
 * Shows one trophy from NewAtvice.Trophy on a button and handles collecting its reward. Setup
 * fills in the description, icon, progress pips, reward and button state. It then calls
 * CheckTrophy, which moves an already collected trophy on to the next index in its block of five.
 * Collect asks the game server for the reward, and OnCollect grants it, updates the button, moves
 * on again and saves. The idx and trophyName fields are shared by all of these methods.
 */
using UnityEngine;
using DarkTonic.MasterAudio;


public class TrophyButt : MBehaviour {

    public CheckinButt rewardSprite;
    public UILabel desLabel;
    public UISprite[] TaskProgress;
    public UISprite complete;
    public UISprite collectButton;
    public UILabel collectButtonTxt;
    public UILabel collectLabel;
    public UISprite Icon;
    /// <summary>
    /// Index into NewAtvice.Trophy for the trophy now shown. CheckTrophy changes it, and OnCollect
    /// reads it.
    /// </summary>
    int idx;

    static string ON = "BTNCmn02B";
    static string OFF = "BTNCmn12A";

    /// <summary>
    /// Sent to the server as the trophy key in Collect. Setup also parses fixed character positions
    /// of it.
    /// </summary>
    string trophyName;


    public void Setup(int trophyIdx)
    {
        idx = trophyIdx;
        trophyName = NewAtvice.Trophy[trophyIdx].TrophyName;

        // The placeholder "[skill]" is replaced with the localized text keyed "cohtap002" followed
        // by the current character value.
        desLabel.text = TextLocalization.Language.text(NewAtvice.Trophy[trophyIdx].TrophyName).Replace("[skill]", TextLocalization.Language.text("cohtap002" + PxTapGameControl.instance.m_Character));

        // Characters 2–3 of the name, read as a number, pick the icon. For example, "05" selects
        // ICNACH018. Values outside 0–13 leave the previous icon in place, and a name that is too
        // short or has non-digits there throws.
        switch (int.Parse(trophyName.Substring(2, 2))) {

            case 0:
                Icon.spriteName = "ICNACH007";
                break;
            case 1:
                Icon.spriteName = "ICNACH007";
                break;
            case 2:
                Icon.spriteName = "ICNACH007";
                break;
            case 3:
                Icon.spriteName = "ICNACH015";
                break;
            case 4:
                Icon.spriteName = "ICNACH017";
                break;
            case 5:
                Icon.spriteName = "ICNACH018";
                break;
            case 6:
                Icon.spriteName = "ICNACH003";
                break;
            case 7:
                Icon.spriteName = "ICNACH002";
                break;
            case 8:
                Icon.spriteName = "ICNACH013";
                break;
            case 9:
                Icon.spriteName = "ICNACH009";
                break;
            case 10:
                Icon.spriteName = "ICNACH010";
                break;
            case 11:
                Icon.spriteName = "ICNACH001";
                break;
            case 12:
                Icon.spriteName = "ICNACH008";
                break;
            case 13:
                Icon.spriteName = "ICNACH007";
                break;

        }

        // All pips are reset first, because CheckTrophy reuses this button for the next trophy and
        // lit pips from the last Setup would otherwise remain.
        for (int i = 0; i < TaskProgress.Length; i++)
        {
            TaskProgress[i].spriteName = "H011";
        }

        // Character 4 gives the number of lit pips. It must not exceed TaskProgress.Length, or the
        // loop indexes past the array.
        int length = int.Parse(trophyName.Substring(4, 1));

        for (int i = 0; i < length; i++)
        {
            TaskProgress[i].spriteName = "H010";
        }

        // An amount of 0 or 1 shows no quantity. An amount of 250 shows "x" followed by the
        // ACValue formatting of 250.
        if (NewAtvice.Trophy[trophyIdx].reward.amount < 2)
        {
            rewardSprite.qtyLabel.text = string.Empty;
        }
        else if (NewAtvice.Trophy[trophyIdx].reward.rewardType == 0 && NewAtvice.Trophy[trophyIdx].reward.rewardEnum == 0)
        {
            rewardSprite.qtyLabel.text = 'x' + ACValue.instance.SetString(NewAtvice.Trophy[trophyIdx].reward.amount);
        }
        else
        {
            rewardSprite.qtyLabel.text = 'x' + ACValue.instance.SetString(NewAtvice.Trophy[trophyIdx].reward.amount);
        }


        // rewardType 0 is a currency looked up by rewardEnum. Any other type is an item looked up
        // by its item key.
        if (NewAtvice.Trophy[trophyIdx].reward.rewardType == 0)
        {
            NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.achieveSpriteInfo[NewAtvice.Trophy[trophyIdx].reward.rewardEnum]);
            rewardSprite.Setup(CheckinTab.currencyString[NewAtvice.Trophy[trophyIdx].reward.rewardEnum], -1);
        }
        else
        {
            NguiUtil.SetSprite(rewardSprite.itemSprite, CheckinTab.itemSpriteInfo[NewAtvice.Trophy[trophyIdx].reward.item]);
            rewardSprite.Setup(NewAtvice.Trophy[trophyIdx].reward.item, -1);
        }

        rewardSprite.tick.enabled = NewAtvice.Trophy[trophyIdx].collected;

        // There are three states. Collected is greyed with the complete mark. Achieved enables the
        // button with a collect label. Otherwise the button is disabled and shows the progress
        // text.
        if (NewAtvice.Trophy[trophyIdx].collected == true)
        {

            collectLabel.text = TextLocalization.Language.text("atviceover");
            collectLabel.SetActive(false);
            complete.SetActive(true);
            collectButtonTxt.color = new Color(0.69f, 0.69f, 0.69f);
            collectButton.spriteName = OFF;
            collectButton.collider.enabled = false;
        }
        else if (NewAtvice.Trophy[trophyIdx].achieved == true)
        {
            collectLabel.text = TextLocalization.Language.text("collect");
            collectLabel.SetActive(true);
            complete.SetActive(false);
            collectButtonTxt.color = Color.white;
            collectButton.spriteName = ON;
            collectButton.collider.enabled = true;
        }
        else
        {
            collectLabel.text = NewAtvice.Trophy[trophyIdx].progress;
            collectLabel.SetActive(true);
            complete.SetActive(false);
            collectButtonTxt.color = new Color(0.69f, 0.69f, 0.69f);
            collectButton.spriteName = OFF;
            collectButton.collider.enabled = false;
        }
        CheckTrophy();
    }

    /// <summary>
    /// Shows the wait indicator before the server call. OnCollect hides it when the reply arrives.
    /// </summary>
    public void Collect()
    {
        Loading.WaitShow();
        ZallaDexLogin.GameServer.trophyQuery(trophyName, OnCollect);
    }


    void OnCollect(string error, string message)
    {

        Loading.Hide();

        // A null error means success. On failure, only the indicator is hidden and the save runs.
        if (error == null)
        {

            NewAtvice.Trophy[idx].collected = true;
            ZallaDexLogin.Reward reward = NewAtvice.Trophy[idx].reward;

            MasterAudio.PlaySoundAndForget("Get");


            if (reward.rewardType == 0)
            {

                // Only currency rewards are added to the save here. Item rewards get only the
                // notice.
                PXSave.earnCurrency((InGameCurrency)reward.rewardEnum, reward.amount);
                TextEffect.Notice(TextLocalization.Language.text("earn") + ' ' + reward.amount.ToString("N0") + ' ' + TextLocalization.Language.text(CheckinTab.currencyString[reward.rewardEnum]));

            }
            else
            {

                TextEffect.Notice(TextLocalization.Language.text("earn") + " [0000D4]" + TextLocalization.Language.text(reward.item));

            }

            rewardSprite.tick.enabled = true;
            collectLabel.text = TextLocalization.Language.text("collected");
            collectButton.spriteName = OFF;
            collectButton.collider.enabled = false;
            // With this trophy now marked collected, CheckTrophy moves the button to the next
            // trophy in the block.
            CheckTrophy();


            // Sets tutorial progress to 5 once teaching trophy 3 is collected while trophy 4 is
            // not yet achieved.
            if (NewAtvice.TeachTrophy[3].collected == true && NewAtvice.TeachTrophy[4].achieved == false)
            {

                PXSave.instance.TeachProgress = 5;
                PxTapGameControl.instance.BeforeReportBattle();

            }

        }

        // Saving runs after both success and failure.
        PXSave.save(true);
    }

    /// <summary>
    /// Trophies form blocks of five consecutive indices. For example, if trophy 7 is collected, idx
    /// becomes 8 and 8 % 5 is 3, so Setup(8) runs and may recurse again. If trophy 9 is collected,
    /// idx becomes 10, which is the start of a new block, so it steps back.
    /// </summary>
    public void CheckTrophy()
    {

        if (NewAtvice.Trophy[idx].collected == true)
        {

            idx = idx + 1;

            if (idx % 5 == 0)
            {

                // Stepping back keeps idx on the last trophy of the block, so the button keeps
                // showing it in its collected state without another Setup.
                idx = idx - 1;

            }
            else
            {

                Setup(idx);

            }

        }
        else
        {
            return;
        }
    }

}
