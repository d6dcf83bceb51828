/// <summary>Which list a friend row (FriendButt) is in, which sets its buttons.</summary>
public enum FriendPanelType
{
	Existing,
	Search,
	Invite,
	Battle
}
