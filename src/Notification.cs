/// <summary>
/// A message posted through the NotificationCenter; type is public and writable, so one object can
/// be posted again under another type.
/// </summary>
public class Notification
{
	public NotificationType type;

	public Notification (NotificationType type)
	{
		this.type = type;
	}
}
