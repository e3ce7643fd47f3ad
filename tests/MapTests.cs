using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class MapGame
{
    /// <summary>From the start to a taxi run: the street menu's free-mode car pick, then the Map scene up.</summary>
    public static CoreManager Enter()
    {
        Game.Start();
        Object.FindObjectOfType<Nim_UI_SelectCarPage>().SelectCarAndGoToFreeMode();
        Nim_MainMenuManager.Instance.EndGoingDownCharacterAndCarGo(); // the character's walk down ends with it
        Game.RunUntil(() => CoreManager.Instance != null && SceneManager.GetActiveScene().name == "Map");
        Game.Frames(5);
        return CoreManager.Instance;
    }
}

public class MapTests
{
    [Fact]
    public void J6_Explore()
    {
        CoreManager core = MapGame.Enter();
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged);
        Game.Frames(100);
        System.Console.WriteLine("EXC " + StandIn.Engine.ExceptionsLogged + " z=" + core.MyCarController.CarTransform.position.z);
    }
}
