/*
 * Drives the store's owned-cars tab. Start builds one scroll-bar button per car in
 * PlayerInformation.Instance.PlayerCar, picks which car to show, hooks the repair and dialog
 * events, then calls MakeNewCar. MakeNewCar is the single refresh path: it swaps the 3D preview
 * under the cylinder, shows one status page for the car's availability, and resets the repair
 * buttons, body-health, class and advertise labels. Update eases the consumable sliders and the
 * scroll content toward values set by MakeNewCar, and rebuilds the view when a timer panel reaches
 * zero. Nearly every handler ends by calling MakeNewCar with CurrentShowedCarNumber, the index all
 * methods share.
 */
using static DataBase;
using System;
using UnityEngine;
using UnityEngine.UI;
using BankClock;
using CodeStage.AntiCheat.ObscuredTypes;

public class StoreTabMyCars : StoreTab
{

    /// <summary>
    /// Read by Start only when ShowSpecialCar is true; set both before the tab loads to open it on
    /// a chosen car instead of the last selected one.
    /// </summary>
    public static int ShowCurrentCarId = 0;

    public Consumables CurrentConsumable;

    /// <summary>
    /// Start resets this to false after using it, so the request applies to one load only.
    /// </summary>
    public static bool ShowSpecialCar = false;

    public GameObject RepairPage;

    public GameObject TouchPad;

    /// <summary>
    /// Index into PlayerInformation.Instance.PlayerCar of the car on display; handlers read it and
    /// refresh through it.
    /// </summary>
    public int CurrentShowedCarNumber;

    public Transform CurrentCarTransform;

    public GameObject CurrentCarObject;

    public Transform MakeTransform;

    public Transform CylandrTransform;

    /// <summary>
    /// X bounds for the cylinder; Start picks a point between them from the screen's aspect ratio.
    /// </summary>
    public float minX, maxX;

    public Slider[] ConsumableSliders;

    public RectTransform CarsShowActiveGreen;

    public RectTransform CarsShowScrollBarContent;

    public RectTransform ViewPortRect;

    /// <summary>
    /// Rebuilt in Start with one entry per owned car, so index i matches PlayerCar[i] and the index
    /// given to that button's SetValue.
    /// </summary>
    public RectTransform[] CarsButton;

    public Camera[] MyCameras;

    public Image AdvertiseImage;

    public Text AdvertiseText;

    public GameObject AdvertiseTickObj;

    public Sprite ActiveAdvertiseSprite;

    public Sprite DeactiveAdvertiseSprite;

    public GameObject PanelRepair;

    public GameObject PanelNotAvailbe;

    public GameObject BodyRepairingPage;

    public GameObject IsAdirtisedPage;

    public Text TimeToAvailbeCar;

    public Text TimeOfBodyRepairing;

    public Clock TimerAvailbeCar;

    public Clock TimerBodyRepairing;

    public Text RepairBodyButtonText;

    public Text HealthBodyText;

    public Button[] RepairsButton;

    public Button RepairBodyButton;

    public GameObject RepairBodyObj;

    public Text CarClassNumberText;

    public GameObject AgahiGameObject;

    public Button AgagiButton;

    /// <summary>
    /// Set by MakeNewCar; while true, Update eases the four sliders toward the shown car's
    /// consumable values.
    /// </summary>
    private bool ChangeConsumbaleValueLerp;

    private float[] catchValue;

    public EasterEggConsumableRepairButton OilEgg;

    public EasterEggConsumableRepairButton PileEgg;

    public EasterEggConsumableRepairButton TireEgg;

    public EasterEggConsumableRepairButton BreakePadEgg;

    /// <summary>
    /// Wires events, lays out the car buttons and shows the first car. The closing MakeNewCar call
    /// passes green as true and reads CarsButton[number], so the button loop has to run before it.
    /// </summary>
    public void Start()
    {
        RepairBodySystem.Instance.OnRepairStart += Instance_OnRepairStart;

        InputManager.InputCamerasArr         = this.MyCameras;
        InputManager.SetActiveUIGroups(new UiGroups[]{UiGroups.General});
        StoreScene.Instance.TapLoaded(this);
        SubDialogSystem.Instance.OnSubDialogClick                += this.Instance_OnSubDialogClick;

        float aspectRation  = (float)Screen.width/(float)Screen.height;
        // Maps aspect ratio onto 0..1 for the Lerp below: 1.33 gives 0 and so minX, and 1.77 gives
        // about 1 and so maxX. Mathf.Lerp clamps values outside 0..1, so narrower or wider screens
        // stop at the bounds.
        aspectRation = (aspectRation-1.33f)/0.43999994f;

        var pos  = CylandrTransform.position;
        pos.x    = Mathf.Lerp(minX, maxX, aspectRation);
        CylandrTransform.position      = pos;

        //Cars Button Set

        CarsButton      = new RectTransform[PlayerInformation.Instance.PlayerCar.Count];

        // With four or fewer buttons the content's left offset is zeroed and its width is left
        // alone. With more, the width grows 270 per car: 5 cars give 75 + 1350 = 1425.
        if(CarsButton.Length <= 4)
        {
            var offsetMin = CarsShowScrollBarContent.offsetMin;
            offsetMin.x   = 0;
            CarsShowScrollBarContent.offsetMin = offsetMin;
        }
        else
        {
            var size      = CarsShowScrollBarContent.sizeDelta;
            size.x        = 75 + CarsButton.Length * 270;
            CarsShowScrollBarContent.sizeDelta = size;
        }

        // Scrolling starts from the left edge; MakeNewCar then eases the content toward the
        // selected button.
        var t1 = CarsShowScrollBarContent.anchoredPosition;
        t1.x           = 0;
        CarsShowScrollBarContent.anchoredPosition = t1;

        for (int i = 0; i < CarsButton.Length; i++)
        {
            // Each button is a copy of the car's Menu2DPrefab, shows the car's DefultSprite, and
            // gets its index i and this tab through SetValue.
            CarsButton[i]   = Instantiate(PlayerInformation.Instance.PlayerCar[i].Menu2DPrefab).GetComponent<RectTransform>();

            CarsButton[i].GetComponent<StoreMyCarButtons>().MyImage.image.sprite = PlayerInformation.Instance.PlayerCar[i].DefultSprite;
            CarsButton[i].GetComponent<StoreMyCarButtons>().SetValue(i, this);
            CarsButton[i].parent           = CarsShowScrollBarContent;
            CarsButton[i].localScale       = new Vector2(1, 1);
            Vector3 p                      = CarsButton[i].anchoredPosition;
            // Buttons sit 150 apart starting at x = 100, so button 3 is at 550; MakeNewCar reads
            // these positions for the green marker and the scroll target.
            p.x                            = 100 + i * 150;
            p.y                            = 0;
            CarsButton[i].anchoredPosition = p;
        }

        if(ShowSpecialCar)
        {
            ShowSpecialCar      = false;
            CurrentShowedCarNumber = ShowCurrentCarId;
        }else
            CurrentShowedCarNumber = PlayerInformation.Instance.LastCarSelected;
        // All four easter-egg buttons share one handler, which rebuilds the current car's view
        // without moving the scroll bar.
        OilEgg.OnRepair+=OilEgg_OnRepair;
        PileEgg.OnRepair+=OilEgg_OnRepair;
        TireEgg.OnRepair+=OilEgg_OnRepair;
        BreakePadEgg.OnRepair+=OilEgg_OnRepair;
        this.MakeNewCar(CurrentShowedCarNumber, true);
    }

    void OilEgg_OnRepair(Consumables obj)
    {
        this.MakeNewCar(CurrentShowedCarNumber, false);
    }

    /// <summary>
    /// The dialog handler is removed only if the dialog system still exists. The egg
    /// unsubscriptions are split between this method and OnDestroy.
    /// </summary>
    private void OnDisable()
    {
        if(SubDialogSystem.Instance)
            SubDialogSystem.Instance.OnSubDialogClick -= Instance_OnSubDialogClick;

        RepairBodySystem.Instance.OnRepairStart -= Instance_OnRepairStart;
        OilEgg.OnRepair-=OilEgg_OnRepair;
    }

    private void OnDestroy()
    {
        PileEgg.OnRepair-=OilEgg_OnRepair;
        TireEgg.OnRepair-=OilEgg_OnRepair;
        BreakePadEgg.OnRepair-=OilEgg_OnRepair;
    }

    /// <summary>
    /// Raised by RepairBodySystem; refreshes the current car without moving the scroll bar.
    /// </summary>
    void Instance_OnRepairStart()
    {
        this.MakeNewCar(CurrentShowedCarNumber, false);
    }

    /// <summary>
    /// An arg1 of 0 is the advertise choice and any other value is the remove choice; arg2 true
    /// means confirmed. Either way the view is rebuilt and scrolled to the current car.
    /// </summary>
    private void Instance_OnSubDialogClick(int arg1, bool arg2)
    {
        if(arg1 == 0)
        {
            if(arg2)
            {
                // Clears the advertised state from every car first, so after confirmation only the
                // current car holds IsAdvertised.
                for(int i=0;i<PlayerInformation.Instance.PlayerCar.Count;i++)
                {
                    if(PlayerInformation.Instance.PlayerCar[i].CurrentAvailblity == CarAvailblity.IsAdvertised)
                    {
                        PlayerInformation.Instance.PlayerCar[i].CurrentAvailblity = CarAvailblity.Usable;
                    }
                }
                PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity    =   CarAvailblity.IsAdvertised;
                PlayerInformation.Instance.Adveritised                              = true;
                PlayerInformation.Instance.CurrentAds.CarName                      = PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].Name;
                PlayerInformation.Instance.RefreshCurrentAds();
            }
        }
        else
        {
            if(arg2)
            {
                PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity = CarAvailblity.Usable;
                PlayerInformation.Instance.Adveritised                              = false;
            }
        }

        this.MakeNewCar(CurrentShowedCarNumber, true);
    }

    private void Update()
    {
        // The Agahi object is shown only when the car has a price above zero that is not a cash
        // price and the player owns more than one car. Otherwise it is hidden.
        if (!PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CashPrice &&
            PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].Price > 0)
        {
            if (PlayerInformation.Instance.PlayerCar.Count == 1)
            {
                AgahiGameObject.SetActive(false);
            }
            else
            {
                AgahiGameObject.SetActive(true);
            }
        }
        else
        {
            AgahiGameObject.SetActive(false);
        }

        // In debug builds only, the O key rebuilds the current view.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.O))
        {
            this.MakeNewCar(CurrentShowedCarNumber);
        }

        // Every frame each slider moves a fraction deltaTime * 6 of the way toward its target. The
        // target is the 0..100 value divided by 100, so oil 80 gives 0.8. Only the oil slider
        // decides when easing stops.
        if (this.ChangeConsumbaleValueLerp)
        {
            this.ConsumableSliders[0].value = Mathf.Lerp(this.ConsumableSliders[0].value, PlayerInformation.Instance.PlayerCar[this.CurrentShowedCarNumber].OilValue / 100f, Time.deltaTime * 6f);
            this.ConsumableSliders[1].value = Mathf.Lerp(this.ConsumableSliders[1].value, PlayerInformation.Instance.PlayerCar[this.CurrentShowedCarNumber].PileValue / 100f, Time.deltaTime * 6f);
            this.ConsumableSliders[2].value = Mathf.Lerp(this.ConsumableSliders[2].value, PlayerInformation.Instance.PlayerCar[this.CurrentShowedCarNumber].TireValue / 100f, Time.deltaTime * 6f);
            this.ConsumableSliders[3].value = Mathf.Lerp(this.ConsumableSliders[3].value, PlayerInformation.Instance.PlayerCar[this.CurrentShowedCarNumber].BreakePadValue / 100f, Time.deltaTime * 6f);
            if (this.ConsumableSliders[0].value == PlayerInformation.Instance.PlayerCar[this.CurrentShowedCarNumber].OilValue / 100f)
            {
                ChangeConsumbaleValueLerp = false;
            }
        }

        // Scroll easing adds deltaTime to t and doubles it for the Lerp, so the content reaches
        // targetPosX after 0.5 seconds. Easing stops once the content is within 1 unit of the
        // target.
        if (lerping)
        {
            t += Time.deltaTime;
            Vector2 pos         = CarsShowScrollBarContent.anchoredPosition;
            pos.x               = Mathf.Lerp(cathPosX, targetPosX, t * 2f);
            CarsShowScrollBarContent.anchoredPosition = pos;

            if(Mathf.Abs(CarsShowScrollBarContent.anchoredPosition.x - targetPosX) < 1)
                lerping             = false;
       }

        // While the not-available panel is shown, the remaining time is displayed each frame. Once
        // it reaches zero the view is rebuilt, which switches panels.
        if(this.PanelNotAvailbe.activeSelf)
        {
            this.TimerAvailbeCar.ShowTime(PlayerInformation.Instance.TimeToSabtenamCar(CurrentShowedCarNumber, false));

            if(PlayerInformation.Instance.TimeToSabtenamCar(CurrentShowedCarNumber, false) == 0)
            {
                this.MakeNewCar(CurrentShowedCarNumber);
            }
        }

        // Same countdown handling for the body-repair timer and its page.
        if(this.BodyRepairingPage.activeSelf)
        {
            this.TimerBodyRepairing.ShowTime(PlayerInformation.Instance.TimeToBodyRepair(CurrentShowedCarNumber));

            if(PlayerInformation.Instance.TimeToBodyRepair(CurrentShowedCarNumber) == 0)
            {
                this.MakeNewCar(CurrentShowedCarNumber);
            }
        }
    }

    /// <summary>
    /// Rebuilds everything for car number. Green also moves the selection marker and starts the
    /// scroll easing. RepairBodySystem.Check runs first, even when an index at or past the car
    /// count makes the method return early.
    /// </summary>
    public void MakeNewCar(int number, bool green = false)
    {
        RepairBodySystem.Instance.Check();

        if(number >= PlayerInformation.Instance.PlayerCar.Count)
            return;

        // The Agagi button is disabled when the player owns exactly one car.
        if(PlayerInformation.Instance.PlayerCar.Count == 1)
        {
            this.AgagiButton.interactable   = false;
        }
        else
        {
            this.AgagiButton.interactable   = true;
        }

        PlayerInformation.Instance.CheckForSabteNamCars();

        // Unity's Destroy takes effect at the end of the frame, so the old preview can still exist
        // beside the new one for the rest of this frame.
        if(CurrentCarObject != null)
        {
            UnityEngine.Object.Destroy(CurrentCarObject);
        }

        CurrentCarTransform = null;
        CurrentShowedCarNumber = number;

        // The preview is a copy of the car's usable prefab with its CarControler component
        // removed.
        CurrentCarObject = Instantiate(PlayerInformation.Instance.PlayerCar[number].GetUsablePrefab());
        Destroy(CurrentCarObject.GetComponent<CarControler>());
        
        
        this.CurrentCarTransform = CurrentCarObject.GetComponent<Transform>();
        this.CurrentCarTransform.position = this.MakeTransform.position;
        this.CurrentCarTransform.rotation = this.MakeTransform.rotation;
        // The car is placed at MakeTransform before it is parented, so it keeps that world pose
        // and then moves with the cylinder.
        this.CurrentCarTransform.parent = this.CylandrTransform;

        // Each of the four handled states turns on exactly one of the four pages; any other state
        // leaves the pages as they were.
        switch (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity)
        {
            case CarAvailblity.Usable:
                IsAdirtisedPage.SetActive(false);
                this.PanelNotAvailbe.SetActive(false);
                this.PanelRepair.SetActive(true);
                this.BodyRepairingPage.SetActive(false);
                break;

            case CarAvailblity.IsAdvertised:
                PanelRepair.SetActive(false);
                this.PanelNotAvailbe.SetActive(false);
                IsAdirtisedPage.SetActive(true);
                this.BodyRepairingPage.SetActive(false);
                break;

            case CarAvailblity.SabteNamI:
                IsAdirtisedPage.SetActive(false);
                this.PanelRepair.SetActive(false);
                this.PanelNotAvailbe.SetActive(true);
                this.BodyRepairingPage.SetActive(false);
                break;

            case CarAvailblity.Repairing:
                IsAdirtisedPage.SetActive(false);
                this.PanelNotAvailbe.SetActive(false);
                this.PanelRepair.SetActive(false);
                this.BodyRepairingPage.SetActive(true);
                break;
        }

        // Restarts slider easing from the sliders' current values toward the new car's values.
        this.catchValue      = new float[4];
        this.ChangeConsumbaleValueLerp   = true;

        // A consumable already at 100 has its repair button disabled. Indices 0..3 are oil, pile,
        // tire and brake pad, the same order as the sliders and OnRepairClick.
        if(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].OilValue == 100)
        {
            this.RepairsButton[0].interactable   = false;
        }
        else
        {
            this.RepairsButton[0].interactable   = true;
        }

        if(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].PileValue == 100)
        {
            this.RepairsButton[1].interactable   = false;
        }
        else
        {
            this.RepairsButton[1].interactable   = true;
        }

        if(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].TireValue == 100)
        {
            this.RepairsButton[2].interactable   = false;
        }
        else
        {
            this.RepairsButton[2].interactable   = true;
        }

        if(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].BreakePadValue == 100)
        {
            this.RepairsButton[3].interactable   = false;
        }
        else
        {
            this.RepairsButton[3].interactable   = true;
        }

        // Body-health text and the repair-body object apply only to a usable car. In any other
        // state the object is hidden and the text is left unchanged.
        if(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.Usable)
        {
            switch(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CarHealthState)
            {
                case HealthState.Normal:
                    HealthBodyText.text                 = "ﻢﻟﺎﺳ ﻪﻧﺪﺑ";
                    this.RepairBodyButton.interactable  = false;
                    RepairBodyObj.SetActive(false);
                    break;

                case HealthState.HalfRuined:
                    HealthBodyText.text                 = "ﯽﻓﺩﺎﺼﺗ ﻪﻧﺪﺑ";
                    this.RepairBodyButton.interactable  = true;
                    RepairBodyObj.SetActive(true);
                    break;

                case HealthState.Ruined:
                    HealthBodyText.text                 = "ﯽﻗﺍﺭﻭﺍ ﻪﻧﺪﺑ";
                    this.RepairBodyButton.interactable  = true;
                    RepairBodyObj.SetActive(true);
                    break;
            }
        }
        else
        {
            this.RepairBodyObj.SetActive(false);
        }

        // The body repair price is rounded to the nearest integer before MathHelper formats it
        // with commas.
        this.RepairBodyButtonText.text     = MathHelper.GetStringWithComma(Mathf.RoundToInt(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].RepairBodyPrice()));


        // Shows the class number followed by a fixed label.
        this.CarClassNumberText.text    = PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].ClassNumber + " ﺱﻼﻛ";


        // The active sprite, text and tick appear only when an ad is running and its CarName
        // equals this car's Name; every other case shows the inactive look.
        if(false == PlayerInformation.Instance.Adveritised)
        {
            this.AdvertiseImage.sprite          = this.DeactiveAdvertiseSprite;
            this.AdvertiseText.text             = "ﺵﻭﺮﻓ ﯽﻬﮔﺁ";
            this.AdvertiseTickObj.SetActive(false);
        }
        else
        {
            if(PlayerInformation.Instance.CurrentAds.CarName == PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].Name)
            {
                this.AdvertiseImage.sprite  = this.ActiveAdvertiseSprite;
                this.AdvertiseText.text     = "ﻩﺪﺷ ﯽﻬﮔﺁ";
                this.AdvertiseTickObj.SetActive(true);
            }
            else
            {
                this.AdvertiseImage.sprite  = this.DeactiveAdvertiseSprite;
                this.AdvertiseText.text     = "ﺵﻭﺮﻓ ﯽﻬﮔﺁ";
                this.AdvertiseTickObj.SetActive(false);
            }
        }

        if(green)
        {
            var pos   = this.CarsShowActiveGreen.anchoredPosition;
            pos.x     = CarsButton[number].anchoredPosition.x;
            CarsShowActiveGreen.anchoredPosition = pos;

            // The scroll target is the larger (less negative) of two values: the button's x moved
            // 100 units in from the left, or the furthest scroll, where the content's right edge
            // meets the viewport. For a button at 550, content 1425 wide and a viewport 800 wide,
            // -450 beats -625, so the target is -450.
            if(-CarsShowScrollBarContent.sizeDelta.x + ViewPortRect.rect.width < -CarsButton[number].anchoredPosition.x + 100)
            {
                targetPosX = -CarsButton[number].anchoredPosition.x + 100;
            }
            else
            {
                targetPosX = -CarsShowScrollBarContent.sizeDelta.x + ViewPortRect.rect.width;
            }

            // Easing starts from the content's current x with t reset, and Update takes over from
            // here.
            cathPosX        = CarsShowScrollBarContent.anchoredPosition.x;
            lerping         = true;
            t               = 0;
        }
    }

    /// <summary>
    /// Sets the four repair buttons from the car's values; the MakeNewCar call at the end sets them
    /// again along with the rest of the view.
    /// </summary>
    public void CheckRepairButtons()
    {
        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].OilValue == 100)
        {
            this.RepairsButton[0].interactable = false;
        }
        else
        {
            this.RepairsButton[0].interactable = true;
        }

        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].PileValue == 100)
        {
            this.RepairsButton[1].interactable = false;
        }
        else
        {
            this.RepairsButton[1].interactable = true;
        }

        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].TireValue == 100)
        {
            this.RepairsButton[2].interactable = false;
        }
        else
        {
            this.RepairsButton[2].interactable = true;
        }

        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].BreakePadValue == 100)
        {
            this.RepairsButton[3].interactable = false;
        }
        else
        {
            this.RepairsButton[3].interactable = true;
        }
        this.MakeNewCar(CurrentShowedCarNumber);
    }

    /// <summary>
    /// The bounds checks keep the index within 0..Count-1 before the view is rebuilt and scrolled.
    /// </summary>
    public void OnRightArrowClick()
    {
        if (CurrentShowedCarNumber < PlayerInformation.Instance.PlayerCar.Count - 1)
        {
            this.CurrentShowedCarNumber++;
            this.MakeNewCar(CurrentShowedCarNumber, true);
        }
    }

    public void OnLeftArrowClick()
    {
        if (CurrentShowedCarNumber > 0)
        {
            this.CurrentShowedCarNumber--;
            this.MakeNewCar(CurrentShowedCarNumber, true);
        }
    }

    public void OnClickCarsButton(int number)
    {
        this.MakeNewCar(number, true);
    }

    /// <summary>
    /// Maps the button index to a Consumables value and opens the repair page in place of the touch
    /// pad. An index outside 0..3 keeps the previous CurrentConsumable and still opens the page.
    /// </summary>
    public void OnRepairClick(int n)
    {
        switch (n)
        {
            case 3:
                this.CurrentConsumable = Consumables.BreakePad;
                break;

            case 0:
                this.CurrentConsumable = Consumables.Oil;
                break;

            case 1:
                this.CurrentConsumable = Consumables.Pile;
                break;

            case 2:
                this.CurrentConsumable = Consumables.Tire;
                break;
        }

        TouchPad.SetActive(false);
        this.RepairPage.SetActive(true);
    }

    /// <summary>
    /// Scroll easing state shared by MakeNewCar and Update: elapsed time, start x and target x.
    /// </summary>
    float t, cathPosX, targetPosX;
    bool lerping;

    /// <summary>
    /// A car that is being repaired or in the SabteNamI state cannot be advertised. Otherwise the
    /// dialog type depends on whether an ad is running and whether it belongs to this car. The
    /// answer arrives in Instance_OnSubDialogClick.
    /// </summary>
    public void OnAdvertiseClick()
    {
        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.Repairing ||
            PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity == CarAvailblity.SabteNamI)
        {
            return;
        }

        if(PlayerInformation.Instance.Adveritised)
        {
            if (PlayerInformation.Instance.CurrentAds.Car.Name == PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].Name)
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.RemoveAdvetise, string.Empty, string.Empty, null);
                return;
            }
            
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.GoToAdvertiseWithDeleteAnother, string.Empty, string.Empty, null);
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.GoToAdvertise, string.Empty, string.Empty, null);
        }
    }

    /// <summary>
    /// Only a usable car can start a body repair. RepairBodySystem performs the repair, and the
    /// view is then rebuilt.
    /// </summary>
    public void OnRepairBodyClick()
    {
        if (PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber].CurrentAvailblity != CarAvailblity.Usable)
        {
            return;
        }

        RepairBodySystem.Instance.RepairThisCar(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber]);

        this.MakeNewCar(CurrentShowedCarNumber);
    }

    /// <summary>
    /// Spends EndRepairTimePrice coins only if the coin total, cast to int, stays at or above zero
    /// after paying; otherwise it shows the not-enough-coin dialog. The view is rebuilt at the end
    /// either way.
    /// </summary>
    public void OnEndBodyRepairing()
    {
        if((int)MainManager.Instance.Coin - NecessaryInfo.Instance.EndRepairTimePrice >= 0)
        {
            MainManager.Instance.Coin -= NecessaryInfo.Instance.EndRepairTimePrice;
            RepairBodySystem.Instance.EndRepaired(PlayerInformation.Instance.PlayerCar[CurrentShowedCarNumber]);
            this.MakeNewCar(CurrentShowedCarNumber);
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, String.Empty, String.Empty,null);
        }

        this.MakeNewCar(CurrentShowedCarNumber);
    }
}
