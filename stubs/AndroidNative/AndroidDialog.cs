// Stand-in for the Android native dialog plugin. It shows nothing: the host answers the open dialog.
using System;

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog
{
	/// <summary>The dialog last created and not yet answered, or null.</summary>
	public static AndroidDialog open;

	public event Action<AndroidDialogResult> OnComplete = delegate { };

	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		return open = new AndroidDialog();
	}

	/// <summary>The user's answer: closes the dialog and raises OnComplete.</summary>
	public void Answer(AndroidDialogResult result)
	{
		open = null;
		OnComplete(result);
	}
}
