/*
 * Same six-row scroll as the invite panel, but over GameServer.FriendSearched, which a friend
 * search query fills. Opening sends a search with an empty string, and the search button sends the
 * input text. Each reply shows the results from the top, or the empty message when there are none
 * or the query failed. Unlike the invite panel, Update scrolls whether or not there is data.
 */
using TextLocalization;
using ZallaDexLogin;
using UnityEngine;

public class SearchFriendPanel : MonoBehaviour
{
	public UIPanel myPanel;
	public Transform panelTrans;
	public FriendButt[] buttons = new FriendButt[6];
	private int start;
	public UIInput m_SearchInput;
	public GameObject m_DataScrollView;
	public GameObject m_emptyDataMessage;
	
	private void OnEnable()
	{
		Loading.WaitShow();
		GameServer.friendQuery(FriendAction.search, string.Empty, new ZallaDexProfileCallback(OnSearchFinish));
	}
	
	private void OnDisable()
	{
		// Hides any tooltip a row may still be showing.
		UITooltip.Hide();
	}
	
	private void Update()
	{
		if (panelTrans.localPosition.y > 80f)
		{
			flipDown();
		}
		else if (panelTrans.localPosition.y < -80f && start > 0)
		{
			flipUp();
		}
	}
	
	private void flipDown()
	{
		// Stops at the final window of six results.
		if (start + 6 >= GameServer.FriendSearched.Length)
		{
			return;
		}
		start++;
		SetDataToButton();
		panelTrans.localPosition -= new Vector3(0f, 80f, 0f);
		myPanel.clipOffset += new Vector2(0f, 80f);
	}
	
	private void flipUp()
	{
		start--;
		SetDataToButton();
		panelTrans.localPosition += new Vector3(0f, 80f, 0f);
		myPanel.clipOffset -= new Vector2(0f, 80f);
	}
	
	public void OnSearchButtonClick()
	{
		string search = m_SearchInput.value;
		Loading.WaitShow();
		GameServer.friendQuery(FriendAction.search, search, new ZallaDexProfileCallback(OnSearchFinish));
	}
	
	private void OnSearchFinish(string error, string message)
	{
		Loading.Hide();
		if (error == null) {
			OpenScrollView((GameServer.FriendSearched.Length > 0));
		} else {
			OpenScrollView(false);
		}
	}
	
	private void SetDataToButton()
	{
		for (int i = 0; i < buttons.Length; i++)
		{
			if (start + i < GameServer.FriendSearched.Length)
			{
				buttons[i].Setup(GameServer.FriendSearched[start + i], FriendPanelType.Search);
			}
			else
			{
				buttons[i].disable();
			}
		}
	}
	
	public void OnDataModify()
	{
		// Any change to the data hides the results until the next search.
		OpenScrollView(false);
	}
	
	private void OpenScrollView(bool iOpen)
	{
		if (iOpen)
		{
			m_DataScrollView.SetActive(true);
			m_emptyDataMessage.SetActive(false);
			start = 0;
			SetDataToButton();
			panelTrans.localPosition = new Vector3(0f, 0f, 0f);
			myPanel.clipOffset = new Vector2(0f, 0f);
		}
		else
		{
			m_DataScrollView.SetActive(false);
			m_emptyDataMessage.SetActive(true);
		}
	}
}
