// Services and helpers: ads, the cloud account and the phone, rate and update prompts, Persian dates;
// and the scripts no game scene loads: the flat-tyre, parking and top-down minigames.
using System;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using SytaVel;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

public class ServicesTests
{
    // The PlayFab stand-in's file: what the game's title and other players hold on the server.
    static JObject Server()
    {
        return JObject.Parse(File.ReadAllText(Path.Combine(Game.Folder, "playfab.json")));
    }

    static void EditServer(Action<JObject> edit)
    {
        JObject server = Server();
        edit(server);
        File.WriteAllText(Path.Combine(Game.Folder, "playfab.json"), server.ToString());
    }

    // A launch after the first, with the title's data changed on the server meanwhile; the menu's first page up.
    static void RestartWithTitleData(string key, string value)
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        EditServer(s => s["TitleData"][key] = value);
        PlayerPrefs.SetString("UserName", "Ali");
        Game.Restart();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
    }

    // Keys tapped on the phone's number pad, then the call key.
    static void Dial(string number)
    {
        Phone phone = MenuScene.Instance.MyPhone;
        phone.Activate();
        foreach (char c in number)
            phone.OnNumberClick(c - '0');
        phone.OnDialClick();
    }

    static string UserData(string playFabId, string key)
    {
        return (string)Server()["Players"][playFabId]["Data"][key]?["Value"];
    }

    [Fact]
    public void BannersShowUntilAdsClearIsBought()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        Assert.True(MainManager.Instance.MyAdadPlugin.BannerAdsEnabled);
        Assert.NotNull(MainManager.Instance.MyAdadPlugin.BannerListener);

        // A gift code that removes the ads, dialled on the phone.
        EditServer(s => s["TitleData"]["Gift5151"] = "-2,0");
        Dial("5151");
        Game.RunUntil(() => DataBase.Instance.AdsClear.Purchased);
        Assert.False(MainManager.Instance.MyAdadPlugin.BannerAdsEnabled);
    }

    // The coin store's free tab, opened from the menu's coin board.
    static CoinStore FreeCoins()
    {
        CoinSystem.Instance.ShowStore(CoinStore.CoinStoreState.FreeCoin);
        return CoinSystem.Instance.MyCoinStore;
    }

    [Fact]
    public void EachWatchedVideoIsReportedToTheServer()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        CoinStore store = FreeCoins();
        store.OnVideoAdClick();
        Game.RunUntil(() => UserData(UserManager.Instance.MyUsers.PlayfabId, "VideoAdsView1") == "1");
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick();
        store.OnVideoAdClick();
        Game.RunUntil(() => UserData(UserManager.Instance.MyUsers.PlayfabId, "VideoAdsView1") == "2");
    }

    [Fact]
    public void OnlyAVideoWatchedToTheEndIsReported()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        OnVideoResultListener sdk = new OnVideoResultListener(); // what the SDK sends when a video fails or is closed
        sdk.Invoke("onResult", new object[] { Dgad.DGAD_RESULT_FAILED });
        sdk.Invoke("onResult", new object[] { Dgad.DGAD_RESULT_USER_CANCEL });
        Game.Frames(5);
        Assert.Null(UserData(UserManager.Instance.MyUsers.PlayfabId, "VideoAdsView1"));
    }

    [Fact]
    public void TitleDataHidesTheVideoButtonsOnlyWithTheDgadBit()
    {
        RestartWithTitleData("disableAdSystems", "5"); // tapsell and tapligh
        Assert.True(FreeCoins().VideoButtonObj.activeSelf);
        RestartWithTitleData("disableAdSystems", "2"); // dgad
        Assert.False(FreeCoins().VideoButtonObj.activeSelf);
    }

    [Fact]
    public void FirstLoginMakesAndRegistersThePhoneNumber_ThenAFriendIsCalled()
    {
        Game.Start();
        UserManager user = UserManager.Instance;
        Game.RunUntil(() => user.RegisteredPhone);
        Assert.Equal(LoginState.Online, UserManager.CurrentLoginState);
        Assert.Equal(7, user.MyPhone.ToString().Length);
        Assert.Equal(user.MyUsers.PlayfabId, (string)Server()["PhoneNumbers"][user.MyPhone.ToString()]);

        // A second launch, no friend added yet and no gift sent: the server holds the phone number alone.
        EditServer(s => s["Players"][user.MyUsers.PlayfabId]["Data"] = new JObject { ["PhoneNumber"] = s["Players"][user.MyUsers.PlayfabId]["Data"]["PhoneNumber"] });
        Game.Restart();
        user = UserManager.Instance;
        Game.RunUntil(() => user.GetTitleDataUpdated);
        Assert.Equal(LoginState.Online, UserManager.CurrentLoginState);

        // A launch after one whose phone-number call failed: the server holds the gift states saved since, and no number.
        Game.RunUntil(() => user.GiftStatesUploaded);
        EditServer(s =>
        {
            ((JObject)s["Players"][user.MyUsers.PlayfabId]["Data"]).Remove("PhoneNumber");
            s["PhoneNumbers"] = new JObject();
        });
        Game.Restart();
        user = UserManager.Instance;
        Game.RunUntil(() => (string)Server()["PhoneNumbers"][user.MyPhone.ToString()] == user.MyUsers.PlayfabId);
        Assert.Equal(7, user.MyPhone.ToString().Length);

        // Another player's number on the server.
        EditServer(s =>
        {
            s["Players"]["F00D"] = new JObject { ["Data"] = new JObject() };
            s["PhoneNumbers"]["1234567"] = "F00D";
        });
        Dial("09341234567");
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.ServerSuccesfull);
        Assert.Equal(user.MyUsers.PlayfabId, UserData("F00D", "Friendrequest1"));
        Assert.Equal("1", UserData("F00D", "Friendrequest1Use"));
        Game.RunUntil(() => UserData(user.MyUsers.PlayfabId, "MyFriendsPhoneNumber") == "1234567");

        // The friend has taken the gift; a second call is refused by the game before it reaches the server.
        EditServer(s => s["Players"]["F00D"]["Data"]["Friendrequest1Use"]["Value"] = "0");
        Dial("09341234567");
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.ServerThisNumberUsed);
        Assert.Equal(new[] { "1234567" }, user.MyFriendsPhoneNumberList);
    }

    [Fact]
    public void ThePhoneCallsOnly0934NumbersOfElevenDigits()
    {
        Game.Start();
        UserManager user = UserManager.Instance;
        Game.RunUntil(() => user.RegisteredPhone);
        int responses = 0;
        user.OnServerResponse += code => responses++;
        Dial("09351234567");
        Dial("0934123456");
        Dial("093412345678");
        Game.Frames(50);
        Assert.Equal(0, responses);

        Dial("0934" + user.MyPhone);
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.ServerYourNumberInput);
        Dial("09347654321"); // no player has it
        Game.RunUntil(() => SubDialogSystem.Instance.CurrentSubDialog == SubDialogTypes.ServerNoAvailbeNumber);
    }

    [Fact]
    public void TheFirstPageOffersTheNewVersionAndRating()
    {
        RestartWithTitleData("version", "126");
        PlayerData.SetFloat("TP", 10 * 60); // ten minutes played in earlier runs
        MenuScene.Instance.ChangePanel(UIPanel.FirstPage); // the logo page's tap
        Assert.Equal(SubDialogTypes.GameUpdate, SubDialogSystem.Instance.CurrentSubDialog);
        Assert.True(SubDialogSystem.Instance.myWindow.gameObject.activeSelf);
        Assert.False(MenuScene.Instance.RateDialog.activeSelf);
        Game.RunUntil(() => MainManager.Instance.LastSuggestTime == 1); // 1.75 s later
        Assert.True(MenuScene.Instance.RateDialog.activeSelf);
    }

    [Fact]
    public void TheOtherGamesPageShowsAnotherGameToDownload()
    {
        Game.Start();
        LoadScene("OtherGames");
        Game.RunUntil(() => SytaVelProduct.IsLoaded);
        Assert.Contains(SytaVelProduct.Instance.Games, g => g.id == SytaVelProduct.Instance.bundleID); // this game is on the list too
        bool done = false;
        SytaVelProduct.ShowProduct(() => done = true);
        Game.Frames(1);
        OtherGamesSceneController page = Object.FindObjectOfType<OtherGamesSceneController>();
        GameInfo game = OtherGamesSceneController.game;
        Assert.NotEqual(SytaVelProduct.Instance.bundleID, game.id);
        Assert.Same(game.image, page.gamePosters[0].sprite);
        Assert.True(page.downloadButtons[0].activeSelf);
        page.DownloadButton_Click();
        Assert.Equal(game.url, StandIn.Engine.OpenedURL);
        page.GoBackButton_Click();
        Assert.True(done);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
    }

    [Fact]
    public void AcceptingTheRateDialogMarksThisVersionRated()
    {
        Game.Start();
        Assert.False(PlayerInformation.Instance.IsRated);
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.OpenRateCafeBazzar);
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick();
        Assert.True(PlayerInformation.Instance.IsRatedOnCurrentVersion);
    }

    [Fact]
    public void RatingIsSuggestedAtEachPlayTimeOfTheListOnce()
    {
        Game.Start();
        MainManager main = MainManager.Instance;
        PlayerData.SetFloat("TP", 10 * 60 - 1);
        Assert.False(main.IsTimeToSuggestRate());
        PlayerData.SetFloat("TP", 10 * 60);
        Assert.True(main.IsTimeToSuggestRate());
        main.LastSuggestTime = 1;
        Assert.False(main.IsTimeToSuggestRate());
        PlayerData.SetFloat("TP", 60 * 60);
        Assert.True(main.IsTimeToSuggestRate());
        main.LastSuggestTime = 2;
        PlayerData.SetFloat("TP", 1000 * 60);
        Assert.False(main.IsTimeToSuggestRate());
    }

    [Fact]
    public void AGameOverAddsThePlayedTimeOnce()
    {
        Game.Start();
        PlayerData.SetFloat("TP", 0);
        Game.Frames(100);
        MainManager.Instance.MeasureTime(); // at the game over, the time since the last one
        Assert.Equal(Time.time, PlayerData.GetFloat("TP"));
    }

    [Fact]
    public void PersianDateFromTheServersTimeAndTheEidDay()
    {
        Game.Start();
        string later = null;
        string now = MainManager.Instance.MyPersianTime.GetTime(s => later = s);
        Game.RunUntil(() => later != null);
        Console.WriteLine(now + " | " + later);
        DateTime tehran = DateTime.UtcNow.AddSeconds(12600);
        System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
        Assert.StartsWith(pc.GetYear(tehran) + "/" + pc.GetMonth(tehran) + "/" + pc.GetDayOfMonth(tehran) + "   ", later);

        CalendarSystem calendar = CalendarSystem.Instance;
        Game.RunUntil(() => calendar.LastRefreshTime != default(DateTime)); // its first check, five seconds in
        Assert.Equal(calendar.Check(calendar.LastRefreshTime), calendar.CurrentDay);
    }

    [Fact]
    public void TimesInPersianWordsAndTheEidDays()
    {
        Game.Start();
        Tools tools = Tools.Instance;
        Assert.Equal("ﻪﯿﻧﺎﺛ 5 و ﻪﻘﯿﻗﺩ 2 و ﺖﻋﺎﺳ 1", tools.TimeToStringFarsi(3725, true));
        Assert.Equal("ﻪﻘﯿﻗﺩ 2 و ﺖﻋﺎﺳ 1", tools.TimeToStringFarsi(3725));
        Assert.Null(tools.TimeToStringFarsi(45));

        CalendarSystem calendar = CalendarSystem.Instance;
        CalendarSystem.EidDaysDate soori = calendar.CharshanbeSooriDate, sizdah = calendar.SizdebedarDate;
        Assert.Equal(CalendarSystem.EidDay.CharshanbeSoori, calendar.Check(new DateTime(soori.Year, soori.Month, soori.Day)));
        Assert.Equal(CalendarSystem.EidDay.EidDay, calendar.Check(new DateTime(soori.Year, soori.Month, soori.Day + 1)));
        Assert.Equal(CalendarSystem.EidDay.EidDay, calendar.Check(new DateTime(sizdah.Year, sizdah.Month, sizdah.Day - 1)));
        Assert.Equal(CalendarSystem.EidDay.Sizdahbedar, calendar.Check(new DateTime(sizdah.Year, sizdah.Month, sizdah.Day)));
        Assert.Equal(CalendarSystem.EidDay.None, calendar.Check(new DateTime(sizdah.Year, sizdah.Month, sizdah.Day + 1)));
        Assert.Equal(CalendarSystem.EidDay.None, calendar.Check(new DateTime(sizdah.Year, 6, 1)));
    }

    // A touch on a UiObject's collider, as InputManager reports what the camera's ray hit.
    static void Touch(Component area, MouseOrTouchType type, Vector3 pos, int index = 0)
    {
        Delegate input = (Delegate)typeof(InputManager).GetField("OnMouseOrTouchEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        input.DynamicInvoke(area.GetComponent<Collider>(), new MouseOrTouchEvent { type = type, pos = pos, mouseOrTouchIndex = index });
    }

    static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        Game.RunUntil(() => SceneManager.GetActiveScene().name == name);
        Game.Frames(1);
    }

    // A finger on a point of the screen over a UiObject: the world point there at the object's depth, through the input camera.
    static void Finger(Component area, MouseOrTouchType type, Vector2 screen)
    {
        Camera camera = InputManager.InputCamerasArr[0];
        Touch(area, type, camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, camera.WorldToScreenPoint(area.transform.position).z)));
    }

    static Vector2 OnScreen(Transform t)
    {
        return InputManager.InputCamerasArr[0].WorldToScreenPoint(t.position);
    }

    static void Drag(Component area, Transform from, Transform to)
    {
        Finger(area, MouseOrTouchType.TouchOrMouseDown, OnScreen(from));
        Finger(area, MouseOrTouchType.TouchingOrHold, OnScreen(to));
    }

    [Fact]
    public void FlatTyreChangedFromJackUpToCarDown()
    {
        Game.Start();
        LoadScene("FlatTyre");
        FlatTire game = FlatTire.Instance;
        Game.RunUntil(() => game.CurrentState == FlatTire.MiniGameState.PickUpJack); // a second in
        Assert.True(game.MyJackFake.MyGameObject.activeSelf);
        Drag(game.MyJackFake, game.MyJackFake.MyTransfrom, game.MyJack.MyTransform); // onto the jack's place
        Assert.Equal(FlatTire.MiniGameState.UseJack, game.CurrentState);
        Assert.False(game.MyJackFake.MyGameObject.activeSelf);

        JackTouchPad pad = game.MyJack.ktc;
        Vector2 handle = OnScreen(pad.transform);
        Finger(pad, MouseOrTouchType.TouchOrMouseDown, handle + new Vector2(100, 0));
        Finger(pad, MouseOrTouchType.TouchingOrHold, handle + new Vector2(0, -100)); // clockwise: the handle turned up
        Assert.Equal(0.3f, game.MyJack.MyAnimator.GetFloat("Speed"));
        Finger(pad, MouseOrTouchType.DetouchOrMouseUp, handle + new Vector2(0, -100));
        game.MyJack.JackUped(); // the jack clip's end
        Assert.Equal(FlatTire.MiniGameState.UseWrench, game.CurrentState);
        Assert.Equal(Ghoti.LocState.Inpos, game.MyGhoti.CurrentState);
        Assert.False(game.MyJack.SwitchOn);

        FlatTyreWrench wrench = game.MyWrench;
        foreach (FlatTureNut nut in game.MyNuts) // the wrench taken to a nut on its screw and turned anticlockwise till the nut is loose
        {
            Drag(wrench, wrench.MyTransform, nut.MyTransfrom);
            Assert.Same(nut, wrench.MyNut);
            TurnRound(wrench, 1, () => nut.HardnessValue < 0.1f);
            Assert.Equal(FlatTureNut.State.InBox, nut.CurrentState);
            Finger(wrench, MouseOrTouchType.TouchOrMouseDown, OnScreen(wrench.MyTransform)); // a tap on the wrench, its nut loose
            Finger(wrench, MouseOrTouchType.DetouchOrMouseUp, OnScreen(wrench.MyTransform));
            Game.RunUntil(() => !nut.MyGameObject.activeSelf); // it glides to the helper
        }
        Game.Frames(1);
        Assert.Equal(FlatTire.MiniGameState.DropFlatTyre, game.CurrentState);
        Assert.All(game.MyScrews, s => Assert.Equal(FlatTyreScrew.State.HavntNut, s.CurrentState));

        Drag(game.FlatTireBad, game.FlatTireBad.MyTransform, game.FlatTyrePos); // the old tyre to its place on the ground
        Assert.Equal(FlatTire.MiniGameState.UseNewTire, game.CurrentState);
        Assert.True(game.MyNewTire.gameObject.activeSelf);
        Game.Frames(1);
        Drag(game.MyNewTire, game.MyNewTire.MyTransform, game.MyLent); // the new tyre onto the hub
        Assert.Equal(FlatTire.MiniGameState.PickUpNutAndPutPosWithAchar, game.CurrentState);

        int[] order = { 3, 0, 2, 1 };
        for (int i = 0; i < 4; i++) // a nut from the helper onto a free screw, then tightened clockwise
        {
            FlatTureNut nut = game.MyNuts[order[i]];
            Transform screw = game.MyScrews[i].MyTransform;
            Drag(nut.Ui, nut.MyTransfrom, screw);
            Assert.Same(game.MyScrews[i], nut.MyScrew);
            Assert.True(nut.MyGameObject.activeSelf);
            Drag(wrench, wrench.MyTransform, screw);
            Assert.Same(nut, wrench.MyNut);
            TurnRound(wrench, -1, () => nut.HardnessValue > 0.9f);
        }
        Assert.Equal(FlatTire.MiniGameState.UseJackToDownedCar, game.CurrentState);
        Assert.All(game.MyScrews, s => Assert.Equal(FlatTyreScrew.State.HaveNut, s.CurrentState));

        handle = OnScreen(pad.transform);
        Finger(pad, MouseOrTouchType.TouchOrMouseDown, handle + new Vector2(0, -100));
        Finger(pad, MouseOrTouchType.TouchingOrHold, handle + new Vector2(100, 0)); // anticlockwise: the handle turned down
        Assert.Equal(-0.3f, game.MyJack.MyAnimator.GetFloat("Speed"));
        game.MyJack.JackDowned(); // the jack clip's end
        Assert.Equal(FlatTire.MiniGameState.EndMiniGame, game.CurrentState);
        Assert.False(game.MyJack.gameObject.activeSelf);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
    }

    // A finger going round the object on the screen in 60-degree steps (sign 1: anticlockwise) until done, then lifted.
    static void TurnRound(Component area, int sign, Func<bool> done)
    {
        Vector2 centre = OnScreen(area.transform);
        Finger(area, MouseOrTouchType.TouchOrMouseDown, centre + new Vector2(100, 0));
        for (int step = 1; !done() && step < 100; step++)
        {
            float a = sign * step * 60 * Mathf.Deg2Rad;
            Finger(area, MouseOrTouchType.TouchingOrHold, centre + new Vector2(100 * (float)Math.Cos(a), 100 * (float)Math.Sin(a)));
        }
        Finger(area, MouseOrTouchType.DetouchOrMouseUp, centre);
    }

    [Fact]
    public void ParkingRunsToParkedOrCrashed()
    {
        Game.Start();
        LoadScene("Park");
        ParkMiniGame park = Object.FindObjectOfType<ParkMiniGame>();
        ParkAnimator animator = Object.FindObjectOfType<ParkAnimator>();
        Game.Frames(10);
        Assert.True(park.MyTransform.position.z > 0);
        park.Park(); // the park button
        Game.Frames(2);
        Assert.True(park.MyAnimator.GetBool("Park"));
        animator.EndPark(); // the park clip's end
        Assert.Equal(ParkState.Parked, park.CurrentParkState);
        Assert.True(park.GameOverPanel.activeSelf);

        park.Refresh(); // again
        Assert.Equal(park.StartPos, park.MyTransform.position);
        Assert.True(park.GamePlayPanel.activeSelf);
        animator.gameObject.SendMessage("OnTriggerEnter", new Collider()); // the physics engine: the car touches a parked one
        Game.Frames(1);
        Assert.Equal(ParkState.Crash, park.CurrentParkState);
        Assert.Equal(0f, park.MyAnimator.speed);
    }

    [Fact]
    public void TopDownCarFollowsTheFingerUntilItHitsAnObstacle()
    {
        Game.Start();
        LoadScene("TopDown");
        TopDownGamePlay game = Object.FindObjectOfType<TopDownGamePlay>();
        TopDownCarMove car = game.Mymove;
        TopDownCarController pad = car.MyController;
        Assert.False(game.GameOverPage.activeSelf);
        Game.Frames(10);
        Assert.True(car.MyTransform.position.z > 0);
        Touch(pad, MouseOrTouchType.TouchOrMouseDown, new Vector3(2.75f, 0, 0));
        Touch(pad, MouseOrTouchType.TouchingOrHold, new Vector3(2.75f, 0, 0));
        Game.Frames(15);
        Assert.Equal(2.75f, car.MyTransform.position.x);

        Transform first = game.MyChunks[0].Transform;
        float start = first.position.z;
        Game.RunUntil(() => first.position.z != start, 600); // driving on: the chunk left behind goes to the end of the road
        Assert.Equal(game.MyChunks[2].EndTransform.position.z, first.position.z); // laid after the last one
        Assert.True(first.position.z > car.MyTransform.position.z);
        TopDownObstacle obstacle = Object.FindObjectOfType<TopDownObstacle>(); // one placed near the new chunk
        Assert.True(obstacle.MyTransform.position.z > car.MyTransform.position.z);
        obstacle.gameObject.SendMessage("OnTriggerEnter", pad.GetComponent<Collider>()); // the physics engine
        Assert.True(game.GameOverPage.activeSelf);
        float z = car.MyTransform.position.z;
        Game.Frames(5);
        Assert.Equal(z, car.MyTransform.position.z);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
    }

    [Fact]
    public void TopDownCarStillSteersAfterASecondFingerTaps()
    {
        Game.Start();
        LoadScene("TopDown");
        TopDownCarMove car = Object.FindObjectOfType<TopDownGamePlay>().Mymove;
        TopDownCarController pad = car.MyController;
        Touch(pad, MouseOrTouchType.TouchOrMouseDown, new Vector3(2.75f, 0, 0));
        Touch(pad, MouseOrTouchType.TouchOrMouseDown, new Vector3(-2.75f, 0, 0), 1); // a second finger taps
        Touch(pad, MouseOrTouchType.DetouchOrMouseUp, new Vector3(-2.75f, 0, 0), 1);
        Touch(pad, MouseOrTouchType.TouchingOrHold, new Vector3(2.75f, 0, 0));
        Game.Frames(15);
        Assert.Equal(2.75f, car.MyTransform.position.x);
    }
}
