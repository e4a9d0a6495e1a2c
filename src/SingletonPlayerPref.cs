/*
 * Keeps one process-wide store of scores, sound choice, purchase flags, connection counters and
 * cached strings, backed by Unity's PlayerPrefs. The first read of Instance or GetInstance creates
 * the object and runs Load, which copies each saved key into its field or seeds a missing key with
 * the field's default. The properties only change in-memory fields, and nothing is flushed until
 * Save writes every persisted field back under the same key names. Values without a key in Load
 * and Save, from the tutorial flag through the scene name and the leaderboard flag, exist only for
 * the current run.
 */
using UnityEngine;

//Defines what variables are saved offline and allows to have some level of persistence. The variables are tagged as properties and only a singleton object(Instance), called from main persistent from the Scene Load as instance is enough to manage everything.
public class SingletonPlayerPref
{
    /// <summary>
    /// These are the values SoundOption is meant to hold. SoundOptionUser starts at SoundOn, so a
    /// first run with no saved key stores 1.
    /// </summary>
    public const int SoundOn = 1;
    public const int SoundOff = 0;

    private int SoundOptionUser = SoundOn;
    private int ScoreUser = 0;
    private int HighScoreUser = 0;

    /// <summary>
    /// PlayerPrefs has no bool setter, so these purchase states are read and written as ints.
    /// </summary>
    private int ThirdPurchaseDone = 0;
    private int FourthPurchaseDone = 0;
    private int UnlockAllPurchaseDone = 0;
    private int NoAdsPurchaseDone = 0;

    private int GooglePlayConnected = 0; 
    private int AchievementsUnlocked = 0;

    private int connectionAttemps = 0;

    /// <summary>
    /// None of the fields from here down to LoginFromLeaderboard has a PlayerPrefs key, so each one
    /// returns to the default shown whenever the process restarts.
    /// </summary>
    private bool TutorialShowed = false;
    private bool PlayerInBuyingProcess = false;
    private bool PerformFadeIn = false;
		private bool ShouldShowAndAd = false;

		private bool VideoShown = false;

    private int CarSelectedIndex = 0;
    private int BadgeCount = 0;
    private string NextScene = string.Empty;

    private bool LoginFromLeaderboard = false;

    /// <summary>
    /// This value is held as a long in memory but saved as decimal text, because PlayerPrefs can
    /// only store int, float and string values.
    /// </summary>
    private long LastTimeCrossPromotion = 0;
    private float LastCheckTimeCrossPromotion = 0;
    private string IconTopUrl = string.Empty;
    private string IconMidUrl = string.Empty;
    private string IconBotUrl = string.Empty;
    private string IconTopName = string.Empty;
    private string IconMidName = string.Empty;
    private string IconBotName = string.Empty;

    /// <summary>
    /// The constructor is private, so only Instance and GetInstance can create the object, and each
    /// of them runs Load straight after creating it.
    /// </summary>
    private SingletonPlayerPref() {}

    private static SingletonPlayerPref instance = null;
    /// <summary>
    /// Creates the single object on the first read. Later reads return that same object without
    /// reloading, so PlayerPrefs values changed elsewhere are not picked up.
    /// </summary>
    public static SingletonPlayerPref Instance {
        get {
            if (instance == null) {
                instance = new SingletonPlayerPref ();
                instance.Load ();
            }
            return instance;
        }
    }

    /// <summary>
    /// Performs the same lazy creation as Instance and shares its field. Whichever of the two is
    /// called first does the one Load, and either can be used afterwards.
    /// </summary>
    public static SingletonPlayerPref GetInstance ()
    {
        if (instance == null)
        {
            instance = new SingletonPlayerPref ();
            instance.Load ();
        }
        return instance;
    }

    /// <summary>
    /// Each block either copies a stored value into its field or, when the key is absent, writes
    /// the field's current default under that key. On a first run, ScoreUser and HighScoreUser get
    /// 0 and SoundOptionUser gets 1. Load never calls PlayerPrefs.Save, so a seeded key is only
    /// flushed when Save runs.
    /// </summary>
    public void Load ()
    {   
        if (PlayerPrefs.HasKey("ScoreUser"))
	    {
	        // Goes through the property setter, which here only assigns the backing field.
	        ActualScore = PlayerPrefs.GetInt ("ScoreUser");
	    }
	    else
	    {
	        PlayerPrefs.SetInt ("ScoreUser", ActualScore);
	    }
		
	    if (PlayerPrefs.HasKey("HighScoreUser"))
	    {
	        HighScore = PlayerPrefs.GetInt ("HighScoreUser");
	    }
	    else
	    {
	        PlayerPrefs.SetInt ("HighScoreUser", HighScore);
	    }

        if (PlayerPrefs.HasKey("SoundOptionUser"))
        {
            SoundOption = PlayerPrefs.GetInt ("SoundOptionUser");
        }
        else
        {
            PlayerPrefs.SetInt ("SoundOptionUser", SoundOption);
        }

        if (PlayerPrefs.HasKey("ThirdPurchaseDone"))
        {
            ThirdCarPurchased = PlayerPrefs.GetInt ("ThirdPurchaseDone");
        }
        else
        {
            PlayerPrefs.SetInt ("ThirdPurchaseDone", ThirdCarPurchased);
        }

        if (PlayerPrefs.HasKey("FourthPurchaseDone"))
        {
            FourthCarPurchased = PlayerPrefs.GetInt ("FourthPurchaseDone");
        }
        else
        {
            PlayerPrefs.SetInt ("FourthPurchaseDone", FourthCarPurchased);
        }

        if (PlayerPrefs.HasKey("UnlockAllPurchaseDone"))
        {
            UnlockAllPurchased = PlayerPrefs.GetInt ("UnlockAllPurchaseDone");
        }
        else
        {
            PlayerPrefs.SetInt ("UnlockAllPurchaseDone", UnlockAllPurchased);
        }

        if (PlayerPrefs.HasKey("NoAdsPurchaseDone"))
        {
            NoAdsPurchased = PlayerPrefs.GetInt ("NoAdsPurchaseDone");
        }
        else
        {
            PlayerPrefs.SetInt ("NoAdsPurchaseDone", NoAdsPurchased);
        }

        // The key name differs from the property name. Load and Save must use exactly the same
        // string, or the value is lost between runs.
        if (PlayerPrefs.HasKey("PlayerConnectionAttemps"))
        {
            PlayerConnectionAttemps = PlayerPrefs.GetInt ("PlayerConnectionAttemps");
        }
        else
        {
            PlayerPrefs.SetInt ("PlayerConnectionAttemps", PlayerConnectionAttemps);
        }

        // This key name also differs from both the field and the property, and it must match the
        // string used in Save.
        if (PlayerPrefs.HasKey("GooglePlayConnectedToService"))
        {
            PlayerConnected = PlayerPrefs.GetInt ("GooglePlayConnectedToService");
        }
        else
        {
            PlayerPrefs.SetInt ("GooglePlayConnectedToService", PlayerConnected);
        }

        if (PlayerPrefs.HasKey("Achievements"))
        {
            PlayerAchievements = PlayerPrefs.GetInt ("Achievements");
        }
        else
        {
            PlayerPrefs.SetInt ("Achievements", PlayerAchievements);
        }





        // long.Parse throws if the stored text is not a valid integer, and that would stop Load
        // before the remaining keys are read.
        if (PlayerPrefs.HasKey("LastTimeCrossPromotion"))
        {
            LastTimeCrossPromotion = long.Parse (PlayerPrefs.GetString ("LastTimeCrossPromotion"));
        }
        else
        {
            // Concatenating with string.Empty gives the decimal text, so 0 becomes "0", which
            // long.Parse reads back.
            PlayerPrefs.SetString ("LastTimeCrossPromotion", string.Empty + LastTimeCrossPromotion);
        }

        if (PlayerPrefs.HasKey("LastCheckTimeCrossPromotion"))
        {
            LastCheckTimeCrossPromotion = PlayerPrefs.GetFloat ("LastCheckTimeCrossPromotion");
        }
        else
        {
            PlayerPrefs.SetFloat ("LastCheckTimeCrossPromotion", LastCheckTimeCrossPromotion);
        }

        // The six icon strings follow the same read-or-seed pattern as the numeric keys, using
        // GetString and SetString.
        if (PlayerPrefs.HasKey("IconTopUrl"))
        {
            IconTopUrl = PlayerPrefs.GetString ("IconTopUrl");
        }
        else
        {
            PlayerPrefs.SetString ("IconTopUrl", IconTopUrl);
        }

        if (PlayerPrefs.HasKey("IconMidUrl"))
        {
            IconMidUrl = PlayerPrefs.GetString ("IconMidUrl");
        }
        else
        {
            PlayerPrefs.SetString ("IconMidUrl", IconMidUrl);
        }

        
        if (PlayerPrefs.HasKey("IconBotUrl"))
        {
            IconBotUrl = PlayerPrefs.GetString ("IconBotUrl");
        }
        else
        {
            PlayerPrefs.SetString ("IconBotUrl", IconBotUrl);
        }


        if (PlayerPrefs.HasKey("IconTopName"))
        {
            IconTopName = PlayerPrefs.GetString ("IconTopName");
        }
        else
        {
            PlayerPrefs.SetString ("IconTopName", IconTopName);
        }

        if (PlayerPrefs.HasKey("IconMidName"))
        {
            IconMidName = PlayerPrefs.GetString ("IconMidName");
        }
        else
        {
            PlayerPrefs.SetString ("IconMidName", IconMidName);
        }

        
        if (PlayerPrefs.HasKey("IconBotName"))
        {
            IconBotName = PlayerPrefs.GetString ("IconBotName");
        }
        else
        {
            PlayerPrefs.SetString ("IconBotName", IconBotName);
        }



    }

    /// <summary>
    /// Writes every persisted field under the keys that Load reads, then flushes with
    /// PlayerPrefs.Save. Callers must invoke this after changing properties, because no setter
    /// saves on its own.
    /// </summary>
    public void Save ()
    {
        PlayerPrefs.SetInt ("ScoreUser", ActualScore);
        PlayerPrefs.SetInt ("HighScoreUser", HighScore);
        PlayerPrefs.SetInt ("SoundOptionUser", SoundOption);
        PlayerPrefs.SetInt ("ThirdPurchaseDone", ThirdCarPurchased);
        PlayerPrefs.SetInt ("FourthPurchaseDone", FourthCarPurchased);
        PlayerPrefs.SetInt ("UnlockAllPurchaseDone", UnlockAllPurchased);
        PlayerPrefs.SetInt ("NoAdsPurchaseDone", NoAdsPurchased);
        PlayerPrefs.SetInt ("GooglePlayConnectedToService", PlayerConnected);
        PlayerPrefs.SetInt ("Achievements", PlayerAchievements);
        PlayerPrefs.SetInt ("PlayerConnectionAttemps", PlayerConnectionAttemps);
        // Uses the same decimal-text conversion as Load, so the round trip through long.Parse
        // stays valid.
        PlayerPrefs.SetString ("LastTimeCrossPromotion", string.Empty + LastTimeCrossPromotion);
        PlayerPrefs.SetFloat ("LastCheckTimeCrossPromotion", LastCheckTimeCrossPromotion);
        PlayerPrefs.SetString ("IconTopUrl", IconTopUrl);
        PlayerPrefs.SetString ("IconMidUrl", IconMidUrl);
        PlayerPrefs.SetString ("IconBotUrl", IconBotUrl);
        PlayerPrefs.SetString ("IconTopName", IconTopName);
        PlayerPrefs.SetString ("IconMidName", IconMidName);
        PlayerPrefs.SetString ("IconBotName", IconBotName);
        PlayerPrefs.Save ();
    }

		/// <summary>
		/// Every property below is a plain pass-through to its backing field, with no validation
		/// and no saving. For example, SoundOption accepts any int, not only SoundOn and SoundOff.
		/// </summary>
		public int ActualScore
    {
        get
        {
            return ScoreUser;
        }
        set
        {
            ScoreUser = value;
        }
    }

		public int HighScore
    {
        get
        {
            return HighScoreUser;
        }
        set
        {
            HighScoreUser = value;
        }
    }
		
    public int SoundOption
    {
        get
        {
            return SoundOptionUser;
        }
        set
        {
            SoundOptionUser = value;
        }
    }

    /// <summary>
    /// This property and the ones after it through NextSceneToLoad wrap fields that Save never
    /// writes, so they hold only for the current run.
    /// </summary>
    public bool TutorialShowedToPlayer
    {
        get
        {
            return TutorialShowed;
        }
        set
        {
            TutorialShowed = value;
        }
    }

    public bool PlayerBuying
    {
        get
        {
            return PlayerInBuyingProcess;
        }
        set
        {
            PlayerInBuyingProcess = value;
        }
    }

    public bool ShouldFadeIn
    {
        get
        {
            return PerformFadeIn;
        }
        set
        {
            PerformFadeIn = value;
        }
    }
		
    public bool ShowAdRequested
    {
        get
        {
            return ShouldShowAndAd;
        }
        set
        {
            ShouldShowAndAd = value;
        }
    }
		
    public bool VideoRewardShown
    {
        get
        {
            return VideoShown;
        }
        set
        {
            VideoShown = value;
        }
    }

    public int PlayerCar
    {
        get
        {
            return CarSelectedIndex;
        }
        set
        {
            CarSelectedIndex = value;
        }
    }

    public int Badge
    {
        get
        {
            return BadgeCount;
        }
        set
        {
            BadgeCount = value;
        }
    }

    public string NextSceneToLoad
    {
        get
        {
            return NextScene;
        }
        set
        {
            NextScene = value;
        }
    }

    /// <summary>
    /// Purchase values are stored and returned as raw ints, and this class gives them no meaning
    /// beyond persisting them.
    /// </summary>
    public int ThirdCarPurchased
    {
        get
        {
            return ThirdPurchaseDone;
        }
        set
        {
            ThirdPurchaseDone = value;
        }
    }

    public int FourthCarPurchased
    {
        get
        {
            return FourthPurchaseDone;
        }
        set
        {
            FourthPurchaseDone = value;
        }
    }

    public int UnlockAllPurchased
    {
        get
        {
            return UnlockAllPurchaseDone;
        }
        set
        {
            UnlockAllPurchaseDone = value;
        }
    }

    public int NoAdsPurchased
    {
        get
        {
            return NoAdsPurchaseDone;
        }
        set
        {
            NoAdsPurchaseDone = value;
        }
    }

    /// <summary>
    /// Wraps LoginFromLeaderboard, which is not persisted, despite the property having a different
    /// name.
    /// </summary>
    public bool ShouldShowLeaderboard
    {
        get
        {
            return LoginFromLeaderboard;
        }
        set
        {
            LoginFromLeaderboard = value;
        }
    }

    /// <summary>
    /// Persisted under the key PlayerConnectionAttemps. Changing it has no lasting effect until
    /// Save runs.
    /// </summary>
    public int PlayerConnectionAttemps
    {
        get
        {
            return connectionAttemps;
        }
        set
        {
            connectionAttemps = value;
        }
    }

    public int PlayerConnected 
    {
        get
        {
            return GooglePlayConnected;
        }
        set
        {
            GooglePlayConnected = value;
        }
    }

    public int PlayerAchievements 
    {
        get
        {
            return AchievementsUnlocked;
        }
        set
        {
            AchievementsUnlocked = value;
        }
    }

    /// <summary>
    /// The backing field is loaded from text and saved as text, as described in Load.
    /// </summary>
    public long TimeCrossPromotion
    {
        get
        {
            return LastTimeCrossPromotion;
        }
        set
        {
            LastTimeCrossPromotion = value;
        }
    }

    /// <summary>
    /// Persisted directly with GetFloat and SetFloat, unlike the long timestamp above, which needs
    /// a text conversion.
    /// </summary>
    public float CheckTimeCrossPromotion
    {
        get
        {
            return LastCheckTimeCrossPromotion;
        }
        set
        {
            LastCheckTimeCrossPromotion = value;
        }
    }

    /// <summary>
    /// The six icon properties below are persisted under keys that match their backing field names.
    /// </summary>
    public string UrlIconTopCrossPromotion
    {
        get
        {
            return IconTopUrl;
        }
        set
        {
            IconTopUrl = value;
        }
    }

    public string UrlIconMidCrossPromotion
    {
        get
        {
            return IconMidUrl;
        }
        set
        {
            IconMidUrl = value;
        }
    }

    public string UrlIconBotCrossPromotion
    {
        get
        {
            return IconBotUrl;
        }
        set
        {
            IconBotUrl = value;
        }
    }

    public string NameIconTopCrossPromotion
    {
        get
        {
            return IconTopName;
        }
        set
        {
            IconTopName = value;
        }
    }

    public string NameIconMidCrossPromotion
    {
        get
        {
            return IconMidName;
        }
        set
        {
            IconMidName = value;
        }
    }

    public string NameIconBotCrossPromotion
    {
        get
        {
            return IconBotName;
        }
        set
        {
            IconBotName = value;
        }
    }
}
