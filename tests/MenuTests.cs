/*
 * These tests drive the menus the way a player would. Each one starts or restarts the game through
 * Game, runs frames, calls UI handlers directly, and then checks PlayerPrefs, PlayerData, the
 * server's account data and the active scene. The helpers are shared across tests: SignIn gets
 * past the login page, OpenCarPanel walks the classic menu, and CameraMove and WalkToTheCar wait
 * out the street menu's timed steps. Where an animation clip's event would end a step in play, the
 * tests call that handler themselves, such as OnEndAnimation, EndOut or EndAnimationChangeDay.
 * Each waiting step must come before the assert that depends on it.
 */
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    // What the PlayFab stand-in holds for the player: display name and user data.
    static (string, Dictionary<string, UserDataRecord>) Server()
    {
        // Both results start as null so that the wait below can tell when each reply has arrived.
        string id = UserManager.Instance.MyUsers.PlayfabId, name = null;
        Dictionary<string, UserDataRecord> data = null;
        // A missing display name becomes an empty string, so the wait still ends and the caller's
        // Assert then fails on the value.
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest { PlayFabId = id }, r => name = r.AccountInfo.TitleInfo.DisplayName ?? "", null);
        PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = id }, r => data = r.Data, null);
        // The two requests are in flight together, and the wait ends whichever reply comes last.
        Game.RunUntil(() => name != null && data != null);
        return (name, data);
    }

    // Types a name on the login page and signs in, as the player does after the start.
    static void SignIn(string name, int gender)
    {
        // Thirty frames let the start reach the login page before FindObjectOfType looks for it.
        Game.Frames(30);
        LoginPageMenu login = Object.FindObjectOfType<LoginPageMenu>();
        login.InputName.text = name;
        // The gender is an int here, and it is read back from PlayerPrefs "Gender" as the same
        // int.
        login.GenderSet(gender);
        login.SignIn();
    }

    [Fact]
    public void LoginStoresTheNameAndGenderAndTheServerProfile()
    {
        Game.Start();
        Game.Restart(); // a second start before signing in: the account is on the server, the league signed in
        Assert.True(MenuScene.Instance.LoginPage.activeInHierarchy);
        SignIn("Ali", 1);
        // The empty default makes a missing key compare as "", so this checks that the sign-in
        // wrote the name.
        Assert.Equal("Ali", PlayerPrefs.GetString("UserName", ""));
        Assert.Equal(1, PlayerPrefs.GetInt("Gender"));
        Assert.Equal(UIPanel.LogoPage, MenuScene.Instance.CurrentPanel);
        Assert.True(MenuScene.Instance.LogoPanel.activeSelf);
        // Ten frames give the server writes from the sign-in time to land before they are read
        // back.
        Game.Frames(10);
        (string name, Dictionary<string, UserDataRecord> data) = Server();
        Assert.Equal("Ali", name); // the server's display name, set at the sign-in
        Assert.Equal("Ali", data["Name"].Value);
        // User data holds strings, so gender 1 comes back as "1".
        Assert.Equal("1", data["Gender"].Value);

        Game.Restart(); // the next start skips the login page
        Game.Frames(30);
        Assert.Equal("Ali", Server().Item1);
        // A restored name lands on the logo page directly instead of the login page.
        Assert.Equal(UIPanel.LogoPage, MenuScene.Instance.CurrentPanel);
        // Across both launches and the sign-in, no exception may have been logged.
        Assert.Equal(0, Engine.ExceptionsLogged);
    }

    [Fact]
    public void AnEmptyNameIsRefused()
    {
        Game.Start();
        SignIn("", 0);
        // The name was never stored, so the empty default is what comes back.
        Assert.Equal("", PlayerPrefs.GetString("UserName", ""));
        // The panel stays on the login page, so the empty name moved nothing on.
        Assert.Equal(UIPanel.LoginPage, MenuScene.Instance.CurrentPanel);
    }

    // The classic menu up to the car panel: logo, first page, start, and the panel's show clip ending.
    static SelectCarPanel OpenCarPanel()
    {
        Object.FindObjectOfType<LogoPageScript>().OnTouchClick();
        Object.FindObjectOfType<MenuFirstPageScript>().OnStartClick();
        Assert.Equal(UIPanel.SelectCar, MenuScene.Instance.CurrentPanel);
        // ActiveChunk is called by hand after the start click to bring the panel's content up.
        MenuScene.Instance.ActiveChunk(UIPanel.SelectCar); // the panel's show clip events
        SelectCarPanel panel = MenuScene.Instance.SelectCarPanelScript;
        panel.ChangeCarEnable();
        // Until the change animation's end is signalled, the selected index and the play button
        // are not settled.
        panel.MyChangeCarSystem.OnEndAnimation();
        return panel;
    }

    [Fact]
    public void TheClassicMenuTakesTheChosenCarToTheChosenMap()
    {
        Game.Start();
        SignIn("Ali", 0);
        PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405);
        SelectCarPanel panel = OpenCarPanel();
        // With a second car added, the panel opens on index 1, the newest car.
        Assert.Equal(1, panel._SelectedCarNumeber);
        panel.SelectPreviousCar();
        // Every selection step is followed by OnEndAnimation before its index is checked.
        panel.MyChangeCarSystem.OnEndAnimation();
        Assert.Equal(0, panel._SelectedCarNumeber);
        panel.SelectNextCar();
        panel.MyChangeCarSystem.OnEndAnimation();
        Assert.True(panel.PlayButtonStart.interactable);

        panel.OnSelectCarClick();
        MenuScene.Instance.MyMapSelectPage.OnMapClick(1);
        MenuScene.Instance.MyMapSelectPage.MyNotifPage.OnMapSelectClick();
        // Thirty frames pass before the Out clip's end is signalled, so the load starts only after
        // the map choice has been handled.
        Game.Frames(30);
        panel.MyChangeCarSystem.EndOut(); // the Out clip's end
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Map");
        // The selection is kept as index 1, the car added at the start of this test.
        Assert.Equal(1, PlayerInformation.Instance.LastCarSelected);
        Assert.Same(MainManager.Instance.MyMapManager.Maps[1], MainManager.Instance.CurrentMacth.CurrentMap);
        Assert.Equal(CarType.TaxiPeugeot405, MainManager.Instance.CurrentMacth.Car.MyType);
    }

    [Fact]
    public void ACarNotUsableOrAMapAboveTheCarsClassIsRefused()
    {
        Game.Start();
        SignIn("Ali", 0);
        // The car still waits for its registration, so it is owned but not playable.
        PlayerInformation.Instance.AddSabteNamCar(CarType.TaxiPeugeot405, 1); // bought with delayed registration
        SelectCarPanel panel = OpenCarPanel();
        panel.SelectNextCar();
        panel.MyChangeCarSystem.OnEndAnimation();
        Assert.Equal(1, panel._SelectedCarNumeber);
        // A car that cannot be used both disables play and shows the alert.
        Assert.False(panel.PlayButtonStart.interactable);
        Assert.True(panel.DontCanUseThisCarAlert.activeSelf);

        panel.SelectPreviousCar(); // the Pride, class 1
        panel.MyChangeCarSystem.OnEndAnimation();
        Assert.True(panel.PlayButtonStart.interactable);
        panel.OnSelectCarClick();
        MapSelectPage page = MenuScene.Instance.MyMapSelectPage;
        page.OnMapClick(1); // the highway, class 2
        // The map needs a higher class than the car has, so the enter button is hidden and the
        // error text is shown.
        Assert.False(page.MyNotifPage.EnterButtonObj.activeSelf);
        Assert.True(page.MyNotifPage.ErrorTextObj.activeSelf);
        page.OnSelectClick();
        // Choosing anyway leaves the map page open, and the current map does not become map 1.
        Assert.True(page.MyGameObject.activeSelf);
        Assert.NotSame(MainManager.Instance.MyMapManager.Maps[1], MainManager.Instance.CurrentMacth.CurrentMap);
    }

    // The street menu's camera moves for two seconds before its step goes on.
    static void CameraMove() { Game.Frames(110); }

    // After a car is chosen in the street: the walk down reaches the street, the car leaves, the Map loads.
    static void WalkToTheCar()
    {
        // This waits only for the scene name; it does not count frames.
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Map");
    }

    [Fact]
    public void TheStreetMenuGoesThroughTheNextDayAndFreeModeToTheMap()
    {
        Game.Start();
        Nim_MainMenuManager menu = Nim_MainMenuManager.Instance;
        Assert.False(menu.PhonePleaseWait.activeSelf);
        menu.OnStartGameClick();
        CameraMove();
        // Starting from the street puts the clock into its Big state and starts the street music.
        Assert.Equal(GameTimeManager.TimeClockState.Big, GameTimeManager.Instance.CurrentTimeSelect);
        Assert.Equal(MenuMusic.State.Playing, menu.StreetVoice.CurrentState);

        menu.GoToHotel();
        CameraMove();
        // The day change takes effect only after this clip end and the camera move that follows
        // it.
        menu.MyCamera.EndAnimationChangeDay(); // the day-change clip's end
        CameraMove();
        // After one day change both stored counters read 1.
        Assert.Equal(1, PlayerData.GetInt("tdcd"));
        Assert.Equal(1, PlayerData.GetInt("tdda"));
        Assert.True(menu.StreetCanavas.activeSelf);

        PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405);
        menu.OnSelectCarClick();
        menu.SelectCarPage.GoLeft();
        // The text "1/2" shows that GoLeft reached the first of the two owned cars.
        Assert.Equal("1/2", menu.SelectCarPage.NumberOfCarsText.text);
        Assert.True(menu.SelectCarPage.SelectCarButton.interactable);
        menu.SelectCarPage.SelectCarAndGoToFreeMode();
        Assert.Equal(GameMode.FreeMode, Nim_Manager.Instance.CurrentGameMode);
        Assert.Equal(0, PlayerInformation.Instance.LastCarSelected);
        WalkToTheCar();
        Assert.Equal(CarType.TaxiPride, MainManager.Instance.CurrentMacth.Car.MyType);
        Assert.Same(MainManager.Instance.MyMapManager.Maps[0], MainManager.Instance.CurrentMacth.CurrentMap);
    }

    [Fact]
    public void TheStoryBlocksTheCarsItDoesNotAllow()
    {
        Game.Start();
        Nim_UI_SelectCarPage page = Nim_MainMenuManager.Instance.SelectCarPage;
        // 1000 metres finish part 1 and make part 2, a buy-item part, the current one.
        StoryManager.Instance.PlayerLeftDistance(1000); // part 1 done; part 2 asks for a Peugeot 405
        Assert.Equal(StoryLine.StoryType.BuyItem, StoryManager.Instance.GetCurrentStoryType());
        Nim_MainMenuManager.Instance.OnSelectCarClick();
        // Only the starting car is owned, and the story refuses it: selection is disabled and the
        // alert is shown.
        Assert.False(page.SelectCarButton.interactable);
        Assert.True(page.ThisCarNotAvailbeForGameAlert.activeSelf);

        PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405); // bought: part 3 needs that car
        // Buying the 405 completes part 2, so the current part index moves to 2.
        Assert.Equal(2, StoryManager.Instance.ActiveStoryLine.CurrentStory);
        Nim_MainMenuManager.Instance.OnSelectCarClick();
        Assert.True(page.SelectCarButton.interactable);
        page.GoLeft();
        Assert.False(page.SelectCarButton.interactable);
        // On a refused car the page names the car that is allowed, here database car 1.
        Assert.Equal(DataBase.Instance.Car[1].FarsiName, page.AvailbleCarName.text);
    }

    [Fact]
    public void AStoryPartThatAsksForAPaykanIsNotPassedByA405()
    {
        Game.Start();
        StoryManager.Instance.PlayerLeftDistance(1000); // part 1 done; part 2 asks for a car to buy
        // The part's wanted item is changed after it became current, so the check below runs
        // against a Paykan.
        StoryManager.Instance.ActiveStoryLine.GetCurrentPart().BuyItem = StoryLine.StoryBuyItem.Car_peykan;
        PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405);
        Assert.NotEqual(string.Empty, StoryManager.Instance.CheckStoryNeeds(CarType.TaxiPeugeot405));
    }

    [Fact]
    public void TheDayEndsAfterItsTimeAndTheHotelStartsTheNext()
    {
        Game.Start();
        Nim_MainMenuManager menu = Nim_MainMenuManager.Instance;
        GameTimeManager time = GameTimeManager.Instance;
        bool ended = false;
        time.OnEndDayEvent += () => ended = true;
        // Time stops one unit short of a day, so the end event must not fire yet.
        time.AddTime(time.OneDayTime - 1);
        Assert.False(ended);
        // Two more units go past OneDayTime; with a day of 600, for example, 599 and then 601.
        time.AddTime(2);
        Assert.True(ended);
        Assert.False(time.DayActive);
        // One frame lets the trigger manager react to the ended day.
        Game.Frames(1);
        Assert.True(menu.MyTriggerManager.Triggers[0].Active); // the hotel
        Assert.False(menu.MyTriggerManager.Triggers[1].Active); // the car

        menu.GoToHotel();
        CameraMove();
        menu.MyCamera.EndAnimationChangeDay();
        // After the change-day clip, the day count is 1, the clock is back at 0 and the day runs
        // again.
        Assert.Equal(1, time.CurrentDay);
        Assert.Equal(0f, time.CurrentTime);
        Assert.True(time.DayActive);
        Game.Frames(1);
        // With a new day running, the car trigger becomes active again.
        Assert.True(menu.MyTriggerManager.Triggers[1].Active);
    }

    [Fact]
    public void SettingsStoreTheVolumesGraphicAndCameraAndSetTheMixer()
    {
        Game.Start();
        Nim_MainMenuManager.Instance.OnSettingsClick();
        SettingsPage_ui_nim page = Object.FindObjectOfType<SettingsPage_ui_nim>();
        Assert.True(page.MyGameObject.activeSelf);
        page.MusicSlider.value = -10;
        page.SFXSlider.value = -30;
        page.DialogSlider.value = -5;
        // OnChange stores all three sliders; closing the page alone is not relied on to save them.
        page.OnChange();
        page.OnCloseClick();
        Assert.False(page.MyGameObject.activeSelf);
        Assert.Equal(-10f, PlayerData.GetFloat("MusicVolume"));
        Assert.Equal(-30f, PlayerData.GetFloat("SoundVolume"));
        Assert.Equal(-5f, PlayerData.GetFloat("Dialog"));
        float music;
        SettingsInformation.Instance.MyAuidoMixer.GetFloat("music", out music);
        // The mixer's "music" parameter takes the music slider's value directly.
        Assert.Equal(-10f, music);

        MenuFirstPageScript firstPage = Object.FindObjectOfType<MenuFirstPageScript>();
        firstPage.ShowOption();
        // The classic menu's option page reads the same stored values that the street page wrote.
        Assert.Equal(-30f, firstPage.MyOptionPage.SFXSlider.value);
        firstPage.MyOptionPage.SFXSlider.value = -20;
        firstPage.MyOptionPage.OnSFXChange();
        firstPage.MyOptionPage.OnGraphicClick(0);
        Assert.Equal(-20f, PlayerData.GetFloat("SoundVolume"));
        // The default of 1 makes the read value 0 prove that the click stored it.
        Assert.Equal(0, PlayerData.GetInt("Graphic", 1));
        // Graphic choice 0 sets quality level 6.
        Assert.Equal(6, QualitySettings.GetQualityLevel());
        Nim_MainMenuManager.Instance.OnSettingsClick(); // the street page opens on the stored values
        // Reopening the street settings loads the slider values from storage, including the change
        // made on the other page.
        Assert.Equal(-20f, page.SFXSlider.value);
        Assert.Equal(-10f, page.MusicSlider.value);
        page.OnCloseClick();

        Nim_MainMenuManager.Instance.OnSelectCarClick();
        Nim_MainMenuManager.Instance.SelectCarPage.SelectCarAndGoToFreeMode();
        WalkToTheCar();
        Game.Frames(5);
        // Camera switching is tested inside a run, with the HUD present after the walk and five
        // frames.
        Object.FindObjectOfType<SystemHUD>().OnChangeCameraClick();
        Assert.Equal(1, PlayerData.GetInt("CameraMode"));
        // Camera mode 1 is stored as SideView.
        Assert.Equal(CameraMode.SideView, SettingsInformation.Instance.CameraMode);

        Game.Restart(); // the next start sets the mixer from the stored values
        // The variable music is reused here to read the "sfx" parameter.
        SettingsInformation.Instance.MyAuidoMixer.GetFloat("sfx", out music);
        Assert.Equal(-20f, music);
    }
}
