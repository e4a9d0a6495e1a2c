/// <summary>
/// A Notification with one float, such as the speed-up amount.
/// </summary>
public class FloatNotification : Notification
{
	public float varFloat;

	public FloatNotification (NotificationType type, float varFloat) : base (type)
	{
		this.varFloat = varFloat;
	}
}
