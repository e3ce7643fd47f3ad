using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public static class MapGame
{
    /// <summary>From the start to a taxi run: the street menu's free-mode car pick, then the Map scene up.
    /// tutorialDone marks the tutorial as seen (a second run); false leaves a first player's run, with the tutorial.</summary>
    public static CoreManager Enter(bool tutorialDone = true)
    {
        Game.Start();
        if (tutorialDone)
            MainManager.Instance.TutorialShowed = true;
        Object.FindObjectOfType<Nim_UI_SelectCarPage>().SelectCarAndGoToFreeMode();
        Game.RunUntil(() => CoreManager.Instance != null && SceneManager.GetActiveScene().name == "Map");
        Game.Frames(5);
        return CoreManager.Instance;
    }

    /// <summary>Gas pressed until the engine starts (a first-time information panel closed), then held: the car drives for the given frames.</summary>
    public static void Drive(CoreManager core, int frames)
    {
        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        RunUntil(core, () => core.MyCarController.CurrentCarState == CarState.Idle, 600);
        Game.Frames(60); // the engine settles
        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        Game.Frames(frames);
    }

    /// <summary>Runs frames until done; each first-time information panel (the game paused on it) is closed with its OK button.</summary>
    public static void RunUntil(CoreManager core, System.Func<bool> done, int maxFrames = 3000)
    {
        Game.RunUntil(() =>
        {
            bool reached = done();
            if (!reached && core.MyShowEOI.MyGameObject.activeSelf)
                core.MyShowEOI.OnOkClick();
            return reached;
        }, maxFrames);
    }

    /// <summary>Drives on until the environment has laid an object of the type (and kind) ahead of the taxi; returns it.</summary>
    public static T Ahead<T>(CoreManager core, System.Func<T, bool> kind = null) where T : EnvironmentObject
    {
        T found = null;
        Transform car = core.MyCarController.CarTransform;
        RunUntil(core, () => (found = core.MyEnvironmentAdmin.ActiveEnvironments.OfType<T>()
            .FirstOrDefault(e => e.Active && e.MyTransform.position.z > car.position.z + 15 && (kind == null || kind(e)))) != null);
        return found;
    }

    /// <summary>Drives on until the taxi is within the gap of the object, where the physics engine reports their contact.</summary>
    public static void Reach(CoreManager core, EnvironmentObject e, float gap)
    {
        RunUntil(core, () => core.MyCarController.CarTransform.position.z > e.MyTransform.position.z - gap);
    }

    /// <summary>The driver swipes lane by lane, each change finished, until the taxi is in the given lane.</summary>
    public static void SteerTo(CoreManager core, int line)
    {
        CarControler car = core.MyCarController;
        while (car.MyLineController.CurrentLine != line)
        {
            Swipe(core, car.MyLineController.CurrentLine < line ? SwipeX.Right : SwipeX.Left);
            RunUntil(core, () => !car.ChangeLineLerp, 100);
        }
    }

    /// <summary>A finger dragged across the swipe area, to the right or to the left: the taxi changes lane.</summary>
    public static void Swipe(CoreManager core, SwipeX side)
    {
        TouchPad pad = core.MySwipeSystem.GetComponent<TouchPad>();
        pad.OnBeginDrag(new UnityEngine.EventSystems.PointerEventData { position = Vector2.zero });
        pad.OnEndDrag(new UnityEngine.EventSystems.PointerEventData { position = new Vector2(side == SwipeX.Right ? 2000 : -2000, 0) });
    }

    /// <summary>The run is wasted and the second chance's countdown runs out: no retry.</summary>
    public static void EndWithoutRetry(CoreManager core)
    {
        core.PlayerWasted();
        Game.Frames(3);
        core.MySystemHUD.MyRepechage.MyCirclePage_OnEndTime(true); // the second chance's countdown ends
    }
}

public class MapTests
{
    [Fact]
    public void TheTaxiDrivesTheDistanceGrowsAndThePartsWear()
    {
        CoreManager core = MapGame.Enter();
        DataBase.CarItem car = core.MatchDetails.Car;
        float oil = car.OilValue, tire = car.TireValue, pile = car.PileValue;
        MapGame.Drive(core, 300);
        Assert.Equal(CarState.SpeedUp, core.MyCarController.CurrentCarState);
        Assert.True(core.MyCarController.CarTransform.position.z > 0);
        Assert.True(core.MyCarController.TotalDistance > 30);
        Assert.True(car.OilValue < oil && car.TireValue < tire && car.PileValue < pile);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged); // the car's exhaust, tyre marks and engine sound run too
    }

    [Fact]
    public void WithTheDearerRepairmanAWornTyreWearsToZeroNotBelow()
    {
        CoreManager core = MapGame.Enter();
        DataBase.Instance.CurrentRepairMan = 1; // his ratio, 1.5, speeds the wear
        core.MatchDetails.Car.TireValue = 1;
        core.CarOnPit();
        Assert.Equal(0f, core.MatchDetails.Car.TireValue);
    }

    [Fact]
    public void APassengerRidesAsksToLeaveAndPaysTheFare()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        Passenger p = MapGame.Ahead<Passenger>(core, x => !x.WithShipment); // the environment lays a rider ahead (one without a parcel)
        Game.Frames(1);
        Assert.True(p.MyAnimator.GetBool("TakeTaxi")); // hailing
        MapGame.Reach(core, p, 40);
        core.MyGamePlayHUD.OnGasAccButtonClick_Up(); // the driver sees the rider and pulls up
        core.MyGamePlayHUD.OnBrakeButtonClick_Down();
        MapGame.Reach(core, p, 15);
        p.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the car reaches the hailing rider
        MapGame.RunUntil(core, () => car.CurrentCarState == CarState.PassengerEntering, 600);
        core.MyGamePlayHUD.OnBrakeButtonClick_Up();
        MapGame.RunUntil(core, () => car.CurrentCarState == CarState.Idle, 1200);
        Assert.Contains(p, car.MyPassengers);
        Assert.True(p.TripLength >= NecessaryInfo.Instance.MinTripLength);

        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        MapGame.RunUntil(core, () => core.MyPassengerExitPlan.CurrentPassenger == p, 5000); // the rider asks to leave: the exit plan shows it
        Assert.True(core.MyPassengerExitPlan.MyGameObject.activeSelf);
        Assert.Equal(core.CurrentExitPlanRight, core.MyPassengerExitPlan.RightSide.activeSelf); // the kerb to stop at
        int coins = (int)MainManager.Instance.Coin - core.MatchCoin; // before the run's coins
        MapGame.SteerTo(core, core.CurrentExitPlanRight ? 3 : 0);
        core.MyGamePlayHUD.OnGasAccButtonClick_Up();
        core.MyGamePlayHUD.OnBrakeButtonClick_Down();
        MapGame.RunUntil(core, () => !car.MyPassengers.Contains(p), 1200);
        Game.Frames(2);
        Assert.Equal(StatePassenger.Normal, p.CurrentPassenger);
        Assert.False(core.MyPassengerExitPlan.MyGameObject.activeSelf);
        float fare = StatisticsData.Instance.GetValue(StatisticsData.SDType.TaxiFare);
        Assert.True(fare > 0 && fare <= core.MatchCoin);
        Assert.Equal(coins + core.MatchCoin, (int)MainManager.Instance.Coin); // the fare and the road coins taken
    }

    [Fact]
    public void TheFareFallsWithTheBandPassedAndScalesWithTheCarAndMapRatios()
    {
        CoreManager core = MapGame.Enter();
        NecessaryInfo info = NecessaryInfo.Instance;
        MainManager.Instance.CurrentMacth.Car.RatioCarForPassenger = 1.5f;
        MainManager.Instance.CurrentMacth.CurrentMap.PassengerPriceRatio = 2f;
        float deco = DataBase.Instance.GetDecorationsRatio();
        MapGame.Drive(core, 0);
        (float passed, ExitingMode band, float ratio)[] cases =
        {
            (info.GreenLenghTripEnd - 1, ExitingMode.Green, info.GreenAreaRatio),
            (info.YellowLengthTripEnd - 1, ExitingMode.Yellow, info.YellowAreaRatio),
            (info.RedLengthTripEnd - 1, ExitingMode.Red, info.RedAreaRatio),
            (info.RedLengthTripEnd + 1, ExitingMode.OutOfLentgh, 0f),
        };
        foreach (var c in cases)
        {
            Passenger p = MapGame.Ahead<Passenger>(core); // a rider the environment lays
            float z = core.MyCarController.CarTransform.position.z;
            p.TripLength = 100;
            p.AskToExitPosz = z - c.passed; // where the rider asked to leave
            Assert.Equal(c.band, p.CurrentMode());
            int coins = (int)MainManager.Instance.Coin;
            p.PayMoney();
            p.PayMoney(); // a rider pays once
            int fare = Mathf.RoundToInt(2f * Mathf.RoundToInt(100 * info.EveryMeterPrice * 1.5f * deco * c.ratio));
            Assert.Equal(coins + fare, (int)MainManager.Instance.Coin);
            p.Deactive();
        }
    }

    [Fact]
    public void ATrafficFineTakesItsPriceFromTheCoins()
    {
        CoreManager core = MapGame.Enter();
        MainManager.Instance.Coin = 1000;
        core.PlayerAbused(Abuse.CrossRoad);
        Assert.Equal(850, (int)MainManager.Instance.Coin);
        Assert.Equal(Abuse.CrossRoad, MulctManager.Instance.PlayerAbuses[0].Type);
    }

    [Fact]
    public void ACrashIntoTrafficOffersTheSecondChanceBoughtWithCoinsOrAVideo()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        ObstacleCar traffic = MapGame.Ahead<ObstacleCar>(core, c => c.CurrentLineNumber == car.MyLineController.CurrentLine); // traffic ahead in the taxi's lane
        MapGame.Reach(core, traffic, 3);
        car.gameObject.SendMessage("OnTriggerEnter", traffic.GetComponent<Collider>()); // the physics engine: the taxi runs into it
        Assert.Equal(CarState.Crash, car.CurrentCarState);
        Game.RunUntil(() => core.CurrentGameState == GameState.Repechage, 200);
        Game.Frames(3);
        Repechage repechage = core.MySystemHUD.MyRepechage;
        MainManager.Instance.Coin = 10;
        repechage.OnClickPayCoin();
        Assert.Equal(10, (int)MainManager.Instance.Coin);
        Assert.Equal(GameState.Repechage, core.CurrentGameState);
        MainManager.Instance.Coin = 1000;
        repechage.OnClickPayCoin();
        Assert.Equal(1000 - repechage.RepechagePrice, (int)MainManager.Instance.Coin);
        Assert.Equal(GameState.Play, core.CurrentGameState);
        Assert.DoesNotContain(traffic, core.MyEnvironmentAdmin.ActiveEnvironments); // the road ahead is cleared
        float z = car.CarTransform.position.z;
        MapGame.Drive(core, 0);
        int frames = 0;
        MapGame.RunUntil(core, () => frames++ == 250); // the engine started again, the taxi blinks through its ghost time and drives on (a first-time information panel closed)
        Assert.True(car.MyCollider.enabled);
        Assert.True(car.CarTransform.position.z > z + 30);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);

        // Wasted again: the video button gives the retry and takes no coins.
        int coins = (int)MainManager.Instance.Coin - core.MatchCoin;
        core.PlayerWasted();
        Game.Frames(3);
        Assert.True(repechage.WatchVideoButton.activeSelf);
        repechage.OnWatchViceoClick();
        Game.RunUntil(() => core.CurrentGameState == GameState.Play);
        Assert.Equal(coins + core.MatchCoin, (int)MainManager.Instance.Coin); // no coins but the road's
    }

    [Fact]
    public void WithoutARetryTheDistanceIsScoredAndTheGameIsOver()
    {
        CoreManager core = MapGame.Enter();
        MapGame.Drive(core, 100);
        int scored = -1;
        LeagueRewards.Instance.OnAddValue += (type, value) => { if (type == LeagueRewards.LeagueType.TotalDistanceMatch) scored = value; };
        core.PlayerWasted();
        Game.Frames(3);
        int distance = Mathf.RoundToInt(core.MyCarController.TotalDistance);
        Assert.True(distance > 0);
        core.MySystemHUD.MyRepechage.MyCirclePage_OnEndTime(true); // the countdown ends
        Game.Frames(5);
        Assert.Equal(distance, scored);
        Assert.Equal(GameState.GameOver, core.CurrentGameState);
    }

    /// <summary>A run that ends without a retry: the second chance's countdown runs out and the game over page opens.</summary>
    static GameOver GameOverPage(CoreManager core)
    {
        MapGame.Drive(core, 100);
        MapGame.EndWithoutRetry(core);
        Game.Frames(5);
        Assert.Equal(GameState.GameOver, core.CurrentGameState);
        return core.MySystemHUD.MyGameOverClass;
    }

    [Fact]
    public void TheGameOverSavesTheStatisticsOnceAndRestartLoadsANewRun()
    {
        CoreManager core = MapGame.Enter();
        GameOver page = GameOverPage(core);
        float shown = float.Parse(page.MyScoreText.text, System.Globalization.CultureInfo.InvariantCulture);
        Assert.True(shown > 0);
        Assert.Equal(shown, PlayerData.GetFloat("SD-TotalDistance-SavedValue"), 1); // the run's distance, counted once
        Assert.Equal(1f, PlayerData.GetFloat("SD-PlayCount-SavedValue"));
        page.OnRestartClick();
        Game.RunUntil(() => CoreManager.Instance != null && CoreManager.Instance != core);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheGameOverStoreAndMenuButtonsLoadTheirScenes()
    {
        GameOver page = GameOverPage(MapGame.Enter());
        page.OnStoreClick();
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Store");
        page = GameOverPage(MapGame.Enter());
        page.OnMainMenuClick();
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
    }

    [Fact]
    public void PauseResumesAndTheMenuButtonLoadsTheMenu()
    {
        CoreManager core = MapGame.Enter();
        core.MySystemHUD.OnPauseClick();
        Assert.Equal(0f, Time.timeScale);
        core.MySystemHUD.OnResumeClick();
        Assert.Equal(1f, Time.timeScale);
        core.MySystemHUD.OnMainMenuClick();
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
    }

    [Fact]
    public void TheBeggarTakesItsCoinsOnceWhenTheTaxiReachesHim()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        Beggar b = MapGame.Ahead<Beggar>(core); // the environment puts a beggar by the road
        MapGame.Reach(core, b, 2);
        MainManager.Instance.Coin = 1000;
        b.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the taxi reaches him
        b.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(1000 - NecessaryInfo.Instance.BeggarCoin, (int)MainManager.Instance.Coin);
        Assert.True(b.MyCoin.MyGameObject.activeSelf);
        b = MapGame.Ahead<Beggar>(core); // the next one
        MapGame.Reach(core, b, 2);
        MainManager.Instance.Coin = 3;
        b.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(0, (int)MainManager.Instance.Coin); // never below nothing
    }

    /// <summary>The environment puts a police car by the road; the taxi offends near it and drives past: the chase starts.</summary>
    static Police Chased(CoreManager core)
    {
        MapGame.Drive(core, 0);
        Police police = MapGame.Ahead<Police>(core); // the environment puts a police car by the road
        Assert.Same(police, core.MyEnvironmentAdmin.PoliceActiveObjectClass);
        MapGame.Reach(core, police, police.DetectingPlayerDistance - 5); // in its sight
        core.PlayerAbused(Abuse.CrossRoad);
        MapGame.RunUntil(core, () => police.CurrentPoliceCar == PoliceCarState.Detecting, 3000);
        return police;
    }

    [Fact]
    public void EscapingThePoliceCostsTheEscapeFine()
    {
        CoreManager core = MapGame.Enter();
        Police police = Chased(core);
        MainManager.Instance.Coin = 1000;
        int roadCoins = core.MatchCoin;
        Game.Frames(150);
        Assert.Equal(PoliceCarState.Detecting, police.CurrentPoliceCar); // the chase goes on behind the taxi
        MapGame.RunUntil(core, () => !core.MyEnvironmentAdmin.PoliceActivated, 3000); // the taxi outruns it: the environment takes it off the road mid-chase
        Assert.Equal(PoliceCarState.Stand, police.CurrentPoliceCar);
        Assert.Equal(GameState.Play, core.CurrentGameState);
        Assert.Equal(Abuse.EscapeFromPolice, MulctManager.Instance.PlayerAbuses[MulctManager.Instance.PlayerAbuses.Count - 1].Type);
        Assert.Equal(700 + core.MatchCoin - roadCoins, (int)MainManager.Instance.Coin); // the fine, and the road coins taken meanwhile
    }

    [Fact]
    public void StoppingForThePoliceEndsInTheCatchAndTheRunIsWasted()
    {
        CoreManager core = MapGame.Enter();
        Police police = Chased(core);
        core.MyGamePlayHUD.OnGasAccButtonClick_Up();
        core.MyGamePlayHUD.OnBrakeButtonClick_Down(); // the taxi pulls over: the police catches up behind it
        MapGame.RunUntil(core, () => police.CurrentPoliceCar == PoliceCarState.Gereftan, 3000);
        Assert.Equal(CarState.Wasted, core.MyCarController.CurrentCarState);
        Game.RunUntil(() => core.CurrentGameState == GameState.Repechage, 600); // the arrest's two seconds, then the second chance
        Assert.False(police.Live);
        Assert.Equal(PoliceCarState.Stand, police.CurrentPoliceCar); // its work done, the police car leaves
        Assert.DoesNotContain(MulctManager.Instance.PlayerAbuses, a => a.Type == Abuse.EscapeFromPolice); // caught, not escaped
    }
    /// <summary>The taxi drives and the environment sends an ambulance up from behind;
    /// the first one ever shows its information panel, closed with its OK button.</summary>
    static Ambulance AmbulanceBehind(CoreManager core)
    {
        EnvironmentAdmin env = core.MyEnvironmentAdmin;
        Assert.False(core.MyShowEOI.MyGameObject.activeSelf);
        MapGame.Drive(core, 0);
        MapGame.RunUntil(core, () => env.AmblanceActive);
        Assert.True(core.MyShowEOI.MyGameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        core.MyShowEOI.OnOkClick();
        return (Ambulance)env.AmbulnaceActived;
    }

    [Fact]
    public void AnAmbulanceComesUpBehindWithItsRoadWarningAndPassesTheTaxi()
    {
        CoreManager core = MapGame.Enter();
        Ambulance a = AmbulanceBehind(core);
        Transform car = core.MyCarController.CarTransform;
        Assert.True(a.MyTransform.position.z < car.position.z);
        Game.Frames(2);
        Assert.True(a.MyAlarmRoad.MyGameObject.activeSelf); // the warning on the road while it comes up behind
        MapGame.RunUntil(core, () => a.MyTransform.position.z > car.position.z + 2, 3000);
        Game.Frames(2);
        Assert.False(a.MyAlarmRoad.MyGameObject.activeSelf); // passed: the warning goes
        Assert.Equal(CarState.SpeedUp, core.MyCarController.CurrentCarState);
    }

    [Fact]
    public void AnAmbulanceReachingTheMovingTaxiCrashesIntoItAndGoesRoundACrashedOne()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        Ambulance a = AmbulanceBehind(core);
        a.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: it runs into the driving taxi
        Assert.Equal(CarState.Crash, car.CurrentCarState);
        Assert.Equal(ObstacleCarState.Crash, a.CurrentState);
        Assert.False(core.MyEnvironmentAdmin.AmblanceActive);
        Assert.False(a.MyAlarmRoad.MyGameObject.activeSelf);
        int line = a.CurrentLineNumber;
        a.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // a taxi already crashed: it moves to the next lane
        Assert.Equal(1, System.Math.Abs(a.CurrentLineNumber - line));
        Assert.Equal(CarState.Crash, car.CurrentCarState);
    }

    [Fact]
    public void CrossingOnRedTakesTheCrossRoadFineOnceAndShowsTheFinePanel()
    {
        CoreManager core = MapGame.Enter();
        Chunk chunk = core.MyEnvironmentAdmin.ChunkDetails.CrossRoadChunk[0]; // the scene's crossroad, its red-light trigger on it
        MapGame.Drive(core, 0);
        MapGame.RunUntil(core, () => chunk.MyGameObejct.activeSelf, 4000); // the road generation lays it ahead
        MapGame.RunUntil(core, () => chunk.SouthColider.activeSelf, 600); // its light turns red: the south barrier is up
        MainManager.Instance.Coin = 1000;
        Collider taxi = core.MyCarController.GetComponent<Collider>();
        chunk.gameObject.SendMessage("OnTriggerEnter", taxi); // the physics engine: the taxi crosses on red
        chunk.gameObject.SendMessage("OnTriggerEnter", taxi);
        Assert.Equal(850, (int)MainManager.Instance.Coin);
        Assert.Equal(Abuse.CrossRoad, MulctManager.Instance.PlayerAbuses[MulctManager.Instance.PlayerAbuses.Count - 1].Type);
        Assert.True(MulctManager.Instance.UIAnimator.GetBool("Show"));
        Assert.Equal(MulctManager.Instance.PlayerAbuses[0].FarsiName, MulctManager.Instance.AbuseNameText.text);
    }
}
