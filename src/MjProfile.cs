/*
 * Fills the profile panel each time it is enabled, using the player's id, password and name plus
 * the profile picture. The bind methods link a Facebook or G account. Each one shows a loading
 * indicator, hides it in its callback whatever the outcome, and hides the matching bind button
 * only on success.
 */
using DarkTonic.MasterAudio;
using ZallaDexLogin;
using UnityEngine;

public class MjProfile : MonoBehaviour
{
    public static MjProfile instance;

    public UILabel playerStats;
    public UITexture profilePic;
    public GameObject fbBindButton;
    public GameObject gBindButton;
    public UILabel m_UID;
    public UILabel m_PW;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // This code only ever hides the button. It is never re-shown here when fbID is empty.
        if (GameServer.playerInfo.fbID.Length > 0)
        {
            fbBindButton.SetActive(false);
        }

        Texture2D fbpic = GameServer.ProfilePic;
        if (fbpic != null)
        {
            profilePic.mainTexture = fbpic;
            // The picture is also copied to the HUD, so PXHUD.instance must exist.
            PXHUD.instance.fbpic.mainTexture = fbpic;
        }

        m_UID.text = GameServer.playerInfo.id.ToString();
        m_PW.text = GameServer.playerInfo.pass.ToString();

        playerStats.text = PXSave.instance.playerName;
    }

    public void bindFB()
    {
        Loading.WaitShow();
        GameServer.bindFB(fbBound);
    }

    void fbBound(string error, string message)
    {
        Loading.Hide();
        if (error != null)
        {
            // On error the bind button stays visible, so the player can try again.
            return;
        }
        fbBindButton.SetActive(false);
    }

    public void bindG()
    {
        Loading.WaitShow();
        GameServer.bindG(GBound);
    }

    void GBound(string error, string message)
    {
        Loading.Hide();
        if (error != null)
        {
            return;
        }
        gBindButton.SetActive(false);
    }
}
