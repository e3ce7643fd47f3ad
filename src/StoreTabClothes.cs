/*
 * Shows one clothing item at a time from DataBase.Instance.Clothes in a store tab scene, and lets
 * the player step through items, buy them with coins or an in-app purchase, and equip them. Start
 * registers the tab with StoreScene and picks the first item. MakeNewCloth redraws the labels, the
 * character's texture, the offer line, and the lock and button state for CurrentClothId. The other
 * handlers change ownership or selection, then redraw or repeat its button logic. Purchase flags
 * and the equipped id live in DataBase and are read and written directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreTabClothes : StoreTab 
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
    /// Set by MakeNewCloth when the discounted price is shown; OnPurchasedClick charges the reduced
    /// price only while this is true.
    /// </summary>
    public bool OfferMode;


    public int CurrentClothId;
    public Nim_CharacterController Character;

    void Start()
    {
        StoreScene.Instance.TapLoaded(this);
        // The requested item is shown only when this is the store's opening tab and the first tab
        // load of the visit. An id at or past the end of the array is ignored, and no item is
        // drawn.
        if (StoreScene.DefultTab == this.MyType && StoreScene.Instance.LoadTabCount == 1)
        {
            if (StoreScene.TabItemId != -1)
            {
                if (StoreScene.TabItemId < DataBase.Instance.Clothes.Length)
                {
                    this.MakeNewCloth(StoreScene.TabItemId);
                }
            }
            else
            {
                // Copies DataBase.Instance.CurrentClothId when it lies in 0 to Length-1; otherwise
                // CurrentClothId keeps its serialized value.
                for (int i = 0; i < DataBase.Instance.Clothes.Length; i++)
                {
                    if (i == DataBase.Instance.CurrentClothId)
                    {
                        this.CurrentClothId = i;
                        break;
                    }
                }
                this.MakeNewCloth(this.CurrentClothId);
            }
        }
        else
        {
            for (int i = 0; i < DataBase.Instance.Clothes.Length; i++)
            {
                if (i == DataBase.Instance.CurrentClothId)
                {
                    this.CurrentClothId = i;
                    break;
                }
            }
            this.MakeNewCloth(this.CurrentClothId);
        }
    }

    public void MakeNewCloth(int id)
    {
        this.CurrentClothId = id;
        this.AvatarIamge.sprite = DataBase.Instance.Clothes[this.CurrentClothId].DefultSprite;
        this.NameText.text = DataBase.Instance.Clothes[this.CurrentClothId].FarsiName;
        this.DescriptionText.text = DataBase.Instance.Clothes[this.CurrentClothId].Description;

        this.Character.RefreshMaterialTexture(this.CurrentClothId);

        string text = null;
        // CashPrice picks one of two fixed currency labels, which prefixes both the price line and
        // the offer line.
        if (DataBase.Instance.Clothes[this.CurrentClothId].CashPrice)
        {
            text = "ﻥﺎﻣﻮﺗ";
        }
        else
        {
            text = "ﻪﻜﺳ";
        }
        this.PriceText.text = text + " " + MathHelper.GetStringWithComma(DataBase.Instance.Clothes[this.CurrentClothId].Price);
        // The offer applies only to the item named by TabItemId while the opening tab is shown.
        // Example: Price 1000 with PriceObjectOffer 0.25 shows 1000 - 250 = 750.
        if (StoreScene.TabItemId == this.CurrentClothId && StoreScene.Instance.CurrentTabIsOffer)
        {
            if (StoreScene.PriceObjectOffer != 0f)
            {
                this.OfferText.text = text + " " + MathHelper.GetStringWithComma(Mathf.RoundToInt(DataBase.Instance.Clothes[this.CurrentClothId].Price - DataBase.Instance.Clothes[this.CurrentClothId].Price * StoreScene.PriceObjectOffer));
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
        // Owned items and free items (price 0) both get the use button, with the tick and the
        // alternate label only on the equipped item. Any other item shows the lock and the buy
        // button.
        if (DataBase.Instance.Clothes[this.CurrentClothId].Purchased)
        {
            this.LockObj.SetActive(false);
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            if (DataBase.Instance.CurrentClothId == this.CurrentClothId)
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
        else if (DataBase.Instance.Clothes[this.CurrentClothId].Price == 0)
        {
            this.LockObj.SetActive(false);
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            if (DataBase.Instance.CurrentClothId == this.CurrentClothId)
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
    }

    public void OnRightArrowClick()
    {
        // Scans forward for the next item that is in the store or owned. With 5 items at id 2, it
        // checks 3, then 4, then stops at i = 3; if nothing matches, the current item stays shown.
        for (int i = 1; ; i++)
        {
            if (this.CurrentClothId + (i - 1) >= DataBase.Instance.Clothes.Length - 1)
            {
                break;
            }
            if (DataBase.Instance.Clothes[this.CurrentClothId + i].AvailableInStore || DataBase.Instance.Clothes[this.CurrentClothId + i].Purchased)
            {
                this.CurrentClothId += i;
                this.MakeNewCloth(this.CurrentClothId);
                break;
            }
        }
    }

    public void OnLeftArrowClick()
    {
        // Mirror of the rightward scan: from id 2 it checks 1, then 0, then stops; at id 0 it
        // stops at once.
        for (int i = 1; ; i++)
        {
            if (this.CurrentClothId - (i - 1) <= 0)
            {
                break;
            }
            if (DataBase.Instance.Clothes[this.CurrentClothId - i].AvailableInStore || DataBase.Instance.Clothes[this.CurrentClothId - i].Purchased)
            {
                this.CurrentClothId -= i;
                this.MakeNewCloth(this.CurrentClothId);
                break;
            }
        }
    }

    /// <summary>
    /// Callback given to InAppPurchases.Buy. On success, OnUseClick makes this item the equipped
    /// one, so the check below always takes the tick branch.
    /// </summary>
    void InAppPurchaseDone(int index, bool succesfull, string s)
    {
        if (succesfull)
        {
            DataBase.Instance.Clothes[CurrentClothId].Purchased = true;
            LockAnimator.SetTrigger("Open");
            PurchawsedButon.SetActive(false);
            UseButton.SetActive(true);
            OnUseClick();
            if (DataBase.Instance.CurrentClothId == CurrentClothId)
            {
                TickImage.SetActive(true);
                UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                TickImage.SetActive(false);
                UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
            ShowThingsSystem.Instance.Active(DataBase.Instance.Clothes[CurrentClothId].DefultSprite, DataBase.Instance.Clothes[CurrentClothId].FarsiName);
            QuestManager.Instance.BoughtSomethingFromStore();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying, string.Empty, string.Empty, null);
        }
    }

    public void OnPurchasedClick()
    {
        // Cash items go through the in-app purchase flow and are granted only in
        // InAppPurchaseDone; coin items are paid for here.
        if (DataBase.Instance.Clothes[this.CurrentClothId].CashPrice)
        {
            InAppPurchases.Instance.Buy(DataBase.Instance.Clothes[this.CurrentClothId].InAppPurchaseId, new InAppPurchases.inAppPurchaseDoneDelegate(this.InAppPurchaseDone));
        }
        else if (this.OfferMode && StoreScene.Instance.CurrentTabIsOffer)
        {
            // The charge uses the same rounding as the offer line, so the player pays what was
            // shown. Example: with 800 coins, price 1000 and offer 0.25, 800 - 750 = 50 is not
            // negative, so the purchase goes through and leaves 50 coins.
            if ((int)MainManager.Instance.Coin - Mathf.RoundToInt((float)DataBase.Instance.Clothes[this.CurrentClothId].Price - (float)DataBase.Instance.Clothes[this.CurrentClothId].Price * StoreScene.PriceObjectOffer) >= 0)
            {
                MainManager instance = MainManager.Instance;
                instance.Coin = (int)instance.Coin - Mathf.RoundToInt((float)DataBase.Instance.Clothes[this.CurrentClothId].Price - (float)DataBase.Instance.Clothes[this.CurrentClothId].Price * StoreScene.PriceObjectOffer);
                DataBase.Instance.Clothes[this.CurrentClothId].Purchased = true;
                this.LockAnimator.SetTrigger("Open");
                this.PurchawsedButon.SetActive(false);
                this.UseButton.SetActive(true);
                this.OnUseClick();
                if (DataBase.Instance.CurrentClothId == this.CurrentClothId)
                {
                    this.TickImage.SetActive(true);
                    this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
                }
                else
                {
                    this.TickImage.SetActive(false);
                    this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
                }
                ShowThingsSystem.Instance.Active(DataBase.Instance.Clothes[this.CurrentClothId].DefultSprite, DataBase.Instance.Clothes[this.CurrentClothId].FarsiName);
                QuestManager.Instance.BoughtSomethingFromStore();
            }
            else
            {
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty, null);
            }
        }
        else if ((int)MainManager.Instance.Coin - DataBase.Instance.Clothes[this.CurrentClothId].Price >= 0)
        {
            MainManager instance2 = MainManager.Instance;
            instance2.Coin = (int)instance2.Coin - DataBase.Instance.Clothes[this.CurrentClothId].Price;
            DataBase.Instance.Clothes[this.CurrentClothId].Purchased = true;
            this.LockAnimator.SetTrigger("Open");
            this.PurchawsedButon.SetActive(false);
            this.UseButton.SetActive(true);
            this.OnUseClick();
            if (DataBase.Instance.CurrentClothId == this.CurrentClothId)
            {
                this.TickImage.SetActive(true);
                this.UseButtonText.text = "ﻩﺪﺷ ﺏﺎﺨﺘﻧﺍ";
            }
            else
            {
                this.TickImage.SetActive(false);
                this.UseButtonText.text = "ﺏﺎﺨﺘﻧﺍ";
            }
            ShowThingsSystem.Instance.Active(DataBase.Instance.Clothes[this.CurrentClothId].DefultSprite, DataBase.Instance.Clothes[this.CurrentClothId].FarsiName);
            QuestManager.Instance.BoughtSomethingFromStore();
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin, string.Empty, string.Empty, null);
        }
    }

    public void OnUseClick()
    {
        // Equipping the item already equipped does nothing. Otherwise the stored choice changes
        // and the panel redraws to show the tick.
        if (DataBase.Instance.CurrentClothId != this.CurrentClothId)
        {
            DataBase.Instance.CurrentClothId = this.CurrentClothId;
            this.MakeNewCloth(this.CurrentClothId);
        }
    }
}
