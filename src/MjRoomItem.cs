/*
 * Shows one row of the room list, filled from the room's JSON. A press greys the sprite, and a
 * release that followed a drag is ignored so scrolling doesn't join a room. A clean release on a
 * room that is not full joins it when it is public or hosted by a friend. Otherwise the player is
 * offered a friend request to the host. Slots n1 to n4 hold player names, and n4 being present
 * means the room is full. ShowPlayers passes those names to the list's shared MjShowPlayer popup.
 */
using ZalladexConnection;
using ZallaDexLogin;
using SimpleJSON;
using UnityEngine;
using System.Linq;
using DarkTonic.MasterAudio;

public class MjRoomItem : MBehaviour
{
    public UILabel availLable;
    public UILabel roundLabel;
    public UILabel timeLabel;
    public UILabel playerCountLabel;
    public UILabel plus;
    public UISprite dim;

    private UISprite _mySprite;
    /// <summary>
    /// The sprite is fetched lazily, so press or drag events that arrive before Awake still find
    /// it. GetSprite also records the original scale and colours.
    /// </summary>
    private UISprite mySprite
    {
        get
        {
            if (toGetSprite)
            {
                GetSprite();
            }
            return _mySprite;
        }
    }

    private bool isDragged;

    private float origSize;
    private Color origColor;
    private Color greyColor;

    private bool toGetSprite = true;

    private JSONClass data;

    private void Awake()
    {
        if (toGetSprite)
        {
            GetSprite();
        }
    }

    public void Setup(JSONClass json)
    {
        data = json;
        // A host value of 1 marks a public room. Any other value is treated as private and is used
        // as the host's player id in OnPress.
        availLable.text = TextLocalization.Language.text(json["host"].AsInt == 1 ? "public" : "private");
        // Rows are reused by MjRoomList, so a roomType other than 11, 12 or 13 leaves roundLabel
        // with its earlier text.
        switch (json["roomType"].AsInt)
        {
            case 11:
                roundLabel.text = TextLocalization.Language.text("1game");
                break;
            case 12:
                roundLabel.text = TextLocalization.Language.text("2game");
                break;
            case 13:
                roundLabel.text = TextLocalization.Language.text("4game");
                break;
        }

        // The key is timeLimit with "sec" appended, so "5" becomes "5sec".
        timeLabel.text = TextLocalization.Language.text((string) json["timeLimit"] + "sec");

        if (json["n4"] != null)
        {
            // A full room is dimmed and its collider disabled, so it cannot be pressed.
            dim.enabled = true;
            collider.enabled = false;
            playerCountLabel.text = TextLocalization.Language.text("fullRoom");
        }
        else
        {
            dim.enabled = false;
            collider.enabled = true;
            // Empty seats are counted from the first missing slot: no n2 means 3 needed, no n3
            // means 2, and otherwise 1.
            if (json["n2"] == null)
            {
                playerCountLabel.text = TextLocalization.Language.text("need3");
            }
            else if (json["n3"] == null)
            {
                playerCountLabel.text = TextLocalization.Language.text("need2");
            }
            else
            {
                playerCountLabel.text = TextLocalization.Language.text("need1");
            }
        }

        // This tests the value-2 bit of mode. Mode 3 gives 3 & 2 = 2, so plus is shown; mode 1
        // gives 0, so it is hidden.
        plus.enabled = (json["mode"].AsInt & 2) == 2;

        SetActive(true);
    }

    void GetSprite()
    {
        toGetSprite = false;
        _mySprite = GetComponent<UISprite>();

        origSize = transform.localScale.x;
        origColor = mySprite.color;
        // Each RGB channel is halved and alpha forced to 1, so (1, 0.8, 0.6, a) becomes (0.5, 0.4,
        // 0.3, 1).
        greyColor = new Color(origColor.r * .5f, origColor.g * .5f, origColor.b * .5f, 1);
    }

    void OnDrag(Vector2 delta)
    {
        if (!isDragged)
        {
            // Only the first drag event restores the colour. The flag then makes the release be
            // ignored.
            mySprite.color = origColor;
        }

        isDragged = true;
    }

    public void OnPress(bool pressed)
    {
        if (pressed)
        {
            mySprite.color = greyColor;
            // The drag flag is reset on each new press.
            isDragged = false;
            return;
        }

        if (isDragged)
        {
            return;
        }
        mySprite.color = origColor;
        MasterAudio.PlaySoundAndForget("Click");

        // The stored JSON is checked again here, as well as the collider being disabled for full
        // rooms.
        if (data["n4"] == null)
        {
            //the room exists and not full, let's join!
            int host = data["host"].AsInt;
            // The host id and the plus flag are stored before joining.
            MjGameControl.host = host;
            MainHall.MjTitleUIPlus = plus.enabled;
            if (host == 1) // public match, connect to it!
            {
                MjGameControl.PrepareMultiplayer(GameMode.CustomMatch);
                MjGameControl.instance.JoinGame(data);
            }
            else
            {
                // A private room is joined only when its host id matches a friend's id.
                if (GameServer.FriendList.Any(friend => friend.id == host))
                {
                    MjGameControl.PrepareMultiplayer(GameMode.CustomMatch);
                    MjGameControl.instance.JoinGame(data);
                }
                else
                {
                    ConfirmationWindow.Create(TextLocalization.Language.text("addHost"), OnAddHost);
                }
            }
        }
    }

    private void OnAddHost(bool confirm)
    {
        if (confirm)
        {
            Loading.Show();
            // The host id is sent as a string.
            GameServer.friendQuery(FriendAction.add, (string) data["host"], OnInviteSent);
        }
    }

    private void OnInviteSent(string error, string message)
    {
        Loading.Hide();
        if (error != null)
        {
            // Only a failure is reported; success gives no message.
            TextEffect.Notice(TextLocalization.Language.text("reportFail"));
        }
    }

    /// <summary>
    /// Names from n2 to n4 are joined with " ; ", so "A" and "B" become "A ; B". If n2 is missing
    /// but n3 is present, the text starts with " ; ". n1 is passed separately as the host.
    /// </summary>
    public void ShowPlayers()
    {
        string playerNames = string.Empty;
        if (data["n2"] != null)
        {
            playerNames = (string) data["n2"];
        }
        if (data["n3"] != null)
        {
            playerNames = playerNames + " ; " + (string) data["n3"];
        }
        if (data["n4"] != null)
        {
            playerNames = playerNames + " ; " + (string) data["n4"];
        }
        MjRoomList.instance.showPlayer.Setup((string) data["n1"], playerNames);
    }
}
