// The store and garage: the Store scene reached from the menu's store button, its Store_<tab> scenes and
// the handlers their buttons call; the billing stand-in answers unpaid unless a test sends AndroidBridge's paid answer.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts from a fresh launch, through OpenStore or MapGame.Enter, and drives the store
/// only through its button handlers. It then reads the results from MainManager's coins,
/// PlayerInformation's cars and the PlayerPrefs keys built by PlayerData.
/// </summary>
public class StoreTests
{
    // The menu's store button, then frames until the Store scene has reported itself loaded with its first tab.
    static StoreScene OpenStore(int coins, Action before = null)
    {
        Game.Start();
        StoreTabMyCars.ShowSpecialCar = false; // a static a new launch starts without
        // Coins are set after the launch has loaded its saved values, so every price below traces
        // from this exact amount, e.g. 25000 minus a 20000 car leaves 5000.
        MainManager.Instance.Coin = coins;
        // The optional hook runs while the menu is still active, so AdvertiseACarForSale can add
        // its second car before the garage tab first lists the cars.
        if (before != null)
            before();
        Nim_MainMenuManager.Instance.OnStoreClick();
        // Both conditions are needed because the loader can report Store before the first tab's
        // own scene has created its StoreTabMyCars.
        Game.RunUntil(() => SceneLoader.Instance.AvailbeScene == Scenes.Store && UnityEngine.Object.FindObjectOfType<StoreTabMyCars>() != null);
        // Two more frames let the tab's first updates run before the test reads its fields or taps
        // it.
        Game.Frames(2);
        return StoreScene.Instance;
    }

    // A tap on the tab's button; the tab's scene is loaded additively.
    static T Tab<T>(StoreTabs tab) where T : StoreTab
    {
        // OnTabsClick takes the tab as an int index, so the enum is cast; the previous tab's scene
        // goes away, as the first test checks.
        StoreScene.Instance.OnTabsClick((int)tab);
        Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<T>() != null);
        Game.Frames(2);
        // The tab is looked up again here because the object found inside the RunUntil predicate
        // is not kept.
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    static SubDialogTypes Dialog { get { return SubDialogSystem.Instance.CurrentSubDialog; } }

    /// <summary>
    /// A dialog type can be set before its window is visible, so the billing failures wait on both
    /// the type and this flag.
    /// </summary>
    static bool DialogShown { get { return SubDialogSystem.Instance.myWindow.gameObject.activeSelf; } }

    static void Yes() { SubDialogSystem.Instance.myWindow.OnPositiveButtonClick(); }

    /// <summary>
    /// The cast lets the asserts compare coins against plain int literals.
    /// </summary>
    static int Coin { get { return (int)MainManager.Instance.Coin; } }

    /// <summary>
    /// Reads the saved car list straight from PlayerPrefs under the player's key, so the tests see
    /// what a relaunch would load.
    /// </summary>
    static string Cars { get { return PlayerPrefs.GetString(PlayerData.GetKey("PlayerCarsList"), ""); } }

    [Fact]
    public void TheStoreOpensItsTabsAndClosesBackToTheMenu()
    {
        StoreScene store = OpenStore(0);
        Assert.Equal("Store", SceneManager.GetActiveScene().name);
        Assert.IsType<StoreTabMyCars>(store.CurrentStoreTabClass);

        StoreTabDriver driver = Tab<StoreTabDriver>(StoreTabs.Driver);
        Assert.Same(driver, store.CurrentStoreTabClass);
        // Switching tabs removes the garage tab's scene, so no StoreTabMyCars remains.
        Assert.Null(UnityEngine.Object.FindObjectOfType<StoreTabMyCars>());

        store.OnCloseClick();
        // Closing is asynchronous, so the test waits until the active scene and the loader's own
        // record both read Menu.
        Game.RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && SceneLoader.Instance.AvailbeScene == Scenes.Menu);
    }

    [Fact]
    public void BuyANewCarWithCoins()
    {
        OpenStore(25000);
        StoreCarShop shop = Tab<StoreCarShop>(StoreTabs.ShopCar);
        Assert.Equal("TaxiPeugeot405", shop.MyCars[shop.CurrentShowedCarNumber].Name);

        shop.OnPurchaseClick();
        // 25000 − 20000 = 5000; the starting car plus the new one makes two cars.
        Assert.Equal(5000, Coin);
        Assert.Equal(2, PlayerInformation.Instance.PlayerCar.Count);
        Assert.Contains("TaxiPeugeot405", Cars);
        // The saved list ends with the new car's entry, finishing in ":1,".
        Assert.EndsWith(":1,", Cars);
        // After a purchase the store goes back to the garage tab by itself, with no tab click.
        Game.RunUntil(() => UnityEngine.Object.FindObjectOfType<StoreTabMyCars>() != null);
    }

    [Fact]
    public void NotEnoughCoinsOrAnUnpaidCashPriceGiveNoCar()
    {
        // 19999 is one coin short of the 20000 price, so the purchase is refused with
        // NotEnoughCoin and no coins move.
        OpenStore(19999);
        StoreCarShop shop = Tab<StoreCarShop>(StoreTabs.ShopCar);
        shop.OnPurchaseClick();
        Assert.Equal(SubDialogTypes.NotEnoughCoin, Dialog);
        Assert.Equal(19999, Coin);

        // The next car is priced in cash, so buying it goes to billing; the unpaid answer shows
        // CafeFailBuying only after some frames.
        shop.OnRightArrowClick();
        Assert.True(shop.MyCars[shop.CurrentShowedCarNumber].CashPrice);
        shop.OnPurchaseClick();
        Game.RunUntil(() => Dialog == SubDialogTypes.CafeFailBuying && DialogShown);
        // The single car is the one the game starts with.
        Assert.Single(PlayerInformation.Instance.PlayerCar);
        Assert.Equal(19999, Coin);
    }

    [Fact]
    public void DelayedRegistrationKeepsTheCarUnusableUntilItsTime()
    {
        OpenStore(20000);
        StoreCarShop shop = Tab<StoreCarShop>(StoreTabs.ShopCar);
        // With exactly 20000 coins, the 16000 charge leaves 4000 and adds the car as SabteNamI
        // with an hour's wait.
        shop.OnSabteNamBaTakhirClick();
        Assert.Equal(4000, Coin); // 80% of the price
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar[1];
        Assert.Equal(DataBase.CarAvailblity.SabteNamI, car.CurrentAvailblity);
        // The ten-second range allows for test time passing since the registration was stamped.
        Assert.InRange(PlayerInformation.Instance.TimeToSabtenamCar(1), 3590, 3600);

        // The same car can't be registered twice while it waits.
        shop = Tab<StoreCarShop>(StoreTabs.ShopCar);
        // The shop tab is rebuilt on reopening and now shows the running timer for the waiting
        // car.
        Assert.True(shop.TimerSabtenam.activeSelf);
        Assert.Matches("^(59:[0-5][0-9]|60:00)$", shop.TimerSabtenamText.text); // the hour left, in minutes and seconds
        shop.OnSabteNamBaTakhirClick();
        Assert.Equal(4000, Coin);
        Assert.Equal(2, PlayerInformation.Instance.PlayerCar.Count);

        // An hour later the garage tab frees it.
        StoreTabMyCars garage = Tab<StoreTabMyCars>(StoreTabs.MyCars);
        // Slot 1 is the car just registered, and its not-available panel is up while it waits.
        garage.OnClickCarsButton(1);
        Game.Frames(2);
        Assert.True(garage.PanelNotAvailbe.activeSelf);
        // 3601 s puts the buy time one second past the hour, and the next frames let the garage
        // switch the car to Usable and hide the panel.
        car.SabteNamBaTakhirBuyTime -= 3601;
        Game.Frames(2);
        Assert.Equal(DataBase.CarAvailblity.Usable, car.CurrentAvailblity);
        Assert.False(garage.PanelNotAvailbe.activeSelf);
    }

    [Fact]
    public void BuyASecondHandCarFromTheNewspaper()
    {
        OpenStore(100000);
        // The database holds two second-hand cars, so the list is expected to show two advert
        // buttons.
        Assert.Equal(2, DataBase.Instance.SecondHandCars.Length);
        StoreCarShop shop = Tab<StoreCarShop>(StoreTabs.ShopCar);
        shop.OnRoznameClick();
        Game.Frames(60); // the list of the day is made a second after the first look
        Rozname rozname = UnityEngine.Object.FindObjectOfType<Rozname>();
        Assert.Equal(2, rozname.AgahiButtons.Length);

        // The first advert opens the visit view for SecondHandCars[0].
        rozname.AgahiButtons[0].OnClick();
        Assert.True(shop.VisitSystemGameObject.activeSelf);
        DataBase.CarItem offered = DataBase.Instance.SecondHandCars[0];
        int price = offered.Price;
        // The test relies only on the price being a positive multiple of 500, and subtracts
        // whatever it is.
        Assert.True(price > 0 && price % 500 == 0);

        shop.MyStoreVisitSystem.Purchase();
        Assert.Equal(100000 - price, Coin);
        // The offer is flagged sold, the player now owns two cars and the visit view closes.
        Assert.True(offered.SecondHandCarSold);
        Assert.Equal(2, PlayerInformation.Instance.PlayerCar.Count);
        Assert.False(shop.VisitSystemGameObject.activeSelf);
    }

    [Fact]
    public void TheSecondHandListIsMadeOncePerDay()
    {
        OpenStore(0);
        // Sixty frames cover the one-second delay, so the day's list is made and the first car's
        // name saved.
        Game.Frames(60);
        string first = PlayerData.GetString("SecondHand0Name");
        Assert.NotEqual("", first);

        // A second check on the same day keeps the saved list unchanged.
        DataBase.Instance.CheckTimeForRefreshRozname();
        Game.Frames(60);
        Assert.Equal(first, PlayerData.GetString("SecondHand0Name"));

        PlayerData.SetInt("LastDayGive", DateTime.Now.DayOfYear - 1); // the next day
        DataBase.Instance.CheckTimeForRefreshRozname();
        Game.Frames(60);
        // Once LastDayGive is older than today, the check makes a new list whose first name
        // differs.
        Assert.NotEqual(first, PlayerData.GetString("SecondHand0Name"));
    }

    [Fact]
    public void AdvertiseACarForSale()
    {
        // The second car has to exist before the garage builds its buttons, so it is added in
        // OpenStore's hook.
        OpenStore(0, () => PlayerInformation.Instance.AddCar(CarType.TaxiPeugeot405));
        StoreTabMyCars garage = UnityEngine.Object.FindObjectOfType<StoreTabMyCars>();
        // Slot 1 is the added car; slot 0 is the starting car.
        garage.OnClickCarsButton(1);
        garage.OnAdvertiseClick();
        Assert.Equal(SubDialogTypes.GoToAdvertise, Dialog);
        // Confirming GoToAdvertise marks the car IsAdvertised, saves its name under
        // CurrentAds-carname and sets an offer and an answer time.
        Yes();
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar[1];
        Assert.True(PlayerInformation.Instance.Adveritised);
        Assert.Equal(DataBase.CarAvailblity.IsAdvertised, car.CurrentAvailblity);
        Assert.Equal(car.Name, PlayerData.GetString("CurrentAds-carname"));
        Assert.True(PlayerInformation.Instance.CurrentAds.FirstPrice > 0);
        // GameOverWithTheBuyer later moves SetedTime back by this EndTimeLength, so the buyer's
        // answer falls due.
        Assert.InRange(PlayerInformation.Instance.CurrentAds.EndTimeLength, 60, 120);
    }

    [Fact]
    public void RepairPartsWithARepairmanOrAllAtOnceWithCoinsOrAVideo()
    {
        OpenStore(10000);
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar[0];
        // Oil at 40 gives the repair page for part 0 two repair kinds in myRK.
        car.OilValue = 40;
        StoreTabMyCars garage = Tab<StoreTabMyCars>(StoreTabs.MyCars);
        garage.OnRepairClick(0);
        StoreMyCarRepairPage page = UnityEngine.Object.FindObjectOfType<StoreMyCarRepairPage>();
        Assert.Equal(2, page.myRK.Length);
        page.myRK[1].OnBuyClick(); // 500 x 1.5
        // 10000 − 750 = 9250; the kit fills oil to 100, counts one repairman use and closes the
        // page.
        Assert.Equal(9250, Coin);
        Assert.Equal(100f, car.OilValue);
        Assert.Equal(1, car.OilRepairMan);
        Assert.False(page.gameObject.activeSelf);

        Tab<StoreTabDriver>(StoreTabs.Driver);
        garage = Tab<StoreTabMyCars>(StoreTabs.MyCars); // a second visit: its own repair page
        car.BreakePadValue = 30;
        garage.OnRepairClick(3);
        // This garage was rebuilt, so its page is read from RepairPage rather than searched for.
        page = garage.RepairPage.GetComponent<StoreMyCarRepairPage>();
        page.myRK[0].OnBuyClick(); // 500 x 1
        // 9250 − 500 = 8750.
        Assert.Equal(8750, Coin);
        Assert.Equal(100f, car.BreakePadValue);

        car.TireValue = 10;
        car.PileValue = 10;
        // Only the tire and pile are worn, both at 10, and repairing all costs 1500 here: 8750 →
        // 7250.
        page.RepairAllWithCoin();
        Assert.Equal(7250, Coin);
        Assert.Equal(100f, car.TireValue);
        Assert.Equal(100f, car.PileValue);

        MainManager.Instance.Coin = 1000;
        car.BreakePadValue = 10;
        // With 1000 coins and the brake pad at 10, repair-all is refused and nothing is repaired.
        page.RepairAllWithCoin();
        Assert.Equal(SubDialogTypes.NotEnoughCoin, Dialog);
        Assert.Equal(10f, car.BreakePadValue);

        garage.OnRepairClick(0);
        // After the refusal, reopening the page offers the video option; the watched video repairs
        // everything and coins stay at 1000.
        Assert.True(page.RepairAllWithAdsButtonGameObject.activeSelf);
        page.OnRepairAllWithAds();
        Game.RunUntil(() => Dialog == SubDialogTypes.SuccesfullWatchingAdsForConsumable);
        Assert.Equal(100f, car.BreakePadValue);
        Assert.Equal(1000, Coin);

        car.TireValue = 99.5f; // nearly full: repaired to full for its price
        garage.OnRepairClick(2);
        page.myRK[1].OnBuyClick();
        Assert.Equal(100f, car.TireValue);
    }

    [Fact]
    public void BodyRepairTakesItsTimeOrCoinsToEndEarly()
    {
        OpenStore(10000);
        DataBase.CarItem car = PlayerInformation.Instance.PlayerCar[0];
        // Health 30 allows a body repair; confirming it costs 2500 (10000 → 7500) and starts a
        // half-hour wait of 1790 to 1800 s.
        car.Health = 30;
        StoreTabMyCars garage = Tab<StoreTabMyCars>(StoreTabs.MyCars);
        garage.OnRepairBodyClick();
        Assert.Equal(SubDialogTypes.WantToReapirBody, Dialog);
        Yes();
        Assert.Equal(7500, Coin);
        Assert.Equal(DataBase.CarAvailblity.Repairing, car.CurrentAvailblity);
        Assert.InRange(PlayerInformation.Instance.TimeToBodyRepair(0), 1790, 1800);
        Game.Frames(2);
        // Two frames later the garage shows the repairing page, and the car is still Repairing.
        Assert.True(garage.BodyRepairingPage.activeSelf);
        Assert.Equal(DataBase.CarAvailblity.Repairing, car.CurrentAvailblity);

        garage.OnEndBodyRepairing(); // 5000 to end it now
        // 7500 − 5000 = 2500; ending early also restores health to 100 at once.
        Assert.Equal(2500, Coin);
        Assert.Equal(DataBase.CarAvailblity.Usable, car.CurrentAvailblity);
        Assert.Equal(100f, car.Health);

        car.Health = 30;
        garage.OnRepairBodyClick();
        Yes();
        // The second body repair takes the last 2500, so the 5000 early end is then refused.
        Assert.Equal(0, Coin);
        garage.OnEndBodyRepairing();
        Assert.Equal(SubDialogTypes.NotEnoughCoin, Dialog);
        Assert.Equal(DataBase.CarAvailblity.Repairing, car.CurrentAvailblity);
        car.RepairingBodySetTime -= 1801; // half an hour later
        // With the start moved 1801 s back, the frames let the garage finish the repair at no
        // cost: Usable and health 100.
        Game.Frames(2);
        Assert.Equal(DataBase.CarAvailblity.Usable, car.CurrentAvailblity);
        Assert.Equal(100f, car.Health);
    }

    [Fact]
    public void SpecialItemsAreGrantedOnlyAfterAPaidAnswer()
    {
        OpenStore(0);
        StoreTabSpecialThings tab = Tab<StoreTabSpecialThings>(StoreTabs.SpecialItems);
        // Special items go through billing; the unpaid answer shows the fail dialog and saves
        // nothing.
        tab.Part[0].Purchase();
        Game.RunUntil(() => Dialog == SubDialogTypes.CafeFailBuying && DialogShown);
        Assert.False(DataBase.Instance.GetOutDriver.Purchased);
        Assert.Equal(0, PlayerData.GetInt("GetOutDriver-Purchase"));

        tab.Part[0].Purchase();
        // The paid answer is the product name and a token separated by a comma; it saves the
        // item's purchase as 1.
        AndroidBridge.Instance.PurhcaseSucceed("get_out_driver,token1");
        Assert.Equal(1, PlayerData.GetInt("GetOutDriver-Purchase"));
        // The same answer also marks AdsClear purchased and hides the item's buy button.
        Assert.True(DataBase.Instance.AdsClear.Purchased);
        Assert.False(tab.Part[0].Button.activeSelf);
    }

    [Fact]
    public void DriverHornAndDecorationBoughtWithCoins()
    {
        // The coins trace as: second driver 2000 leaves 4000, second horn 1000 leaves 3000, first
        // decoration 2000 leaves 1000, then the second decoration is refused.
        OpenStore(6000);
        StoreTabDriver driver = Tab<StoreTabDriver>(StoreTabs.Driver);
        // The arrow moves off the first driver; buying the second also selects it, giving
        // CurrentDriverId 1.
        driver.OnRightArrowClick();
        driver.OnPurchasedClick();
        Assert.Equal(4000, Coin);
        Assert.True(DataBase.Instance.Drivers[1].Purchased);
        Assert.Equal(1, DataBase.Instance.CurrentDriverId);

        StoreTabHorn horn = Tab<StoreTabHorn>(StoreTabs.Horns);
        horn.OnRightArrowClick();
        horn.OnPurchasedClick();
        horn.OnUseClick();
        Assert.Equal(3000, Coin);
        Assert.Equal(1, DataBase.Instance.CurrentHornSelected);

        StoreTabDecorations decorations = Tab<StoreTabDecorations>(StoreTabs.Decorations);
        // With no decoration the ratio is 1; the first one raises it to 1.05.
        Assert.Equal(1f, DataBase.Instance.GetDecorationsRatio());
        decorations.Part[0].Purchase();
        Assert.Equal(1000, Coin);
        Assert.Equal(1, DataBase.Instance.CurrentDBogir);
        Assert.Equal(1.05f, DataBase.Instance.GetDecorationsRatio(), 4);

        // The 1000 coins left are too few for the second decoration, so the chair cover stays at
        // 0.
        decorations.Part[1].Purchase();
        Assert.Equal(SubDialogTypes.NotEnoughCoin, Dialog);
        Assert.Equal(0, DataBase.Instance.CurrentDChairCover);
    }

    [Fact]
    public void CoinPacksAreUnpaidAndTheTelegramAndVideoGiftsAreGiven()
    {
        OpenStore(0);
        CoinSystem.Instance.ShowStore(CoinStore.CoinStoreState.ShopCoin);
        StoreCoinTab packs = UnityEngine.Object.FindObjectOfType<StoreCoinTab>();
        // Coin packs go through billing, which answers unpaid here, so no coins are added.
        packs.MyParts[0].Buy();
        Game.RunUntil(() => Dialog == SubDialogTypes.CafeFailBuying && DialogShown);
        Assert.Equal(0, Coin);

        CoinStore store = CoinSystem.Instance.MyCoinStore;
        store.ShowFreeTab();
        // The Telegram gift depends on the time spent away between the two pause calls; returning
        // at once shows FreeCoinGiftTaghalob and gives nothing.
        store.OnClickTelegram();
        StandIn.Engine.SendApplicationPause(true);
        StandIn.Engine.SendApplicationPause(false); // back at once: no gift
        Assert.Equal(SubDialogTypes.FreeCoinGiftTaghalob, Dialog);
        Assert.Equal(0, Coin);

        store.OnClickTelegram();
        StandIn.Engine.SendApplicationPause(true);
        // A real 3.6-second sleep is long enough away to earn 100 coins, the taken flag and the
        // tick.
        System.Threading.Thread.Sleep(3600);
        StandIn.Engine.SendApplicationPause(false);
        Assert.Equal(100, Coin);
        Assert.True(PlayerInformation.Instance.TelegramGiftTaked);
        Assert.True(store.TelegramTick.activeSelf);

        // The watched video shows SuccesfullWatchingAdsForCoin, and confirming it adds 500: 100 →
        // 600.
        Assert.True(store.VideoButtonObj.activeSelf);
        store.OnVideoAdClick();
        Game.RunUntil(() => Dialog == SubDialogTypes.SuccesfullWatchingAdsForCoin && DialogShown);
        Yes();
        Assert.Equal(600, Coin);
    }

    // A Map run (MapGame.Enter) with a second car advertised as the garage's advert leaves it (AdvertiseACarForSale).
    static DataBase.CarItem EnterWithAdvertisedCar()
    {
        MapGame.Enter();
        PlayerInformation info = PlayerInformation.Instance;
        info.AddCar(CarType.TaxiPeugeot405);
        DataBase.CarItem car = info.PlayerCar[1];
        // Availability, the Adveritised flag and the ad's car name are set by hand, as the
        // GoToAdvertise confirm leaves them, before RefreshCurrentAds runs on the complete advert.
        car.CurrentAvailblity = DataBase.CarAvailblity.IsAdvertised;
        info.Adveritised = true;
        info.CurrentAds.CarName = car.Name;
        info.RefreshCurrentAds();
        return car;
    }

    // The run ends without a retry once the buyer's answer time has come: the game over opens the phone's chat.
    static PhoneTelegramPanel GameOverWithTheBuyer()
    {
        CoreManager core = CoreManager.Instance;
        // Taking EndTimeLength off SetedTime makes the buyer's answer due now, so the game over
        // opens the chat in GameState.Telegram.
        PlayerInformation.Instance.CurrentAds.SetedTime -= PlayerInformation.Instance.CurrentAds.EndTimeLength;
        MapGame.EndWithoutRetry(core);
        Game.Frames(2);
        Assert.Equal(GameState.Telegram, core.CurrentGameState);
        // The chat panel belongs to this run's HUD, so a new run gives a new panel.
        return core.MySystemHUD.TelegramGameObject;
    }

    // The chat's "OK" after the player's answer: the game over goes on; restart brings the next run.
    static void CloseAndPlayAgain(PhoneTelegramPanel chat)
    {
        CoreManager core = CoreManager.Instance;
        chat.CloseOkButton.OnClikcMe();
        Assert.Equal(GameState.GameOver, core.CurrentGameState);
        core.MySystemHUD.MyGameOverClass.OnRestartClick();
        // Restart builds a new CoreManager, and waiting for a different instance keeps the old
        // run's manager out of the checks.
        Game.RunUntil(() => CoreManager.Instance != null && CoreManager.Instance != core);
        Game.Frames(5);
    }

    // The bargaining wheel: the top digit's up button once, then OK.
    static int AskMore(PhoneTelegramPanel chat)
    {
        chat.OnChooneClick();
        Game.Frames(2);
        ChooneNumbersSystem wheel = chat.MyChooneSystem.MyNumberSystem;
        // Raising the last entry of Numbers lifts the asked price above the wheel's start;
        // MyNumber is the price the chat receives.
        wheel.Numbers[wheel.Numbers.Length - 1].OnUpButtonClick();
        chat.MyChooneSystem.OnButtonClick();
        return wheel.MyNumber;
    }

    [Fact]
    public void TheBuyersOfferIsSignedAndTheCarSold()
    {
        DataBase.CarItem car = EnterWithAdvertisedCar();
        // Coins are zeroed so the payment on signing must equal FirstPrice exactly.
        MainManager.Instance.Coin = 0;
        int offer = PlayerInformation.Instance.CurrentAds.FirstPrice;
        PhoneTelegramPanel chat = GameOverWithTheBuyer();
        Assert.True(chat.AnswerButtons.activeSelf);
        Assert.Equal(TelegramMessage.MessageType.White, PlayerInformation.Instance.CurrentAds.MessageData[0].Type);

        // Agreeing and then pressing OK brings up the signature and hides the phone.
        chat.OnAgreeClick();
        chat.SignatureOkButton.OnClikcMe();
        Assert.True(chat.MySignature.MyGameObject.activeSelf);
        Assert.False(chat.PhoneObj.activeSelf);
        Game.Frames(2);
        chat.MySignature.End(); // the signature's finish animation ends (SignatureAnimatorContrller.EndFinishAnimation)

        // Ending the signature pays the offer, clears the advert, removes the car from both the
        // list and the saved prefs, closes the chat and returns to GameOver.
        Assert.Equal(offer, Coin);
        Assert.False(PlayerInformation.Instance.Adveritised);
        Assert.DoesNotContain(PlayerInformation.Instance.PlayerCar, c => c.Name == car.Name);
        Assert.DoesNotContain(car.Name, Cars);
        Assert.False(chat.MyGameObject.activeSelf);
        Assert.Equal(GameState.GameOver, CoreManager.Instance.CurrentGameState);
    }

    [Fact]
    public void TheBuyerRisesToHisLimitOnceThenRefuses()
    {
        DataBase.CarItem car = EnterWithAdvertisedCar();
        PlayerInformation.AdsedDetail ads = PlayerInformation.Instance.CurrentAds;
        // The buyer's limit is CusomerRatioBuying times the car's second-hand price, rounded to
        // the nearest int.
        int limit = Mathf.RoundToInt(ads.CusomerRatioBuying * car.CalcuteSecondCarPrice());
        PhoneTelegramPanel chat = GameOverWithTheBuyer();
        int asked = AskMore(chat);
        Assert.True(asked > limit);
        Assert.Equal(asked, ads.Price);
        // A price above the limit leaves only the close button, with no signature.
        Assert.True(chat.CloseOkButton.MyGameObject.activeSelf);
        Assert.False(chat.SignatureOkButton.MyGameObject.activeSelf);
        CloseAndPlayAgain(chat);

        chat = GameOverWithTheBuyer(); // above his limit: he offers the limit
        Assert.Equal(limit, ads.Price);
        Assert.True(chat.AnswerButtons.activeSelf);
        // Asking above the limit a second time sets up the refusal.
        AskMore(chat);
        CloseAndPlayAgain(chat);

        chat = GameOverWithTheBuyer(); // asked above the limit again: no sale, the car usable again
        Assert.False(PlayerInformation.Instance.Adveritised);
        Assert.Equal(DataBase.CarAvailblity.Usable, car.CurrentAvailblity);
        // The car stays with the player, so there are still two cars.
        Assert.Equal(2, PlayerInformation.Instance.PlayerCar.Count);
        Assert.True(chat.CloseOkButton.MyGameObject.activeSelf);
    }
}
