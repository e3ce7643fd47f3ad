/*
 * Runs the store screen as a singleton. It loads each tab as its own additive scene named "Store_"
 * plus the tab's Name, moves a highlight onto the chosen tab button, and now and then fires the
 * Narm trigger on random tab animators. Static fields set before the store opens choose the
 * starting tab, item and discount. Tab scenes read them in Start and register through TapLoaded,
 * which lets the next switch unload them. OnDisable resets those statics, so each store visit must
 * set them again.
 */
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class StoreScene : MonoBehaviour
{
    private static StoreScene _refrence;

    public static StoreScene Instance
    {
        get
        {
            return _refrence;
        }
    }

    public Canvas MyCanvas;

    public GraphicRaycaster MyRaycaster;

    public StoreAudioManager MyAudioManager;


    #region store tabs

    public static StoreTabs DefultTab;

    public static StoreTabs OfferTab;

    /// <summary>
    /// -1 means no particular item; tabs then show the player's current selection.
    /// </summary>
    public static int TabItemId = -1;

    [System.Serializable]
    public class StoreTabClass
    {
        public string Name;

        public int id;

        public Animator SwitchAnimator;

        public GameObject SelectedImage;

        public StoreTabs Type;
    }

    public StoreScene.StoreTabClass[] MyStoreTabs;

    private StoreTabs _currentStoreTab;
    public StoreTabs CurrentStoreTab
    {
        get
        {
            return this._currentStoreTab;
        }
        set
        {
            this._currentStoreTab = value;
            // Each switch unloads and destroys the tab registered through TapLoaded, then loads
            // the new one. LoadTabCount counts these loads so a tab can tell the first load of the
            // visit (count 1) from later ones.
            for (int i = 0; i < this.MyStoreTabs.Length; i++)
            {
                if (value == this.MyStoreTabs[i].Type)
                {
                    if (this.CurrentStoreTabClass != null)
                    {
                        SceneManager.UnloadSceneAsync(this.CurrentStoreTabClass.MyGameObject.scene);
                        UnityEngine.Object.Destroy(this.CurrentStoreTabClass.MyGameObject);
                    }
                    this.LoadTabCount++;
                    SceneManager.LoadScene("Store_" + this.MyStoreTabs[i].Name, UnityEngine.SceneManagement.LoadSceneMode.Additive);
                    this.SetActiveImgPos(this.MyStoreTabs[i].SelectedImage.GetComponent<RectTransform>());
                    // Move is not triggered when the animator is already heading into SwitchMove,
                    // so it is not queued twice.
                    if (!this.MyStoreTabs[i].SwitchAnimator.GetNextAnimatorStateInfo(0).IsName("SwitchMove"))
                    {
                        this.MyStoreTabs[i].SwitchAnimator.SetTrigger("Move");
                    }
                }
                else
                {
                    // Only the other tabs are cleared here. The chosen tab's image supplies the
                    // layout that is copied into MyActiveImageRect.
                    this.MyStoreTabs[i].SelectedImage.SetActive(false);
                }
            }
        }
    }

    public StoreTab CurrentStoreTabClass;

    public int LoadTabCount;

    public bool CurrentTabIsOffer
    {
        get
        {
            // True when the tab on screen is the one the store opened on, which is the tab that
            // TabItemId and any offer are set for.
            return StoreScene.DefultTab == this._currentStoreTab;
        }
    }

    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
        // 初始化页面标记
        StoreScene.DefultTab = StoreTabs.MyCars;
        StoreScene.TabItemId = -1;
        StoreScene.PriceObjectOffer = 0;
    }

    #endregion

    #region statistics
    private bool _canBackToMneu;
    #endregion

    void Start()
    {
        this.LoadTabCount = 0;
        this.CurrentStoreTab = StoreScene.DefultTab;
        StoryManager.Instance.HideStoryTitle();
    }

    public RectTransform MyActiveImageRect;

    #region Random Change Tabs Show

    public static float PriceObjectOffer = 0;

    public float SceneTime;

    public float LastTimeChangeTab;

    public float RandomMoveTime;

    public bool CanMove;

    void Update()
    {
        this.SceneTime += Time.deltaTime;
        // Once RandomMoveTime seconds pass with no tab click or earlier burst, one WaitForMove run
        // starts; CanMove blocks another run until it ends.
        if (this.LastTimeChangeTab + this.RandomMoveTime < this.SceneTime && !this.CanMove)
        {
            this.CanMove = true;
            base.StartCoroutine(this.WaitForMove());
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.ExitStore, string.Empty, string.Empty, null);
        }
    }

    IEnumerator WaitForMove()
    {
        // The integer Random.Range excludes its upper bound, so indexes run from 0 to 6 and
        // MyStoreTabs needs at least seven entries.
        int a = UnityEngine.Random.Range(0, 7);
        if (!this.MyStoreTabs[a].SwitchAnimator.GetNextAnimatorStateInfo(0).IsName("SwitchMove"))
        {
            this.MyStoreTabs[a].SwitchAnimator.SetTrigger("Narm");
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));
        int b;
        for (; ; )
        {
            // Draws again until the second pick differs from the first.
            b = UnityEngine.Random.Range(0, 7);
            if (b != a)
            {
                break;
            }
        }
        if (!this.MyStoreTabs[b].SwitchAnimator.GetNextAnimatorStateInfo(0).IsName("SwitchMove"))
        {
            this.MyStoreTabs[b].SwitchAnimator.SetTrigger("Narm");
        }
        yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));
        int c;
        for (; ; )
        {
            // Only the previous pick is excluded here, so the third pick can match the first.
            c = UnityEngine.Random.Range(0, 7);
            if (b != c)
            {
                break;
            }
        }
        if (!this.MyStoreTabs[c].SwitchAnimator.GetNextAnimatorStateInfo(0).IsName("SwitchMove"))
        {
            this.MyStoreTabs[c].SwitchAnimator.SetTrigger("Narm");
        }
        this.CanMove = false;
        // Restarting the idle timer here spaces the bursts RandomMoveTime seconds apart.
        this.LastTimeChangeTab = this.SceneTime;
        yield break;
    }

    #endregion

    #region events

    /// <summary>
    /// Call before opening the store. The opening tab then shows item id with its price cut by the
    /// fraction offer; for example, 0.25 turns 1000 into 750.
    /// </summary>
    public static void SetStaticOffer(StoreTabs tab, int id, float offer)
    {
        StoreScene.DefultTab = tab;
        StoreScene.TabItemId = id;
        StoreScene.PriceObjectOffer = offer;
    }

    public static void SetStaticShowItem(StoreTabs tab, int id)
    {
        StoreScene.DefultTab = tab;
        StoreScene.TabItemId = id;
    }

    public void ShowTabMyCarItemCar(int carId)
    {
        this.CurrentStoreTab = StoreTabs.MyCars;
        StoreTabMyCars.ShowSpecialCar = true;
        StoreTabMyCars.ShowCurrentCarId = carId;
    }

    public void OnTabsClick(int a)
    {
        // A click on the tab already shown does nothing, so its scene is not reloaded. A real
        // switch also resets the idle timer.
        if (this.CurrentStoreTab != this.MyStoreTabs[a].Type)
        {
            this.CurrentStoreTab = this.MyStoreTabs[a].Type;

            this.LastTimeChangeTab = this.SceneTime;
            this.MyAudioManager.Play(StoreFsx.Tap);
        }
    }

    public void SetActiveImgPos(RectTransform a)
    {
        // Copying anchors and offsets lays the shared highlight exactly over the clicked tab's
        // selected image.
        this.MyActiveImageRect.offsetMin = a.offsetMin;
        this.MyActiveImageRect.offsetMax = a.offsetMax;
        this.MyActiveImageRect.anchorMax = a.anchorMax;
        this.MyActiveImageRect.anchorMin = a.anchorMin;
    }

    public void TapLoaded(StoreTab tab)
    {
        this.CurrentStoreTabClass = tab;
        // Menu music is muted only while a Musics or Horns tab is loaded and is turned back on for
        // every other tab.
        if (tab.MyType == StoreTabs.Musics || tab.MyType == StoreTabs.Horns)
        {
            MainManager.Instance.MyMenuMusic.Mute = true;
        }
        else
        {
            MainManager.Instance.MyMenuMusic.Mute = false;
        }
    }

    public void OnCloseClick()
    {
        MainManager.Instance.MyMenuMusic.Mute = false;

        this.MyAudioManager.Play(StoreFsx.Click);
        Debug.Log(PlayerInformation.Instance.AvailbleLastCar());
        // If the last selected car is usable, it becomes the match car and the previous scene
        // loads; otherwise the menu loads.
        if (PlayerInformation.Instance.AvailbleLastCar())
        {
            MainManager.Instance.CurrentMacth.Car = PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.LastCarSelected];
            SceneLoader.Instance.Load(SceneLoader.Instance.LastScene);
        }
        else
        {
            SceneLoader.Instance.Load(Scenes.Menu);
        }

    }

    #endregion

    public void DeafctiveCanvas()
    {
        // Sending the canvas to display index 1 takes it off the main display 0, and disabling the
        // raycaster stops it from taking clicks. ActiveCanvas undoes both.
        MyCanvas.targetDisplay = 1;
        MyRaycaster.enabled = false;
    }

    public void ActiveCanvas()
    {
        MyCanvas.targetDisplay = 0;
        MyRaycaster.enabled = true;
    }
}
