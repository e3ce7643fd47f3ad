/*
 * Runs the main menu and street scene. On Start it subscribes to server, phone-dial and gift
 * events, places the last-selected car, and then either shows the first menu page or goes straight
 * to the street. Button handlers move the camera with Nim_MenuCam.CinematicLerpTo and switch UI
 * groups in the lerp's completion callback, so the UI for a destination appears only after the
 * camera arrives. Each arrival in the street runs CheckAhmadConversation, which plays a stored
 * story conversation or, by chance, a phone event that leads into the ticket shop. A daily gift
 * compares today's day of year with a value kept in PlayerPrefs, and Update keeps three scene
 * triggers in step with the time of day and Jafar's availability.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nim_MainMenuManager : MonoBehaviour {

    #region Singleton
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken, and a later Awake
    /// replaces an earlier instance.
    /// </summary>
    static Nim_MainMenuManager _refrence = null;

    public static Nim_MainMenuManager Instance {
        get { return _refrence; }
    } 
    #endregion

    public Nim_MenuCam MyCamera;
    public Nim_CharacterController MyCharacter;
    public Transform CamMenuPos;

    /// <summary>
    /// Objects of the first menu page, shown and hidden together by SetActiveFirstPageObjects.
    /// </summary>
    public GameObject[] MenuFirstPageActiveObjects;
    /// <summary>
    /// Objects of the street map page, shown and hidden together by SetActiveMapPageActiveObject.
    /// </summary>
    public GameObject[] MapPageActiveObject;
    public Nim_UI_NaziTicketShop MyNaziTicketShopPage;
    public GameObject StreetCanavas;
    public Nim_UI_SelectCarPage SelectCarPage;
    public Transform CarPosition;
    public GameObject MenuCarObject;
    public Nim_TriggerManager MyTriggerManager;
    public Animator CarAnimator;
    public GameObject JafarGameObject;
    /// <summary>
    /// World x position the character walks to before a Jafar-type conversation in
    /// PlayAhmadConversation.
    /// </summary>
    public float JafarXpoint;
    public GameObject SettingsPage;
    public GameObject LogoObject;

    public MenuMusic StreetVoice;


    /// <summary>
    /// Coins per elapsed day; the daily reward pays the number of days times this value.
    /// </summary>
    public int RewardInDay;

    /// <summary>
    /// Shown while a dial request is pending. Its active state is also what lets
    /// Instance_OnServerResponse react, so responses that arrive while it is hidden are ignored.
    /// </summary>
    public GameObject PhonePleaseWait;
    /// <summary>
    /// Digits after the dial prefix, kept between MyPhone_OnDial and the delayed
    /// ConnectToUseManager.
    /// </summary>
    private string nn;

    public Conversation TestCon;

    public AudioSource PhoneRingAudioSource;
    
    private void Awake() {
        _refrence = this;

    }

    /// <summary>
    /// Every element must be assigned; a null entry throws and leaves the later entries unchanged.
    /// </summary>
    public void SetActiveFirstPageObjects(bool a) {
        for (int i = 0; i < MenuFirstPageActiveObjects.Length; i++) {
            MenuFirstPageActiveObjects[i].SetActive(a);
        }
    }

    public void SetActiveMapPageActiveObject(bool a) {
        for (int i = 0; i < MapPageActiveObject.Length; i++) {
            MapPageActiveObject[i].SetActive(a);
        }
    }

    /// <summary>
    /// The UserManager, FetchGifts phone and StoryManager singletons are used before the
    /// MainManager check, so they must already exist when this runs. Each subscription made here is
    /// removed in OnDisable.
    /// </summary>
    private void Start() {
        UserManager.Instance.OnServerResponse += Instance_OnServerResponse;

        SytaVel.FetchGifts.Instance.phone.OnDial += MyPhone_OnDial;

        StoryManager.Instance.StartStory();

        // Without MainManager only page visibility is set up; the menu car, the scene-loaded
        // notice and the music are skipped.
        if (MainManager.Instance) {
            // Spawns the NormalPrefab of the car at index LastCarSelected and pins it to
            // CarPosition with zero local offset, zero rotation and unit scale.
            MenuCarObject = Instantiate(PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.LastCarSelected].NormalPrefab) as GameObject;
            MenuCarObject.transform.parent = CarPosition;
            MenuCarObject.transform.localPosition = Vector3.zero;
            MenuCarObject.transform.localEulerAngles = Vector3.zero;
            MenuCarObject.transform.localScale = new Vector3(1, 1, 1);

            SceneLoader.Instance.IAmLoaded(Scenes.Menu);

            // Takes the same path as pressing the start button, so the first menu page is never
            // shown.
            if (Nim_Manager.Instance.SkipMenuAndGotoStreet == true) {
                OnStartGameClick();
            }
            else {
                SetActiveFirstPageObjects(true);

                SetActiveMapPageActiveObject(false);

                GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
                Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Deactive();

                MainManager.Instance.MyMenuMusic.CurrentState = MenuMusic.State.Playing;
            }
            
        }

        else {
            SetActiveFirstPageObjects(true);
            SetActiveMapPageActiveObject(false);
        }



        SytaVel.FetchGifts.OnCollected += FetchGifts_OnCollected;



        CheckDailyGift();
    }

    /// <summary>
    /// Mirrors the subscriptions made in Start and CheckDailyGift; removing a handler that was
    /// never added does nothing for a C# event.
    /// </summary>
    void OnDisable() {
        UserManager.Instance.OnServerResponse -= Instance_OnServerResponse;
        OnReward -= Nim_MainMenuManager_OnReward;
        SytaVel.FetchGifts.Instance.phone.OnDial -= MyPhone_OnDial;
        SytaVel.FetchGifts.OnCollected -= FetchGifts_OnCollected;

    }

    /// <summary>
    /// Asks for UTC time, and the callback passes it to _FetchTime_Done. The OnReward handler is
    /// attached here, and _FetchTime_Done pays nothing while OnReward has no handler.
    /// </summary>
    void CheckDailyGift() {
        Debug.Log("Gift start");
        WorldTime.Instance.FetchUctTime((time) => {
            Debug.Log("Gift Time ok");
            _FetchTime_Done(time);
        } , null);
        OnReward += Nim_MainMenuManager_OnReward;
    }

    void Nim_MainMenuManager_OnReward(int obj) {
        Debug.Log("Gift OnReward " + obj);

        // For example, 3 elapsed days with RewardInDay 50 gives 150 coins, which are added only
        // when the dialog's callback runs.
        var coin = obj * RewardInDay;
        // The title and label strings are shown as they stand; the coin count is appended to the
        // second one.
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CustomMessage
            , "ﺎﻤﺷ ﻪﻧﺍﺯﻭﺭ ﻩﺰﯾﺎﺟ"
            , "ﻪﻜﺳ " + (coin)
            , o => {
                MainManager.Instance.Coin += coin;
            });

    }

    /// <summary>
    /// Raised with the number of days being rewarded. Without a handler, _FetchTime_Done neither
    /// pays nor updates LastRewardDay.
    /// </summary>
    public event Action<int> OnReward;
    /// <summary>
    /// A positive maxReward caps the days paid; the default -1 leaves the count uncapped.
    /// </summary>
    void _FetchTime_Done(DateTime today, int maxReward = -1) {
        Debug.Log("Gift _FetchTime_Done");
        int diff = 0;

        // Calculate diff
        if (LastRewardDay == -1) {
            // Give reward for first time
            diff = 1;
        }
        else {
            // Calculate days since LastRewardDay (a day of last year when it is later in the year than today)
            var newCount = (today.Date - new DateTime(today.Year - (LastRewardDay > today.DayOfYear ? 1 : 0), 1, 1).AddDays(LastRewardDay - 1)).Days;
            // The base date is Jan 1 plus LastRewardDay - 1 days. Example: the last reward was on
            // day 360 of a 365-day year and today is day 5, so the base falls in last year and the
            // gap is 5 + 5 = 10 days. The same day gives 0, so no reward is paid.
            if (newCount > 0) {
                diff = newCount;
            }
        }

        // Check for reward
        if (diff > 0 && OnReward != null) {
            // Set LastRewardDay
            LastRewardDay = today.DayOfYear;

            // Check servers time was reach first time of this next day
            if (maxReward > 0) {
                // LastRewardDay has already been saved, so days removed by the cap are lost rather
                // than carried over.
                diff = Mathf.Min(maxReward, diff);
            }

            // Ready to reward
            Debug.Log("reward");
            OnReward(diff);
        }
    }
    /// <summary>
    /// Day of year of the last paid reward, kept in PlayerPrefs. -1 means none has been paid, which
    /// makes the first check pay one day. It is static, so every instance shares it.
    /// </summary>
    static int LastRewardDay {
        get {
            return PlayerPrefs.GetInt("GiftDayLastReward", -1);
        }
        set {
            PlayerPrefs.SetInt("GiftDayLastReward", value);
        }
    }

    /// <summary>
    /// Acts only on an 11-character string starting with "0934". Substring(4) keeps the last 7
    /// characters, which ConnectToUseManager parses as an int. The request goes out 0.3 s later
    /// through a name-based Invoke, so renaming ConnectToUseManager breaks it without a compile
    /// error.
    /// </summary>
    void MyPhone_OnDial(string obj) {
        if (obj.StartsWith("0934") && obj.Length == 11) {
            PhonePleaseWait.SetActive(true);
            nn = obj.Substring(4);
            Invoke("ConnectToUseManager", .3f);
        }
    }

    /// <summary>
    /// Codes 0 to 7 each open one server dialog; any other code only closes the wait panel.
    /// </summary>
    void Instance_OnServerResponse(int obj) {
        Debug.Log(obj);
        if (PhonePleaseWait.activeSelf) {
            PhonePleaseWait.SetActive(false);
            switch (obj) {
                case 0:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerNumberNotFind);
                break;

                case 1:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerSuccesfull);
                break;

                case 2:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerFriendFullFriend);
                break;

                case 3:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerMineFully);
                break;

                case 4:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerThisNumberUsed);
                break;

                case 5:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerNoResponse);
                break;

                case 6:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerYourNumberInput);
                break;

                case 7:
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ServerNoAvailbeNumber);
                break;

                default:
                break;
            }
        }
    }

    void ConnectToUseManager() {
        UserManager.Instance.FriendRequest(int.Parse(nn));
    }


    public void OnFrendClick() {
        UserManager.Instance.ShowGiftViewPage();
    }

    /// <summary>
    /// CinematicLerpTo with no target moves the camera to the character. The street UI, camera
    /// following and the big clock are turned on only in its completion callback, after the move
    /// ends.
    /// </summary>
    public void OnStartGameClick() {

        MainManager.Instance.MyMenuMusic.CurrentState = MenuMusic.State.Stop;
        StreetVoice.CurrentState = MenuMusic.State.Playing;
        SetActiveFirstPageObjects(false);
        SetActiveMapPageActiveObject(false);

        MyCamera.ChangeSunY(true);

        MyCamera.CinematicLerpTo(() => {
            MyCamera.SetAactiveStaff(false);
            StoryManager.Instance.ShowStoryTitle();
            SetActiveMapPageActiveObject(true);
            MyCamera.SystemActiviy = true;
            GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Big;
            Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Active();
            CheckAhmadConversation();
        });
    }

    /// <summary>
    /// CinematicLerpTo leaves SystemActiviy false and nothing here sets it back, so the camera
    /// stays at CamMenuPos instead of following the character.
    /// </summary>
    public void OnBackToMennuClick() {
        LogoObject.SetActive(true);
        Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Deactive();
        StoryManager.Instance.HideStoryTitle();
        MyCamera.ChangeSunY(false);
        SetActiveFirstPageObjects(false);
        SetActiveMapPageActiveObject(false);
        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
        MyCamera.SetAactiveStaff(true);

        MyCamera.CinematicLerpTo(() => {
            StreetVoice.CurrentState = MenuMusic.State.Stop;
            MainManager.Instance.MyMenuMusic.CurrentState = MenuMusic.State.Playing;
            SetActiveFirstPageObjects(true);
        }, CamMenuPos);
    }

    /// <summary>
    /// Runs three stages in nested callbacks: the camera moves to CamMenuPos, the change-day
    /// animation plays, and then the day advances and the camera moves back to the character before
    /// the street UI returns. Each stage starts only when the previous one reports completion.
    /// </summary>
    public void GoNextDay() {
        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
        StreetCanavas.SetActive(false);
        SetActiveFirstPageObjects(false);
        SetActiveMapPageActiveObject(false);
        MyCamera.SetAactiveStaff(true);
        MyCamera.ChangeSunY(false);
        StoryManager.Instance.HideStoryTitle();
        Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Deactive();
        LogoObject.SetActive(false);


        MyCamera.CinematicLerpTo(() => {
            // This callback runs when Nim_MenuCam.EndAnimationChangeDay is called.
            MyCamera.PlayChangeDay(() => {
                GameTimeManager.Instance.GoTommarow();
                MyCamera.ChangeSunY(true);
                
                MyCamera.CinematicLerpTo(() => {
                    LogoObject.SetActive(true);
                    GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Big;
                    StreetCanavas.SetActive(true);
                    StoryManager.Instance.ShowStoryTitle();
                    MyCamera.SetAactiveStaff(false);
                    SetActiveMapPageActiveObject(true);
                    MyCamera.SystemActiviy = true;
                    Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Active();
                    CheckAhmadConversation();
                });
            });
        }, CamMenuPos);

    }

    /// <summary>
    /// Runs every frame. Triggers[0] is active only at the end of the day and Triggers[1] only
    /// otherwise, so exactly one of the two is on. Triggers needs at least three entries.
    /// </summary>
    void Update() {
        if (GameTimeManager.Instance.IsEndOfDay) {
            MyTriggerManager.Triggers[1].SetActive(false);
            MyTriggerManager.Triggers[0].SetActive(true);
        }
        else {
            MyTriggerManager.Triggers[1].SetActive(true);
            MyTriggerManager.Triggers[0].SetActive(false);
        }

        // Triggers[2] and the Jafar object change only when availability differs from the
        // trigger's current state, not on every frame.
        if (jafarIsAvailble() != MyTriggerManager.Triggers[2].gameObject.activeSelf) {
            MyTriggerManager.Triggers[2].SetActive(jafarIsAvailble());

            JafarGameObject.SetActive(jafarIsAvailble());
        }
    }

    public void PlayerRight_OnClick() {
        MyCharacter.GoRight();
    }

    public void PlayerRight_OnDeclick() {
        MyCharacter.StopMoveRight();
    }

    public void PlayerLeft_OnClick() {
        MyCharacter.GoLeft();
    }

    public void PlayerLeft_OnDeclick() {
        MyCharacter.StopMoveLeft();
    }

    public void OnStoreClick() {
        GameTimeManager.Instance.CurrentTimeSelect = GameTimeManager.TimeClockState.Hidden;
        SetActiveFirstPageObjects(false);
        SetActiveMapPageActiveObject(false);
        SceneLoader.Instance.Load(Scenes.Store);
    }

    public void OnExitGameClick() {
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.Exit);
    }

    
    #region Nim_UI_SelectCarPage
    public void OnSelectCarClick() {
        SelectCarPage.Active();
    }
    #endregion


    #region goto next day
    public void GoToHotel() {
        GoNextDay();
    } 
    #endregion

    public void OnSettingsClick() {
        SettingsPage.GetComponent<SettingsPage_ui_nim>().Active();
    }

    /// <summary>
    /// Records the game mode and the car, then starts the character's walk down. The scene change
    /// continues in EndGoingDownCharacterAndCarGo.
    /// </summary>
    public void CarSelectedAndGoToGame(int _selectedCar , bool storyMode) {
        if (storyMode) {
            Nim_Manager.Instance.CurrentGameMode = GameMode.StoryMode;
        }
        else {
            Nim_Manager.Instance.CurrentGameMode = GameMode.FreeMode;
        }
        StreetCanavas.SetActive(false);
        PlayerInformation.Instance.LastCarSelected = _selectedCar;
        SelectCarPage.Close();

        SetActiveMapPageActiveObject(false);

        MyCharacter.GoDown();

        StoryManager.Instance.HideStoryTitle();
    }

    /// <summary>
    /// Second stage after CarSelectedAndGoToGame. It hides the character, starts the car animation
    /// and calls LoadMap 1 s later through a name-based Invoke, so renaming LoadMap breaks it
    /// without a compile error.
    /// </summary>
    public void EndGoingDownCharacterAndCarGo() {
        MyCharacter.gameObject.SetActive(false);
        CarAnimator.enabled = true;
        Invoke("LoadMap", 1f);
    }

    /// <summary>
    /// Builds a fresh MatchDetails with the car at LastCarSelected and the first map, then hands
    /// over to Nim_Manager, which chooses between a minigame and a plain map load.
    /// </summary>
    void LoadMap() {
        MainManager.Instance.CurrentMacth = new MainManager.MatchDetails();
        MainManager.Instance.CurrentMacth.Car = PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.LastCarSelected];
        MainManager.Instance.CurrentMacth.CurrentMap = MainManager.Instance.MyMapManager.Maps[0];

        Nim_Manager.Instance.GoToMapSceneAndPlayGame();
    }

    public void ShowTicketAfterPhoneCall() {
        ShowNaziTicket();
    }

    public void ShowNaziTicket() {
        MyNaziTicketShopPage.Active();
    }

    #region Jafar
    /// <summary>
    /// True when Jafar has entered the story and at least one of the two Jafar items is still
    /// unpurchased; once both are bought he is hidden.
    /// </summary>
    bool jafarIsAvailble() {
        return Nim_Manager.Instance.JafarIsEnterToStory && (!DataBase.Instance.JafarItem1.Purchased || !DataBase.Instance.JafarItem2.Purchased);
    }
    void CheckJafar() {
        if (jafarIsAvailble()) {
            JafarGameObject.SetActive(true);
        }
        else {
            JafarGameObject.SetActive(false);
        }
    }
    #endregion
    #region Ahmad Conversastion
    /// <summary>
    /// A pending story conversation path takes priority and is cleared after it starts, so it plays
    /// once. Otherwise, with a 20% chance and only after the Nazi event has begun, it plays the
    /// KhaleaPari call when NaziIsArraived is true, or else tries DoNaziAd.
    /// </summary>
    void CheckAhmadConversation() {
        Nim_UI_NaziTicketShop.Instance.CheckTime();
        //Check for Story
        if (!String.IsNullOrEmpty(Nim_Manager.Instance.CurrentMenuConversationPath)) {
            var path = Nim_Manager.Instance.CurrentMenuConversationPath;
            // Strips the first 17 and the last 7 characters before Resources.Load. The stored path
            // must therefore be at least 24 characters long, or Remove throws.
            path = path.Remove(0, 17);
            path = path.Remove(path.Length - 7, 7);

            var con = Resources.Load<Conversation>(path);
            PlayAhmadConversation(con);
            Nim_Manager.Instance.CurrentMenuConversationPath = null;
        }
        // Start Nazi Event
        else if (UnityEngine.Random.value < .2f && NaziIsInGame) {
            if (NaziIsArraived) {
                //Khaleapari
                var con = Nim_UI_NaziTicketShop.Instance.GetKhaleaPariCon();
                if (con != null) {
                    PlayPhone(con, () => {

                    });
                }
            }
            else {
                //Call by nazi
                DoNaziAd();
            }

        }
    }

    /// <summary>
    /// Jafar-type conversations happen in person: Jafar is shown, the character walks to
    /// JafarXpoint, and then AsgharManager's dialog runs in cinematic mode. Every other type comes
    /// as a phone call, and Ahmad_2 is followed by DoNaziAd. This is the only call of DoNaziAd here
    /// that can reach its first-time branch, because the other call requires NaziIsInGame.
    /// </summary>
    void PlayAhmadConversation(Conversation con) {
        Debug.Log("PlayAhmadConversation");
        if (con.Type == SpeakersType.Ahmad_Jafar) {
            if (!Nim_Manager.Instance.JafarIsEnterToStory) {
                Nim_Manager.Instance.JafarIsEnterToStory = true;
            }


            JafarGameObject.SetActive(true);
            MyCharacter.GoToPosition(JafarXpoint, () => {
                GoToCinematicMode();
                AsgharManager.Instance.PlayDialog(() => {
                    ExitFromCinematicMode();
                });
                
            });
            
        }
        else {
            PlayPhone(con, () => {
                if (con.Type == SpeakersType.Ahmad_2) {
                    DoNaziAd();
                }
            });
        }
    }
    
    /// <summary>
    /// Does nothing once AsgharManager reports JafarDone.
    /// </summary>
    public void OnJafarClick() {
        if (!AsgharManager.Instance.JafarDone) {
            GoToCinematicMode();
            AsgharManager.Instance.BackAgainToAsgharVoice((positive) => {
                ExitFromCinematicMode();
            });
        }
        
    }
    #endregion

    #region Phone
    /// <summary>
    /// Enters cinematic mode and rings for one second before the conversation starts. end is
    /// invoked without a check after the call, so it must not be null.
    /// </summary>
    void PlayPhone(Conversation c , Action end) {
        GoToCinematicMode();
        PhoneRingAudioSource.Play();
        StartCoroutine(waitForCallPhone(1, c, end));
    }
    IEnumerator waitForCallPhone(float time , Conversation c , Action end) {
        yield return new WaitForSeconds(time);
        PhoneRingAudioSource.Stop();
        MyCharacter.MyAnimator.SetBool("Phone", true);
        // Playback runs on a copy made by Instantiate, which is destroyed when the conversation
        // ends.
        Conversation ac = Instantiate(c);
        ac.Play(() => {
            MyCharacter.MyAnimator.SetBool("Phone", false);

            Destroy(ac);
            ExitFromCinematicMode();
            end();
        });


        
    }


    #endregion

    #region Nazi Event

    /// <summary>
    /// Stored as 0 or 1 in PlayerData; false until it is first set.
    /// </summary>
    public bool NaziIsInGame {
        get {
            return PlayerData.GetInt("NaziIsInGame", 0) == 1;
        }
        set {
            PlayerData.SetInt("NaziIsInGame", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Stored as 0 or 1 in PlayerData; false until it is first set.
    /// </summary>
    public bool NaziIsArraived {
        get {
            return PlayerData.GetInt("NaziIsArraived", 0) == 1;
        }
        set {
            PlayerData.SetInt("NaziIsArraived", value ? 1 : 0);
        }
    }


    /// <summary>
    /// Does nothing once the ticket is bought or the shop reports NaziInWay. The first time, it
    /// opens the shop directly. Later, on a day of year different from LastDayShow and with a 50%
    /// chance, the phone rings first and the shop opens after the call.
    /// </summary>
    void DoNaziAd() {
        //Check Nazi finish this quest(buy ticket)
        if (DataBase.Instance.NaziTicketIsPurchase || Nim_UI_NaziTicketShop.Instance.NaziInWay) {
            return;
        }

        //First time
        if (!NaziIsInGame) {
            NaziIsInGame = true;
            Nim_UI_NaziTicketShop.Instance.Active();
        }
        else if (DateTime.Now.DayOfYear != Nim_UI_NaziTicketShop.Instance.LastDayShow && UnityEngine.Random.value < .5f) {
            PlayPhone(Nim_UI_NaziTicketShop.Instance.GetDialog(), () => {
                Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Check();
                Nim_UI_NaziTicketShop.Instance.Active();
            });
        }
    } 
    #endregion

    /// <summary>
    /// Hides the street and menu UI, the story title, the coin board and the wait board, and shows
    /// the camera's staff objects. ExitFromCinematicMode brings back the street, map-page, title,
    /// coin and wait-board UI, but not the first menu page, and turns camera following back on.
    /// </summary>
    void GoToCinematicMode() {
        StreetCanavas.SetActive(false);
        SetActiveFirstPageObjects(false);

        SetActiveMapPageActiveObject(false);
        MyCamera.SetAactiveStaff(true);

        StoryManager.Instance.HideStoryTitle();

        CoinSystem.Instance.SetStateCoinBoard(false);
        Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Deactive();
    }

    void ExitFromCinematicMode() {
        StreetCanavas.SetActive(true);
        StoryManager.Instance.ShowStoryTitle();

        MyCamera.SetAactiveStaff(false);

        SetActiveMapPageActiveObject(true);
        MyCamera.SystemActiviy = true;

        CoinSystem.Instance.SetStateCoinBoard(true);
        Nim_UI_NaziTicketShop.Instance.MyWaitBoard.Active();
    }

    public void OnPhoneClick() {
        SytaVel.FetchGifts.Instance.Activate();
    }

    /// <summary>
    /// categoryIndex picks the reward, and item is an amount only for -1, which adds coins. -2
    /// removes ads. 11 to 16 unlock a driver, a car or purchases, and 16 unlocks the items of 13,
    /// 14 and 15 at once. 201 and 202 start the Nazi event and complete the ticket purchase with
    /// Air set to true or false. 203 and 204 grant Asghar items 0 and 1. Any other value is
    /// ignored.
    /// </summary>
    void FetchGifts_OnCollected(int categoryIndex, int item) {
        Debug.Log(categoryIndex + " " + item);
        switch (categoryIndex) {
            case -1:
            MainManager.Instance.Coin += item;
            break;

            case -2:
            DataBase.Instance.AdsClear.Purchased = true;
            MainManager.Instance.DisableBannerAds();
            Debug.Log("Phone MellaLor - Remove Ads");
            break;

            case 11:
            DataBase.Instance.Drivers[3].Purchased = true;
            break;

            case 12:
            PlayerInformation.Instance.AddCar(CarType.PersonalChevroletCamaro);
            Debug.Log("Phone MellaLor - Camaro");
            break;

            case 13:
            DataBase.Instance.GetOutDriver.Purchased = true;
            break;

            case 14:
            DataBase.Instance.HandBrake.Purchased = true;
            break;

            case 15:
            DataBase.Instance.PlusPassenger.Purchased = true;
            break;

            case 16:
            DataBase.Instance.GetOutDriver.Purchased = true;
            DataBase.Instance.HandBrake.Purchased = true;
            DataBase.Instance.PlusPassenger.Purchased = true;
            break;

            case 201:
            Instance.NaziIsInGame = true;
            Nim_UI_NaziTicketShop.Instance.Air = true;
            Nim_UI_NaziTicketShop.Instance.OnPurchaseEnd(0, true, string.Empty);
            break;

            case 202:
            Instance.NaziIsInGame = true;
            Nim_UI_NaziTicketShop.Instance.Air = false;
            Nim_UI_NaziTicketShop.Instance.OnPurchaseEnd(0, true, string.Empty);
            break;

            case 203:
             AsgharManager.Instance.BuyAsgharStaffInPhone(0);
             break;

            case 204:
             AsgharManager.Instance.BuyAsgharStaffInPhone(1);
             break;

            default:
            break;
        }
    }

    public void OnExtraGiftClick() {
        ExtraRewards.Instance.ShowPage();
    }
}
