using UnityEngine;

namespace AlleTro
{
	/// <summary>
	/// Opens pages of the platform's store.
	/// </summary>
	public class Bridge
	{
		public static void viewStoreProduct(string url)
		{
			Application.OpenURL(url);
		}
	}
}
