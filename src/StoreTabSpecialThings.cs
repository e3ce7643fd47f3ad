/*
 * Runs the store tab that sells five paid extras as swipeable cards: four single extras and a
 * buy-all bundle. Dragging moves the content strip; on release, Search picks the card nearest the
 * centre. Update then eases the strip toward that card and keeps the page label and dot toggles in
 * step with it. Purchase sends the selected card's product id to InAppPurchases. OnDonePurchase
 * matches the returned id, sets the purchased flags in DataBase and marks the matching cards.
 * SelectedNumber indexes Part, Poses and Toggles alike, so all three must list the cards in the
 * same order.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StoreTabSpecialThings : StoreTab {
    public Text NumberText;
    /// <summary>
    /// Toggles and TogglesTransform run in parallel: Update reads TogglesTransform[i] for every i
    /// in Toggles, so it needs at least as many entries.
    /// </summary>
    public Toggle[] Toggles;
    public RectTransform[] TogglesTransform;
    public SpecialItemPart Prefab;
    public Sprite BuyAllSprite;
    /// <summary>
    /// Five cards built in OnEnable; index 0 GetOutDriver, 1 HandBrake, 2 PlusPassenger, 3
    /// AdsClear, 4 BuyAllSpecials, the same numbering Purchase switches on.
    /// </summary>
    public SpecialItemPart[] Part;

    public RectTransform ContentRect;
    /// <summary>
    /// Multiplies finger movement into strip movement; with the default 2, a 10-pixel drag moves
    /// the strip 20 units.
    /// </summary>
    public float RatioTouch = 2f;
    /// <summary>
    /// Snap anchors, one per card; their count sets the page total and the arrow limits.
    /// </summary>
    public RectTransform[] Poses;
    public int SelectedNumber;
    /// <summary>
    /// True while a drag is in progress, which stops Update from pulling the strip toward the
    /// selected card.
    /// </summary>
    private bool _touched;
    /// <summary>
    /// Pointer position from the previous drag event, so each drag step applies only the movement
    /// since then.
    /// </summary>
    private Vector3 P;

    public Button RightArrowButton;
    public Button LeftArrowButton;

    /// <summary>
    /// Maps the selected card to its product and starts the store purchase, with OnDonePurchase as
    /// the callback; a card already marked purchased does nothing.
    /// </summary>
    public void Purchase() {
        switch (SelectedNumber) {
            case 0:
                if (!DataBase.Instance.GetOutDriver.Purchased) {
                    Debug.Log(SelectedNumber);
                    InAppPurchases.Instance.Buy(DataBase.Instance.GetOutDriver.InAppPurchaseId, OnDonePurchase);
                }
                break;
            case 1:
                if (!DataBase.Instance.HandBrake.Purchased) {
                    Debug.Log(SelectedNumber);
                    InAppPurchases.Instance.Buy(DataBase.Instance.HandBrake.InAppPurchaseId, OnDonePurchase);
                }
                break;
            case 2:
                if (!DataBase.Instance.PlusPassenger.Purchased) {
                    Debug.Log(SelectedNumber);
                    InAppPurchases.Instance.Buy(DataBase.Instance.PlusPassenger.InAppPurchaseId, OnDonePurchase);
                }
                break;
            case 4:
                if (!DataBase.Instance.BuyAllSpecials.Purchased) {
                    Debug.Log(SelectedNumber);
                    InAppPurchases.Instance.Buy(DataBase.Instance.BuyAllSpecials.InAppPurchaseId, OnDonePurchase);
                }
                break;
            case 3:
                if (!DataBase.Instance.AdsClear.Purchased) {
                    InAppPurchases.Instance.Buy(DataBase.Instance.AdsClear.InAppPurchaseId, OnDonePurchase);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds which extra was bought by comparing the returned item's id with each extra's id in
    /// turn; index is a position in InAppPurchases.Instance.items.
    /// </summary>
    public void OnDonePurchase(int index , bool successful , string desc) {
        if (successful) {
            if (InAppPurchases.Instance.items[index].id == DataBase.Instance.GetOutDriver.InAppPurchaseId) {
                DataBase.Instance.GetOutDriver.Purchased = true;
                // Every single extra also grants ad removal, so card 3 is marked purchased and
                // banners are switched off as well.
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                ShowThingsSystem.Instance.Active(DataBase.Instance.GetOutDriver.DefultSprite , DataBase.Instance.GetOutDriver.FarsiName);
                Part[0].SetPurchased(true);
                Part[3].SetPurchased(true);
            } else if (InAppPurchases.Instance.items[index].id == DataBase.Instance.HandBrake.InAppPurchaseId) {
                DataBase.Instance.HandBrake.Purchased = true;
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                ShowThingsSystem.Instance.Active(DataBase.Instance.HandBrake.DefultSprite , DataBase.Instance.HandBrake.FarsiName);
                Part[1].SetPurchased(true);
                Part[3].SetPurchased(true);
            } else if (InAppPurchases.Instance.items[index].id == DataBase.Instance.PlusPassenger.InAppPurchaseId) {
                DataBase.Instance.PlusPassenger.Purchased = true;
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                ShowThingsSystem.Instance.Active(DataBase.Instance.PlusPassenger.DefultSprite , DataBase.Instance.PlusPassenger.FarsiName);
                Part[2].SetPurchased(true);
                Part[3].SetPurchased(true);
            } else if (InAppPurchases.Instance.items[index].id == DataBase.Instance.BuyAllSpecials.InAppPurchaseId) {
                // The bundle sets every flag and marks all five cards.
                DataBase.Instance.GetOutDriver.Purchased = true;
                DataBase.Instance.HandBrake.Purchased = true;
                DataBase.Instance.PlusPassenger.Purchased = true;
                DataBase.Instance.BuyAllSpecials.Purchased = true;
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                ShowThingsSystem.Instance.Active(DataBase.Instance.BuyAllSpecials.DefultSprite , DataBase.Instance.BuyAllSpecials.FarsiName);
                Part[0].SetPurchased(true);
                Part[1].SetPurchased(true);
                Part[2].SetPurchased(true);
                Part[3].SetPurchased(true);
                Part[4].SetPurchased(true);
            } else if (InAppPurchases.Instance.items[index].id == DataBase.Instance.AdsClear.InAppPurchaseId) {
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                ShowThingsSystem.Instance.Active(DataBase.Instance.AdsClear.DefultSprite , DataBase.Instance.AdsClear.FarsiName);
                Part[3].SetPurchased(true);
                // Only this branch also calls the plugin's own banner-disable method, in addition
                // to the MainManager call.
                MainManager.Instance.MyAdadPlugin.DisableBannerAds();
            }
            // Runs after any successful result, even when the id matched none of the branches
            // above.
            QuestManager.Instance.BoughtSomethingFromStore();
        } else {
            // On failure no purchased flag changes; the player only sees the failure dialog.
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying , string.Empty , string.Empty , null);
        }
    }

    /// <summary>
    /// Creates fresh card instances on each enable, each placed at Poses[i] and shown in its
    /// current purchased state; OnDonePurchase indexes Part, so this must run first.
    /// </summary>
    void OnEnable() {

        Part = new SpecialItemPart[5];
        Part[0] = Instantiate(Prefab).Active(DataBase.Instance.GetOutDriver.FarsiName , DataBase.Instance.GetOutDriver.Description , DataBase.Instance.GetOutDriver.DefultSprite , DataBase.Instance.GetOutDriver.Price , Poses[0] , this , DataBase.Instance.GetOutDriver.Purchased);
        Part[2] = Instantiate(Prefab).Active(DataBase.Instance.PlusPassenger.FarsiName , DataBase.Instance.PlusPassenger.Description , DataBase.Instance.PlusPassenger.DefultSprite , DataBase.Instance.PlusPassenger.Price , Poses[2] , this , DataBase.Instance.PlusPassenger.Purchased);
        Part[1] = Instantiate(Prefab).Active(DataBase.Instance.HandBrake.FarsiName , DataBase.Instance.HandBrake.Description , DataBase.Instance.HandBrake.DefultSprite , DataBase.Instance.HandBrake.Price , Poses[1] , this , DataBase.Instance.HandBrake.Purchased);
        Part[3] = Instantiate(Prefab).Active(DataBase.Instance.AdsClear.FarsiName , DataBase.Instance.AdsClear.Description , DataBase.Instance.AdsClear.DefultSprite , DataBase.Instance.AdsClear.Price , Poses[3] , this , DataBase.Instance.AdsClear.Purchased);
        Part[4] = Instantiate(Prefab).Active(DataBase.Instance.BuyAllSpecials.FarsiName , DataBase.Instance.BuyAllSpecials.Description , DataBase.Instance.BuyAllSpecials.DefultSprite , DataBase.Instance.BuyAllSpecials.Price , Poses[4] , this , DataBase.Instance.BuyAllSpecials.Purchased);
    }

    /// <summary>
    /// Registers the tab with the store scene, then sets the arrows for the starting selection.
    /// </summary>
    void Start() {
        StoreScene.Instance.TapLoaded(this);
        CheckInteractive();
    }

    /// <summary>
    /// The strip sits at the negated x of the card it centres. Example: poses at 0, 300 and 600
    /// with the strip at -300 give distances 300, 0 and 900, so index 1 is chosen.
    /// </summary>
    public void Search() {
        float[] Distances = new float[Poses.Length];
        for (int i = 0 ; i < Distances.Length ; i++) {
            Distances[i] = Mathf.Abs(ContentRect.anchoredPosition.x - -Poses[i].anchoredPosition.x);
        }
        float MinDistance = Mathf.Min(Distances);
        int MinDistanceIndex = 0;
        for (int i = 0 ; i < Distances.Length ; i++) {
            // When two distances tie, the lower index wins because the loop stops at the first
            // match.
            if (MinDistance == Distances[i]) {
                MinDistanceIndex = i;
                break;
            }
        }

        Debug.Log(MinDistanceIndex);
        SelectedNumber = MinDistanceIndex;
    }

    public void PointerDown(BaseEventData data) {
        P = ((PointerEventData) data).position;
        CheckInteractive();
    }

    public void PointerUp(BaseEventData data) {
        Search();
        _touched = false;
        CheckInteractive();
    }

    /// <summary>
    /// Shifts the strip by the horizontal pointer movement times RatioTouch and leaves the vertical
    /// position alone.
    /// </summary>
    public void PointerDrag(BaseEventData data) {
        _touched = true;
        Vector3 NewP = ((PointerEventData) data).position;
        Vector2 Pos = ContentRect.anchoredPosition;
        Pos.x += (NewP.x - P.x) * RatioTouch;
        ContentRect.anchoredPosition = Pos;
        P = ((PointerEventData) data).position;
        CheckInteractive();
    }

    void Update() {
        // Example: SelectedNumber 2 with five poses shows "3/5".
        NumberText.text = (SelectedNumber + 1) + "/" + Poses.Length;
        for (int i = 0 ; i < Toggles.Length ; i++) {
            if (SelectedNumber == i) {
                Toggles[i].isOn = true;
                TogglesTransform[i].localScale = new Vector3(1.5f , 1.5f , 1.5f);
            } else {
                Toggles[i].isOn = false;
                TogglesTransform[i].localScale = new Vector3(1f , 1f , 1f);
            }
        }
        if (!_touched) {

            Vector2 Pos = ContentRect.anchoredPosition;
            // The lerp factor is deltaTime × 6, which is about 0.1 at 60 fps, so each frame closes
            // roughly a tenth of the remaining gap for an easing snap.
            Pos.x = Mathf.Lerp(Pos.x , -Poses[SelectedNumber].anchoredPosition.x , Time.deltaTime * 6);
            ContentRect.anchoredPosition = Pos;
        }
    }

    /// <summary>
    /// Steps the selection but stops at the last pose; Update then animates the strip to it.
    /// </summary>
    public void Right() {
        if (SelectedNumber < Poses.Length - 1) {
            SelectedNumber++;
        }
        CheckInteractive();
    }

    public void Left() {
        if (SelectedNumber > 0) {
            SelectedNumber--;
        }
        CheckInteractive();
    }

    /// <summary>
    /// Turns off the right arrow on the last card and the left arrow on the first; with a single
    /// pose both are off.
    /// </summary>
    public void CheckInteractive() {
        if (SelectedNumber == Poses.Length - 1) {
            RightArrowButton.interactable = false;
        } else {
            RightArrowButton.interactable = true;
        }
        if (SelectedNumber == 0) {
            LeftArrowButton.interactable = false;

        } else {
            LeftArrowButton.interactable = true;
        }

    }

}
