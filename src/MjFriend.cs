/*
 * Lets the player invite friends and pays them 1000 coins for each friend invited. A click on the
 * invite button calls GameServer.inviteFB, and the reply goes to reqCompleted. That method asks
 * the server to record the earned coins, and CoinAdded then credits PXSave. If the server call
 * fails, a confirmation window retries through OnResend. frdInvited carries the amount between
 * these callbacks. The static DefaultPortrait returns a fallback portrait texture that works even
 * when no instance exists.
 */
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using UnityEngine;

public class MjFriend : MonoBehaviour
{
    private static MjFriend instance;

    public Texture defaultPortrait;
    public UILabel myFriends;
    public GameObject m_InviteButton;
    private int frdInvited;

    /// <summary>
    /// With no live instance, each get loads the texture from Resources again. With an instance,
    /// the loaded texture is cached in its field.
    /// </summary>
    public static Texture DefaultPortrait
    {
        get
        {
            if (instance == null)
            {
                return Resources.Load("SVN_Art_PNG/Alto_Head") as Texture;
            }
            else
            {
                if (instance.defaultPortrait == null)
                {
                    instance.defaultPortrait = Resources.Load("SVN_Art_PNG/Alto_Head") as Texture;
                }
                return instance.defaultPortrait;
            }
        }
    }

    private void Awake()
    {
        instance = this;

        defaultPortrait = Resources.Load("SVN_Art_PNG/Alto_Head") as Texture;


        // Plain assignment replaces any onClick handler already set on this button.
        UIEventListener.Get(m_InviteButton).onClick = OnInviteClick;
    }

    private void OnInviteClick(GameObject m_Go)
    {
        GameServer.inviteFB(TextLocalization.Language.text("inviteTitle"), reqCompleted);
    }

    /// <summary>
    /// An error, a null list or an empty list all end here with no reward.
    /// </summary>
    void reqCompleted(string err, string[] friends)
    {
        if (err != null)
        {
            return;
        }

        if (friends != null && friends.Length > 0)
        {
            Loading.WaitShow();
            // Each invited friend is worth 1000 coins, so 3 friends gives 3000. The amount is kept
            // so that CoinAdded and OnResend use the same value.
            frdInvited = friends.Length * 1000;
            GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", frdInvited), CoinAdded);
        }
    }

    void CoinAdded(string error, string message)
    {
        Loading.Hide();
        if (error != null)
        {
            // The local balance is untouched on failure. Confirming sends the same query again,
            // which can repeat until it succeeds or the player declines.
            ConfirmationWindow.Create(TextLocalization.Language.text("confirmResumeGame"), OnResend);
            return;
        }

        // Coins are credited locally only after the server has accepted the earn.
        PXSave.earnCurrency(InGameCurrency.coin, frdInvited);
        TextEffect.Notice(TextLocalization.Language.text("getCoin") + ACValue.instance.SetString(frdInvited));
    }

    private void OnResend(bool value)
    {
        if (value)
        {
            Loading.WaitShow();
            GameServer.statsQuery(new StatsQuery(StatsAction.earn, "coin", frdInvited), CoinAdded);
        }
    }

    void OnEnable()
    {
        // The count is refreshed each time the panel is enabled.
        myFriends.text = GameServer.FriendList.Length.ToString();
    }

}
