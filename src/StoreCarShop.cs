/*
 * Drives the car store tab. On Start it collects the cars from DataBase that are store-listed with
 * a nonzero price, records the largest value of each stat for slider scaling, lays out one button
 * per car in a scroll strip and shows the chosen car. MakeNewCar is the hub that every navigation,
 * purchase and dialog path calls: it swaps the 3D model, refreshes the texts, offer and timer
 * state and, when asked, starts the strip scroll animation. Update then eases the four stat
 * sliders and the strip toward their targets each frame and refreshes the countdown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static DataBase;

public class StoreCarShop : StoreTab
{
    /// <summary>
    /// Index into MyCars of the car on display; the dialog and advertise handlers also use it
    /// directly as an index into PlayerInformation.Instance.PlayerCar.
    /// </summary>
    public int CurrentShowedCarNumber;
    public Transform CurrentCarTransform;
    public GameObject CurrentCarObject;
    public Canvas MyCanvas;
    public GraphicRaycaster MyRaycaster;
    public Animator RoznameAnimator;
    public GameObject Rozname;
    public GameObject TimerSabtenam;
    public GameObject SabtNamButtonObj;

    public GameObject VisitSystemGameObject;
    public StoreVisit MyStoreVisitSystem;

    public Transform MakeTransform;
    public Transform CylandrTransform;
    /// <summary>
    /// Bounds for the pedestal's x position, chosen in Start from the screen aspect ratio.
    /// </summary>
    public float minX;
    public float maxX;

    public Slider[] CarDetailsSliders;
    /// <summary>
    /// Overwritten in Start with the largest MaxSpeed among MyCars; the other three ranges follow
    /// the same rule and divide the slider targets in Update.
    /// </summary>
    public float MaxSpeedRange;
    public float AccTimeRange;
    public float BrakeTimeRange;
    public float BobyStrongRange;

    public RectTransform CarsShowActiveGreen;
    public RectTransform CarsShowScrollBarContent;
    public RectTransform ViewPortRect;
    /// <summary>
    /// Rebuilt in Start with one instantiated button per MyCars entry, in the same order, so a
    /// button index is a MyCars index.
    /// </summary>
    public RectTransform[] CarsButton;

    public Camera[] MyCameras;
    public Image AdvertiseImage;

    public Text NameCarText;
    public Text PriceCarText;
    public Text SabteNamPriceText;
    public Text TimerSabtenamText;
    public Text CarClassText;
    public Sprite ActiveAdvertiseSprite;
    public Sprite DeactiveAdvertiseSprite;

    bool ChangeConsumbaleValueLerp;
    float[] catchValue;

    public Text OfferText;
    public GameObject OfferObj;
    public bool OfferMode;

    /// <summary>
    /// Filled in Start from DataBase.Instance.Car with cars that are AvailableInStore and have a
    /// nonzero Price; Start only appends, so it relies on the list starting empty.
    /// </summary>
    public List<CarItem> MyCars;

    /// <summary>
    /// Scroll-strip animation state: t is elapsed time, cathPosX the start x and targetPosX the end
    /// x; MakeNewCar turns lerping on and Update turns it off.
    /// </summary>
    float t;
    bool lerping;
    float cathPosX;
    float targetPosX;

    public void Start()
    {
        InputManager.InputCamerasArr = MyCameras;
        InputManager.SetActiveUIGroups(new UiGroups[] { UiGroups.General });
        StoreScene.Instance.TapLoaded(this);
        // Unsubscribed again in OnDisable.
        SubDialogSystem.Instance.OnSubDialogClick += Instance_OnSubDialogClick;
        float percentS = ((float)Screen.width / (float)Screen.height);
        // Maps the aspect ratio to a 0..1 blend: width/height of 1.33 gives 0 and about 1.77 gives
        // 1, and Mathf.Lerp clamps beyond that, so narrower screens use minX and wider ones maxX.
        percentS = ((percentS - 1.33f) / 0.43999994f);
        Vector3 k = CylandrTransform.position;
        k.x = Mathf.Lerp(minX, maxX, percentS);
        CylandrTransform.position = k;
        for (int i = 0; i < DataBase.Instance.Car.Length; i++)
        {
            if (DataBase.Instance.Car[i].AvailableInStore && DataBase.Instance.Car[i].Price != 0)
            {
                MyCars.Add(DataBase.Instance.Car[i]);
            }
        }
        // Needs at least one store car, since MyCars[0] throws on an empty list. Each of the four
        // loops keeps one stat's maximum, so the best car's slider target in Update is 0.1 + 1 =
        // 1.1.
        MaxSpeedRange = MyCars[0].MaxSpeed;
        for (int i = 0; i < MyCars.Count; i++)
        {
            if (MaxSpeedRange < MyCars[i].MaxSpeed)
            {
                MaxSpeedRange = MyCars[i].MaxSpeed;
            }
        }

        AccTimeRange = MyCars[0].AccelerationTime;
        for (int i = 0; i < MyCars.Count; i++)
        {
            if (AccTimeRange < MyCars[i].AccelerationTime)
            {
                AccTimeRange = MyCars[i].AccelerationTime;
            }
        }

        BrakeTimeRange = MyCars[0].BrakeTime;
        for (int i = 0; i < MyCars.Count; i++)
        {
            if (BrakeTimeRange < MyCars[i].BrakeTime)
            {
                BrakeTimeRange = MyCars[i].BrakeTime;
            }
        }

        BobyStrongRange = MyCars[0].BodyStrong;
        for (int i = 0; i < MyCars.Count; i++)
        {
            if (BobyStrongRange < MyCars[i].BodyStrong)
            {
                BobyStrongRange = MyCars[i].BodyStrong;
            }
        }
        CarsButton = new RectTransform[MyCars.Count];

        // With up to four buttons the content's left offset is zeroed; otherwise its width becomes
        // 75 + 100 per button, e.g. 6 buttons give 675, matching button centres at 50, 150, ...,
        // 550 set below.
        if (CarsButton.Length <= 4)
        {
            Vector2 offsetMin = CarsShowScrollBarContent.offsetMin;
            offsetMin.x = 0;
            CarsShowScrollBarContent.offsetMin = offsetMin;
        }
        else
        {
            Vector2 sizeDelta = CarsShowScrollBarContent.sizeDelta;
            sizeDelta.x = 75 + CarsButton.Length * 100;
            CarsShowScrollBarContent.sizeDelta = sizeDelta;
        }

        // The strip starts scrolled fully left.
        Vector3 anchoredPosition = CarsShowScrollBarContent.anchoredPosition;
        anchoredPosition.x = 0;
        CarsShowScrollBarContent.anchoredPosition = anchoredPosition;

        for (int i = 0; i < CarsButton.Length; i++)
        {
            // SetValue gives each button its index i, so its click reports the matching MyCars
            // entry.
            CarsButton[i] = GameObject.Instantiate(MyCars[i].Store3DPrefab).GetComponent<RectTransform>();
            CarsButton[i].GetComponent<StoreCarButton>().MyImage.image.sprite = MyCars[i].DefultSprite;
            CarsButton[i].GetComponent<StoreCarButton>().SetValue(i, this);
            // Scale and anchored position are set after reparenting so that they are relative to
            // the scroll content.
            CarsButton[i].parent = CarsShowScrollBarContent;
            CarsButton[i].localScale = new Vector2(1f, 1f);
            Vector3 y = CarsButton[i].anchoredPosition;
            y.x = 50 + i * 100;
            y.y = 0f;
            CarsButton[i].anchoredPosition = y;
        }

        // The requested item applies only when this tab is the default one and is the first tab
        // loaded. -1 selects the first car; other ids are taken only when below
        // DataBase.Instance.Horns.Length, otherwise the serialized value stays.
        if (StoreScene.DefultTab == MyType && StoreScene.Instance.LoadTabCount == 1)
        {
            if (StoreScene.TabItemId != -1)
            {
                if (StoreScene.TabItemId < DataBase.Instance.Horns.Length)
                {
                    CurrentShowedCarNumber = StoreScene.TabItemId;
                }
            }
            else
            {
                CurrentShowedCarNumber = 0;
            }
        }

        // Passing true also moves the highlight and scrolls the strip to the selected button.
        MakeNewCar(CurrentShowedCarNumber, true);
    }

    private void OnDisable()
    {
        SubDialogSystem.Instance.OnSubDialogClick -= Instance_OnSubDialogClick;
    }
    /// <summary>
    /// Runs on every sub-dialog click while subscribed. With arg1 0 and a true arg2, every player
    /// car is reset to Usable and then only the current one is set to IsAdvertised; any other arg1
    /// with true sets the current car back to Usable. The view is always rebuilt afterwards,
    /// without scrolling.
    /// </summary>
    private void Instance_OnSubDialogClick(int arg1, bool arg2)
    {
        if (arg1 == 0)
        {
            if (arg2)
            {
                for (int i = 0; i < PlayerInformation.Instance.PlayerCar.Count; i++)
                {
                    PlayerInformation.Instance.PlayerCar[i].CurrentAvailblity = CarAvailblity.Usable;
                }
                PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity = CarAvailblity.IsAdvertised;
            }
        }
        else
        {
            if (arg2)
            {
                PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity = CarAvailblity.Usable;
            }
        }
        MakeNewCar(CurrentShowedCarNumber, false);
    }

    private void Update()
    {
        // Each slider eases toward 0.1 + stat / largest stat at a rate of deltaTime * 6; e.g. a
        // MaxSpeed of 150 against a largest of 200 gives a target of 0.85.
        CarDetailsSliders[0].value = Mathf.Lerp(CarDetailsSliders[0].value, 0.1f + MyCars[CurrentShowedCarNumber].MaxSpeed / MaxSpeedRange, Time.deltaTime * 6);
        CarDetailsSliders[1].value = Mathf.Lerp(CarDetailsSliders[1].value, 0.1f + MyCars[CurrentShowedCarNumber].AccelerationTime / AccTimeRange, Time.deltaTime * 6);
        CarDetailsSliders[2].value = Mathf.Lerp(CarDetailsSliders[2].value, 0.1f + MyCars[CurrentShowedCarNumber].BrakeTime / BrakeTimeRange, Time.deltaTime * 6);
        CarDetailsSliders[3].value = Mathf.Lerp(CarDetailsSliders[3].value, 0.1f + MyCars[CurrentShowedCarNumber].BodyStrong / BobyStrongRange, Time.deltaTime * 6);

        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            MakeNewCar(CurrentShowedCarNumber);
        }

        if (lerping)
        {
            t += Time.deltaTime;
            Vector2 ss = CarsShowScrollBarContent.anchoredPosition;
            // t * 2 makes the strip reach the target after half a second, because Mathf.Lerp
            // clamps its factor at 1; the within-1-unit check then ends the animation.
            ss.x = Mathf.Lerp(cathPosX, targetPosX, t * 2f);
            CarsShowScrollBarContent.anchoredPosition = ss;
            if (Mathf.Abs(CarsShowScrollBarContent.anchoredPosition.x - targetPosX) < 1f)
            {
                lerping = false;
            }
        }

        // While the timer is visible, its text is refreshed every frame from the remaining time
        // for this car's index in DataBase.Instance.Car. When that time reaches 0 the view is
        // rebuilt, which recomputes whether the timer stays shown.
        if (TimerSabtenam.activeSelf)
        {
            TimerSabtenamText.text = Tools.Instance.TimeToString(PlayerInformation.Instance.TimeToSabtenamCar(System.Array.IndexOf(DataBase.Instance.Car, MyCars[CurrentShowedCarNumber]), true));
            if (PlayerInformation.Instance.TimeToSabtenamCar(System.Array.IndexOf(DataBase.Instance.Car, MyCars[CurrentShowedCarNumber]), true) == 0)
            {
                MakeNewCar(CurrentShowedCarNumber);
            }
        }
    }

    /// <summary>
    /// Swaps the displayed car to MyCars[number] and refreshes every label; numbers at or past
    /// MyCars.Count are ignored. The old model is destroyed first, and the new one is placed at
    /// MakeTransform and parented to the pedestal so it moves with it.
    /// </summary>
    public void MakeNewCar(int number, bool green = false)
    {
        if (number < MyCars.Count)
        {
            if (CurrentCarObject != null)
                Destroy(CurrentCarObject);
            PlayerInformation.Instance.CheckForSabteNamCars();
            CurrentCarTransform = null;
            CurrentShowedCarNumber = number;
            CurrentCarObject = GameObject.Instantiate(MyCars[number].Menu3DPrefab);
            CurrentCarTransform = CurrentCarObject.GetComponent<Transform>();
            CurrentCarTransform.position = MakeTransform.position;
            CurrentCarTransform.rotation = MakeTransform.rotation;
            CurrentCarTransform.parent = CylandrTransform;

            NameCarText.text = MyCars[CurrentShowedCarNumber].FarsiName;
            string tumanPrefix = null;
            // Cash-priced cars get one currency label and no registration button; coin-priced cars
            // get the other label and the button.
            if (MyCars[CurrentShowedCarNumber].CashPrice)
                tumanPrefix = "ﻥﺎﻣﻮﺗ";
            else
                tumanPrefix = "ﻪﻜﺳ";
            if (MyCars[CurrentShowedCarNumber].CashPrice)
            {
                SabtNamButtonObj.SetActive(false);
            }
            else
            {
                SabtNamButtonObj.SetActive(true);
            }
            CarClassText.text = MyCars[CurrentShowedCarNumber].ClassNumber + " ﺱﻼﻛ";
            PriceCarText.text = tumanPrefix + " " + MyCars[CurrentShowedCarNumber].Price.GetStringWithComma();
            // Displays (1 - ratio) * 100 after a percent sign; a ratio of 0.3 shows %70.
            SabteNamPriceText.text = "%" + ((1f - NecessaryInfo.Instance.SabteNamBaTAkhirTakhfifRatio) * 100f);
            CheckForAvailbeSabtenamButton();
            catchValue = new float[4];
            // The offer price shows only when this index equals the requested tab item, the offer
            // tab is current and PriceObjectOffer is nonzero. It is Price minus Price *
            // PriceObjectOffer, rounded, e.g. 1000 with 0.2 gives 800. OfferMode records the
            // result for OnPurchaseClick.
            if (StoreScene.TabItemId == CurrentShowedCarNumber && StoreScene.Instance.CurrentTabIsOffer)
            {
                if (StoreScene.PriceObjectOffer != 0)
                {
                    OfferText.text = tumanPrefix + " " + Mathf.RoundToInt(MyCars[CurrentShowedCarNumber].Price - MyCars[CurrentShowedCarNumber].Price * StoreScene.PriceObjectOffer).GetStringWithComma();
                    OfferObj.SetActive(true);
                    OfferMode = true;
                }
                else
                {
                    OfferObj.SetActive(false);
                    OfferMode = false;
                }
            }
            else
            {
                OfferObj.SetActive(false);
                OfferMode = false;
            }
            // Moves the highlight under the selected button and scrolls the strip so the button
            // sits 70 units in, but never past the right end: the target is the larger of -buttonX
            // + 70 and viewport width - content width.
            if (green)
            {
                Vector2 CarGreenX = CarsShowActiveGreen.anchoredPosition;
                CarGreenX.x = CarsButton[number].anchoredPosition.x;
                CarsShowActiveGreen.anchoredPosition = CarGreenX;
                // With 6 buttons (width 675) and a 400-wide viewport the limit is -275, so button
                // 1 at x 150 scrolls to -80 and button 5 at x 550 is clamped to -275.
                if (-CarsShowScrollBarContent.sizeDelta.x + ViewPortRect.rect.width < -CarsButton[number].anchoredPosition.x + 70f)
                {
                    targetPosX = -CarsButton[number].anchoredPosition.x + 70f;
                }
                else
                {
                    targetPosX = -CarsShowScrollBarContent.sizeDelta.x + ViewPortRect.rect.width;
                }
                // The animation starts from the current scroll position, with t reset.
                cathPosX = CarsShowScrollBarContent.anchoredPosition.x;
                lerping = true;
                t = 0f;
            }
        }
    }

    /// <summary>
    /// The arrows step one car at a time and stop at both ends instead of wrapping.
    /// </summary>
    public void OnRightArrowClick()
    {
        if (CurrentShowedCarNumber < MyCars.Count - 1)
        {
            CurrentShowedCarNumber++;
            MakeNewCar(CurrentShowedCarNumber, true);
        }
    }
    public void OnLeftArrowClick()
    {
        if (CurrentShowedCarNumber > 0)
        {
            CurrentShowedCarNumber--;
            MakeNewCar(CurrentShowedCarNumber, true);
        }
    }

    public void OnClickCarsButton(int number)
    {
        MakeNewCar(number, true);
    }
    /// <summary>
    /// Chooses the dialog from the current player car's state. Usable opens the advertise dialog,
    /// in the variant picked by PlayerInformation.Instance.Adveritised; IsAdvertised opens removal;
    /// other states do nothing. The answer returns through Instance_OnSubDialogClick.
    /// </summary>
    public void OnAdvertiseClick()
    {
        Debug.Log(PlayerInformation.Instance.Adveritised);
        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.Usable)
        {
            if (PlayerInformation.Instance.Adveritised)
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.GoToAdvertiseWithDeleteAnother);
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.GoToAdvertise);
            }
        }
        else if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.IsAdvertised)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.RemoveAdvetise);
        }
    }

    public void OnRoznameClick()
    {
        DataBase.Instance.CheckTimeForRefreshRozname();
        Rozname.SetActive(true);
        // Random.Range with ints excludes the upper bound, so the animator gets 0 or 1.
        RoznameAnimator.SetInteger("Random", Random.Range(0, 2));
        RoznameAnimator.SetBool("Show", true);
    }


    /// <summary>
    /// Callback for the in-app purchase started in OnPurchaseClick. On success it adds the car at
    /// the current index and treats the last PlayerCar entry as the new car when showing it.
    /// </summary>
    void InAppPurchaseDone(int index, bool succesfull, string s)
    {
        if (succesfull)
        {
            PlayerInformation.Instance.AddCar(MyCars[CurrentShowedCarNumber].MyType);
            StoreScene.Instance.ShowTabMyCarItemCar(PlayerInformation.Instance.PlayerCar.Count - 1);
            ShowThingsSystem.Instance.Active(PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].DefultSprite, PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].FarsiName);
            QuestManager.Instance.BoughtSomethingFromStore();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying);
        }
    }
    /// <summary>
    /// There are three paths. Cash-priced cars go through InAppPurchases; coin cars in offer mode
    /// on the offer tab pay the rounded offer price computed as in MakeNewCar; all others pay the
    /// full Price. The coin paths check the balance first and show NotEnoughCoin when it is short,
    /// leaving the coins untouched.
    /// </summary>
    public void OnPurchaseClick()
    {
        if (MyCars[CurrentShowedCarNumber].CashPrice)
        {
            InAppPurchases.Instance.Buy(MyCars[CurrentShowedCarNumber].InAppPurchaseId, InAppPurchaseDone);
        }
        else if (OfferMode && StoreScene.Instance.CurrentTabIsOffer)
        {
            if ((int)MainManager.Instance.Coin - Mathf.RoundToInt(MyCars[CurrentShowedCarNumber].Price - MyCars[CurrentShowedCarNumber].Price * StoreScene.PriceObjectOffer) >= 0)
            {
                MainManager.Instance.Coin -= Mathf.RoundToInt(MyCars[CurrentShowedCarNumber].Price - MyCars[CurrentShowedCarNumber].Price * StoreScene.PriceObjectOffer);
                PlayerInformation.Instance.AddCar(MyCars[CurrentShowedCarNumber].MyType);
                StoreScene.Instance.ShowTabMyCarItemCar(PlayerInformation.Instance.PlayerCar.Count - 1);
                ShowThingsSystem.Instance.Active(PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].DefultSprite, PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].FarsiName);
                QuestManager.Instance.BoughtSomethingFromStore();
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
            }
        }
        else
        {
            if ((int)MainManager.Instance.Coin - MyCars[CurrentShowedCarNumber].Price >= 0)
            {
                MainManager.Instance.Coin -= MyCars[CurrentShowedCarNumber].Price;
                PlayerInformation.Instance.AddCar(MyCars[CurrentShowedCarNumber].MyType);
                StoreScene.Instance.ShowTabMyCarItemCar(PlayerInformation.Instance.PlayerCar.Count - 1);
                ShowThingsSystem.Instance.Active(PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].DefultSprite, PlayerInformation.Instance.PlayerCar[PlayerInformation.Instance.PlayerCar.Count - 1].FarsiName);
                QuestManager.Instance.BoughtSomethingFromStore();
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
            }
        }
    }
    /// <summary>
    /// Charges Price * SabteNamBaTAkhirTakhfifRatio, e.g. 1000 * 0.3 = 300 coins, and registers the
    /// car with its index in DataBase.Instance.Car. It then rebuilds the view so the timer state is
    /// recomputed. The balance check uses the unrounded product and the deduction the rounded one.
    /// A car already in SabteNamI gets the Exit dialog instead.
    /// </summary>
    public void OnSabteNamBaTakhirClick()
    {
        if (MyCars[CurrentShowedCarNumber].CurrentAvailblity != CarAvailblity.SabteNamI)
        {
            if ((int)MainManager.Instance.Coin - MyCars[CurrentShowedCarNumber].Price * NecessaryInfo.Instance.SabteNamBaTAkhirTakhfifRatio >= 0)
            {
                MainManager.Instance.Coin -= Mathf.RoundToInt(MyCars[CurrentShowedCarNumber].Price * NecessaryInfo.Instance.SabteNamBaTAkhirTakhfifRatio);
                PlayerInformation.Instance.AddSabteNamCar(MyCars[CurrentShowedCarNumber].MyType, System.Array.IndexOf(DataBase.Instance.Car, MyCars[CurrentShowedCarNumber]));
                MakeNewCar(CurrentShowedCarNumber);
                StoreScene.Instance.ShowTabMyCarItemCar(PlayerInformation.Instance.PlayerCar.Count - 1);
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SabteNamCarSuccesful);
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
            }
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.Exit);
        }
    }

    public void CheckForAvailbeSabtenamButton()
    {
        bool isReserved = MyCars[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.SabteNamI;
        TimerSabtenam.SetActive(isReserved);
    }

    /// <summary>
    /// Moves this canvas to display 1 and deactivates the store canvas while the visit view is
    /// open; HideVisitSystem restores display 0 and the canvas, so the two calls must pair.
    /// </summary>
    public void ShowVisitSystemCar(CarItem c, int id)
    {
        MyCanvas.targetDisplay = 1;
        StoreScene.Instance.DeafctiveCanvas();
        MyStoreVisitSystem.Init(c, id);
        VisitSystemGameObject.SetActive(true);
    }

    public void HideVisitSystem()
    {
        MyCanvas.targetDisplay = 0;
        StoreScene.Instance.ActiveCanvas();
        VisitSystemGameObject.SetActive(false);
    }
}
