/*
 * Holds a scene-wide singleton that keeps player progress in PlayerData under fixed keys and
 * exposes it as properties: coins, graphic level, tutorial and league flags, play time and
 * rate-prompt progress. Start applies the saved graphic level, fills the version label, subscribes
 * to ad-completion and league-win events, and sets banner ads by purchase state. A league win is
 * saved first and then forwarded through OnEndLeague, which MenuScene listens to. Coin changes are
 * clamped at zero and raise ChangeCoin before the value is written, so listeners see the new
 * amount before it is stored.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SytaVel;
using System.Net;
using CodeStage.AntiCheat.ObscuredTypes;

public class MainManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; Instance returns null until this component's Awake has run.
    /// </summary>
    private static MainManager _refrence = null;

    public static MainManager Instance { get { return _refrence; } }
    public PersianTime MyPersianTime;
    public AdadPlugin MyAdadPlugin;
    public MenuMusic MyMenuMusic;
    public NewspaperDescription MyNewsPaperFeed;
    public MapManager MyMapManager;
    public Text VersionTestText;

    public bool ShowDailyRewardEid;

    /// <summary>
    /// Groups the car and environment chosen for the current match; Update reads Car to fill the
    /// debug readout.
    /// </summary>
    [Serializable]
    public class MatchDetails
    {
        [Header("Match Car")]
        public DataBase.CarItem Car;

        [Header("Match Environment")]
        public GameObject EnvironmentPrefab;
        public MapManager.Map CurrentMap;
    }

    public MatchDetails CurrentMacth;

    public Text LogTest;
    public CarMusicMode CarMusicModes = new CarMusicMode();

    public int CurrentSkipQuest;

    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }

    /// <summary>
    /// Tests for a connection with a DNS lookup of a fixed host. Any exception, including no
    /// network, yields false. Dns.GetHostEntry is synchronous, so the caller waits until the lookup
    /// resolves or fails.
    /// </summary>
    public bool HasConnection()
    {
        bool hasNet = false;
        try
        {
            IPHostEntry gatewayIP = Dns.GetHostEntry("www.google.com");
            hasNet = true;
        }
        catch
        {
            hasNet = false;
        }
        return hasNet;
    }

    /// <summary>
    /// Stored as 1 or 0. A missing key reads as 0, so a fresh install counts as not shown.
    /// </summary>
    public bool TutorialShowed
    {
        get { return PlayerData.GetInt("TutorialShowed", 0) == 1; }
        set { PlayerData.SetInt("TutorialShowed", value ? 1 : 0); }
    }

    /// <summary>
    /// False once the tutorial is marked shown. Otherwise the app version is parsed as an integer,
    /// and int.Parse throws if it is not a plain integer string. Above 124 the tutorial plays only
    /// when the PlayCount statistic is exactly 1; at 124 or below it plays only at user level 0.
    /// Example: version 125 with PlayCount 2 returns false.
    /// </summary>
    public bool CanPlayTutorial()
    {
        if (TutorialShowed)
            return false;
        if(int.Parse(Application.version) > 124)
        {
            if (StatisticsData.Instance.GetValue(StatisticsData.SDType.PlayCount) == 1)
                return true;
        }
        else if(UserManager.Instance.MyUsers.Level == 0)
            return true;
        return false;
    }

    void Start()
    {
        // Keeps the screen from dimming while the game runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Maps the saved graphic choice to a quality level index: 0 gives 6, 1 gives 2 and 2 gives
        // 5. Any other value leaves the level unchanged. ChangeQualitySetting repeats this
        // mapping.
        switch (GraphicState)
        {
            case 0:
                QualitySettings.SetQualityLevel(6);
                break;
            case 1:
                QualitySettings.SetQualityLevel(2);
                break;
            case 2:
                QualitySettings.SetQualityLevel(5);
                break;
        }

        // Every asterisk in the label is replaced with the app version, so "v*" becomes "v130" for
        // version 130.
        VersionTestText.text = VersionTestText.text.Replace("*", Application.version);

        // Rewarded ad results come back through Instance_OnAdCompleted.
        InterestialAdManager.Instance.OnAdCompleted += Instance_OnAdCompleted;

        LeagueSystem.OnPlayerWinInLeague += LeagueSystem_OnPlayerWinInLeague;

        RefreshAdad();
    }

    /// <summary>
    /// Saves the league end before notifying. LeagueWinState and PlayerWinInLeague are set only for
    /// rank 1. For any other rank the event carries whatever was stored earlier, which is Ended and
    /// false by default.
    /// </summary>
    void LeagueSystem_OnPlayerWinInLeague(LeagueState State, int Rank)
    {
        Debug.Log("Win In League with rank :" + Rank);
        LeagueEnded = true;
        LeagueEndedRanking = Rank;

        if (Rank == 1)
        {
            LeagueWinState = State;
            PlayerWinInLeague = true;
        }
        
        if (OnEndLeague != null)
            OnEndLeague(LeagueWinState, PlayerWinInLeague);
    }


    /// <summary>
    /// Raised after the league values are saved; MenuScene shows the end-of-league page from it.
    /// </summary>
    public event Action<LeagueState, bool> OnEndLeague;

    /// <summary>
    /// Reads as LeagueState.Ended when nothing was saved.
    /// </summary>
    public LeagueState LeagueWinState
    {
        get { return (LeagueState)PlayerData.GetInt("LeagueWinState", (int)LeagueState.Ended); }
        set { PlayerData.SetInt("LeagueWinState", (int)value); }
    }

    /// <summary>
    /// Set when a league ends and cleared by MenuScene's end-page callback. Until then, every visit
    /// to the first page shows the end page again.
    /// </summary>
    public bool LeagueEnded
    {
        get { return (PlayerData.GetInt("LeagueManagerLeagueEnded", 0) == 1) ? true : false; }
        set { PlayerData.SetInt("LeagueManagerLeagueEnded", value ? 1 : 0); }
    }

    public int LeagueEndedRanking
    {
        get { return PlayerData.GetInt("LeagueEndedRanking", 0); }
        set { PlayerData.SetInt("LeagueEndedRanking", value); }
    }

    /// <summary>
    /// Cleared by MenuScene when the reward page callback runs.
    /// </summary>
    public bool PlayerWinInLeague
    {
        get { return (PlayerData.GetInt("LeagueManagerPlayerWinInLeague", 0) == 1) ? true : false; }
        set { PlayerData.SetInt("LeagueManagerPlayerWinInLeague", value ? 1 : 0); }
    }

    /// <summary>
    /// Once the ad-removal item is bought, banners are disabled. Otherwise banners are enabled, and
    /// each call creates a new banner with a fresh listener.
    /// </summary>
    public void RefreshAdad()
    {
        if (DataBase.Instance.AdsClear.Purchased)
            MyAdadPlugin.DisableBannerAds();
        else
        {
            MyAdadPlugin.EnableBannerAds();
            MyAdadPlugin.CreateBannerAds(new AdListener());
        }
    }

    /// <summary>
    /// Only Showed and Installed results are reported to the server. The three provider names map
    /// to indexes 0, 1 and 2 in the order listed. An unknown name sends nothing.
    /// </summary>
    void Instance_OnAdCompleted(AdShowResult arg1, string arg2)
    {
        switch (arg1)
        {
            case AdShowResult.Failed:

                break;
            case AdShowResult.CancelledByUser:

                break;
            case AdShowResult.Showed:
            case AdShowResult.Installed:
                switch (arg2)
                {
                    case "tapsell":
                        UserManager.Instance.SetAdVideoToServer(0);
                        break;
                    case "dgad":
                        UserManager.Instance.SetAdVideoToServer(1);
                        break;
                    case "tapligh":
                        UserManager.Instance.SetAdVideoToServer(2);
                        break;
                }
                break;

        }
    }

    public void DisableBannerAds() {
		MyAdadPlugin.DisableBannerAds();
	}

    /// <summary>
    /// Goes through the Coin setter, so clamping and ChangeCoin apply, then reports the same amount
    /// to the quest tracker.
    /// </summary>
    public void EarnCoin(int n)
    {
        Coin += n;
        QuestManager.Instance.EarnedMoney(n);
    }

    public event Action<int> ChangeCoin;

    /// <summary>
    /// Reads as 1 when unset, which Start maps to quality level 2.
    /// </summary>
    public int GraphicState {
		get { return PlayerData.GetInt ("Graphic", 1); }
		set { PlayerData.SetInt ("Graphic", value); }
	}

    /// <summary>
    /// Saves the choice first so Start applies it on the next launch, then applies it now.
    /// </summary>
    public void ChangeQualitySetting(int n) {
        GraphicState = n;
        switch (GraphicState)
        {
            case 0:
                QualitySettings.SetQualityLevel(6);
                break;
            case 1:
                QualitySettings.SetQualityLevel(2);
                break;
            case 2:
                QualitySettings.SetQualityLevel(5);
                break;
        }
    }

    /// <summary>
    /// A missing key reads as 1000, so a new player starts with 1000 coins. The setter clamps
    /// negative values to 0: setting -50 stores 0 and raises ChangeCoin(0).
    /// </summary>
    public ObscuredInt Coin
    {
        get { return (ObscuredInt)PlayerData.GetInt("Coin", 1000); }
        set
        {
            // Shows the gameplay coin display only in the map scene, and only when the stored
            // amount is above the new one, meaning coins are being spent.
            if(SceneLoader.Instance.AvailbeScene == Scenes.Map && PlayerData.GetInt("Coin") > Mathf.Max(0,(int)value))
                CoinSystem.Instance.ShowGamePlayCoin();

            if(ChangeCoin != null)
                ChangeCoin(Mathf.Max(0, (int)value));

            PlayerData.SetInt("Coin",Mathf.Max(0,(int)value));
        }
    }

    void Update()
    {
        // In debug builds the C key forces the daily reward to open.
        if(Debug.isDebugBuild && Input.GetKeyDown(KeyCode.C))
        {
            DailyRewardSystem.Instance.Active(true);
        }

        // Refreshes the car wear readout every frame while a match car is set.
        if (CurrentMacth.Car != null)
            LogTest.text = "Tire : " + CurrentMacth.Car.TireValue + '\n'
                + "Oil:" + CurrentMacth.Car.OilValue + '\n'
                + "Pile:" + CurrentMacth.Car.PileValue + '\n'
                + "BreakePad :" + CurrentMacth.Car.BreakePadValue + '\n'
                +   CurrentMacth.Car.Health;
    }

    public bool HaveAds()
    {
        return true;
    }

    /// <summary>
    /// Marks the player as rated before the intent is built, so the flag stays set even if the
    /// activity does not start. Parses the rate page URL, wraps it in an Android EDIT intent and
    /// starts it from Unity's current activity. This uses Android Java classes, so it runs only on
    /// Android.
    /// </summary>
    public void OpenRateWindow()
    {
        PlayerInformation.Instance.IsRated = true;
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", NecessaryInfo.Instance.CafeBazaarRatePageUrl);
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent", "android.intent.action.EDIT", uriObject);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        currentActivity.Call("startActivity", intentObject);
    }

    /// <summary>
    /// Adds the saved total, in seconds, to the time elapsed since the last MeasureTime call.
    /// Reading the value does not change storage.
    /// </summary>
    public float TotalTimePlayed
    {
        get
        {
            float sessionPlayTime = Time.time - lastGameOverTime;
            return PlayerData.GetFloat("TP") + sessionPlayTime;
        }
        set { PlayerData.SetFloat("TP", value); }
    }

    /// <summary>
    /// Time.time at the last MeasureTime call. It is 0 until then, so the first session counts from
    /// startup.
    /// </summary>
    float lastGameOverTime = 0f;

    /// <summary>
    /// Folds the running session into the saved total and restarts the session clock. Example:
    /// saved 100, Time.time 160 and last 40 store 100 + 120 = 220, and last becomes 160.
    /// </summary>
    public void MeasureTime()
    {
        Instance.TotalTimePlayed = PlayerData.GetFloat("TP") + (Time.time - lastGameOverTime);
        lastGameOverTime = Time.time;
    }

    /// <summary>
    /// Index into TimesToSuggestRate of the next prompt; MenuScene increments it after each prompt.
    /// </summary>
    public int LastSuggestTime
    {
        get { return PlayerData.GetInt("LastSuggestTime", 0); }
        set { PlayerData.SetInt("LastSuggestTime", value); }
    }

    /// <summary>
    /// Total play-time thresholds in minutes, used in order.
    /// </summary>
    public int[] TimesToSuggestRate;

    /// <summary>
    /// Returns false once every threshold has been used. Otherwise it subtracts the current
    /// threshold times 60 from total seconds played. Example: a threshold of 10 with 650 seconds
    /// played gives 50, which is at least 0, so it is time.
    /// </summary>
    public bool IsTimeToSuggestRate()
    {
        if (Instance.LastSuggestTime >= TimesToSuggestRate.Length)
            return false;

        float timeToSuggest =
             Instance.TotalTimePlayed - Instance.TimesToSuggestRate[Instance.LastSuggestTime] * 60;

        return (timeToSuggest >= 0) ? true : false;
    }

    public void ShowRatePage()
    {
        MenuScene.Instance.RateDialog.SetActive(true);
    }

    public Text LogText;

    public void ShowLog(string s)
    {
	}

	public void ShowLog2(string s)
	{
	}

    public void ClearLog() {
        LogText.text = string.Empty;
    }

}
