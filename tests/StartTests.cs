/*
 * Boots the game through Game.Start and checks that the boot scene hands over to the Menu scene
 * with its singletons, menu panels, menu car and daily gift dialog in place. The second test
 * relaunches with Game.Restart to show that the coins and car list written in the first run come
 * back from PlayerPrefs. Each test ends by asserting that the engine logged no exceptions.
 */
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void TheBootSceneBringsLoaderThenMenu()
    {
        // The asserts come straight after Game.Start with no frames run, so the Menu scene must
        // already be active and all its singletons set when Start returns.
        Game.Start();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(MainManager.Instance);
        // MenuScene.OnEnable: no name yet, so the login page, then the selected car's details.
        Assert.Equal(UIPanel.LoginPage, MenuScene.Instance.CurrentPanel);
        Assert.True(MenuScene.Instance.LoginPage.activeSelf);
        Assert.Equal("1 ﺱﻼﻛ", MenuScene.Instance.SelectCarPanelScript.CarClassNumberText.text);
        // Nim_MainMenuManager.Start: the menu car, IAmLoaded, then the daily gift.
        Assert.NotNull(Nim_MainMenuManager.Instance.MenuCarObject);
        Assert.Equal(Scenes.Menu, SceneLoader.Instance.AvailbeScene);
        Assert.Equal(SubDialogTypes.CustomMessage, SubDialogSystem.Instance.CurrentSubDialog);
        Assert.Equal(0, Engine.ExceptionsLogged);
    }

    [Fact]
    public void ASecondRunReadsTheFirstRunsPlayerPrefs()
    {
        Game.Start();
        int coins = MainManager.Instance.Coin;
        // Confirming the dialog opened on launch takes the gift, which adds exactly 100 coins.
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick(); // the daily gift taken
        Assert.Equal(coins + 100, (int)MainManager.Instance.Coin);
        string car = PlayerInformation.Instance.PlayerCar[0].Name;

        // The relaunch keeps PlayerPrefs, so the coin total with the gift and the first car's name
        // must read back unchanged.
        Game.Restart();
        Assert.Equal(coins + 100, (int)MainManager.Instance.Coin);
        Assert.Equal(car, PlayerInformation.Instance.PlayerCar[0].Name);
        Assert.NotEqual(SubDialogTypes.CustomMessage, SubDialogSystem.Instance.CurrentSubDialog); // one gift a day
        Assert.Equal(0, Engine.ExceptionsLogged);
    }
}
