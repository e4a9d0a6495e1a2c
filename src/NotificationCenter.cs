using System.Collections.Generic;

/// <summary>
/// Delivers each posted notification to the listeners of its type, in the order they were added.
/// </summary>
public class NotificationCenter
{
	public static NotificationCenter defaultCenter = new NotificationCenter ();

	private List<OnNotificationDelegate>[] listeners = new List<OnNotificationDelegate>[(int)NotificationType.TotalNotifications];

	public void addListener (OnNotificationDelegate newListenerDelegate, NotificationType type)
	{
		if (listeners[(int)type] == null)
		{
			listeners[(int)type] = new List<OnNotificationDelegate> ();
		}
		listeners[(int)type].Add (newListenerDelegate);
	}

	public void removeListener (OnNotificationDelegate listenerDelegate, NotificationType type)
	{
		if (listeners[(int)type] != null)
		{
			listeners[(int)type].Remove (listenerDelegate);
		}
	}

	public void postNotification (Notification note)
	{
		if (listeners[(int)note.type] != null)
		{
			// A copy, so a listener may add or remove listeners while the note is delivered.
			foreach (OnNotificationDelegate listener in listeners[(int)note.type].ToArray ())
			{
				listener (note);
			}
		}
	}
}
