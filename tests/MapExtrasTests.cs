/*
 * Drives the game through its easter eggs, tutorial, story minigames and radio from outside, the
 * way a player and the physics engine would. It presses the game's own button handlers, swipes the
 * touch pad and sends OnTriggerEnter messages, then asserts on the game's singletons
 * (CoreManager.Instance, MainManager.Instance, DataBase.Instance and others). Each test starts a
 * fresh player through MapGame.Enter or EnterStoryMinigame, and Game.Start gives each one a new
 * PlayerPrefs folder, so no saved data carries over between tests. Time moves only through
 * Game.Frames and Game.RunUntil, and RunUntil fails the test when its condition is not met within
 * the frame budget.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MapExtrasTests
{
    // ---- easter eggs

    /// <summary>A run in which the taxi drives through the given number of eggs, ended without a retry: the reward page up with one egg a pick.</summary>
    static EasterEggRewardUIBase EggPage(int eggs)
    {
        // Only the taxi's Collider is needed from here on: it is the argument every OnTriggerEnter
        // message below carries.
        CoreManager core = MapGame.Enter();
        Collider taxi = core.MyCarController.GetComponent<Collider>();
        // Zero extra frames: Drive returns once the engine is running and the gas is held, and the
        // egg loop does the driving.
        MapGame.Drive(core, 0);
        for (int i = 0; i < eggs; i++)
        {
            // Ahead waits for an active egg more than 15 m in front of the taxi, so this egg
            // cannot already have been passed.
            EasterEgg egg = MapGame.Ahead<EasterEgg>(core); // the environment lays an egg on the road
            // Drives on until the taxi's z is past the egg's z minus 2, close enough for the
            // contact below to be believable.
            MapGame.Reach(core, egg, 2);
            egg.gameObject.SendMessage("OnTriggerEnter", taxi); // the physics engine: the taxi drives through the egg
            egg.gameObject.SendMessage("OnTriggerEnter", taxi); // an egg counts once
        }
        // EndWithoutRetry wastes the run and then ends the second chance's countdown. Two frames
        // later the state is EasterEgg rather than GameOver, because eggs were collected.
        MapGame.EndWithoutRetry(core);
        Game.Frames(2);
        Assert.Equal(GameState.EasterEgg, core.CurrentGameState);
        return core.MySystemHUD.MyEasterEggGiftPage;
    }

    /// <summary>Picks an egg (its button), shows the gift given, ends the egg's clip (its event) and taps the button.</summary>
    static void Collect(EasterEggRewardUIBase page, int egg, CoreManager.EasterGift gift)
    {
        // Picks by index into MyEggs, so egg must be below the number of eggs driven through in
        // EggPage.
        page.MyEggs[egg].OnClick();
        // With a null gift, the gift the game chose for the egg is kept; the tests that pass null
        // only assert that the coins did not drop.
        if (gift != null)
            page.CurrentEgg.Show(gift);
        // OnEnd stands in for the animation event at the end of the egg's clip. The correct button
        // is asserted only after this call.
        page.CurrentEgg.GetComponent<EasterEggRewardEventHandler>().OnEnd();
        Assert.True(page.CorrectButtonObj.activeSelf);
        page.OnCorrectClick();
    }

    [Fact]
    public void TheEggsOfARunAreOpenedAtItsEndAndTheGameOverFollows()
    {
        // Two eggs: the page has to stay open after the first one and close after the second, the
        // last one.
        EasterEggRewardUIBase page = EggPage(2);
        Assert.True(page.MyGameObject.activeSelf);
        Assert.Equal(2, page.MyEggs.Count);
        int coins = (int)MainManager.Instance.Coin;
        Collect(page, 0, null);
        Assert.True(page.MyGameObject.activeSelf);
        Collect(page, 1, null);
        Assert.False(page.MyGameObject.activeSelf);
        Assert.Contains(CoreManager.Instance.CurrentGameState, new[] { GameState.Quest, GameState.GameOver }); // the game over, first the quests done on the way
        // The comparison is >= because a gift the game chose may or may not be coins.
        Assert.True((int)MainManager.Instance.Coin >= coins);
    }

    [Fact]
    public void EachGiftKindGivesItsReward()
    {
        // Four eggs, one for each Collect below, with every gift forced so that each reward can be
        // checked exactly.
        EasterEggRewardUIBase page = EggPage(4);
        int coins = (int)MainManager.Instance.Coin;
        Collect(page, 0, new CoreManager.EasterGift { Type = CoreManager.GiftBase.Coin, Value = 700 });
        Assert.Equal(coins + 700, (int)MainManager.Instance.Coin);

        Collect(page, 1, new CoreManager.EasterGift { Type = CoreManager.GiftBase.RepairConsmer, RepairConsumables = Consumables.Oil });
        Assert.Equal(1, PlayerInformation.Instance.GetEasterEggConsumbaleNumber(Consumables.Oil));

        // Tier 1 of the mirror starts unbought. The Decoration gift buys it and makes it the
        // current mirror.
        Assert.False(DataBase.Instance.DMirror[1].Purchased);
        Collect(page, 2, new CoreManager.EasterGift { Type = CoreManager.GiftBase.Decoration, DecorationGifted = DataBase.DecorationsType.Mirror });
        Assert.True(DataBase.Instance.DMirror[1].Purchased);
        Assert.Equal(1, DataBase.Instance.CurrentDMirror);

        Collect(page, 3, new CoreManager.EasterGift { Type = CoreManager.GiftBase.RepairConsmer, RepairConsumables = Consumables.Oil });
        Assert.Equal(2, PlayerInformation.Instance.GetEasterEggConsumbaleNumber(Consumables.Oil)); // a second kit adds to the first
        // Coins are still the first gift's 700 more: the oil kits and the mirror cost and give no
        // coins.
        Assert.Equal(coins + 700, (int)MainManager.Instance.Coin);
        Assert.Contains(CoreManager.Instance.CurrentGameState, new[] { GameState.Quest, GameState.GameOver }); // the game over, first the quests done on the way
    }

    [Fact]
    public void ADecorationIsGivenOnlyWhileANextTierIsLeft()
    {
        CoreManager core = MapGame.Enter();
        // GetEasterGift is drawn 400 times, so that a gift kind which can come up is very unlikely
        // to be missed by chance.
        System.Func<CoreManager.GiftBase[]> gifts = () => Enumerable.Range(0, 400).Select(i => core.GetEasterGift().Type).ToArray();
        Assert.Contains(CoreManager.GiftBase.Decoration, gifts());
        DataBase db = DataBase.Instance;
        db.CurrentDChairCover = db.CurrentDRadio = db.CurrentDBogir = db.CurrentDMirror = db.CurrentDDFarmon = 1; // every top tier owned
        Assert.DoesNotContain(CoreManager.GiftBase.Decoration, gifts());
    }

    // ---- tutorial

    [Fact]
    public void TheFirstRunPlaysTheTutorialOnceAndLeavingItReloadsTheMap()
    {
        // false leaves TutorialShowed as the new player has it. The next assert shows that
        // entering the run sets it.
        CoreManager core = MapGame.Enter(false);
        TutorialClass tutorial = core.MyTutorialClass;
        Assert.True(MainManager.Instance.TutorialShowed);
        Assert.True(tutorial.MyGameObject.activeSelf);
        Assert.Equal(TutorialClass.State.WellCome, tutorial.CurrentState);
        // Quests are not counted while the tutorial runs. They are counted after the reload in
        // both tutorial tests.
        Assert.False(QuestManager.Instance.IsCounting);

        // Leaving first asks for confirmation in a sub dialog, and its positive button confirms
        // it.
        tutorial.OnExitClick();
        Assert.Equal(SubDialogTypes.WantExitTutorial, SubDialogSystem.Instance.CurrentSubDialog);
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick();
        // A new CoreManager instance is how the Map scene's reload is seen.
        Game.RunUntil(() => CoreManager.Instance != null && CoreManager.Instance != core);
        Game.Frames(5);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.False(CoreManager.Instance.MyTutorialClass.MyGameObject.activeSelf);
        Assert.True(QuestManager.Instance.IsCounting);
    }

    [Fact]
    public void TheTutorialTeachesARideAndItsEndReloadsTheMap()
    {
        CoreManager core = MapGame.Enter(false);
        TutorialClass tutorial = core.MyTutorialClass;
        CarControler car = core.MyCarController;
        GamePlayHUD hud = core.MyGamePlayHUD;
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick(); // the welcome message
        Assert.Equal(TutorialClass.State.Start, tutorial.CurrentState);
        // Each press of the gas button moves the tutorial one step: the first starts the engine
        // (Start to Acc), the second accelerates (Acc to ChangeLine).
        hud.OnGasAccButtonClick_Down(); // the engine starts
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.Acc, 1000);
        hud.OnGasAccButtonClick_Down();
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.ChangeLine, 1000);
        MapGame.Swipe(core, SwipeX.Right);
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.Brake, 6000);
        // The tutorial's rider is picked out of the passenger pool by its TutorialPassenger flag.
        // Single fails the test if there is not exactly one.
        Passenger p = core.MyEnvironmentAdmin.PassnegerDetail.Maker.PassengerPool.Items.Select(e => e.GetComponent<Passenger>()).Single(x => x.TutorialPassenger);
        p.gameObject.SendMessage("OnTriggerEnter", car.GetComponent<Collider>()); // the physics engine: the taxi is in the rider's widened trigger
        hud.OnBrakeButtonClick_Down();
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.PassengerEntering, 1000);
        // The brake is let go only once boarding has begun, which lets the tutorial go on to
        // waiting for the rider's exit.
        hud.OnBrakeButtonClick_Up();
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.WaitForWantToExitPassenger, 2000);
        Assert.Contains(p, car.MyPassengers);
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.PassengerWantExit, 6000);
        // The swipe to the left moves the taxi toward the kerb the rider wants.
        MapGame.Swipe(core, SwipeX.Left);
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.ExitBraking, 1000);
        hud.OnBrakeButtonClick_Down();
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.EndGame, 3000); // the rider got out at the kerb
        Assert.Equal(StatePassenger.Normal, p.CurrentPassenger);
        Assert.True(QuestManager.Instance.IsCounting);
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick();
        Game.RunUntil(() => CoreManager.Instance != null && CoreManager.Instance != core);
        Game.Frames(5);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.True(MainManager.Instance.TutorialShowed);
        Assert.False(CoreManager.Instance.MyTutorialClass.MyGameObject.activeSelf);
    }

    /// <summary>
    /// Unlike the test above, the gas is pressed again after the lane change. The tutorial must
    /// still stop at Brake even though the taxi reaches the rider fast.
    /// </summary>
    [Fact]
    public void TheTutorialAsksForTheBrakeWhenTheTaxiReachesTheRiderFast()
    {
        CoreManager core = MapGame.Enter(false);
        TutorialClass tutorial = core.MyTutorialClass;
        GamePlayHUD hud = core.MyGamePlayHUD;
        SubDialogSystem.Instance.myWindow.OnPositiveButtonClick(); // the welcome message
        hud.OnGasAccButtonClick_Down(); // the engine starts
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.Acc, 1000);
        hud.OnGasAccButtonClick_Down();
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.ChangeLine, 1000);
        MapGame.Swipe(core, SwipeX.Right);
        Game.Frames(1);
        hud.OnGasAccButtonClick_Down(); // full gas on to the rider
        Game.RunUntil(() => tutorial.CurrentState == TutorialClass.State.Brake, 6000);
    }

    // ---- story minigames

    /// <summary>A saved story at a minigame part (3: the pursuit, part 4; 4: the escape, part 5), then the street menu's story pick: the Map scene with the minigame.</summary>
    static CoreManager EnterStoryMinigame(int part = 3)
    {
        // A first run only to find the active story line's name and to write the saved story keys
        // into this player's PlayerPrefs.
        Game.Start();
        string line = StoryManager.Instance.ActiveStoryLine.name;
        // The key built with "-cs" holds the story part. The default 3 gives the pursuit, as the
        // tests below assert.
        PlayerData.SetInt(line + "-cs", part);
        PlayerData.SetInt(line + "irs", 1);
        MainManager.Instance.TutorialShowed = true;
        // Saved before Restart, because Restart boots a second run that reads the same PlayerPrefs
        // file.
        PlayerPrefs.Save();
        Game.Restart();
        // SelectCar, the story pick, rather than SelectCarAndGoToFreeMode, which MapGame.Enter
        // uses.
        Object.FindObjectOfType<Nim_UI_SelectCarPage>().SelectCar();
        Game.RunUntil(() => CoreManager.Instance != null && SceneManager.GetActiveScene().name == "Map");
        Game.Frames(5);
        CoreManager core = CoreManager.Instance;
        // Only the pursuit waits for the engine start. The escape (part 4) is returned as it is.
        if (core.IsMinigamePersuit)
        {
            core.MyGamePlayHUD.OnGasAccButtonClick_Down(); // the engine starts (the escape starts with it running)
            Game.RunUntil(() => core.MyCarController.CurrentCarState == CarState.Idle, 600);
        }
        return core;
    }

    [Fact]
    public void KeepingThePursuedCarInSightToTheGoalDoesTheStoryPart()
    {
        CoreManager core = EnterStoryMinigame();
        Assert.True(core.IsMinigamePersuit);
        Assert.Equal(100f, Nim_Manager.Instance.MinigamesFullDistance);
        Assert.False(core.FreezeNimMinigamePersuit);
        ObstacleCar chased = core.MinigamePersuitCar;
        Assert.InRange(chased.MyTransform.position.z - core.MyCarController.CarTransform.position.z, 9f, 11f); // put 10 m ahead of the taxi's body
        // Holds the gap between 14 and 16 m by pressing or releasing the gas, as a player would.
        // For example, a gap of 17 with no gas presses it, a gap of 13 with gas releases it, and a
        // gap of 15 keeps the gas as it is. The loop ends when the story leaves part 3, or fails
        // after 3000 frames.
        Game.RunUntil(() =>
        {
            if (StoryManager.Instance.ActiveStoryLine.CurrentStory != 3)
                return true;
            Assert.Equal(GameState.Play, core.CurrentGameState);
            float gap = chased.MyTransform.position.z - core.MyCarController.CarTransform.position.z;
            bool gas = core.MyCarController.CurrentCarState == CarState.SpeedUp;
            if (gap > 16 && !gas)
                core.MyGamePlayHUD.OnGasAccButtonClick_Down(); // the player keeps the car in sight
            else if (gap < 14 && gas)
                core.MyGamePlayHUD.OnGasAccButtonClick_Up();
            return false;
        }, 3000);
        Assert.Equal(4, StoryManager.Instance.ActiveStoryLine.CurrentStory);
        Game.RunUntil(() => CoreManager.Instance != core && CoreManager.Instance != null); // the next part, the escape, reloads the Map
        Game.Frames(2);
        Assert.True(CoreManager.Instance.IsMinigameEscape);
    }

    [Fact]
    public void TheChaseIsLostFiveSecondsOutOfRange()
    {
        CoreManager core = EnterStoryMinigame();
        // No gas is pressed after the engine start, so the taxi stays behind and the minigame's
        // timer appears.
        Game.Frames(100); // idling, the pursued car pulls away
        Assert.True(core.TimerMinigame.MyGameObejct.activeSelf);
        Assert.Equal(GameState.Play, core.CurrentGameState);
        Game.RunUntil(() => core.CurrentGameState == GameState.GameOver, 400);
        // The result records why the chase was lost: the car was too far.
        Assert.Equal(ObstacleCar.Nim_MinigamePersuit_CarState.Far, core.MinigamePersuitGameOverResult);
        // A lost chase leaves the story at the same part.
        Assert.Equal(3, StoryManager.Instance.ActiveStoryLine.CurrentStory);
    }

    [Fact]
    public void TheChaserCatchingUpEndsTheEscape()
    {
        CoreManager core = EnterStoryMinigame(4);
        Assert.True(core.IsMinigameEscape);
        GamePlayHUD hud = core.MyGamePlayHUD;
        // Keeps the taxi between 30 and 33 by pressing or releasing the gas, below the chaser's
        // speed, until the state leaves Play.
        Game.RunUntil(() =>
        {
            float speed = core.MyCarController.Speed; // the player drives slower than the chaser ((max + min) / 1.8, 39 here)
            if (speed < 30 && core.MyCarController.CurrentCarState != CarState.SpeedUp)
                hud.OnGasAccButtonClick_Down();
            else if (speed > 33 && core.MyCarController.CurrentCarState == CarState.SpeedUp)
                hud.OnGasAccButtonClick_Up();
            return core.CurrentGameState != GameState.Play;
        }, 1500);
        Assert.Equal(GameState.GameOver, core.CurrentGameState);
        Assert.True(Mathf.Abs(core.Minigame_Esacpe_Car.MyTransform.position.z - core.MyCarController.CarTransform.position.z) < 0.1f); // caught up
        // The escape ended before the full distance was driven, and the story stays at part 4.
        Assert.True(core.Minigame_CurrentDistance < Nim_Manager.Instance.MinigamesFullDistance);
        Assert.Equal(4, StoryManager.Instance.ActiveStoryLine.CurrentStory);
    }

    // ---- radio

    [Fact]
    public void TheRadioPlaysFromTheEngineStartAndSkipsOnTheButton()
    {
        CoreManager core = MapGame.Enter();
        RadioSystem radios = RadioSystem.Instance;
        // The clip names come from the radio's data and are asserted here so that the turn-taking
        // below has a known set to work on.
        Assert.Equal(new[] { "Music1", "Music2" }, radios.RadioMusics.Select(p => p.name));
        Assert.Equal(new[] { "Voice1", "Voice2" }, radios.RadioVoices.Select(p => p.name));
        Assert.Equal(new[] { "EidVoice1" }, radios.EidRadioVoices.Select(p => p.name));

        RadioPlayer radio = core.MyRadioPlayer;
        core.MyGamePlayHUD.OnGasAccButtonClick_Down();
        Game.RunUntil(() => radio.TurnOn, 600); // the engine started: CoreManager.StartMovingCar
        AudioSource source = radio.MyAudioSource;
        // The clip is the music currently selected in DataBase.
        Assert.Same(DataBase.Instance.Musics[DataBase.Instance.CurrentMusicSelected].AudioClip, source.clip);
        Assert.True(source.isPlaying);
        Game.Frames(50);
        // ChangeMusic stops the source at once, and the next frame plays music again because the
        // radio's time has not come yet.
        core.MySystemHUD.ChangeMusic();
        Assert.False(source.isPlaying);
        Game.Frames(1);
        Assert.True(source.isPlaying); // before the radio's time the music starts again
        Assert.Equal(RadioState.Music, radio.CurrentState);

        // the voices come in turn, none again before the other, and the key keeps the last ones
        string first = radio.GetRadioRandom().name, second = radio.GetRadioRandom().name;
        Assert.NotEqual(first, second);
        // The key keeps the last voice played followed by a comma. Here that is second alone,
        // since first is no longer in it.
        Assert.Equal(second + ",", PlayerData.GetString("RadioPlayList", ""));
        // With two voices, and neither allowed again before the other, the third draw has to be
        // the first voice.
        Assert.Equal(first, radio.GetRadioRandom().name);
    }

    [Fact]
    public void WithOneVoiceTheRadioPlaysItEachTime()
    {
        CoreManager core = MapGame.Enter();
        // With one voice left, no other voice can be chosen, so the same one must come back each
        // time.
        RadioSystem.Instance.RadioVoices.RemoveAt(1); // the title data names one voice
        RadioPlayer radio = core.MyRadioPlayer;
        Assert.Equal("Voice1", radio.GetRadioRandom().name);
        Assert.Equal("Voice1", radio.GetRadioRandom().name);
    }
}
