// The start: what the Unity player does for this game and no more. It registers each scene the code loads as the
// list of the game's scripts that sit in it, loads the boot scene and runs the frame loop, playing the few animation
// clips the scripts wait on (the boot splash, the black page between scenes and a road coin's take).
using System;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Host
{
    // The store tabs (StoreScene.MyStoreTabs names) and the scripts of each Store_<tab> scene: the tab, then the
    // panels it opens (the repair page; the newspaper and the visit of a second-hand car).
    static readonly (string, Type[])[] storeTabs =
    {
        ("MyCars", new[] { typeof(StoreTabMyCars), typeof(StoreMyCarRepairPage) }),
        ("ShopCar", new[] { typeof(StoreCarShop), typeof(Rozname), typeof(StoreVisit) }),
        ("Driver", new[] { typeof(StoreTabDriver) }), ("SpecialItems", new[] { typeof(StoreTabSpecialThings) }),
        ("Decorations", new[] { typeof(StoreTabDecorations) }), ("Musics", new[] { typeof(StoreTabMusics) }),
        ("Horns", new[] { typeof(StoreTabHorn) }), ("Clothes", new[] { typeof(StoreTabClothes) }),
    };

    static bool _blackPageShown;

    public static void RegisterScenes()
    {
        Engine.RegisterScene("Boot", new[] { typeof(SceneLoader), typeof(ElroriaBlackPageAnimatorScript) }, typeof(FirstLoading));
        // Loader: one object that keeps itself (DontDestroyOnLoadScript) carrying the persistent singletons.
        Engine.RegisterScene("Loader", new[]
        {
            typeof(DontDestroyOnLoadScript), typeof(MainManager), typeof(DataBase), typeof(PlayerInformation),
            typeof(UserManager), typeof(NecessaryInfo), typeof(QuestManager), typeof(QuestSettings),
            typeof(SytaVel.LeagueSystem), typeof(SytaVel.TimeService), typeof(LeagueRewards), typeof(CoinSystem),
            typeof(SubDialogSystem), typeof(SettingsInformation), typeof(StatisticsData), typeof(Unique),
            typeof(CalendarSystem), typeof(WorldTime), typeof(DailyRewardSystem), typeof(FeaturesSystem),
            typeof(InterestialAdManager), typeof(DgAdHelper), typeof(Nim_Manager),
            typeof(StoryManager), typeof(StoryLine), typeof(GameTimeManager), typeof(RadioSystem),
            typeof(NickNameSettings), typeof(Tools), typeof(ShowThingsSystem), typeof(ExtraRewards), typeof(GiftBase),
            typeof(OfferMaker), typeof(RepairBodySystem), typeof(RepairPageUI), typeof(MenuMusic),
            typeof(PlayfabDictionary), typeof(SytaVel.FetchGifts),
        }, new[] { typeof(AndroidBridge), typeof(InAppPurchases) },
            new[] { typeof(StoreCoinTab), typeof(DontDestroyOnLoadScript) }); // the coin store's packs (CoinStore.ShopTab)
        Engine.RegisterScene("Menu", typeof(MenuScene), typeof(Nim_MainMenuManager), typeof(LeagueManager), typeof(AsgharManager),
            typeof(LoginPageMenu), typeof(LogoPageScript), typeof(MenuFirstPageScript), typeof(SelectCarPanel), typeof(SettingsPage_ui_nim));
        // Map: CoreManager (its fields bring the environment, HUDs, swipe and tutorial) and the singletons the run reaches
        // through Instance alone; the swipe area (a UI rect) carries its TouchPad.
        Engine.RegisterScene("Map", typeof(CoreManager), typeof(AudioManager), typeof(CarAudioSystem), typeof(DriverVoices),
            typeof(MulctManager), typeof(BumpNotfication), typeof(CoinAudio), typeof(BorderColorSystem), typeof(Avatar),
            new[] { typeof(RectTransform), typeof(SwipeSystem), typeof(TouchPad) });
        Engine.RegisterScene("Store", typeof(StoreScene), typeof(IAmLoaded));
        foreach ((string tab, Type[] scripts) in storeTabs)
            Engine.RegisterScene("Store_" + tab, scripts);
        // The minigames no game scene loads, each a scene of its own; a touch area carries its UiObject and collider.
        Engine.RegisterScene("FlatTyre", typeof(FlatTire), typeof(FlatTyreCameraManager), typeof(FlatTyreMiniGame), typeof(JackHint),
            new[] { typeof(FlatTyreJackModel), typeof(UiObject), typeof(BoxCollider) }, new[] { typeof(JackTouchPad), typeof(UiObject), typeof(BoxCollider) },
            new[] { typeof(FlatTyreWrench), typeof(UiObject), typeof(BoxCollider) }, new[] { typeof(Ghoti), typeof(UiObject), typeof(BoxCollider) },
            new[] { typeof(FlatTireObejct), typeof(UiObject), typeof(BoxCollider) }, new[] { typeof(NewTire), typeof(UiObject), typeof(BoxCollider) });
        Engine.RegisterScene("Park", typeof(ParkMiniGame), typeof(ParkAnimator));
        Engine.RegisterScene("TopDown", typeof(TopDownGamePlay), typeof(TopDownCarMove),
            new[] { typeof(TopDownCarController), typeof(UiObject), typeof(BoxCollider) });
        // The maker's other-games page, a scene of its own too: its list from the products host, its page a prefab.
        Engine.RegisterScene("OtherGames", typeof(SytaVel.SytaVelProduct));
    }

    /// <summary>Registers the scenes and loads the boot scene, as the player does at launch.</summary>
    public static void Boot()
    {
        _blackPageShown = false;
        RegisterScenes();
        SceneManager.LoadScene(0);
    }

    /// <summary>One frame, then the clips' events that fall in it.</summary>
    public static void Frame()
    {
        Engine.Step();
        FirstLoading splash = UnityEngine.Object.FindObjectOfType<FirstLoading>();
        if (splash != null)
            splash.EndAnimation = true; // the splash clip sets it at its end
        if (CoreManager.Instance != null)
            foreach (EnvironmentObject item in CoreManager.Instance.MyEnvironmentAdmin.CoinDetail.Maker.Pool.Items)
            {
                Animator take = ((Coin)item).MyAnimator;
                if (take.GetBool("Take"))
                {
                    take.SetBool("Take", false); // the trigger the take clip consumes
                    item.GetComponent<EndAnimationCoin>().EndAnimation(); // the clip's end event: the coin back to its pool
                }
            }
        SceneLoader loader = SceneLoader.Instance;
        if (loader == null)
            return;
        ElroriaBlackPageAnimatorScript blackPage = loader.GetComponent<ElroriaBlackPageAnimatorScript>();
        bool show = loader.BlackPageAnimator.GetBool("Show");
        if (show != _blackPageShown)
        {
            _blackPageShown = show;
            if (show)
                blackPage.EndShowing();
            else
                blackPage.EndHiding();
        }
    }

    /// <summary>Runs frames until Application.Quit or the count; returns the frames run.</summary>
    public static int Run(int frames)
    {
        int n = 0;
        while (n < frames && !Engine.QuitRequested)
        {
            Frame();
            n++;
        }
        return n;
    }
}
