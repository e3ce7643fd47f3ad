using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapExtrasTests
{
    [Fact]
    public void J12_Explore()
    {
        Game.Start();
        string line = StoryManager.Instance.ActiveStoryLine.name;
        PlayerData.SetInt(line + "-cs", 3);
        PlayerData.SetInt(line + "irs", 1);
        MainManager.Instance.TutorialShowed = true;
        PlayerPrefs.Save();
        Game.Restart();
        Object.FindObjectOfType<Nim_UI_SelectCarPage>().SelectCar();
        Nim_MainMenuManager.Instance.EndGoingDownCharacterAndCarGo();
        Game.RunUntil(() => CoreManager.Instance != null && SceneManager.GetActiveScene().name == "Map");
        Game.Frames(5);
        CoreManager core = CoreManager.Instance;
        System.Console.WriteLine("line=" + line + " t=" + Time.time + " mg " + Nim_Manager.Instance.MinigameIsRun + " p=" + core.IsMinigamePersuit + " full=" + Nim_Manager.Instance.MinigamesFullDistance + " car=" + core.MinigamePersuitCar + " EXC " + StandIn.Engine.ExceptionsLogged);
        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        for (int i = 0; i < 30; i++)
        {
            Game.Frames(50);
            System.Console.WriteLine("t=" + Time.time + " d=" + core.Minigame_CurrentDistance + " cs=" + core.MyCarController.CurrentCarState + " z=" + core.MyCarController.CarTransform.position.z + " oz=" + core.MinigamePersuitCar.MyTransform.position.z + " freeze=" + core.FreezeNimMinigamePersuit + " gs=" + core.CurrentGameState + " story=" + StoryManager.Instance.ActiveStoryLine.CurrentStory + " timer=" + core.TimerMinigame.MyGameObejct.activeSelf);
        }
    }
}
