/*
 * Shows a promotion panel with three icons that open store links. Start hides the panel and runs a
 * coroutine. If any cached icon PNG is missing or the refresh interval has passed, the coroutine
 * queries the Parse class CrossAndroid for rows where show is "yes", ordered by "order", and
 * downloads each icon. Only when exactly three icons arrive does it set and show them, write the
 * PNGs, and store the urls, names and a timestamp in SingletonPlayerPref. Otherwise it loads the
 * cached PNGs instead. The click handlers open a stored url through
 * AlleTro.Bridge.viewStoreProduct.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using Parse;

public class CrossPromotionController : MonoBehaviour
{
	public const string crossParse = "CrossAndroid";

	public UISprite 	crossPromotion;
	public UITexture 	iconCrossPromotionTop;
	public UITexture 	iconCrossPromotionMid;
	public UITexture 	iconCrossPromotionBot;

	public List<Texture2D> 	dummyIconsCrossPromotion = new List<Texture2D>();
	public List<string> 	dummyUrlsCrossPromotion = new List<string>();
	public List<string> 	dummyNamesCrossPromotion = new List<string>();
	
	private List<Texture2D> iconsCrossPromotion = new List<Texture2D>();
	private List<string> 	urlsCrossPromotion = new List<string>();
	private List<string> 	namesCrossPromotion = new List<string>();

	private bool gamePendingReview;
	
	void Start()
	{
		HideCrossPromotion();
		StartCoroutine(DownloadCrossPromotion());
	}

	System.Collections.IEnumerator DownloadCrossPromotion()
	{
		iconsCrossPromotion.Clear();
		urlsCrossPromotion.Clear();
		namesCrossPromotion.Clear();

		gamePendingReview = false;
		if(!gamePendingReview)
		{
			// ValidTimeCrossPromotion returns true once the refresh interval has expired, so a
			// fresh query happens when a file is missing or the cache is stale.
			if(!File.Exists(Path.Combine(Application.persistentDataPath, "iconTop.png")) ||
			   !File.Exists(Path.Combine(Application.persistentDataPath, "iconMid.png")) ||
			   !File.Exists(Path.Combine(Application.persistentDataPath, "iconBot.png")) ||
			   ValidTimeCrossPromotion(SingletonPlayerPref.Instance.TimeCrossPromotion))
			{

				var query = ParseObject.GetQuery(crossParse).WhereEqualTo("show", "yes").OrderBy("order");
				var task = query.FindAsync();
				// The coroutine polls the task once per frame, so it waits without blocking the
				// main thread.
				while (!task.IsCompleted)
				{
					yield return null;
				}


				var results = task.Result;
				foreach(var element in results)
				{

					urlsCrossPromotion.Add(element.Get<string>("url"));
					namesCrossPromotion.Add(element.Get<string>("title"));
					// Every row writes this setting, so the last row's "time" value becomes the
					// refresh interval in hours.
					SingletonPlayerPref.Instance.CheckTimeCrossPromotion = element.Get<float>("time");
					
					// instantiate image from server
					ParseFile iconFile = element.Get<ParseFile> ("icon");
					WWW webResource = new WWW(iconFile.Url.ToString());
					
					// Yielding the WWW suspends the coroutine until the download finishes.
					yield return webResource;
					
					// The url and name are added for every row, but the icon is added only when a
					// texture arrives. The count check below counts icons only.
					if(webResource.texture != null) { //Set to Texture of new gameObj if data has pulled
						iconsCrossPromotion.Add(webResource.texture);
					}
					
				}
				
				// With any other count the panel stays hidden and no timestamp is saved. The
				// interval then still counts as expired, so the next start queries again.
				if(iconsCrossPromotion.Count == 3){
					iconCrossPromotionTop.mainTexture = iconsCrossPromotion[0];
					iconCrossPromotionMid.mainTexture = iconsCrossPromotion[1];
					iconCrossPromotionBot.mainTexture = iconsCrossPromotion[2];
					
					ShowCrossPromotion();
					
					// Save textures in Disk
					SaveTextureInDisk(iconsCrossPromotion[0], 0);
					SaveTextureInDisk(iconsCrossPromotion[1], 1);
					SaveTextureInDisk(iconsCrossPromotion[2], 2);

					SingletonPlayerPref.Instance.UrlIconTopCrossPromotion = urlsCrossPromotion[0];
					SingletonPlayerPref.Instance.UrlIconMidCrossPromotion = urlsCrossPromotion[1];
					SingletonPlayerPref.Instance.UrlIconBotCrossPromotion = urlsCrossPromotion[2];
					
					SingletonPlayerPref.Instance.NameIconTopCrossPromotion = namesCrossPromotion[0];
					SingletonPlayerPref.Instance.NameIconMidCrossPromotion = namesCrossPromotion[1];
					SingletonPlayerPref.Instance.NameIconBotCrossPromotion = namesCrossPromotion[2];
					
					// This stores the current UTC ticks, which ValidTimeCrossPromotion subtracts
					// from later.
					SingletonPlayerPref.Instance.TimeCrossPromotion = System.DateTime.UtcNow.Ticks;
					SingletonPlayerPref.Instance.Save();
				}
			}else{
				// This path relies on all three PNG files existing, which the condition above
				// checked.
				iconCrossPromotionTop.mainTexture = ReadTextureFromDisk(0);
				iconCrossPromotionMid.mainTexture = ReadTextureFromDisk(1);
				iconCrossPromotionBot.mainTexture = ReadTextureFromDisk(2);
				
				ShowCrossPromotion();
			}			
		}else{
			iconCrossPromotionTop.mainTexture = dummyIconsCrossPromotion[0];
			iconCrossPromotionMid.mainTexture = dummyIconsCrossPromotion[1];
			iconCrossPromotionBot.mainTexture = dummyIconsCrossPromotion[2];
			
			ShowCrossPromotion();
		}
	}
	
	public void HideCrossPromotion()
	{
		// Clearing the textures and disabling the sprite keeps the panel hidden until new icons
		// are assigned.
		iconCrossPromotionTop.GetComponent<UITexture>().mainTexture = null;
		iconCrossPromotionMid.GetComponent<UITexture>().mainTexture = null;
		iconCrossPromotionBot.GetComponent<UITexture>().mainTexture = null;
		crossPromotion.enabled = false;
	}
	
	public void ShowCrossPromotion()
	{
		crossPromotion.enabled = true;
	}

	public void OnClickCrossPromotionTop()
	{
		if(gamePendingReview)
		{
			Debug.Log("OnClickCrossPromotionTop: "+dummyUrlsCrossPromotion[0]);
			AlleTro.Bridge.viewStoreProduct(dummyUrlsCrossPromotion[0]);
		}
		else
		{
			// The url comes from the last successful download, because only that path writes it.
			Debug.Log("OnClickCrossPromotionTop: "+SingletonPlayerPref.Instance.UrlIconTopCrossPromotion);
			AlleTro.Bridge.viewStoreProduct(SingletonPlayerPref.Instance.UrlIconTopCrossPromotion);
		}
	}
	
	public void OnClickCrossPromotionMid()
	{
		if(gamePendingReview)
		{
			Debug.Log("OnClickCrossPromotionMid: "+dummyUrlsCrossPromotion[1]);
			AlleTro.Bridge.viewStoreProduct(dummyUrlsCrossPromotion[1]);
		}
		else
		{
			Debug.Log("OnClickCrossPromotionMid: "+SingletonPlayerPref.Instance.UrlIconMidCrossPromotion);
			AlleTro.Bridge.viewStoreProduct(SingletonPlayerPref.Instance.UrlIconMidCrossPromotion);
		}
	}
	
	public void OnClickCrossPromotionBot()
	{
		if(gamePendingReview)
		{
			Debug.Log("OnClickCrossPromotionBot: "+dummyUrlsCrossPromotion[2]);
			AlleTro.Bridge.viewStoreProduct(dummyUrlsCrossPromotion[2]);
		}
		else
		{
			Debug.Log("OnClickCrossPromotionBot: "+SingletonPlayerPref.Instance.UrlIconBotCrossPromotion);
			AlleTro.Bridge.viewStoreProduct(SingletonPlayerPref.Instance.UrlIconBotCrossPromotion);
		}
	}

	/// <summary>
	/// Index 0, 1 and 2 map to the top, middle and bottom files, and any other index writes
	/// nothing.
	/// </summary>
	public void SaveTextureInDisk(Texture2D texture, int index)
	{
		byte[] bytes = texture.EncodeToPNG();
		if (index == 0) {
			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "iconTop.png"), bytes);
		} else if (index == 1) {
			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "iconMid.png"), bytes);
		} else if (index == 2) {
			File.WriteAllBytes (Path.Combine (Application.persistentDataPath, "iconBot.png"), bytes);
		}
	}
	
	public Texture2D ReadTextureFromDisk(int index)
	{
		// LoadImage replaces this texture's size and pixels with those of the PNG, so 192×192 only
		// matters when the index is not 0–2 and a blank texture is returned.
		Texture2D texture = new Texture2D (192, 192, TextureFormat.RGB24, false);
		if (index == 0) {
			byte[] bytes = File.ReadAllBytes (Path.Combine (Application.persistentDataPath, "iconTop.png"));
			texture.LoadImage (bytes);
			return(texture);
		} else if (index == 1) {
			byte[] bytes = File.ReadAllBytes (Path.Combine (Application.persistentDataPath, "iconMid.png"));
			texture.LoadImage (bytes);
			return(texture);
		} else if (index == 2) {
			byte[] bytes = File.ReadAllBytes (Path.Combine (Application.persistentDataPath, "iconBot.png"));
			texture.LoadImage (bytes);
			return(texture);
		}

		return texture;
	}

	public bool ValidTimeCrossPromotion(long time)
	{
		// Ticks are 100-nanosecond units. For example, with an interval of 24 and a save made 25
		// hours ago, TotalHours is 25, which exceeds 24, so a refresh is due.
		System.TimeSpan span = new System.TimeSpan(System.DateTime.UtcNow.Ticks - time);
		return span.TotalHours > SingletonPlayerPref.Instance.CheckTimeCrossPromotion;
	}
}
