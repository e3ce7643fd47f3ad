using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunExtrasTests
{
    [Fact]
    public void ARoadCoinInTheTaxisLaneGivesFiveCoinsOnce()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        Coin coin = MapGame.Ahead<Coin>(core, c => c.CurrentLineNumber == car.MyLineController.CurrentLine); // a row of coins laid in the taxi's lane
        MapGame.Reach(core, coin, 4);
        int coins = (int)MainManager.Instance.Coin, taken = core.MatchCoin;
        Game.Frames(1);
        Assert.Equal(coins + 5, (int)MainManager.Instance.Coin);
        Assert.Equal(taken + 5, core.MatchCoin);
        MapGame.Reach(core, coin, -5);
        Assert.DoesNotContain(coin, core.MyEnvironmentAdmin.ActiveEnvironments);
        Assert.False(coin.MyCollider.enabled);
        Assert.False(coin.MyGameObject.activeSelf); // its take clip over, back in the pool
    }

    [Fact]
    public void AJumpRoadThrowsTheTaxiOverItsCoins()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        JumpRoad road = MapGame.Ahead<JumpRoad>(core); // the environment lays a ramp with its coins
        Assert.All(road.MyCoins, c => Assert.True(c.MyGameObject.activeSelf));
        MapGame.SteerTo(core, road.CurrentLineNumber);
        JumpRoadArrows arrows = road.GetComponentsInChildren<JumpRoadArrows>()[0];
        MapGame.Reach(core, arrows, 2);
        arrows.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the taxi runs over the arrows before the ramp and eases to its speed
        MapGame.Reach(core, road, 2);
        int coins = (int)MainManager.Instance.Coin;
        road.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the taxi reaches the ramp
        road.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(CarState.Jump, car.CurrentCarState);
        Assert.Equal(1f, StatisticsData.Instance.GetValue(StatisticsData.SDType.JumpCount));
        MapGame.Reach(core, road, -2);
        Assert.Equal(coins + 5 * road.MyCoins.Length, (int)MainManager.Instance.Coin); // taken in the air
        Assert.All(road.MyCoins, c => Assert.False(c.MyGameObject.activeSelf));
        car.JumpBackToIdle(); // the jump clip's end event (JumpAnimator.End)
        Assert.Equal(CarState.Idle, car.CurrentCarState);
    }

    [Fact]
    public void ChangingLaneJustBehindACarIsANearMissWorthItsCoins()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        int line = car.MyLineController.CurrentLine;
        ObstacleCar other = MapGame.Ahead<ObstacleCar>(core, c => c.CurrentLineNumber == line); // traffic ahead in the taxi's lane
        MapGame.Reach(core, other, 3);
        int coins = (int)MainManager.Instance.Coin;
        MapGame.Swipe(core, line < 3 ? SwipeX.Right : SwipeX.Left);
        Assert.True(car.ThisIsMooiiMove);
        Game.RunUntil(() => !car.ChangeLineLerp, 600);
        Assert.Equal(coins + NecessaryInfo.Instance.mooiiCoinValue, (int)MainManager.Instance.Coin);
    }

    [Fact]
    public void AConeOnTheRoadSoundsWhenHitAndABarricadeOrRubbishCrashesTheTaxi()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 0);
        Obstacle cone = MapGame.Ahead<Obstacle>(core, o => o.Type == ObstacleType.Cone); // a cone on the road
        MapGame.SteerTo(core, cone.CurrentLineNumber);
        MapGame.Reach(core, cone, 2);
        car.gameObject.SendMessage("OnTriggerEnter", cone.GetComponent<Collider>()); // the physics engine: the taxi knocks it over
        Assert.True(CarAudioSystem.Instance.ConeAudioSource.isPlaying);
        Assert.NotEqual(CarState.Crash, car.CurrentCarState);
        Obstacle block = MapGame.Ahead<Obstacle>(core, o => o.Field == ObstacleField.Stopple && o.Type != ObstacleType.Car); // a barricade or rubbish
        MapGame.SteerTo(core, block.CurrentLineNumber);
        MapGame.Reach(core, block, 2);
        car.gameObject.SendMessage("OnTriggerEnter", block.GetComponent<Collider>()); // the taxi runs into it
        Assert.Equal(CarState.Crash, car.CurrentCarState);
        Game.RunUntil(() => core.MySystemHUD.CurrentRepechageHUDState == RepechageHUDState.Show, 200); // the second chance is offered
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged);
    }

    [Fact]
    public void AnEasterEggRepairKitRepairsItsPartTo100Once()
    {
        Game.Start();
        MainManager.Instance.TutorialShowed = true;
        PlayerInformation.Instance.SetEasterEggConsumbaleNumber(Consumables.Pile); // the kit an egg of an earlier run gave
        Object.FindObjectOfType<Nim_UI_SelectCarPage>().SelectCarAndGoToFreeMode();
        Game.RunUntil(() => CoreManager.Instance != null && SceneManager.GetActiveScene().name == "Map");
        Game.Frames(5);
        CoreManager core = CoreManager.Instance;
        EasterEggConsumableRepairButton kit = core.MyGamePlayHUD.MyFanni.PileEgg;
        Assert.True(kit.MyGameObject.activeSelf);
        Assert.Equal(0, StandIn.Engine.ExceptionsLogged); // each kit button shows its part's egg
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar.Find(c => c.Name == core.MatchDetails.Car.Name);
        car.PileValue = 40;
        kit.OnRepairClick();
        Assert.Equal(100f, car.PileValue);
        Assert.Equal(0, PlayerInformation.Instance.GetEasterEggConsumbaleNumber(Consumables.Pile));
        Assert.False(kit.MyGameObject.activeSelf); // no kit left: the button goes
        Assert.Equal(SubDialogTypes.CustomMessage, SubDialogSystem.Instance.CurrentSubDialog);
    }
    [Fact]
    public void ACargoRiderWaitsTheDriverFetchesTheParcelAndIsPaid()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        GamePlayHUD hud = core.MyGamePlayHUD;
        MapGame.Drive(core, 0);
        Passenger p = MapGame.Ahead<Passenger>(core, x => x.WithShipment && core.MyEnvironmentAdmin.Sections.Exists(
            s => s.Start <= x.MyTransform.position.z && x.MyTransform.position.z <= s.End)); // a rider with a parcel in a traffic section's street: the driver may get out there
        MapGame.Reach(core, p, 40);
        hud.OnGasAccButtonClick_Up(); // the driver pulls up
        hud.OnBrakeButtonClick_Down();
        MapGame.Reach(core, p, 15);
        p.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the car reaches the hailing rider
        MapGame.RunUntil(core, () => car.CurrentCarState == CarState.PassengerWithShipmentWaiting, 1200); // at the door the rider waits for the parcel
        hud.OnBrakeButtonClick_Up();
        hud.OnGetOutDriver_Down(); // the get-out button is locked: it offers the purchase
        hud.OnGetOutDriver_Up();
        Assert.Equal(GameState.PurchaseQuestion, core.CurrentGameState);
        core.MyPQUI.OnYesClick();
        AndroidBridge.Instance.PurhcaseSucceed("get_out_driver,token1");
        hud.OnGetOutDriver_Down();
        hud.OnGetOutDriver_Up();
        Assert.Equal(CarState.DriverOut, car.CurrentCarState);
        DriverController driver = core.MyDriverController;
        Game.RunUntil(() => driver.CurrentShipment == DriverController.ShipmentState.OnGround, 60);
        ShipmentObject parcel = driver.MyShipmentObjecs[p.ShipmentNummber];
        Assert.True(parcel.Object.activeSelf && driver.MyUIeffector.gameObject.activeSelf); // the parcel by the road, its marker on screen
        hud.OnLeftArrow_Down(); // the driver walks out to it
        Game.Frames(60);
        hud.OnLeftArrow_Up();
        driver.PickUpShipment(); // the marker tapped
        driver.DriverAnimator.GetComponent<DriverAnimatorEventer>().End(); // the pick-up clip's end event
        Assert.False(parcel.Object.activeSelf || driver.MyUIeffector.gameObject.activeSelf);
        Assert.True(driver.CurrentDriverInstance.Loads[p.ShipmentNummber].activeSelf);
        int coins = (int)MainManager.Instance.Coin, taken = core.MatchCoin;
        hud.OnRightArrow_Down(); // back to the taxi: the parcel is loaded and paid
        Game.RunUntil(() => p.ShipmentOk, 300);
        hud.OnRightArrow_Up();
        Assert.Equal(coins + NecessaryInfo.Instance.ShipmentPassengerDriverCoin, (int)MainManager.Instance.Coin);
        Assert.Equal(taken + NecessaryInfo.Instance.ShipmentPassengerDriverCoin, core.MatchCoin);
        Assert.True(Object.FindObjectOfType<ShipmentCoinPack>().MyGameObject.activeSelf); // the coin pack over the car
        Game.RunUntil(() => car.CurrentCarState == CarState.Idle, 120); // the rider boards with it
        Assert.Contains(p, car.MyPassengers);
        Assert.False(core.DriverCamera.activeSelf);
    }
}
