/*
 * Shows GameServer.InviteList in a scroll view built from six FriendButt rows, or an empty message
 * when there are no invites. Update moves the window one entry whenever the panel is dragged more
 * than 80 units either way, then moves the panel and clip offset back by 80, so six rows serve a
 * list of any length. OnEnable and OnDataModify both rebuild the view from the top.
 */
using TextLocalization;
using ZallaDexLogin;
using UnityEngine;

public class InviteFriendPanel : MonoBehaviour
{
    public static InviteFriendPanel instance;
    public UIPanel myPanel;
    public Transform panelTrans;
    public FriendButt[] buttons = new FriendButt[6];
    public GameObject m_DataScrollView;
    public GameObject m_emptyDataMessage;
    private bool m_IsHaveData;
    private int start = 0;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        this.OpenScrollView((GameServer.InviteList.Length > 0));
    }

    private void Update()
    {
        // No scrolling while the empty message is shown.
        if (!this.m_IsHaveData)
        {
            return;
        }
        if (this.panelTrans.localPosition.y > 80f)
        {
            this.flipDown();
        }
        else if ((this.panelTrans.localPosition.y < -80f) && (this.start > 0))
        {
            this.flipUp();
        }
    }

    private void flipDown()
    {
        // Stops once the last six entries are showing; with 8 invites start can reach 2, showing
        // entries 2 to 7.
        if ((this.start + 6) >= GameServer.InviteList.Length)
        {
            return;
        }
        this.start++;
        this.SetDataToButton();
        this.panelTrans.localPosition -= new Vector3(0f, 80f, 0f);
        this.myPanel.clipOffset += new Vector2(0f, 80f);
    }

    private void flipUp()
    {
        this.start--;
        this.SetDataToButton();
        this.panelTrans.localPosition += new Vector3(0f, 80f, 0f);
        this.myPanel.clipOffset -= new Vector2(0f, 80f);
    }

    private void SetDataToButton()
    {
        for (int i = 0; i < this.buttons.Length; i++)
        {
            if ((this.start + i) < GameServer.InviteList.Length)
            {
                this.buttons[i].Setup(GameServer.InviteList[this.start + i], FriendPanelType.Invite);
            }
            else
            {
                // Rows past the end of the list are disabled.
                this.buttons[i].disable();
            }
        }
    }

    public void OnDataModify()
    {
        this.OpenScrollView((GameServer.InviteList.Length > 0));
    }

    private void OpenScrollView(bool iOpen)
    {
        if (iOpen)
        {
            this.m_IsHaveData = true;
            this.m_DataScrollView.SetActive(true);
            this.m_emptyDataMessage.SetActive(false);
            // start is reset and the panel and clip offset are zeroed, which also drops any
            // earlier flips.
            this.start = 0;
            this.SetDataToButton();
            this.panelTrans.localPosition = new Vector3(0f, 0f, 0f);
            this.myPanel.clipOffset = new Vector2(0f, 0f);
        }
        else
        {
            this.m_IsHaveData = false;
            this.m_DataScrollView.SetActive(false);
            this.m_emptyDataMessage.SetActive(true);
        }
    }
}
