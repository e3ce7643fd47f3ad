/*
 * Scene-wide singleton that coordinates the coin board, the coin store and a separate gameplay
 * coin board. Awake publishes this instance; the store can be opened with the game frozen by
 * saving and zeroing Time.timeScale, and HideStore restores the saved scale. CanShowCoinBoard
 * decides whether the board stays visible after the store closes. RefreshOffer reads coin and
 * price offer multipliers from title data and toggles the matching offer labels.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CoinSystem : MonoBehaviour
{
    private static CoinSystem _refrence = null;
    #region TimeScale
    /// <summary>
    /// True only between ShowStoreCoinWithPause and HideStore; HideStore touches the time scale
    /// only while it is set.
    /// </summary>
    public bool PauseGame;
    /// <summary>
    /// Time scale saved before pausing, restored by HideStore.
    /// </summary>
    public float TimeScale = 1;
    #endregion
    #region StaticPublicFieldAndProperty
    public static CoinSystem Instance
    {
        get
        {
            return _refrence;
        }
    }
    #endregion
    void Awake()
    {
        // The latest Awake wins; Instance is null until one has run.
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }
    #region Method
    public void SetStateCoinBoard(bool show)
    {
        if (show)
        {
            CanShowCoinBoard = true;
            MyCoinBoard.ShowCoinBoard();
        }
        else
        {
            CanShowCoinBoard = false;
            MyCoinBoard.HideCoinBoard();
            // Hiding the board also closes the store, which restores the time scale if it was
            // paused.
            HideStore();
        }
    }
    public void ShowStoreCoin()
    {
        ShowStore(CoinStore.CoinStoreState.ShopCoin);
        Vector2 tmp = CoinStoreRect.anchoredPosition;
        // Sets the store panel's anchored x to -1503 and keeps its y.
        tmp.x = -1503;
        CoinStoreRect.anchoredPosition = tmp;
    }
    public void ShowStoreCoinWithPause()
    {
        PauseGame = true;
        // Saves the current scale before zeroing it, so a store opened from slow motion restores
        // that speed rather than 1.
        TimeScale = Time.timeScale;
        Time.timeScale = 0;
        ShowStoreCoin();
    }


    public CoinBoard MyCoinBoard;
    public CoinStore MyCoinStore;
    public CoinBoard MyCoinGamePlay;

    public void ShowStore(CoinStore.CoinStoreState s)
    {
        MyCoinBoard.ShowCoinBoard();
        MyCoinStore.gameObject.SetActive(true);
        MyCoinStore.ShowTab(s);
    }
    public void HideStore()
    {
        if (PauseGame)
        {
            PauseGame = false;
            Time.timeScale = TimeScale;            
        }
        MyCoinStore.gameObject.SetActive(false);
        if (!CanShowCoinBoard)
        {
            MyCoinBoard.HideCoinBoard();
        }
    }
    #endregion

    #region CoinBoardAndStore
    public bool CanShowCoinBoard;// ShowCoinBoard for else store so true in home show alwaies
    #endregion
    public RectTransform CoinStoreRect;

    public void ShowGamePlayCoin()
    {
        MyCoinGamePlay.ShowCoinBoard();
        // Each call restarts the 5 second hide timer, so repeated calls keep the board up until 5
        // s after the last one.
        if (c == null)
        {
            c = StartCoroutine(waitForHideCoinGamePlay(5));
        }
        else
        {
            StopCoroutine(c);
            c = StartCoroutine(waitForHideCoinGamePlay(5));
        }
    }


    private Coroutine c;
    IEnumerator waitForHideCoinGamePlay(float s)
    {
        // WaitForSeconds runs on scaled time, so while timeScale is 0 the board stays shown.
        yield return new WaitForSeconds(s);
        MyCoinGamePlay.HideCoinBoard();
    }



    #region NewFieldAndMethodForOffer
    public bool OfferCoinBool;
    public bool OfferPriceBool;
    
    public float OfferCoinValue = 1;
    public float OfferPriceValue = 1;
    
    public GameObject[] PriceOfferObj;
    public Text[] PriceOfferText;

    public GameObject[] CoinOfferObj;
    public Text[] CoinOfferText;

    public void RefreshOffer()
    {
        if(UserManager.Instance.GetTitleDataUpdated)
        {
            // Each key is handled on its own: "1" turns that offer off, any other non-empty value
            // becomes the multiplier through float.Parse, and an empty value keeps the previous
            // setting.
            if(!string.IsNullOrEmpty(UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferValue"]))
            {
                if (UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferValue"] != "1")
                {
                    OfferCoinBool = true;
                    OfferCoinValue = float.Parse(UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferValue"]);
                }
                else
                {
                    OfferCoinBool = false;
                    OfferCoinValue = 1;
                }
            }
            if(!string.IsNullOrEmpty(UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferPrice"]))
            {
                if (UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferPrice"] != "1")
                {
                    OfferPriceBool = true;
                    OfferPriceValue = float.Parse(UserManager.Instance.GetTitleDataResponseData.Data["CoinOfferPrice"]);
                }
                else
                {
                    OfferPriceBool = false;
                    OfferPriceValue = 1;
                }
            }
        }
        // A price offer takes precedence, and while it is on the coin offer labels are left
        // untouched. Labels show (1 - multiplier) x 100 for price, about 20 for 0.8, and
        // (multiplier - 1) x 100 for coins, about 50 for 1.5.
        if(OfferPriceBool)
        {
            for(int i=0;i<PriceOfferObj.Length;i++)
            {
                PriceOfferObj[i].SetActive(true);
                PriceOfferText[i].text ="ﻒﯿﻔﺨﺗ %"+(1-OfferPriceValue) * 100;
            }
        }
        else
        {
            for (int i = 0; i < PriceOfferObj.Length; i++)
            {
                PriceOfferObj[i].SetActive(false);
            }
            if(OfferCoinBool)
            {
                for (int i = 0; i < CoinOfferObj.Length; i++)
                {
                    CoinOfferObj[i].SetActive(true);
                    CoinOfferText[i].text = " %"+((OfferCoinValue - 1) * 100).ToString();
                }
            }
            else
            {
                for (int i = 0; i < CoinOfferObj.Length; i++)
                {
                    CoinOfferObj[i].SetActive(false);
                }
            }
        }
    }
    #endregion


}
