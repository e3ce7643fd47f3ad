using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void J1_TheBootSceneBringsLoaderThenMenu()
    {
        Game.Start();
        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.NotNull(MainManager.Instance);
        Assert.NotNull(Object.FindObjectOfType<MenuScene>());
        Assert.NotNull(Object.FindObjectOfType<Nim_MainMenuManager>());
    }
}
