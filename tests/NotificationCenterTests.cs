using Xunit;

public class NotificationCenterTests : SceneTest
{
	[Fact]
	public void A_listener_gets_the_notes_of_its_type_until_it_is_removed()
	{
		float received = 0;
		int calls = 0;
		OnNotificationDelegate listener = note => { calls++; received = ((FloatNotification)note).varFloat; };
		NotificationCenter.defaultCenter.addListener(listener, NotificationType.OnSpeedUp);

		Post(new FloatNotification(NotificationType.OnSpeedUp, 2.5f));
		// A note of another type must not reach the OnSpeedUp listener.
		Post(new BoolNotification(NotificationType.OnTouchedScreen, true));
		Assert.Equal((1, 2.5f), (calls, received));

		NotificationCenter.defaultCenter.removeListener(listener, NotificationType.OnSpeedUp);
		Post(new FloatNotification(NotificationType.OnSpeedUp, 4));
		// Once removed, the same delegate gets no more notes.
		Assert.Equal(1, calls);
	}
}
