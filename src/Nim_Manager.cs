/*
 * Holds game-wide street state: the chosen game mode, whether the next map load runs a pursuit or
 * escape minigame, and flags kept in PlayerData such as the pending menu conversation path and
 * Jafar's story entry. GoToMapSceneAndPlayGame reads the active story line to pick a minigame and
 * then loads the Map scene. It also lowers the dialog mixer channel during conversations and
 * restores the cached mixer values afterwards.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Nim_Manager : MonoBehaviour {

    /// <summary>
    /// Singleton
    /// </summary>

    static Nim_Manager _refrence = null;

    /// <summary>
    /// Set in Awake, so it is null before then, and a later Awake replaces an earlier instance.
    /// </summary>
    public static Nim_Manager Instance {
        get { return _refrence; }
    }

    public SpeakerManager MySpeakerManager;
    /// <summary>
    /// Read by Nim_MainMenuManager.Start to go straight to the street instead of showing the first
    /// menu page.
    /// </summary>
    public bool SkipMenuAndGotoStreet = false;

    public GameMode CurrentGameMode;
    /// <summary>
    /// Minigame
    /// </summary>
    #region Minigames
    public bool MinigameIsRun;
    public StoryLine.StoryMiniGames CurrentMinigame;
    public ObstacleCar MinigamePersuitCarPrefab;
    public Nim_MinigameCarEscape MinigameEscapePrefab;
    public float MinigamesFullDistance; 
    #endregion





    private void Awake() {
        _refrence = this;
    }
    
    #region Mission
    /// <summary>
    /// Notting from the story means no restriction, so every car is allowed; otherwise only the
    /// story's car passes.
    /// </summary>
    public bool ThisCarAvailbleForPlayingGame(CarType carType) {
        CarType allowCar = StoryManager.Instance.GetAvialbleCarForStory();
        if (allowCar == CarType.Notting) {
            return true;
        }
        else {
            return (StoryManager.Instance.GetAvialbleCarForStory() == carType);
        }
    }

    public CarType GetAvailbleCarForThisMission() {
        return StoryManager.Instance.GetAvialbleCarForStory();
    }

    /// <summary>
    /// Always returns an empty string.
    /// </summary>
    public string GetAvailbleCarNameForThisMission() {
        return string.Empty;
    }

    public string CheckStoryNeeds(CarType carType) {
        return StoryManager.Instance.CheckStoryNeeds(carType);
    }


    /// <summary>
    /// Stored as 0 or 1 in PlayerData; false until it is set.
    /// </summary>
    public bool X2PassengerMoney {
        get {
            return PlayerData.GetInt("X2PassengerMoney", 0) == 1;
        }
        set {
            var vvv = value ? 1 : 0;
            PlayerData.SetInt("X2PassengerMoney", vvv);
        }
    } 
    #endregion


    #region Minigames
    /// <summary>
    /// Records the pursuit minigame with its distance goal and car, then loads Map.
    /// </summary>
    public void SetPersuitMinigame(Conversation startCon, float distanceGoal, ObstacleCar car) {
        SetMiniGame(StoryLine.StoryMiniGames.Pursuit);
        MinigamesFullDistance = distanceGoal;
        MinigamePersuitCarPrefab = car;
        SceneLoader.Instance.Load(Scenes.Map);
    }

    public void SetEscapeMinigame(Conversation startConm, float distanceGoal, Nim_MinigameCarEscape car) {
        MinigamesFullDistance = distanceGoal;
        MinigameEscapePrefab = car;
        SetMiniGame(StoryLine.StoryMiniGames.Escape);
        SceneLoader.Instance.Load(Scenes.Map);

    }

    public void SetNullMinigame() {
        MinigameIsRun = false;


    }

    void SetMiniGame(StoryLine.StoryMiniGames mode) {
        MinigameIsRun = true;
        CurrentMinigame = mode;
    }

    public void DoneMiniGame() {
        MinigameIsRun = false;
    }


    #endregion



    #region  Menu
    /// <summary>
    /// Kept in PlayerData and empty by default. Nim_MainMenuManager plays it and then clears it on
    /// the next arrival in the street.
    /// </summary>
    public string CurrentMenuConversationPath {
        get {
            return PlayerData.GetString("CurrentMenuConversation" , string.Empty);
        }
        set {
            PlayerData.SetString("CurrentMenuConversation" , value);
        }

    }

    public void PlayConverstaionInMenu(string path) {
        CurrentMenuConversationPath = path;
    }

    public bool JafarIsEnterToStory {
        get {
            return (PlayerData.GetInt("JafarIsEnterToStory" , 0) == 1);
        }
        set {
            PlayerData.SetInt("JafarIsEnterToStory" , value ? 1 : 0);
        }
    }

    /// <summary>
    /// Audio is restored first. A minigame is set up only when the active story line is running and
    /// its current story type is DoneMiniGame. A Pursuit part gives the pursuit minigame, and any
    /// other minigame type gives the escape one. In every other case the minigame is cleared and
    /// Map loads normally.
    /// </summary>
    public void GoToMapSceneAndPlayGame() {
        Debug.Log("GoToMap");

        InConversationSetNormalAudio();
        if (StoryManager.Instance.ActiveStoryLine != null) {
            if (StoryManager.Instance.ActiveStoryLine.IsRun && StoryManager.Instance.GetCurrentStoryType() == StoryLine.StoryType.DoneMiniGame) {
                if (StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameType == StoryLine.StoryMiniGames.Pursuit) {
                    SetPersuitMinigame(StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameStartConversation, StoryManager.Instance.ActiveStoryLine.GetCurrentPart().Metr, StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameCar);
                }
                else {
                    SetEscapeMinigame(StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameStartConversation, StoryManager.Instance.ActiveStoryLine.GetCurrentPart().Metr, StoryManager.Instance.ActiveStoryLine.GetCurrentPart().MinigameCarEsacpe);
                }
            }
            else {
                SetNullMinigame();
                MinigameIsRun = false;
                SceneLoader.Instance.Load(Scenes.Map);
            }
        }
        else {
            SetNullMinigame();
            MinigameIsRun = false;
            SceneLoader.Instance.Load(Scenes.Map);

        }



    }
    #endregion

    //Audio Manager
    public AudioMixer MyAuidoMixer;

    /// <summary>
    /// The caches start from the saved settings, so InConversationSetNormalAudio has values to
    /// apply even if the low call never ran.
    /// </summary>
    private void Start() {
        sfxVolumeCatch = SettingsInformation.Instance.SfxVolume;
        musicVolumeCatch = SettingsInformation.Instance.MusicVolume;
        dialogVolumeCatch = SettingsInformation.Instance.DialogVolume;
    }
    #region In Dialog

    private float sfxVolumeCatch;
    private  float musicVolumeCatch;
    private  float dialogVolumeCatch;

    public bool ConversationIsPlay;
    /// <summary>
    /// Saves the three mixer values, then changes only dialog, setting it to -80. Calls must
    /// alternate with InConversationSetNormalAudio, because a second low call would save the
    /// already lowered dialog value.
    /// </summary>
    public void InConversationSetLowAudio() {
        ConversationIsPlay = true;
        MyAuidoMixer.GetFloat("sfx", out sfxVolumeCatch);
        MyAuidoMixer.GetFloat("music", out musicVolumeCatch);
        MyAuidoMixer.GetFloat("dialog", out dialogVolumeCatch);

        
        MyAuidoMixer.SetFloat("dialog", -80);
    }

    public void InConversationSetNormalAudio() {
        ConversationIsPlay = false;
        MyAuidoMixer.SetFloat("sfx", sfxVolumeCatch);
        MyAuidoMixer.SetFloat("music", musicVolumeCatch);
        MyAuidoMixer.SetFloat("dialog", dialogVolumeCatch);
    } 
    #endregion
}
