/*
 * Wraps an AndroidDialog so that callers get a bool: OnComplete receives true for a YES result and
 * false for any other result.
 */
using UnityEngine;

namespace AlleTro
{
	public class Dialog
	{
		public System.Action<bool> OnComplete = (a) => {};

		public static Dialog Create(string title, string message, string yes, string no)
		{
			var d = new Dialog();
			AndroidDialog.Create(title, message, yes, no).OnComplete += d.OnDialogComplete;
			return d;
		}

		public void OnDialogComplete(AndroidDialogResult result)
		{
			if (result == AndroidDialogResult.YES)
			{
				OnComplete(true);
			}
			else
			{
				OnComplete(false);
			}
		}
	}
}
