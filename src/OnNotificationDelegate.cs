/// <summary>
/// Core notification delegate.
/// </summary>
public delegate void OnNotificationDelegate(Notification note);
