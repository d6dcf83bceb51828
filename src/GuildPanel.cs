/*
 * Guild screen: on enable it asks the server for the member list, then fills two scrolling lists
 * from GameServer.GuildDetails, one of members (roles 1 to 98) and one of applicants (role 0).
 * Each list uses a fixed pool of rows sized to its clip region, and Update shifts the panel by one
 * row and refills the rows with the next window as the player scrolls. Which buttons show depends
 * on the player's guild role, and a row tapped in GuildMemberItem calls MemberMgnt to enable
 * per-member actions. Server actions show the loading indicator until their callback runs.
 */
using System;
using UnityEngine;
using TextLocalization;
using System.Collections.Generic;
using System.Linq;
using ZallaDexLogin;

public class GuildPanel : MBehaviour
{
	/// <summary>
	/// Set in Awake; GuildMemberItem reaches the panel through it.
	/// </summary>
	public static GuildPanel Instance;
	/// <summary>
	/// Role numbers to localization keys for the role label; the checks below treat 5 as guild
	/// master, 2 as officer, 1 as member, 0 as applicant and 99 as a member who left.
	/// </summary>
	public static Dictionary<int, string> roleString = new Dictionary<int, string>
	{
		{0, "applicant"},
		{1, "member"},
		{2, "officer"},
		{5, "guildmaster"},
		{99, "left"}
	};
	
	public UILabel level;
	public UILabel guildMaster;
	public UILabel memberCount;
	public UILabel weekly;
	public UILabel motto;
	public GuildMemberItem button;
	/// <summary>
	/// Stays 0 until InitButtons runs, which keeps Update from touching the member list before the
	/// first load.
	/// </summary>
	int buttonCount;
	GuildMemberItem[] buttons;
	bool buttonInited = false;
	public UIPanel myPanel;
	public Transform panelTrans;
	/// <summary>
	/// Index in members shown by the first row; also counts how many rows the panel has been
	/// shifted, which ResetPosition undoes.
	/// </summary>
	int start = 0;
	public GuildMemberItem button2;
	int buttonCount2;
	GuildMemberItem[] buttons2;
	public UIPanel myPanel2;
	public Transform panelTrans2;
	int start2 = 0;
	public float rowHeight = 60f;
	public float rowHeight2 = 60f;
	public UIInput mottoEdit;
	public GameObject mottoPanel;
	public GameObject mottoButton;
	public GameObject memberButton;
	public GameObject applicantButton;
	public GameObject leaveButton;
	public GameObject disbandButton;
	public GameObject promoteButton;
	public GameObject demoteButton;
	public GameObject kickButton;
	public GameObject transferButton;
	public GameObject friendButton;
	public GameObject memberTab;
	public GameObject applicantTab;
	/// <summary>
	/// Which tab is shown; decides whether memberButton or applicantButton is offered.
	/// </summary>
	bool seeinApplicant = false;
	GuildMember[] members;
	GuildMember[] applicants;
	GuildMember selectedMember;
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnEnable()
	{
		// The buttons are set at once while the list waits for the server reply in OnMemberLoaded.
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.memberList, GameServer.playerInfo.guildID, OnMemberLoaded);
		ReloadButtons();
	}
	
	void ReloadButtons()
	{
		mottoButton.SetActive(GameServer.playerInfo.guildRole == 5);
		leaveButton.SetActive(GameServer.playerInfo.guildRole != 5);
		disbandButton.SetActive(GameServer.playerInfo.guildRole == 5);
		// Officers and the master get a button to reach the other tab: memberButton on the
		// applicant tab, applicantButton on the member tab.
		memberButton.SetActive((GameServer.playerInfo.guildRole == 5 || GameServer.playerInfo.guildRole == 2) && seeinApplicant);
		applicantButton.SetActive((GameServer.playerInfo.guildRole == 5 || GameServer.playerInfo.guildRole == 2) && !seeinApplicant);
		// Per-member action buttons stay hidden until a row is selected and MemberMgnt runs.
		promoteButton.SetActive(false);
		demoteButton.SetActive(false);
		kickButton.SetActive(false);
		transferButton.SetActive(false);
		friendButton.SetActive(false);
	}
	
	void InitButtons()
	{
		// Enough rows to cover the visible height plus two spares, so one row can scroll in while
		// another scrolls out; a height of 300 with rowHeight 60 gives 5 + 2 = 7 rows.
		buttonCount = Mathf.CeilToInt(myPanel.baseClipRegion.w / rowHeight) + 2;
		buttons = new GuildMemberItem[buttonCount];
		// The template itself is row 0, and each copy is placed one row height lower than the one
		// before.
		buttons[0] = button;
		for (int i = 1; i < buttons.Length; i++) {
			buttons[i] = Instantiate(button);
			buttons[i].transform.parent = button.transform.parent;
			buttons[i].transform.localScale = button.transform.localScale;
			buttons[i].transform.localPosition = button.transform.localPosition + Vector3.up*rowHeight*(-i);
		}
		
		buttonCount2 = Mathf.CeilToInt(myPanel2.baseClipRegion.w / rowHeight2) + 2;
		buttons2 = new GuildMemberItem[buttonCount2];
		buttons2[0] = button2;
		for (int i = 1; i < buttons2.Length; i++) {
			buttons2[i] = Instantiate(button2);
			buttons2[i].transform.parent = button2.transform.parent;
			buttons2[i].transform.localScale = button2.transform.localScale;
			buttons2[i].transform.localPosition = button2.transform.localPosition + Vector3.up*rowHeight2*(-i);
		}
		
		buttonInited = true;
	}
	
	/// <summary>
	/// Reverses every flip, moving the panel up and the clip offset back one row per step, so a
	/// fresh load starts at the top with start at 0.
	/// </summary>
	void ResetPosition()
	{
		while (start > 0) {
			start--;
			panelTrans.localPosition += new Vector3(0,rowHeight,0);
			myPanel.clipOffset -= new Vector2(0,rowHeight);
		}
		while (start2 > 0) {
			start2--;
			panelTrans2.localPosition += new Vector3(0,rowHeight2,0);
			myPanel2.clipOffset -= new Vector2(0,rowHeight2);
		}
	}
	
	void OnMemberLoaded(string error, string message) 
	{
		// On error only the loader is hidden and the panel keeps its old contents.
		Loading.Hide();
		if (error != null) {
			return;
		}
		GuildControl.Instance.subject.text = (GameServer.playerInfo.guildName == null || GameServer.playerInfo.guildName == string.Empty)? Language.text("22004"): GameServer.playerInfo.guildName;
		level.text = OtherSkillForm.ExpToLv(1, GameServer.GuildDetails.xp).ToString();
		guildMaster.text = GameServer.GuildDetails.guildMaster.Split('|')[0];
		// The member count is shown against a fixed limit of 36.
		memberCount.text = GameServer.GuildDetails.memberCount.ToString() + "/36";
		weekly.text = GameServer.GuildDetails.rank.ToString("N0");
		motto.text = GameServer.GuildDetails.motto;
		if (GameServer.GuildDetails.motto != null && GameServer.GuildDetails.motto != string.Empty) {
			mottoEdit.value = GameServer.GuildDetails.motto;
		}
		// Role 99 (left) falls in neither list.
		members = GameServer.GuildDetails.members.Where(x => x.role > 0 && x.role < 99).ToArray();
		applicants = GameServer.GuildDetails.members.Where(x => x.role == 0).ToArray();
		
		// The first load builds the row pools; later loads reset the scroll so rows refill from
		// index 0.
		if (!buttonInited) {
			InitButtons();
		} else {
			ResetPosition();
		}
		
		// Rows beyond the data are hidden.
		for (int i = 0; i < buttons.Length; i++) {
			if (members.Length > i) {
				buttons[i].Setup(members[i]);
			} else {
				buttons[i].SetActive(false);
			}
		}
		for (int i = 0; i < buttons2.Length; i++) {
			if (applicants.Length > i) {
				buttons2[i].Setup(applicants[i]);
			} else {
				buttons2[i].SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Shows members from start onward; Update only moves start down when a full window of rows
	/// remains, so i+start stays in range.
	/// </summary>
	void Refresh()
	{
		for (int i = 0; i < buttons.Length; i++) {
			buttons[i].Setup(members[i+start]);
		}
	}
	
	void Refresh2()
	{
		for (int i = 0; i < buttons2.Length; i++) {
			buttons2[i].Setup(applicants[i+start2]);
		}
	}
	
	void Update() 
	{
		// buttonCount is only non-zero after InitButtons, so members is set by then.
		if (buttonCount > 0) {
			// With rowHeight 60, a panel y of 151 is above 150 and flips down, leaving y at 91;
			// only below 90, with start above 0, does it flip back, so the panel stays in a band
			// about one row tall.
			if (start+buttonCount < members.Length && panelTrans.localPosition.y > rowHeight*2.5) {
				flipDown ();
			} else if (start > 0) {
				if (panelTrans.localPosition.y < rowHeight*1.5) {
					flipUp ();
				}
			}
		}
		if (buttonCount2 > 0) {
			if (start2+buttonCount2 < applicants.Length) {
				if (panelTrans2.localPosition.y > rowHeight2*2.5) {
					flipDown2 ();
					// The return skips the up check for this frame after a down flip.
					return;
				}
			}
			if (start2 > 0) {
				if (panelTrans2.localPosition.y < rowHeight2*1.5) {
					flipUp2 ();
				}
			}
		}
	}
	
	/// <summary>
	/// Rows now hold data one index later, so moving the panel up one row and the clip offset the
	/// other way keeps the same members at the same place on screen.
	/// </summary>
	void flipDown()
	{
		start++;
		Refresh();
		panelTrans.localPosition -= new Vector3(0, rowHeight, 0);
		myPanel.clipOffset += new Vector2(0, rowHeight);
	}
	
	void flipUp()
	{
		start--;
		Refresh();
		panelTrans.localPosition += new Vector3(0, rowHeight, 0);
		myPanel.clipOffset -= new Vector2(0, rowHeight);
	}
	
	void flipDown2()
	{
		start2++;
		Refresh2();
		panelTrans2.localPosition -= new Vector3(0, rowHeight2, 0);
		myPanel2.clipOffset += new Vector2(0, rowHeight2);
	}
	
	void flipUp2()
	{
		start2--;
		Refresh2();
		panelTrans2.localPosition += new Vector3(0, rowHeight2, 0);
		myPanel2.clipOffset -= new Vector2(0, rowHeight2);
	}
	
	/// <summary>
	/// The label changes only when the server accepts, in OnMottoUpdated.
	/// </summary>
	public void UpdateMotto()
	{
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.motto, GameServer.GuildDetails.guildID, mottoEdit.value, OnMottoUpdated);
	}
	
	void OnMottoUpdated(string error, string message)
	{
		Loading.Hide();
		if (error != null) {
			return;
		}
		
		mottoPanel.SetActive(false);
		motto.text = mottoEdit.value;
	}
	
	public void AcceptApplicant(int memberID)
	{
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.approve, GameServer.GuildDetails.guildID, memberID, OnApplicantProcessed);
	}
	
	public void RejectApplicant(int memberID)
	{
		Loading.WaitShow();
		GameServer.guildQuery(GuildAction.reject, GameServer.GuildDetails.guildID, memberID, OnApplicantProcessed);
	}
	
	/// <summary>
	/// On success the loader stays up for OnMemberLoaded to hide after the new query.
	/// </summary>
	void OnApplicantProcessed(string error, string message)
	{
		if (error != null) {
			Loading.Hide();
			return;
		}
		
		GameServer.guildQuery(GuildAction.memberList, GameServer.playerInfo.guildID, OnMemberLoaded);
		// applicants still holds the list from before this action, so a length of 1 means the last
		// applicant was handled and the member tab is shown again.
		if (applicants.Length == 1) {
			Switch2Member();
		}
	}
	
	public void Switch2Applicant()
	{
		applicantTab.SetActive(true);
		memberTab.SetActive(false);
		seeinApplicant = true;
		ReloadButtons();
	}
	
	public void Switch2Member()
	{
		applicantTab.SetActive(false);
		memberTab.SetActive(true);
		seeinApplicant = false;
		ReloadButtons();
	}
	
	public void Leave()
	{
		// Refused with a notice while PxTapGameControl has both m_isRank and m_RankisStart equal
		// to 1.
		if (PxTapGameControl.instance.m_isRank == 1 && PxTapGameControl.instance.m_RankisStart == 1)
		{
			TextEffect.Notice(Language.text("Gtxt2"));
			return;
		}
		
		ConfirmationWindow.Create(Language.text("ExitGuild"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				// On success the guild view closes and the guild list opens.
				GameServer.guildQuery(GuildAction.leave, delegate(string err, string message) { 
					Loading.Hide();
					if (err != null) {
						return;
					}
					GuildControl.Instance.MyGuild.SetActive(false);
					GuildControl.Instance.GuildList.SetActive(true);
				});
			} else {
			}
		});
	}
	
	public void Disband()
	{
		if (PxTapGameControl.instance.m_isRank == 1 && PxTapGameControl.instance.m_RankisStart == 1)
		{
			TextEffect.Notice(Language.text("Gtxt2"));
			return;
		}
		
		ConfirmationWindow.Create(Language.text("ExitGuild"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				// Uses the same confirmation text key as Leave but sends the disband action with
				// the guild id.
				GameServer.guildQuery(GuildAction.disband, GameServer.playerInfo.guildID, delegate(string err, string message) { 
				Loading.Hide();
					if (err != null) {
						return;
					}
					GuildControl.Instance.MyGuild.SetActive(false);
					GuildControl.Instance.GuildList.SetActive(true);
				});
			} else {
			}
		}
		);
	}
	
	public void MemberMgnt(GuildMember _member)
	{
		// Players with guild role 1 get no actions, and any buttons already shown stay as they
		// are.
		if (GameServer.playerInfo.guildRole == 1) {
			return;
		}
		promoteButton.SetActive(false);
		demoteButton.SetActive(false);
		kickButton.SetActive(false);
		transferButton.SetActive(false);
		
		selectedMember = _member;
		// A plain member can be kicked by anyone reaching here and promoted only by the master.
		// The master may demote or transfer to an officer, and an officer may only demote
		// themselves.
		if (selectedMember.role == 1) {
			// normal
			if (GameServer.playerInfo.guildRole == 5) {
				promoteButton.SetActive(true);
			}
			kickButton.SetActive(true);
		}
		else if (selectedMember.role == 2) {
			// officer
			if (GameServer.playerInfo.guildRole == 5) {
				demoteButton.SetActive(true);
				transferButton.SetActive(true);
			} else if (selectedMember.id == GameServer.playerInfo.id) {
				demoteButton.SetActive(true);
			}
		}
		// Offered only for other players who are not already in FriendList or InviteList.
		friendButton.SetActive(selectedMember.id != GameServer.playerInfo.id && !(GameServer.FriendList.Any(x=>x.id == selectedMember.id) || GameServer.InviteList.Any(x=>x.id == selectedMember.id)));
	}
	
	public void Promote()
	{
		// Nicknames are shown only up to the first '|'.
		ConfirmationWindow.Create(Language.text("pe1") + selectedMember.nick.Split('|')[0] + Language.text("pe2"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				GameServer.guildQuery(GuildAction.promote, GameServer.playerInfo.guildID, selectedMember.id, delegate(string err, string message) { 
				Loading.Hide();
					if (err != null) {
						return;
					}
					// Refills the lists from the GameServer.GuildDetails already held, without a
					// new memberList query, then hides the action buttons because the selection's
					// role may have changed.
					OnMemberLoaded(null, null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			} else {
			}
		});
	}
	
	public void Demote()
	{
		ConfirmationWindow.Create(Language.text("de1") + selectedMember.nick.Split('|')[0] + "？", delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				GameServer.guildQuery(GuildAction.demote, GameServer.playerInfo.guildID, selectedMember.id, delegate(string err, string message) { 
				Loading.Hide();
					if (err != null) {
						return;
					}
					OnMemberLoaded(null, null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			} else {
			}
		});
	}
	
	public void Transfer()
	{
		ConfirmationWindow.Create(Language.text("tr1") + selectedMember.nick.Split('|')[0] + Language.text("tr2"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				GameServer.guildQuery(GuildAction.transfer, GameServer.playerInfo.guildID, selectedMember.id, delegate(string err, string message) { 
				Loading.Hide();
					if (err != null) {
						return;
					}
					OnMemberLoaded(null, null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			} else {
			}
		});
	}
	
	public void Kick()
	{
		ConfirmationWindow.Create(Language.text("kk1") + selectedMember.nick.Split('|')[0] + Language.text("kk2"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				GameServer.guildQuery(GuildAction.kick, GameServer.playerInfo.guildID, selectedMember.id, delegate(string err, string message) { 
				Loading.Hide();
					if (err != null) {
						return;
					}
					OnMemberLoaded(null, null);
					promoteButton.SetActive(false);
					demoteButton.SetActive(false);
					kickButton.SetActive(false);
					transferButton.SetActive(false);
				});
			} else {
			}
		});
	}
	
	public void AddFriend()
	{
		ConfirmationWindow.Create(Language.text("ad1") + selectedMember.nick.Split('|')[0] + Language.text("ad2"), delegate (bool confirm) {
			if (confirm) {
				Loading.WaitShow();
				// The friend query takes the id as a string; on success the button is hidden for
				// this selection.
				GameServer.friendQuery(FriendAction.add, selectedMember.id.ToString(), delegate(string err, string message) { 
					Loading.Hide();
					if (err != null) {
						return;
					}
					friendButton.SetActive(false);
				});
			} else {
			}
		});
	}
}
