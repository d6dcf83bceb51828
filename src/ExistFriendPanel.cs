using ZallaDexLogin;
using UnityEngine;

/// <summary>The existing friends: six recycled rows over GameServer.FriendList (friends and invitations received), or the empty message.</summary>
public class ExistFriendPanel : MonoBehaviour
{
	/// <summary>The mail panel that a friend's mail button opens.</summary>
	public static SendMail SendMail;
	public SendMail m_SendMail;
	public UIPanel myPanel;
	public Transform panelTrans;
	public FriendButt[] buttons = new FriendButt[6];
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	int start;

	void Awake()
	{
		SendMail = m_SendMail;
	}

	void OnEnable()
	{
		OnDataModify();
	}

	void Update()
	{
		if (panelTrans.localPosition.y > 80f && start + 6 < GameServer.FriendList.Length) Flip(1);
		else if (panelTrans.localPosition.y < -80f && start > 0) Flip(-1);
	}

	void Flip(int step)
	{
		start += step;
		SetDataToButton();
		panelTrans.localPosition -= new Vector3(0f, 80f * step, 0f);
		myPanel.clipOffset += new Vector2(0f, 80f * step);
	}

	void SetDataToButton()
	{
		for (int i = 0; i < buttons.Length; i++) {
			if (start + i < GameServer.FriendList.Length) buttons[i].Setup(GameServer.FriendList[start + i], FriendPanelType.Existing);
			else buttons[i].disable();
		}
	}

	/// <summary>A row's accept, refuse or delete has finished: the list again from the top.</summary>
	public void OnDataModify()
	{
		bool any = GameServer.FriendList.Length > 0;
		m_DataScrollView.SetActive(any);
		m_emptyDataMessage.SetActive(!any);
		if (!any) return;
		start = 0;
		SetDataToButton();
		panelTrans.localPosition = Vector3.zero;
		myPanel.clipOffset = Vector2.zero;
	}
}
