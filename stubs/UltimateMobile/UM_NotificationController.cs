// Stand-in for Ultimate Mobile's local notifications (UM_NotificationController): there is no phone to
// notify; a notification is scheduled to no one, so cancelling them has nothing to do.
public class UM_NotificationController
{
	static UM_NotificationController m_Instance;
	public static UM_NotificationController Instance { get { return m_Instance ?? (m_Instance = new UM_NotificationController()); } }
	public void ScheduleLocalNotification(string message, int seconds) { }
	public void CancelAllLocalNotifications() { }
}
