/*
 * A second-chance panel that reports through OnEndRepechage: true when the player pays coins or
 * watches an ad, and false when the countdown ends or the ad fails or is cancelled. Each enable
 * counts a showing, restarts the countdown and shows the video button only if an ad is ready. The
 * price is kept across showings.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;


public class Repechage : MonoBehaviour {

    public Text CoinText;
    public CircleTime MyCirclePage;
    public GameObject WatchVideoButton;

    public int RepechagePrice;

    public int CountRepechage;

    public bool CanClick = true;

    public int MaxPrice = 50000;

    public event System.Action<bool> OnEndRepechage;

    void Awake()
    {
        // The price is set only here, so doubling accumulates over the object's lifetime.
        RepechagePrice = NecessaryInfo.Instance.RepechargePayCoinPrice;
        CountRepechage = 0;
    }

    void OnEnable()
    {
        CountRepechage++;

        // With a base of 1000, showings 1 and 2 cost 1000, showing 3 costs 2000 and showing 4
        // costs 4000, capped at MaxPrice.
        if (CountRepechage > 2)
        {
            RepechagePrice *= 2;
			RepechagePrice = Mathf.Min (MaxPrice, RepechagePrice);
        }

        CanClick = true;
        CoinText.text ="ﻪﻜﺳ "+ MathHelper.GetStringWithComma(RepechagePrice);

        MyCirclePage.Init(NecessaryInfo.Instance.RepechargeWaitTime);
        // Subscribed on every enable and removed in OnDisable, so repeated showings do not stack
        // handlers.
        MyCirclePage.OnEndTime += MyCirclePage_OnEndTime;

        if(InterestialAdManager.Instance.IsAdAvailable)
        {
            WatchVideoButton.SetActive(true);
        }else
        {
            WatchVideoButton.SetActive(false);
        }
    }

    void OnDisable()
    {
        MyCirclePage.OnEndTime -= MyCirclePage_OnEndTime;
    }

    /// <summary>
    /// Clearing CanClick makes a coin payment after the timeout do nothing.
    /// </summary>
    public void MyCirclePage_OnEndTime(bool obj)
    {
        CanClick = false;
        if(OnEndRepechage != null)
            OnEndRepechage(false);
    }

    public void OnClickPayCoin()
    {
        if(CanClick)
        {
            // Coins are deducted only when the balance covers the price. Otherwise the countdown's
            // Dead flag is set and no result is raised.
            if ((MainManager.Instance.Coin - RepechagePrice) >= 0)
            {
                MainManager.Instance.Coin -= RepechagePrice;
                if (OnEndRepechage != null)
                    OnEndRepechage(true);
            }else
            {
                MyCirclePage.Dead = true;
                SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
            }
        }
        
    }

    /// <summary>
    /// Ignores CanClick. Showed and Installed both count as a watched ad in statistics and grant
    /// the revive.
    /// </summary>
    public void OnWatchViceoClick()
    {
        if (InterestialAdManager.Instance.IsAdAvailable)
        {
            MainManager.Instance.ShowLog("ShowAd");

            InterestialAdManager.Instance.ShowAd((done, s) =>
            {
                switch (done)
                {
                    case AdShowResult.Failed:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsFailed);
                        MainManager.Instance.ShowLog("Failed");

                        if (OnEndRepechage != null)
                            OnEndRepechage(false);
                        break;
                    case AdShowResult.CancelledByUser:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsCancelledByUser);
                        MainManager.Instance.ShowLog("CancelledByUser");

                        if (OnEndRepechage != null)
                            OnEndRepechage(false);
                        break;
                    case AdShowResult.Showed:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullWatchForTryAgin);
                        MainManager.Instance.ShowLog("Showed");

                        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo, 1);
                        if (OnEndRepechage != null)
                            OnEndRepechage(true);
                        break;
                    case AdShowResult.Installed:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullWatchForTryAgin);
                        MainManager.Instance.ShowLog("Installed");

                        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo, 1);
                        if (OnEndRepechage != null)
                            OnEndRepechage(true);
                        break;
                }
            });
        }
    }
}
