// The store and garage (J14-J21): the Store scene reached from the menu's store button, its tabs and their handlers.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StoreTests
{
    // The menu's store button, then frames until the Store scene has reported itself loaded.
    static StoreScene OpenStore()
    {
        Game.Start();
        Nim_MainMenuManager.Instance.OnStoreClick();
        Game.RunUntil(() => SceneLoader.Instance.AvailbeScene == Scenes.Store && StoreScene.Instance != null);
        Game.Frames(5);
        return StoreScene.Instance;
    }

    [Fact]
    public void J14_Explore()
    {
        Game.Start();
        Nim_MainMenuManager.Instance.OnStoreClick();
        for (int i = 0; i < 40; i++)
        {
            Game.Frames(1);
            System.Console.WriteLine("frame " + i + " scene " + SceneManager.GetActiveScene().name + " avail " + SceneLoader.Instance.AvailbeScene + " tabs " + (Object.FindObjectOfType<StoreTabMyCars>() != null) + " store " + (Object.FindObjectOfType<StoreScene>() != null) + " start " + StandIn.Engine.ExceptionsLogged);
        }
    }
}
