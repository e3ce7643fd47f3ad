// Services and helpers (J27-J30): ads, the cloud account and the phone, rate and update prompts, Persian dates;
// and the scripts no game scene loads (J31): the flat-tyre, parking and top-down minigames.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using SytaVel;
using UnityEngine;
using Xunit;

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
    public void J27_BannersShowUntilAdsClearIsBought()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        MainManager.Instance.RefreshAdad();
        Assert.True(MainManager.Instance.MyAdadPlugin.BannerAdsEnabled);
        Assert.NotNull(MainManager.Instance.MyAdadPlugin.BannerListener);

        // A gift code that removes the ads, dialled on the phone.
        EditServer(s => s["TitleData"]["Gift5151"] = "-2,0");
        Dial("5151");
        Game.RunUntil(() => DataBase.Instance.AdsClear.Purchased);
        MainManager.Instance.RefreshAdad();
        Assert.False(MainManager.Instance.MyAdadPlugin.BannerAdsEnabled);
    }

    [Fact]
    public void J27_AWatchedVideoIsReportedToTheServer()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        AdShowResult shown = AdShowResult.Failed;
        InterestialAdManager.Instance.ShowAd((result, network) => shown = result);
        DgAdHelper.Instance.Done(); // the SDK's video listener, at the end of the video
        Assert.Equal(AdShowResult.Showed, shown);
        Game.RunUntil(() => UserData(UserManager.Instance.MyUsers.PlayfabId, "VideoAdsView1") == "1");
    }

    [Fact]
    public void J27_OnlyAVideoWatchedToTheEndIsReported()
    {
        Game.Start();
        Game.RunUntil(() => UserManager.Instance.GetTitleDataUpdated);
        DgAdHelper.Instance.Failed();
        DgAdHelper.Instance.CancelledByUser();
        Game.Frames(5);
        Assert.Null(UserData(UserManager.Instance.MyUsers.PlayfabId, "VideoAdsView1"));
    }

    [Fact]
    public void J28_FirstLoginMakesAndRegistersThePhoneNumber_ThenAFriendIsCalled()
    {
        Game.Start();
        UserManager user = UserManager.Instance;
        Game.RunUntil(() => user.RegisteredPhone);
        Assert.Equal(LoginState.Online, UserManager.CurrentLoginState);
        Assert.Equal(7, user.MyPhone.ToString().Length);
        Assert.Equal(user.MyUsers.PlayfabId, (string)Server()["PhoneNumbers"][user.MyPhone.ToString()]);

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
    }
}
