/*
 * Shows one guild member or applicant as a row and keeps a single selection shared by all rows
 * through static fields. Tapping a row clears the previous highlight, marks this row and asks
 * GuildPanel to offer actions for the member; tapping it again clears the selection.
 */
using UnityEngine;
using TextLocalization;
using ZallaDexLogin;

public class GuildMemberItem : MBehaviour
{
	/// <summary>
	/// Id of the selected member, 0 when none; static, so it outlives rows being refilled with
	/// other members while scrolling.
	/// </summary>
	private static int SelectedMember;
	private static GuildMemberItem HighlightedItem;
	public UILabel nick;
	public UILabel role;
	public UILabel level;
	public UILabel score;
	public UILabel lastSeen;
	public UISprite selected;
	GuildMember member;
	bool isDragged;
	bool unselectable;
	
	void Awake()
	{
		// A row is unselectable when its highlight sprite's object starts inactive, so taps on it
		// are ignored.
		unselectable = !selected.gameObject.activeSelf;
	}
	
	public void Setup(GuildMember _member)
	{
		member = _member;
		
		nick.text = member.nick.Split('|')[0];
		role.text = Language.text(GuildPanel.roleString[member.role]);
		level.text = member.toplevel.ToString();
		score.text = member.score.ToString("N0");
		lastSeen.text = Language.timeSince(member.loginTime);
		// Rows are reused for different members, so the highlight is restored whenever the
		// selected member lands on this row.
		if (member.id == SelectedMember) {
			HighlightedItem = this;
			selected.enabled = true;
		} else {
			selected.enabled = false;
		}
		
		SetActive(true);
	}
	
	void OnDrag(Vector2 delta)
	{
		isDragged = true;
	}
	
	public void OnPress(bool pressed)
	{
		if (unselectable) {
			return;
		}
		
		if (pressed) {
			isDragged = false;
			return;
		}
		
		// A release that ends a drag is a scroll, not a tap.
		if (isDragged) {
			return;
		}
		
		if (SelectedMember > 0 && HighlightedItem != null) {
			HighlightedItem.selected.enabled = false;
		}
		
		// Tapping the selected member again clears the selection without calling MemberMgnt.
		if (SelectedMember == member.id) {
			SelectedMember = 0;
		} else {
			SelectedMember = member.id;
			HighlightedItem = this;
			selected.enabled = true;
			
			GuildPanel.Instance.MemberMgnt(member);
		}
	}
	
	public void Accept()
	{
		GuildPanel.Instance.AcceptApplicant(member.id);
	}
	
	public void Reject()
	{
		GuildPanel.Instance.RejectApplicant(member.id);
	}
}
