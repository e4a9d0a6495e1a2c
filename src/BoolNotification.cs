/// <summary>
/// A Notification with one bool, such as the touch state or a building's side.
/// </summary>
public class BoolNotification : Notification
{
	public bool varBool;

	public BoolNotification (NotificationType type, bool varBool) : base (type)
	{
		this.varBool = varBool;
	}
}
