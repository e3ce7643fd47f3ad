/*
 * Drives the garage screen where the player browses owned cars one at a time, in the order of
 * PlayerInformation.Instance.PlayerCar. An arrow press spawns the chosen car's prefab, hands it to
 * MyChangeCarSystem and fires the "Change" animation. That system's end-of-animation event reopens
 * input and, if arrows were pressed in the meantime, jumps straight to the queued car.
 * RefreshDetailCar redraws the part bars, repair buttons, status texts and arrows for the selected
 * index, and repair events and timers run it again. Picking a map saves the car index and plays
 * the exit animations, and the OnEndOut event then loads the map scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SelectCarPanel : MonoBehaviour
{
    public MenuChangeCarSystem MyChangeCarSystem;

    public Animator MyAniamtor;
    public Animator CamAnimator;
    public Animator UIAnimator;

    public Animator PageAnimator;

    public GameObject[] CreatedCars;
    public Transform[] CreatedCarsTransfrom;

    public Transform SelectedPos;

    public UIBarScript EngineBar, BreakePadBar, TireBar, PileBar;

    /// <summary>
    /// Index into PlayerInformation.Instance.PlayerCar of the car now shown; every lookup in this
    /// class uses it, so it must stay in range.
    /// </summary>
    public int _SelectedCarNumeber;
    
    /// <summary>
    /// Index the player has asked for while a change animation is still running. It equals
    /// _SelectedCarNumeber when nothing is queued; if the two differ when the animation ends, the
    /// panel moves straight to this one.
    /// </summary>
    int _SelectedCatch;

    /// <summary>
    /// True only when no car change is playing; while it is false, arrow presses just move
    /// _SelectedCatch instead of starting a new change.
    /// </summary>
    bool canChange;
    public Image RapairmanAvatarImg;
    
    public Button[] RepairsButtons;

    public Text HealthBodyText;

    public Button RepairAllWithVideo;
    
    public Text CarClassNumberText;

    public Button PlayButtonStart;

    public GameObject DontCanUseThisCarAlert;

    public GameObject CancellAdvertisedButton;

    public GameObject DontUseThisCarRepairing;

    public Text ReparingTime;

    public Button RightArrowButton , LeftArrowButton;

    public GameObject RepairBodyButton;

    public BankClock.Clock MyTimer;

    public Text DontCantUseText;

    /// <summary>
    /// Keeps both arrow handlers idle from ChangeCarEnable until the next end-of-animation event.
    /// </summary>
    bool CanTouch;

    public EasterEggConsumableRepairButton OilEgg,PileEgg,TireEgg,BreakePadEgg;

    public GameObject[] Env;

    /// <summary>
    /// Animator speed used while the player skips ahead, so queued changes play faster;
    /// AnimatorGoRelax puts it back to 1.
    /// </summary>
    public float MaxSpeedAnimation = 3;

    /// <summary>
    /// Starts from the car index saved in OnEndChooseMap. Each subscription here has a matching
    /// removal in OnDisable, so a handler added here needs a removal there too.
    /// </summary>
    void OnEnable()
    {
        MyChangeCarSystem.OnEndAnimationEvent += MyChangeCarSystem_OnEndAnimationEvent;
        MyChangeCarSystem.OnEndOut += MyChangeCarSystem_OnEndOut;
        _SelectedCarNumeber = PlayerInformation.Instance.LastCarSelected;
        _SelectedCatch = _SelectedCarNumeber;
        RepairPageUI.Instance.OnRefresh += Instance_OnRefresh;
        RepairBodySystem.Instance.OnRepairStart+=Instance_OnRepairStart;
        // All four consumable buttons share one handler, because a repair of any part only needs
        // the panel redrawn.
        OilEgg.OnRepair += OilEgg_OnRepair;
        PileEgg.OnRepair += OilEgg_OnRepair;
        TireEgg.OnRepair += OilEgg_OnRepair;
        BreakePadEgg.OnRepair += OilEgg_OnRepair;
    }

    void OilEgg_OnRepair(Consumables obj)
    {
        RefreshDetailCar();
    }

    void Instance_OnRepairStart()
    {
        RefreshDetailCar();
    }

    void Instance_OnRefresh()
    {
        RefreshDetailCar();
    }

    /// <summary>
    /// Shows the selected car when the panel opens; input stays closed until MyChangeCarSystem
    /// signals the end of the animation.
    /// </summary>
    public void ChangeCarEnable()
    {
        CanTouch = false;
        var car = Instantiate(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].GetUsablePrefab());
        MyChangeCarSystem.SetTransformO(car);
        MyAniamtor.SetTrigger("Change");
        RefreshDetailCar();
    }

    void MyChangeCarSystem_OnEndOut()
    {
        // Puts a clone of the selected car in the current match and always uses the first
        // environment before loading the map scene.
        MainManager.Instance.CurrentMacth.Car = (DataBase.CarItem)PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].Clone();
        MainManager.Instance.CurrentMacth.EnvironmentPrefab = Env[0];
        
        SceneLoader.Instance.Load(Scenes.Map);
    }
    void MyChangeCarSystem_OnEndAnimationEvent()
    {
        CanTouch = true;
        MyChangeCarSystem.ChangeCarModels();

        // Example: from car 1 the player taps right three times quickly. The first tap starts a
        // change to car 2 and the next two raise _SelectedCatch to 4, so here the panel jumps to
        // car 4, skipping car 3, and keeps canChange false until that change ends.
        if (_SelectedCatch != _SelectedCarNumeber)
        {
            _SelectedCarNumeber = _SelectedCatch;
            var car = Instantiate(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].GetUsablePrefab());
            MyChangeCarSystem.SetTransformO(car);
            MyAniamtor.SetTrigger("Change");

            RefreshDetailCar();
            canChange = false;
        }
        else
        {
            // Nothing is queued, so arrow changes open again and the fast speed set by
            // AnimatorGoFast is dropped.
            canChange = true;
            AnimatorGoRelax();
        }
    }

    void OnDisable() 
    {
        MyChangeCarSystem.OnEndAnimationEvent -= MyChangeCarSystem_OnEndAnimationEvent;
        MyChangeCarSystem.OnEndOut -= MyChangeCarSystem_OnEndOut;
        // Both indices are reset here, and OnEnable reloads them from LastCarSelected.
        _SelectedCarNumeber = 0;_SelectedCatch = 0;
        RepairPageUI.Instance.OnRefresh -= Instance_OnRefresh;
        RepairBodySystem.Instance.OnRepairStart-=Instance_OnRepairStart;
        OilEgg.OnRepair -= OilEgg_OnRepair;
        PileEgg.OnRepair -= OilEgg_OnRepair;
        TireEgg.OnRepair -= OilEgg_OnRepair;
        BreakePadEgg.OnRepair -= OilEgg_OnRepair;
    }
    
    /// <summary>
    /// Redraws everything that depends on the selected car. RepairBodySystem.Instance.Check runs
    /// first, before the car's health and availability are read.
    /// </summary>
    public void RefreshDetailCar()
    {
        RepairBodySystem.Instance.Check();

        RapairmanAvatarImg.sprite = DataBase.Instance.MyRepairMans[DataBase.Instance.CurrentRepairMan].Avatar;

        EngineBar.SetValue(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].OilValue);
        BreakePadBar.SetValue(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].BreakePadValue);
        TireBar.SetValue(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].TireValue);
        PileBar.SetValue(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].PileValue);

        // A value of 100 counts as full, and any other value, such as 99 or 0, enables that part's
        // repair button. Button order 0 to 4 is oil, pile, tire, brake pad, body, matching the
        // cases of Repair(n).
        if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].OilValue != 100)
            RepairsButtons[0].interactable = true;
        else
            RepairsButtons[0].interactable = false;

        if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].PileValue != 100)
            RepairsButtons[1].interactable = true;
        else
            RepairsButtons[1].interactable = false;

        if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].TireValue != 100)
            RepairsButtons[2].interactable = true;
        else
            RepairsButtons[2].interactable = false;

        if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].BreakePadValue != 100)
            RepairsButtons[3].interactable = true;
        else
            RepairsButtons[3].interactable = false;

        if(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CarHealthState == HealthState.Normal)
            RepairsButtons[4].interactable = false;
        else
            RepairsButtons[4].interactable = true;

        // Class number followed by a fixed label.
        CarClassNumberText.text = PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].ClassNumber + " ﺱﻼﻛ";

        switch (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CarHealthState)
        {
            case HealthState.Normal:
                HealthBodyText.text = "ﻢﻟﺎﺳ";
                break;
            case HealthState.HalfRuined:
                HealthBodyText.text = "ﯽﻓﺩﺎﺼﺗ";
                break;
            case HealthState.Ruined:
                HealthBodyText.text = "ﯽﻗﺍﺭﻭﺍ";
                break;
            default:
                break;
        }

        // Availability gates the buttons only while this panel is the current one. This block runs
        // after the per-part checks because each non-usable state then disables every repair
        // button and overrides them.
        if (MenuScene.Instance.CurrentPanel == UIPanel.SelectCar)
        {
            switch (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CurrentAvailblity)
            {
                case DataBase.CarAvailblity.Usable:
                    PlayButtonStart.interactable = true;
                    DontCanUseThisCarAlert.SetActive(false);
                    DontUseThisCarRepairing.SetActive(false);
                    MyTimer.MyGameObject.SetActive(false);
                    break;
                // Advertised car: shows the alert with its fixed text and the cancel button, which
                // leads to OnCancellAdvertisedClick.
                case DataBase.CarAvailblity.IsAdvertised:
                    PlayButtonStart.interactable = false;
                    DontCanUseThisCarAlert.SetActive(true);
                    DontCantUseText.text = ("ﺵﻭﺮﻓ ىﺍﺮﺑ ﻦﯿﺷﺎﻣ ﻦﯾﺍ"+Environment.NewLine+"ﻞﺑﺎﻗ ﻭ ﻩﺪﺷ ﯽﻬﮔﺁ"+Environment.NewLine+"ﺖﺴﯿﻧ ﻩﺩﺎﻔﺘﺳﺍ");
                    MyTimer.MyGameObject.SetActive(false);
                    CancellAdvertisedButton.SetActive(true);
                    DontUseThisCarRepairing.SetActive(false);
                    for (int i = 0; i < RepairsButtons.Length; i++)
                    {
                        RepairsButtons[i].interactable = false;
                    }
                    break;
                // This state shows the alert together with the countdown timer that Update fills
                // in.
                case DataBase.CarAvailblity.SabteNamI:
                    PlayButtonStart.interactable = false;
                    DontCanUseThisCarAlert.SetActive(true);
                    DontCantUseText.text = ("ﺯﻮﻨﻫ ﻦﯿﺷﺎﻣ ﻦﯾﺍ"+Environment.NewLine+".ﺖﺳﺍ ﻩﺪﺸﻧ ﻩﺩﺍﺩ ﻞﯾﻮﺤﺗ"+Environment.NewLine+": ﻞﯾﻮﺤﺗ ﺎﺗ ﻩﺪﻧﺎﻣ ﯽﻗﺎﺑ ﻥﺎﻣﺯ");
                    MyTimer.MyGameObject.SetActive(true);
                    CancellAdvertisedButton.SetActive(false);
                    DontUseThisCarRepairing.SetActive(false);
                    for (int i = 0; i < RepairsButtons.Length; i++)
                    {
                        RepairsButtons[i].interactable = false;
                    }
                    break;
                // Repairing shows its own banner, whose remaining time Update writes each frame.
                case DataBase.CarAvailblity.Repairing:
                    PlayButtonStart.interactable = false;
                    DontCanUseThisCarAlert.SetActive(false);
                    MyTimer.MyGameObject.SetActive(false);
                    DontUseThisCarRepairing.SetActive(true);
                    for (int i = 0; i < RepairsButtons.Length; i++)
                    {
                        RepairsButtons[i].interactable = false;
                    }
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Outside this panel the play button is enabled and the alert hidden, whatever the
            // car's availability.
            PlayButtonStart.interactable = true;
            DontCanUseThisCarAlert.SetActive(false);
        }



        // Arrows grey out at the ends of the list: with three cars, index 0 disables left and
        // index 2 disables right; with one car, both are off.
        if (_SelectedCarNumeber == 0)
        {
			LeftArrowButton.interactable = false;
        }
        else
        {
            LeftArrowButton.interactable = true;
        }
        
        if (_SelectedCarNumeber == PlayerInformation.Instance.PlayerCar.Count - 1)
        {
			RightArrowButton.interactable = false;
        }
        else
        {
			RightArrowButton.interactable = true;
        }
    }

    /// <summary>
    /// Ignored until a change animation has finished. With no change running it moves one car right
    /// at once; otherwise it only queues a step in _SelectedCatch, capped at the last car, and
    /// speeds up the running animation.
    /// </summary>
    public void SelectNextCar()
    {
		if (!CanTouch)
            return;
        if (_SelectedCarNumeber < PlayerInformation.Instance.PlayerCar.Count - 1)
        {
            if (canChange)
            {
                canChange = false;
                _SelectedCarNumeber++;
                _SelectedCatch = _SelectedCarNumeber;
                var car = Instantiate(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].GetUsablePrefab());
                MyChangeCarSystem.SetTransformO(car);
                MyAniamtor.SetTrigger("Change");
                RefreshDetailCar();
            }
            else if (_SelectedCatch < PlayerInformation.Instance.PlayerCar.Count - 1)
            {
                _SelectedCatch++;
                AnimatorGoFast();
            }
        }
    }

    /// <summary>
    /// Mirror of SelectNextCar: it moves left, and both the move and the queued step stop at index
    /// 0.
    /// </summary>
    public void SelectPreviousCar()
    {
		if (!CanTouch)
            return;
        if (_SelectedCarNumeber > 0)
        {
            if (canChange)
            {
                canChange = false;
                _SelectedCarNumeber--;
                _SelectedCatch = _SelectedCarNumeber;
                var car = Instantiate(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].GetUsablePrefab());
                MyChangeCarSystem.SetTransformO(car);
                MyAniamtor.SetTrigger("Change");
                RefreshDetailCar();
            }
            else if (_SelectedCatch > 0)
            {
                _SelectedCatch--;
               AnimatorGoFast();
            }
        }
    }
    
    /// <summary>
    /// Invoke finds the method by its name string, so renaming WaitForDeactive breaks this without
    /// a compile error. MyChangeCarSystem.Destroy2 runs 0.5 seconds after the panel switch.
    /// </summary>
    public void Back()
    {
        DontUseThisCarRepairing.SetActive(false);
        MenuScene.Instance.ChangePanel(UIPanel.FirstPage);
       
        Invoke("WaitForDeactive",0.5f);
    }

    void WaitForDeactive()
    {
        MyChangeCarSystem.Destroy2();
    }

    /// <summary>
    /// Passes the car's class number to the map picker, which reports back through OnEndChooseMap.
    /// </summary>
    public void OnSelectCarClick()
    {
        Debug.Log(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].Name + ":" + PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].ClassNumber);
        MenuScene.Instance.MyMapSelectPage.Active(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].ClassNumber, OnEndChooseMap);
    }
    
    /// <summary>
    /// A cancelled choice does nothing. On a pick, it saves the car index for the next OnEnable and
    /// stores the chosen map, and 0.5 seconds later VD fires the Out trigger.
    /// </summary>
    void OnEndChooseMap(bool Selected,int numberOfMap)
    {
        if (Selected)
        {
            PlayerInformation.Instance.LastCarSelected = _SelectedCarNumeber;
            PageAnimator.SetBool("Show", false);
            CamAnimator.SetTrigger("Out");
            
            MainManager.Instance.CurrentMacth.CurrentMap = MainManager.Instance.MyMapManager.Maps[numberOfMap];
            // Called by name string, so VD must keep its name.
            Invoke("VD",0.5f);
        }
    }

    public void VD()
    {
        MyAniamtor.SetTrigger("Out");
    }

    /// <summary>
    /// n follows the button order used in RefreshDetailCar. Cases 0 to 3 open the repair page for
    /// one consumable, 4 starts a body repair only for a usable car, and other values do nothing.
    /// </summary>
    public void Repair(int n)
    {
            switch (n)
            {
                case 0 :
                    RepairPageUI.Instance.Active(Consumables.Oil, _SelectedCarNumeber);
                    break;
                case 1 :
                    RepairPageUI.Instance.Active(Consumables.Pile, _SelectedCarNumeber);
                    break;
                case 2 :
                    RepairPageUI.Instance.Active(Consumables.Tire,_SelectedCarNumeber);
                    break;
                case 3 :
                    RepairPageUI.Instance.Active(Consumables.BreakePad, _SelectedCarNumeber);
                    break;
                case 4 :
                    if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CurrentAvailblity != DataBase.CarAvailblity.Usable)
                        return;

                    RepairBodySystem.Instance.RepairThisCar(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber]);

                    break;

                default:
                    break;
            }
    }

    /// <summary>
    /// Pays to finish a body repair early. The coin total is cast to int before the price is
    /// subtracted: with 50 coins and a price of 30 the result is 20, so the price is taken; with 20
    /// coins the result is negative and a not-enough-coin dialog appears. After payment,
    /// MyChangeCarSystem.NewToR gets a fresh instance of the car's usable prefab.
    /// </summary>
    public void OnEndBodyRepairing()
    {
        if (((int)MainManager.Instance.Coin - NecessaryInfo.Instance.EndRepairTimePrice)>=0)
        {
            MainManager.Instance.Coin -= NecessaryInfo.Instance.EndRepairTimePrice;
            
            RepairBodySystem.Instance.EndRepaired(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber]);

            MyChangeCarSystem.NewToR(Instantiate(PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].GetUsablePrefab()));
            RefreshDetailCar();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty, null);
        }
    }

    public void AnimatorGoFast()
    {
        MyAniamtor.speed = MaxSpeedAnimation;
    }

    public void AnimatorGoRelax()
    {
        MyAniamtor.speed = 1;
    }

    /// <summary>
    /// Acts only on an advertised car: it makes the car usable again and clears the player's
    /// advertised flag.
    /// </summary>
    public void OnCancellAdvertisedClick()
    {
        if (PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CurrentAvailblity == DataBase.CarAvailblity.IsAdvertised)
        {
            PlayerInformation.Instance.PlayerCar[_SelectedCarNumeber].CurrentAvailblity = DataBase.CarAvailblity.Usable;
            PlayerInformation.Instance.Adveritised = false;
            RefreshDetailCar();
        }
    }

    /// <summary>
    /// Per-frame countdowns for whichever banner is visible. When a remaining time reaches 0,
    /// RefreshDetailCar runs so the panel reads the car's state again.
    /// </summary>
    void Update()
    {
        if (DontUseThisCarRepairing.activeSelf)
        {
            ReparingTime.text = MathHelper.GetTimeString(PlayerInformation.Instance.TimeToBodyRepair(_SelectedCarNumeber));
            if (PlayerInformation.Instance.TimeToBodyRepair(_SelectedCarNumeber) == 0)
                RefreshDetailCar();
        }
        // RefreshDetailCar shows the alert and its timer together only in the SabteNamI state.
        if (DontCanUseThisCarAlert.activeSelf && MyTimer.MyGameObject.activeSelf)
        {
            MyTimer.ShowTime(PlayerInformation.Instance.TimeToSabtenamCar(_SelectedCarNumeber, false));
            if (PlayerInformation.Instance.TimeToSabtenamCar(_SelectedCarNumeber, false) == 0)
                RefreshDetailCar();
        }
    }
}
