/*
 * Runs the coin store panel, which has a paid shop tab and a free-coin tab. The CurrentBoard
 * setter swaps tabs and button colours and, for the free tab, refreshes the social gift ticks and
 * the video-ad button from PlayerInformation and ad availability. Tapping a social button with a
 * connection records the gift and the time and opens the external app; on resume,
 * OnApplicationPause grants the one-time gift only if more than 3.5 seconds passed, and otherwise
 * shows a different dialog. The video button shows an ad and reports its result through dialogs
 * and a statistics counter.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;
using UnityEngine.UI;

public class CoinStore : MonoBehaviour
{
    public GameObject TelegramTick;
    public GameObject InstagramTick;
    public GameObject VideoButtonObj;

    public Image telegramLogoImage;
    public Image InstagramLogoImage;

    public Sprite TelegramNormal;
    public Sprite TelegramBlack;
    public Sprite InstagramNormal;
    public Sprite InstagramBlack;
    public Button VideoAdButton;
    #region FieldAndPropery
    public enum CoinStoreState
    {
        ShopCoin,
        FreeCoin,
    }
    /// <summary>
    /// The field starts at FreeCoin, but Awake assigns ShopCoin through the setter, so the store
    /// opens on the shop tab.
    /// </summary>
    CoinStoreState _currentBoard=CoinStoreState.FreeCoin;
    public enum FreeCoin
    {
        Telegram,
        Instagram,
    }
    public CoinStoreState CurrentBoard
    {
        get
        {
            return _currentBoard;
        }
        set
        {
            _currentBoard = value;
            switch (_currentBoard)
            {
                case CoinStoreState.ShopCoin:
                    {
                        ShopTab.SetActive(true);
                        FreeTab.SetActive(false);
                        FreeButtonImage.color = DeactiveColor;
                        StoreButtonImage.color = ActiveColor;
                    }
                    break;
                case CoinStoreState.FreeCoin:
                    {
                        ShopTab.SetActive(false);
                        FreeTab.SetActive(true);
                        FreeButtonImage.color = ActiveColor;
                        StoreButtonImage.color = DeactiveColor;
                        // A taken gift shows the dark logo and a tick; an untaken one shows the
                        // normal logo without a tick.
                        if (PlayerInformation.Instance.InstagramGiftTaked)
                        {
                            InstagramLogoImage.sprite = InstagramBlack;
                            InstagramTick.SetActive(true);
                        }
                        else
                        {
                            InstagramLogoImage.sprite = InstagramNormal;
                            InstagramTick.SetActive(false);
                        }
                        if (PlayerInformation.Instance.TelegramGiftTaked)
                        {
                            telegramLogoImage.sprite = TelegramBlack;
                            TelegramTick.SetActive(true);
                        }
                        else
                        {
                            telegramLogoImage.sprite = TelegramNormal;
                            TelegramTick.SetActive(false);
                        }
                        // When no ad is ready the video button is hidden and made
                        // non-interactable; this is checked only when the free tab is shown.
                        if(InterestialAdManager.Instance.IsAdAvailable)
                        {
                            VideoAdButton.interactable = true;
                            VideoButtonObj.SetActive(true);
                        }
                        else
                        {
                            VideoAdButton.interactable = false;
                            VideoButtonObj.SetActive(false);
                        }
                    }
                    break;
            
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// True if at least one free source remains: either gift untaken or an ad ready. Both gifts
    /// taken and no ad gives false.
    /// </summary>
    public bool IsAvailbleFreeCoin
    {
        get
        {
            int count = 0;
            if(!PlayerInformation.Instance.InstagramGiftTaked)
            {
                count++;
            }
            if(!PlayerInformation.Instance.TelegramGiftTaked)
            {
                count++;
            }
            if(InterestialAdManager.Instance.IsAdAvailable)
            {
                count++;
            }
            if(count>0)
            {
                return true;
            }
            return false;
        }
    }
    #endregion
    #region MethodForButton
    /// <summary>
    /// Runs the setter at once, so the tab objects, images and colours must already be assigned in
    /// the inspector.
    /// </summary>
    private void Awake()
    {
        CurrentBoard = CoinStoreState.ShopCoin;
    }
    public GameObject ShopTab;
    public GameObject FreeTab;
    public void ShowTab(CoinStoreState s)
    {
        CurrentBoard = s;
    }
    public Image StoreButtonImage;
    public Image FreeButtonImage;
    public Color ActiveColor;
    public Color DeactiveColor;
    public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    public void ShowStoreTab()
    {
        ShowTab(CoinStoreState.ShopCoin);
    }

    public void ShowFreeTab()
    {
        ShowTab(CoinStoreState.FreeCoin);
    }
    public void OnClickTelegram()
    {
        // Without a connection only the no-internet dialog is shown and nothing is armed for the
        // resume check.
        if (MainManager.Instance.HasConnection())
        {
            // Arms the check in OnApplicationPause: the gift choice and click time are kept until
            // the app resumes.
            this._freeCoinMode = true;
            this.CurrentGift = CoinStore.FreeCoin.Telegram;
            this._freeClickTime = DateTime.Now;
            Application.OpenURL("tg://resolve?domain=examplestudio");
        }
        else
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NoInternetConnection, string.Empty, string.Empty, null);
    }
    public void OnClickInstagram()
    {
        if (MainManager.Instance.HasConnection())
        {
            this._freeCoinMode = true;
            this.CurrentGift = CoinStore.FreeCoin.Instagram;
            this._freeClickTime = DateTime.Now;
            Application.OpenURL("instagram://user?username=exampleracer");
        }
        else
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NoInternetConnection, string.Empty, string.Empty, null);
    }
    #endregion
    public FreeCoin CurrentGift;
    private DateTime _freeClickTime;
    private bool _freeCoinMode;

    /// <summary>
    /// Does nothing if no ad is ready. The callback maps each result to a dialog; both Showed and
    /// Installed add one WatchAdVideo statistic, and ExtraRewards is refreshed for every result
    /// when it exists.
    /// </summary>
    public void OnVideoAdClick()
    {
        if (InterestialAdManager.Instance.IsAdAvailable)
        {
            InterestialAdManager.Instance.ShowAd(delegate (AdShowResult doneMode,string s) {
                switch (doneMode)
                {
                    case AdShowResult.Failed:
                        {
                            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsFailed, string.Empty, string.Empty, null);
                        }
                        break;
                    case AdShowResult.CancelledByUser:
                        {
                            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsCancelledByUser, string.Empty, string.Empty, null);
                        }
                        break;
                    case AdShowResult.Showed:
                        {
                            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullWatchingAdsForCoin, string.Empty, string.Empty, null);
                            StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo,1);
                        }
                        break;
                    case AdShowResult.Installed:
                        {
                            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullInstallingAdsForCoin, string.Empty, string.Empty, null);
                            StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo,1);
                        }
                        break;
                    default:
                        break;
                }
                if(ExtraRewards.Instance)
                {
                    ExtraRewards.Instance.Refresh();
                }
                return;
                });
        }
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Acts only on resume after a social click, and disarms at once so a later pause does not
        // repeat it.
        if (pauseStatus == false && _freeCoinMode)
        {
            _freeCoinMode = false;
            // Time away must exceed 3.5 seconds; coming back after 2 s grants nothing and shows
            // the other dialog instead.
            if ((DateTime.Now - _freeClickTime).TotalSeconds > 3.5f)
            {
                switch (CurrentGift)
                {
                    case FreeCoin.Telegram:
                        {
                            // A gift already taken only shows a dialog; otherwise the flag is set
                            // and the gift amount is added to MainManager.Coin.
                            if (PlayerInformation.Instance.TelegramGiftTaked)
                            {
                                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaked, string.Empty, string.Empty, null);
                            }
                            else
                            {
                                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaking, string.Empty, string.Empty, null);
                                PlayerInformation.Instance.TelegramGiftTaked = true;
                                MainManager.Instance.Coin += NecessaryInfo.Instance.TelegramGift;
                            }
                        }
                        break;
                    case FreeCoin.Instagram:
                        {
                            if (PlayerInformation.Instance.InstagramGiftTaked)
                            {
                                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaked, string.Empty, string.Empty, null);
                            }
                            else
                            {
                                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaking, string.Empty, string.Empty, null);
                                PlayerInformation.Instance.InstagramGiftTaked = true;
                                MainManager.Instance.Coin += NecessaryInfo.Instance.InstagramGift;
                            }
                        }
                        break;
                    default:
                        break;
                }
                // Refreshes both logos and ticks the same way the free-tab setter does, so the
                // panel reflects the grant without assigning CurrentBoard again.
                if (PlayerInformation.Instance.InstagramGiftTaked)
                {
                    InstagramLogoImage.sprite = InstagramBlack;
                    InstagramTick.SetActive(true);
                }
                else
                {
                    InstagramLogoImage.sprite = InstagramNormal;
                    InstagramTick.SetActive(false);
                }
                if (PlayerInformation.Instance.TelegramGiftTaked)
                {
                    telegramLogoImage.sprite = TelegramBlack;
                    TelegramTick.SetActive(true);
                }
                else
                {
                    telegramLogoImage.sprite = TelegramNormal;
                    TelegramTick.SetActive(false);
                }
            }
            else
            {
                // On a short visit the dialog appears only for a gift still untaken; a claimed
                // gift gets no response.
                switch (CurrentGift)
                {
                    case FreeCoin.Telegram:
                        {
                            if (PlayerInformation.Instance.TelegramGiftTaked)
                            {
                            }
                            else
                            {
                           SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaghalob, string.Empty, string.Empty, null);
                            }
                        }
                        break;
                    case FreeCoin.Instagram:
                        {
                            if (PlayerInformation.Instance.InstagramGiftTaked)
                            {
                            }
                            else
                            {
                                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.FreeCoinGiftTaghalob, string.Empty, string.Empty, null);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
