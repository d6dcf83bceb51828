/*
 * Fills one reusable friend-list row from a server Friend record and turns its button clicks into
 * friend requests on GameServer. Setup copies the IDs the handlers need into fields, draws the
 * name, title, level and last-login age, starts a portrait load, and picks the visible buttons
 * from the panel type and the friendship code. Each request handler shows the wait overlay and
 * sends a friendQuery, and every reply ends in OnModifyFinish, which asks the manager panel to
 * reload its data. Setup must run before any handler, since they all send m_playerID.
 */
using UnityEngine;
using TextLocalization;
using System;
using ZallaDexLogin;



public class FriendButt : MonoBehaviour {
	
	public UILabel m_nickName;
	public UILabel m_level;
	public UILabel m_cooldown;
	public UITexture m_playerPic;
	public UISprite titleBack;
	public UISprite titleSprite;
	
	public GameObject m_deleteButton;
	public GameObject m_inviteButton;
	public GameObject m_acceptButton;
	public GameObject m_refuseButton;
	public GameObject m_cancelButton;
	public GameObject mailButton;
	public GameObject m_ManagerPanel;
	
	/// <summary>
	/// Copied from the record in Setup; m_playerID goes out with every request, and m_FbID lets a
	/// late portrait callback check that this row still shows the same friend.
	/// </summary>
	int m_playerID;
	string m_FbID;
	int m_friendship;
	string m_HeroType;
	string m_PetType;
	int m_PetLevel;

	public void Setup(ZallaDexLogin.Friend iData, FriendPanelType iType){
		if(!gameObject.activeSelf) gameObject.SetActive(true);
		
		m_playerID = iData.id;
		m_FbID = iData.fbid;
		m_friendship = iData.friendship;
		m_HeroType = iData.hero.type;
		// The nick field holds the display name and, after a '|', an optional title ID; with no
		// '|' the default ID below drives both the title sprite and the back-sprite lookup.
		string[] nickTitle = iData.nick.Split('|');
		
		m_nickName.text = nickTitle[0];
		m_level.text = iData.toplevel.ToString();
		string titleID = "TLE00000";
		if(nickTitle.Length > 1) titleID = nickTitle[1];
		titleBack.spriteName = MjConfig.Instance.titleBack[titleID];
		titleSprite.spriteName = titleID;
		// The largest unit above 1 is shown: 30 hours gives TotalDays 1.25, so the days branch
		// prints Convert.ToInt32(1.25) = 1, while exactly 24 hours is not over one day and prints
		// 24 hours. A lastSeen at or after server time falls to the under-a-minute text.
		if(GameServer.ServerTime > iData.lastSeen){
			TimeSpan deltaTime = GameServer.ServerTime - iData.lastSeen;
			if(deltaTime.TotalDays > 1){
				m_cooldown.text = TextLocalization.Language.text("lastLogin") + Convert.ToInt32(deltaTime.TotalDays).ToString() + TextLocalization.Language.text("daysAgo");
			} else if(deltaTime.TotalHours > 1){
				m_cooldown.text = TextLocalization.Language.text("lastLogin") + Convert.ToInt32(deltaTime.TotalHours).ToString() + TextLocalization.Language.text("hoursAgo");
			} else if(deltaTime.Minutes > 1){
				m_cooldown.text = TextLocalization.Language.text("lastLogin") + deltaTime.Minutes.ToString() + TextLocalization.Language.text("minutesAgo");
			} else {
				m_cooldown.text = TextLocalization.Language.text("lastLogin") + TextLocalization.Language.text("lessMinutes");
			}
		} else {
			m_cooldown.text = TextLocalization.Language.text("lastLogin") + TextLocalization.Language.text("lessMinutes");;
		}
		
		// The default portrait is set first so a reused row never keeps the previous friend's
		// picture during the load; the callback compares IDs because Setup may have run again for
		// another friend before the picture arrived.
		m_playerPic.mainTexture = MjFriend.DefaultPortrait;
		if(!string.IsNullOrEmpty(iData.fbid))
			GameServer.LoadFbProfilePic(iData.fbid, delegate(string error, Texture2D pic) {
				if(m_FbID == iData.fbid) OnLoadFbPicture(error, pic);
			});
		
		// Button
		if(iType == FriendPanelType.Existing){
			if(iData.friendship == 0){
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(true);
				m_refuseButton.SetActive(true);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(false);
			} else if(iData.friendship == 1){
				m_deleteButton.SetActive(false);
				m_inviteButton.SetActive(true);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(false);
				// The invite button's first NGUI click delegate is retargeted by method name, so
				// here it sends a confirm request; the Search branch points it back at
				// OnInviteButtonClick, which matters because one row can be reused across panel
				// types.
				m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnAcceptButtonClick";
			} else if(iData.friendship == 2){
				m_deleteButton.SetActive(true);
				m_inviteButton.SetActive(false);
				m_acceptButton.SetActive(false);
				m_refuseButton.SetActive(false);
				m_cancelButton.SetActive(false);
				mailButton.SetActive(true);
			}
		} else if(iType == FriendPanelType.Search){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(true);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);
			m_inviteButton.GetComponent<UIButton>().onClick[0].methodName = "OnInviteButtonClick";
		} else if(iType == FriendPanelType.Invite){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(true);
		} else if(iType == FriendPanelType.Battle){
			m_deleteButton.SetActive(false);
			m_inviteButton.SetActive(false);
			m_acceptButton.SetActive(false);
			m_refuseButton.SetActive(false);
			m_cancelButton.SetActive(false);
		}
	}
	
	public void disable(){
		gameObject.SetActive(false);
	}
	
	public void OnMailButtonClick(){
		SendMail.sendID = m_playerID;
		OpenPanelButton.Open(ExistFriendPanel.SendMail);
	}
	
	public void OnDelButtonClick(){
		ConfirmationWindow.Create(TextLocalization.Language.text("askDeleteFriend"), OnDeleteCheck);
	}
	
	
	public void OnDeleteCheck(bool confirm){
		if(confirm){
			Loading.WaitShow();
			GameServer.friendQuery( FriendAction.delete, m_playerID.ToString(), OnModifyFinish );
		}
	}
	
	public void OnInviteButtonClick(){
		Loading.WaitShow();
		GameServer.friendQuery( FriendAction.add, m_playerID.ToString(), OnModifyFinish );
	}
	
	public void OnAcceptButtonClick(){
		Loading.WaitShow();
		GameServer.friendQuery( FriendAction.confirm, m_playerID.ToString(), OnModifyFinish );
	}
	
	public void OnRefuseButtonClick(){
		ConfirmationWindow.Create(TextLocalization.Language.text("askDeleteFriend"), OnDeleteCheck);
	}
	
	public void OnCancelButtonClick(){
		Loading.WaitShow();
		GameServer.friendQuery( FriendAction.cxlAdd, m_playerID.ToString(), OnModifyFinish );
	}
	
	/// <summary>
	/// Runs on success and on error alike: it hides the overlay and sends OnDataModify to the
	/// manager panel.
	/// </summary>
	void OnModifyFinish(string error, string message){
		Loading.Hide();
		m_ManagerPanel.SendMessage("OnDataModify");
	}
	
	void OnLoadFbPicture(string error, Texture2D pic){
		if(error == null)
			m_playerPic.mainTexture = pic;
		else
			m_playerPic.mainTexture = MjFriend.DefaultPortrait;
	}
}
