/// <summary>
/// A Notification with one int, passed along with its type.
/// </summary>
public class IntNotification : Notification
{
	public int varInt;

	public IntNotification (NotificationType type, int varInt) : base (type)
	{
		this.varInt = varInt;
	}
}
