using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RunExtrasTests
{
    [Fact]
    public void J6_ARoadCoinInTheTaxisLaneGivesFiveCoinsOnce()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 30);
        Coin coin = (Coin)core.MyEnvironmentAdmin.CoinDetail.Maker.PutEnvironmentObject(car.MyLineController.CurrentLine, car.CarTransform.position.z + 15); // the environment's spawn
        core.MyEnvironmentAdmin.ActiveEnvironments.Add(coin);
        int coins = (int)MainManager.Instance.Coin;
        Game.RunUntil(() => car.CarTransform.position.z > coin.MyTransform.position.z + 5, 1200);
        Assert.Equal(coins + 5, (int)MainManager.Instance.Coin);
        Assert.Equal(5, core.MatchCoin);
        Assert.DoesNotContain(coin, core.MyEnvironmentAdmin.ActiveEnvironments);
        Assert.False(coin.MyCollider.enabled);
        Assert.False(coin.MyGameObject.activeSelf); // its take clip over, back in the pool
    }

    [Fact]
    public void J6_AJumpRoadThrowsTheTaxiOverItsCoins()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 30);
        JumpRoad road = (JumpRoad)core.MyEnvironmentAdmin.JumpRoadDetail.Maker.PutEnvironmentObject(car.MyLineController.CurrentLine, car.CarTransform.position.z + 10);
        Assert.All(road.MyCoins, c => Assert.True(c.MyGameObject.activeSelf));
        int coins = (int)MainManager.Instance.Coin;
        road.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the taxi reaches the ramp
        road.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
        Assert.Equal(CarState.Jump, car.CurrentCarState);
        Assert.Equal(1f, StatisticsData.Instance.GetValue(StatisticsData.SDType.JumpCount));
        Game.RunUntil(() => car.CarTransform.position.z > road.MyTransform.position.z + 2, 1200);
        Assert.Equal(coins + 5 * road.MyCoins.Length, (int)MainManager.Instance.Coin); // taken in the air
        Assert.All(road.MyCoins, c => Assert.False(c.MyGameObject.activeSelf));
        car.JumpBackToIdle(); // the jump clip's end event (JumpAnimator.End)
        Assert.Equal(CarState.Idle, car.CurrentCarState);
    }

    [Fact]
    public void J6_ChangingLaneJustBehindACarIsANearMissWorthItsCoins()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        MapGame.Drive(core, 30);
        int line = car.MyLineController.CurrentLine;
        EnvironmentObject other = core.MyEnvironmentAdmin.ObstacleCarsDetail.Maker.PutEnvironmentObject(line, car.CarTransform.position.z + 3); // the environment's spawn
        core.MyEnvironmentAdmin.ActiveEnvironments.Add(other);
        int coins = (int)MainManager.Instance.Coin;
        MapGame.Swipe(core, line < 3 ? SwipeX.Right : SwipeX.Left);
        Assert.True(car.ThisIsMooiiMove);
        Game.RunUntil(() => !car.ChangeLineLerp, 600);
        Assert.Equal(coins + NecessaryInfo.Instance.mooiiCoinValue, (int)MainManager.Instance.Coin);
    }

    [Fact]
    public void J18_AnEasterEggRepairKitRepairsItsPartTo100Once()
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
    public void J6_ACargoRiderWaitsTheDriverFetchesTheParcelAndIsPaid()
    {
        CoreManager core = MapGame.Enter();
        CarControler car = core.MyCarController;
        GamePlayHUD hud = core.MyGamePlayHUD;
        NecessaryInfo.Instance.PassengerWithShipmentChangeNotBuyyed = 1; // a rider with a parcel
        MapGame.Drive(core, 60);
        float z = car.CarTransform.position.z;
        core.MyEnvironmentAdmin.MakeTrafficSection(z, z + 200); // a traffic section's street: the driver may get out there
        Passenger p = (Passenger)core.MyEnvironmentAdmin.PassnegerDetail.Maker.PutEnvironmentObject(0, z + 20); // the environment's spawn
        Assert.True(p.WithShipment);
        p.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the car reaches the hailing rider
        hud.OnGasAccButtonClick_Up();
        hud.OnBrakeButtonClick_Down();
        Game.RunUntil(() => car.CurrentCarState == CarState.PassengerWithShipmentWaiting, 1200); // at the door the rider waits for the parcel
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
        int coins = (int)MainManager.Instance.Coin;
        hud.OnRightArrow_Down(); // back to the taxi: the parcel is loaded and paid
        Game.RunUntil(() => p.ShipmentOk, 300);
        hud.OnRightArrow_Up();
        Assert.Equal(coins + NecessaryInfo.Instance.ShipmentPassengerDriverCoin, (int)MainManager.Instance.Coin);
        Assert.Equal(NecessaryInfo.Instance.ShipmentPassengerDriverCoin, core.MatchCoin);
        Assert.True(Object.FindObjectOfType<ShipmentCoinPack>().MyGameObject.activeSelf); // the coin pack over the car
        Game.RunUntil(() => car.CurrentCarState == CarState.Idle, 120); // the rider boards with it
        Assert.Contains(p, car.MyPassengers);
        Assert.False(core.DriverCamera.activeSelf);
    }
}
