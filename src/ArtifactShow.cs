/*
 * Plays a reveal for an artifact. Show resets the icon to zero scale, sets a placeholder name,
 * activates the panel and starts ShowBU. After two seconds the coroutine sets the artifact's
 * sprite and size and grows the icon to full scale. It then swaps in the localized name from
 * ArtifactForm column 1, and one second later it allows closing and enables the button's collider.
 * m_isClose is the shared flag that stops a background click from hiding the panel while the
 * reveal runs.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class ArtifactShow : MonoBehaviour
{

    public UISprite m_AFIcon;
    public UILabel m_AFName;
    public GFX m_Gfx;
    public GameObject m_BG;
    public AFBuyItem m_Btn;

    private int m_Number;
    private bool m_isClose;

    /// <summary>
    /// Registers the background click handler once; Close then does nothing while m_isClose is set.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(m_BG).onClick = Close;
    }

    void Close(GameObject go)
    {
        if (m_isClose) return;

        gameObject.SetActive(false);
    }

    /// <summary>
    /// m_isClose is set before activation so that a background click cannot close the panel
    /// mid-reveal. The name uses NGUI colour markup, where [-] ends the colour.
    /// </summary>
    public void Show(int i_Number)
    {
        m_isClose = true;
        m_Gfx.SetActive(false);
        m_Number = i_Number;
        // The icon starts at zero scale, so it stays invisible until ShowBU grows it.
        m_AFIcon.transform.localScale = new Vector3(0f, 0f, 0f);
        m_AFName.text = "[DFC400FF]" + TextLocalization.Language.text("bilf") + "[-]";
        m_Gfx.Setup(m_Gfx.transform.position);
        gameObject.SetActive(true);
        StartCoroutine(ShowBU());
        MasterAudio.PlaySoundAndForget("NShowAF");
    }

    IEnumerator ShowBU()
    {
        // The placeholder name and the effect play for two seconds before the real icon appears.
        yield return new WaitForSeconds(2f);
        SetIcon(m_Number);

        // Scale grows by 0.15 per fixed update, through 0, 0.15 and up to about 0.9. The next step
        // reaches about 1.05 and ends the loop, so the scale is then set to exactly 1.
        float _Size = 0f;
        while (_Size < 1f)
        {
            _Size = Mathf.Min(_Size, 1f);
            m_AFIcon.transform.localScale = new Vector3(_Size, _Size, _Size);
            yield return new WaitForFixedUpdate();
            _Size += 0.15f;
        }

        m_AFIcon.transform.localScale = new Vector3(1f, 1f, 1f);

        MasterAudio.PlaySoundAndForget("ShowAF");

        // Column 1 of the artifact's data row is used as the localization key for its name.
        m_AFName.text = "[58C0FFFF]" + TextLocalization.Language.text(ArtifactForm.instance.GetAFData(m_Number, 1)) + "[-]";
        yield return new WaitForSeconds(1f);
        // Closing becomes possible, and the button's collider is enabled, only after the name has
        // shown for one second.
        m_isClose = false;
        m_Btn.GetComponent<BoxCollider>().enabled = true;

    }

    /// <summary>
    /// Maps artifact numbers 0 to 29, matching the 30 rows of ArtifactForm data, to a sprite name
    /// and pixel size. Any other number leaves the previous sprite and size unchanged.
    /// </summary>
    void SetIcon(int i_AFNumber)
    {
        // In each branch the longer side is 160 or close to it, so icons of different shapes
        // appear at a similar size.
        if (i_AFNumber == 0)
        {
            m_AFIcon.height = 161;
            m_AFIcon.width = 118;
            m_AFIcon.spriteName = "IT3027";
        }
        else if (i_AFNumber == 1)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 115;
            m_AFIcon.spriteName = "IT3028";
        }
        else if (i_AFNumber == 2)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 80;
            m_AFIcon.spriteName = "IT3057";
        }
        else if (i_AFNumber == 3)
        {
            m_AFIcon.height = 161;
            m_AFIcon.width = 153;
            m_AFIcon.spriteName = "IT3029";
        }
        else if (i_AFNumber == 4)
        {
            m_AFIcon.height = 161;
            m_AFIcon.width = 133;
            m_AFIcon.spriteName = "IT3058";
        }
        else if (i_AFNumber == 5)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 120;
            m_AFIcon.spriteName = "IT3026";
        }
        else if (i_AFNumber == 6)
        {
            m_AFIcon.height = 148;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3069";
        }
        else if (i_AFNumber == 7)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 135;
            m_AFIcon.spriteName = "IT3031";
        }
        else if (i_AFNumber == 8)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 125;
            m_AFIcon.spriteName = "IT3056";
        }
        else if (i_AFNumber == 9)
        {
            m_AFIcon.height = 150;
            m_AFIcon.width = 150;
            m_AFIcon.spriteName = "IT3030";
        }
        else if (i_AFNumber == 10)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 145;
            m_AFIcon.spriteName = "IT3060";
        }
        else if (i_AFNumber == 11)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 110;
            m_AFIcon.spriteName = "IT1004";
        }
        else if (i_AFNumber == 12)
        {
            m_AFIcon.height = 132;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3020";
        }
        else if (i_AFNumber == 13)
        {
            m_AFIcon.height = 135;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3070";
        }
        else if (i_AFNumber == 14)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 110;
            m_AFIcon.spriteName = "IT3066";
        }
        else if (i_AFNumber == 15)
        {
            m_AFIcon.height = 135;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT2015";
        }
        else if (i_AFNumber == 16)
        {
            m_AFIcon.height = 135;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT2016";
        }
        else if (i_AFNumber == 17)
        {
            m_AFIcon.height = 138;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3038";
        }
        else if (i_AFNumber == 18)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 122;
            m_AFIcon.spriteName = "IT0001";
        }
        else if (i_AFNumber == 19)
        {
            m_AFIcon.height = 140;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3049";
        }
        else if (i_AFNumber == 20)
        {
            m_AFIcon.height = 135;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT2014";
        }
        else if (i_AFNumber == 21)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 130;
            m_AFIcon.spriteName = "IT0002";
        }
        else if (i_AFNumber == 22)
        {
            m_AFIcon.height = 118;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3032";
        }
        else if (i_AFNumber == 23)
        {
            m_AFIcon.height = 148;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT2011";
        }
        else if (i_AFNumber == 24)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 150;
            m_AFIcon.spriteName = "IT3012";
        }
        else if (i_AFNumber == 25)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 82;
            m_AFIcon.spriteName = "IT3071";
        }
        else if (i_AFNumber == 26)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT0003";
        }
        else if (i_AFNumber == 27)
        {
            m_AFIcon.height = 127;
            m_AFIcon.width = 160;
            m_AFIcon.spriteName = "IT3001";
        }
        else if (i_AFNumber == 28)
        {
            m_AFIcon.height = 160;
            m_AFIcon.width = 102;
            m_AFIcon.spriteName = "IT4062";
        }
        else if (i_AFNumber == 29)
        {
            // Number 29 is the last mapped entry, matching the last row index of the 30-row data
            // table.
            m_AFIcon.height = 160;
            m_AFIcon.width = 90;
            m_AFIcon.spriteName = "IT3064";
        }


    }
}
