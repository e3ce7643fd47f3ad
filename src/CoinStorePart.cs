/*
 * Displays one coin store entry and runs its purchase. Set must run first: it records the entry
 * index that Buy and the purchase callback Done read. It also fills the amount and price labels,
 * adding the offer figures when CoinSystem offers are on. Done credits the coins, marks ads as
 * cleared, and reports the result in a dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class CoinStorePart : MonoBehaviour {

    public Text MyNameText;

    public Text PriceText;

    public Text OfferMyNameText;
    public Text OfferPriceText;

    public GameObject OfferMyNameObj;
    public GameObject OfferPriceObj;

    private int number;

    public void Set(int n)
    {
        number = n;
        MyNameText.text = MathHelper.GetStringWithComma(DataBase.Instance.StoreCoins[number].Value);
        PriceText.text ="ﻥﺎﻣﻮﺗ"+" "+MathHelper.GetStringWithComma(DataBase.Instance.StoreCoins[n].Price); 

        if (CoinSystem.Instance.OfferCoinBool)
        {
            OfferMyNameObj.SetActive(true);
            // The offer amount is Value times OfferCoinValue, rounded; for example, 1000 at 1.5
            // shows 1500.
            OfferMyNameText.text =MathHelper.GetStringWithComma(Mathf.RoundToInt(DataBase.Instance.StoreCoins[number].Value * CoinSystem.Instance.OfferCoinValue));
        }
        else
        {
            OfferMyNameObj.SetActive(false);
        }

        if (CoinSystem.Instance.OfferPriceBool)
        {
            OfferPriceObj.SetActive(true);
            OfferPriceText.text = "ﻥﺎﻣﻮﺗ" + " " + MathHelper.GetStringWithComma(Mathf.RoundToInt(DataBase.Instance.StoreCoins[n].Price * CoinSystem.Instance.OfferPriceValue));
        }
        else
        {
            OfferPriceObj.SetActive(false);
        }
    }

    public void Buy()
    {
        InAppPurchases.Instance.Buy(DataBase.Instance.StoreCoins[number].CafeBazaarId,Done);
    }

    private void Done(int index, bool successful, string desc)
    {
        if (successful)
        {
            // The offer flag is read when the purchase completes, not when the entry was
            // displayed.
            if (!CoinSystem.Instance.OfferCoinBool)
            {
                MainManager.Instance.Coin += DataBase.Instance.StoreCoins[number].Value;
            }
            else
            {
                MainManager.Instance.Coin += Mathf.RoundToInt(DataBase.Instance.StoreCoins[number].Value * CoinSystem.Instance.OfferCoinValue);
            }

            // Any successful coin purchase also turns off banner ads.
            DataBase.Instance.AdsClear.Purchased = true;

            MainManager.Instance.DisableBannerAds();

            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeSuccesfullBuying);

        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying);

          
        }
    }
}
