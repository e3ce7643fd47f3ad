/*
 * Lets the player browse DataBase.Instance.Drivers one at a time in a store tab scene, buy a
 * driver with coins or an in-app purchase, and select it. Start registers the tab with StoreScene
 * and chooses the first driver. MakeNewDriver redraws the avatar, texts, offer line and button
 * state for CurrentDriverId and restarts MyAudioSource. The arrow, buy and use handlers change the
 * id or the DataBase flags and then redraw. Ownership and the selected driver live in DataBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTabDriver : StoreTab 
{
    public Image AvatarIamge;

    public Text NameText;

    public Text DescriptionText;

    public Text PriceText;

    public Text OfferText;

    public GameObject OfferObj;

    public GameObject PurchawsedButon;

    public GameObject UseButton;

    public Text UseButtonText;

    public GameObject TickImage;

    public GameObject LockObj;

    public Animator LockAnimator;

    public AudioSource MyAudioSource;

    /// <summary>
    /// True only while the discounted price line is visible; it decides whether OnPurchasedClick
    /// charges the offer price.
    /// </summary>
    public bool OfferMode;

    public int CurrentDriverId;

    void Start()
    {
        StoreScene.Instance.TapLoaded(this);
        // LoadTabCount is 1 only for the first tab load of a store visit. A requested driver is
        // therefore shown once, and later loads of this tab fall back to the selected driver.
        if (StoreScene.DefultTab == this.MyType && StoreScene.Instance.LoadTabCount == 1)
        {
            if (StoreScene.TabItemId != -1)
            {
                // Ids at or past the end of Drivers are ignored, and then no driver is drawn.
                if (StoreScene.TabItemId < DataBase.Instance.Drivers.Length)
                {
                    this.MakeNewDriver(StoreScene.TabItemId);
                }
            }
            else
            {
                // Takes DataBase.Instance.CurrentDriverId when it is a valid index; otherwise
                // CurrentDriverId keeps its serialized value.
                for (int i = 0; i < DataBase.Instance.Drivers.Length; i++)
                {
                    if (i == DataBase.Instance.CurrentDriverId)
                    {
                        this.CurrentDriverId = i;
                        break;
                    }
                }
                this.MakeNewDriver(this.CurrentDriverId);
            }
        }
        else
        {
            for (int i = 0; i < DataBase.Instance.Drivers.Length; i++)
            {
                if (i == DataBase.Instance.CurrentDriverId)
                {
                    this.CurrentDriverId = i;
                    break;
                }
            }
            this.MakeNewDriver(this.CurrentDriverId);
        }
    }

    public void MakeNewDriver(int id)
    {
        this.CurrentDriverId = id;
        this.AvatarIamge.sprite = DataBase.Instance.Drivers[this.CurrentDriverId].DefultSprite;
        this.NameText.text = DataBase.Instance.Drivers[this.CurrentDriverId].FarsiName;
        this.DescriptionText.text = DataBase.Instance.Drivers[this.CurrentDriverId].Description;
        string text = null;
        // CashPrice chooses between two fixed currency labels, which are used for both the normal
        // price and the offer price.
        if (DataBase.Instance.Drivers[this.CurrentDriverId].CashPrice)
        {
            text = "ﻥﺎﻣﻮﺗ";
        }
        else
        {
            text = "ﻪﻜﺳ";
        }
        this.PriceText.text = text + " " + MathHelper.GetStringWithComma(DataBase.Instance.Drivers[this.CurrentDriverId].Price);
        // Offer example: Price 2000 with PriceObjectOffer 0.1 shows RoundToInt(2000 - 200) = 1800.
        // An offer of 0 hides the line even for the requested driver.
        if (StoreScene.TabItemId == this.CurrentDriverId && StoreScene.Instance.CurrentTabIsOffer)
        {
            if (StoreScene.PriceObjectOffer != 0f)
            {
                this.OfferText.text = text + " " + MathHelper.GetStringWithComma(Mathf.RoundToInt(DataBase.Instance.Drivers[this.CurrentDriverId].Price - DataBase.Instance.Drivers[this.CurrentDriverId].Price * StoreScene.PriceObjectOffer));
                this.OfferObj.SetActive(true);
                this.OfferMode = true;
            }
            else
            {
                this.OfferObj.SetActive(false);
                this.OfferMode = false;
            }
        }
        else
        {
            this.OfferObj.SetActive(false);
            this.OfferMode = false;
        }
        this.LockObj.SetActive(false);
        // Bought drivers and free drivers share one layout: the use button shows, with the tick
        // and the alternate label only on the selected driver. Unowned paid drivers show the lock
        // and the buy button.
        if (DataBase.Instance.Drivers[this.CurrentDriverId].Purchased)
        {
            this.LockObj.SetActive(false);
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            if (DataBase.Instance.CurrentDriverId == this.CurrentDriverId)
            {
                this.TickImage.SetActive(true);
                this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                this.TickImage.SetActive(false);
                this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
        }
        else if (DataBase.Instance.Drivers[this.CurrentDriverId].Price == 0)
        {
            this.LockObj.SetActive(false);
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            if (DataBase.Instance.CurrentDriverId == this.CurrentDriverId)
            {
                this.TickImage.SetActive(true);
                this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                this.TickImage.SetActive(false);
                this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
        }
        else
        {
            this.LockObj.SetActive(false);
            this.LockObj.SetActive(true);
            this.PurchawsedButon.SetActive(true);
            this.UseButton.SetActive(false);
        }
        // Stopping first makes every redraw replay the clip from its start, even if it is still
        // playing.
        this.MyAudioSource.Stop();
        this.MyAudioSource.Play();
    }

    public void OnRightArrowClick()
    {
        // Moves right past drivers that are neither in the store nor owned. With 4 drivers at id
        // 1, it tries 2 and 3, then stops; at the last id it stops at once.
        for (int i = 1; ; i++)
        {
            if (this.CurrentDriverId + (i - 1) >= DataBase.Instance.Drivers.Length - 1)
            {
                break;
            }
            if (DataBase.Instance.Drivers[this.CurrentDriverId + i].AvailableInStore || DataBase.Instance.Drivers[this.CurrentDriverId + i].Purchased)
            {
                this.CurrentDriverId += i;
                this.MakeNewDriver(this.CurrentDriverId);
                break;
            }
        }
    }

    public void OnLeftArrowClick()
    {
        // The same walk to the left: it ends after checking index 0 and does nothing at id 0.
        for (int i = 1; ; i++)
        {
            if (this.CurrentDriverId - (i - 1) <= 0)
            {
                break;
            }
            if (DataBase.Instance.Drivers[this.CurrentDriverId - i].AvailableInStore || DataBase.Instance.Drivers[this.CurrentDriverId - i].Purchased)
            {
                this.CurrentDriverId -= i;
                this.MakeNewDriver(this.CurrentDriverId);
                break;
            }
        }
    }
    
    /// <summary>
    /// Runs when the in-app purchase flow reports back. A failed purchase changes no state and only
    /// opens the failure dialog.
    /// </summary>
    void InAppPurchaseDone(int index, bool succesfull, string s)
    {
        if (succesfull)
        {
            DataBase.Instance.Drivers[CurrentDriverId].Purchased = true;
            LockAnimator.SetTrigger("Open");
            PurchawsedButon.SetActive(false);
            UseButton.SetActive(true);
            // OnUseClick makes this driver the selected one and redraws, so the check below always
            // takes the tick branch.
            OnUseClick();
            if (DataBase.Instance.CurrentDriverId == CurrentDriverId)
            {
                TickImage.SetActive(true);
                UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                TickImage.SetActive(false);
                UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
            ShowThingsSystem.Instance.Active(DataBase.Instance.Drivers[CurrentDriverId].DefultSprite, DataBase.Instance.Drivers[CurrentDriverId].FarsiName);
            QuestManager.Instance.BoughtSomethingFromStore();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying, string.Empty, string.Empty, null);
        }
    }

    public void OnPurchasedClick()
    {
        if (DataBase.Instance.Drivers[this.CurrentDriverId].CashPrice)
        {
            // Cash-priced drivers are granted only once InAppPurchaseDone reports success; coin
            // prices are settled directly below.
            InAppPurchases.Instance.Buy(DataBase.Instance.Drivers[this.CurrentDriverId].InAppPurchaseId, new InAppPurchases.inAppPurchaseDoneDelegate(this.InAppPurchaseDone));
        }
        else if (this.OfferMode && StoreScene.Instance.CurrentTabIsOffer)
        {
            // The charge repeats the offer line's rounding. Example: with 1500 coins, price 2000
            // and offer 0.1, 1500 - 1800 = -300, so the not-enough-coin dialog opens.
            if ((int)MainManager.Instance.Coin - Mathf.RoundToInt((float)DataBase.Instance.Drivers[this.CurrentDriverId].Price - (float)DataBase.Instance.Drivers[this.CurrentDriverId].Price * StoreScene.PriceObjectOffer) >= 0)
            {
                MainManager instance = MainManager.Instance;
                instance.Coin = (int)instance.Coin - Mathf.RoundToInt((float)DataBase.Instance.Drivers[this.CurrentDriverId].Price - (float)DataBase.Instance.Drivers[this.CurrentDriverId].Price * StoreScene.PriceObjectOffer);
                DataBase.Instance.Drivers[this.CurrentDriverId].Purchased = true;
                this.LockAnimator.SetTrigger("Open");
                this.PurchawsedButon.SetActive(false);
                this.UseButton.SetActive(true);
                this.OnUseClick();
                if (DataBase.Instance.CurrentDriverId == this.CurrentDriverId)
                {
                    this.TickImage.SetActive(true);
                    this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
                }
                else
                {
                    this.TickImage.SetActive(false);
                    this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
                }
                ShowThingsSystem.Instance.Active(DataBase.Instance.Drivers[this.CurrentDriverId].DefultSprite, DataBase.Instance.Drivers[this.CurrentDriverId].FarsiName);
                QuestManager.Instance.BoughtSomethingFromStore();
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty, null);
            }
        }
        else if ((int)MainManager.Instance.Coin - DataBase.Instance.Drivers[this.CurrentDriverId].Price >= 0)
        {
            MainManager instance2 = MainManager.Instance;
            instance2.Coin = (int)instance2.Coin - DataBase.Instance.Drivers[this.CurrentDriverId].Price;
            DataBase.Instance.Drivers[this.CurrentDriverId].Purchased = true;
            this.LockAnimator.SetTrigger("Open");
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            this.OnUseClick();
            if (DataBase.Instance.CurrentDriverId == this.CurrentDriverId)
            {
                this.TickImage.SetActive(true);
                this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                this.TickImage.SetActive(false);
                this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
            ShowThingsSystem.Instance.Active(DataBase.Instance.Drivers[this.CurrentDriverId].DefultSprite, DataBase.Instance.Drivers[this.CurrentDriverId].FarsiName);
            QuestManager.Instance.BoughtSomethingFromStore();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty, null);
        }
    }

    public void OnUseClick()
    {
        // Skips the write and the redraw when this driver is already selected.
        if (DataBase.Instance.CurrentDriverId != this.CurrentDriverId)
        {
            DataBase.Instance.CurrentDriverId = this.CurrentDriverId;
            this.MakeNewDriver(this.CurrentDriverId);
        }
    }
}
