using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class PromoAndPreferencesTests : SceneTest
{
	private static readonly string Sample = Path.Combine(AppContext.BaseDirectory, "parse");
	private SingletonPlayerPref prefs { get { return SingletonPlayerPref.Instance; } }

	/// <summary>A Parse server folder with one shown row per icon, titled by the icon's name.</summary>
	string Server(params string[] icons)
	{
		string folder = Directory.CreateTempSubdirectory().FullName;
		// Rows are ordered as given and all shown. Each icon's file URL points to a png of that
		// name in the sample folder.
		File.WriteAllText(Path.Combine(folder, "CrossAndroid.json"), "[" + string.Join(",", icons.Select((icon, i) =>
			$"{{\"order\": {i}, \"show\": \"yes\", \"title\": \"{icon}\", \"url\": \"https://store.example/{icon}\", \"time\": 1, \"icon\": {{\"__type\": \"File\", \"url\": \"{new Uri(Path.Combine(Sample, icon + ".png"))}\"}}}}")) + "]");
		return folder;
	}

	CrossPromotionController Start(string server)
	{
		Environment.SetEnvironmentVariable("PARSE_DATA", server);
		// Drops coroutines left from an earlier scene, so RunUntilDone waits only for this fetch.
		FrameLoop.Clear();
		CrossPromotionController promo = new PromoScene().Promo;
		RunUntilDone();
		return promo;
	}

	[Fact]
	public void Cross_promotion_shows_caches_and_opens_the_three_shown_rows_in_order()
	{
		Environment.SetEnvironmentVariable("PARSE_DATA", Sample);
		CrossPromotionController promo = new PromoScene().Promo;
		Run(Frame);
		// One frame is not enough; the icons appear only when the fetch ends.
		Assert.False(promo.crossPromotion.enabled);
		RunUntilDone();

		Assert.True(promo.crossPromotion.enabled);
		// Top, mid and bottom icons are 64, 48 and 32 pixels wide.
		Assert.Equal(new[] { 64, 48, 32 }, new[] { promo.iconCrossPromotionTop, promo.iconCrossPromotionMid, promo.iconCrossPromotionBot }.Select(icon => icon.mainTexture.width));
		Assert.Equal(File.ReadAllBytes(Path.Combine(Sample, "puzzle.png")), File.ReadAllBytes(Path.Combine(DataPath, "iconMid.png")));
		Assert.True(File.Exists(Path.Combine(DataPath, "iconTop.png")) && File.Exists(Path.Combine(DataPath, "iconBot.png")));
		Application.persistentDataPath = DataPath;
		Assert.Equal(new[] { "Racer", "Puzzle", "Runner", "https://store.example/apps/racer", "24" },
			new[] { "IconTopName", "IconMidName", "IconBotName", "IconTopUrl" }.Select(PlayerPrefs.GetString).Append(PlayerPrefs.GetFloat("LastCheckTimeCrossPromotion").ToString()));
		// The last fetch time is stored as UTC ticks in a string, within a minute of now.
		Assert.InRange(DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString("LastTimeCrossPromotion")), 0, TimeSpan.TicksPerMinute);

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		promo.OnClickCrossPromotionTop();
		promo.OnClickCrossPromotionMid();
		promo.OnClickCrossPromotionBot();
		Console.SetOut(console);
		// Each click opens its row's stored URL, logged as "OpenURL" on the console.
		Assert.Equal(new[] { "racer", "puzzle", "runner" }.Select(app => "OpenURL https://store.example/apps/" + app),
			log.ToString().Split(Environment.NewLine).Where(line => line.StartsWith("OpenURL")));
	}

	[Fact]
	public void Cross_promotion_caches_only_three_icons_and_queries_again_only_when_stale()
	{
		prefs.TimeCrossPromotion = 0;
		CrossPromotionController promo = Start(Server("racer", "puzzle", "missing"));
		// With "missing" as an icon, nothing is shown or cached and the time stays 0.
		Assert.False(promo.crossPromotion.enabled);
		Assert.False(File.Exists(Path.Combine(DataPath, "iconTop.png")));
		Assert.Equal(0, prefs.TimeCrossPromotion);

		promo = Start(Server("racer", "puzzle", "runner"));
		Assert.True(promo.crossPromotion.enabled);

		promo = Start(Server("puzzle", "runner", "racer"));
		Assert.True(promo.crossPromotion.enabled);
		// The cache is fresh, so the new order is ignored and racer stays on top.
		Assert.Equal((64, "racer"), (promo.iconCrossPromotionTop.mainTexture.width, prefs.NameIconTopCrossPromotion));

		// Moving the stored time two hours back makes the cache stale, so the new order is
		// fetched.
		prefs.TimeCrossPromotion -= 2 * TimeSpan.TicksPerHour;
		promo = Start(Server("puzzle", "runner", "racer"));
		Assert.Equal((48, "puzzle"), (promo.iconCrossPromotionTop.mainTexture.width, prefs.NameIconTopCrossPromotion));
	}

	[Fact]
	public void Preferences_saved_in_one_launch_load_in_the_next_and_missing_keys_get_defaults()
	{
		Assert.False(PlayerPrefs.HasKey("HighScoreUser"));
		// Load writes defaults for absent keys back to PlayerPrefs.
		prefs.Load();
		Assert.Equal(prefs.SoundOption, PlayerPrefs.GetInt("SoundOptionUser"));
		Assert.Equal(prefs.TimeCrossPromotion.ToString(), PlayerPrefs.GetString("LastTimeCrossPromotion"));

		prefs.HighScore = 1234;
		prefs.UrlIconBotCrossPromotion = "https://store.example/bot";
		prefs.Save();
		// Setting the path again stands for a new launch; Load must then read back what Save
		// wrote.
		Application.persistentDataPath = DataPath;
		prefs.HighScore = 0;
		prefs.UrlIconBotCrossPromotion = "";
		prefs.Load();
		Assert.Equal((1234, "https://store.example/bot"), (prefs.HighScore, prefs.UrlIconBotCrossPromotion));
	}
}
