/*
 * Repair popup for the car shown in StoreTabMyCars. Each time it is enabled it builds one row per
 * repair man in DataBase and wires their buy events, and it destroys those rows when disabled.
 * Buying from a row charges the current consumable's base price times that repair man's multiplier
 * and refills the consumable to 100. Repair-all works for a fixed coin price or after an ad.
 * Successful single buys, every coin repair-all attempt and each started ad close the popup
 * through OnClickBlack.
 */
using UnityEngine;
using UnityEngine.UI;
using static DataBase;
public class StoreMyCarRepairPage : MonoBehaviour
{
    public StoreTabMyCars MYTab;
    public GameObject MyGameObject;
    public RectTransform MyRectTransform;
    public Transform TamikarParentT;
    public RectTransform TamirkarParent;
    public GameObject TamirkarPrefabUi;

    public GameObject RepairAllWithAdsButtonGameObject;

    /// <summary>
    /// One row per repair man, created in OnEnable and destroyed in OnDisable.
    /// </summary>
    public RapirmanKadr[] myRK;

    void OnEnable()

    {
        // Rows are created on every enable, and OnDisable destroys them, so reopening does not
        // stack copies.
        myRK = new RapirmanKadr[DataBase.Instance.MyRepairMans.Length];
        // The content height is 155 per row plus 50, e.g. 4 repair men give 670; each row is sized
        // 150 high below.
        TamirkarParent.sizeDelta = new Vector2(0, DataBase.Instance.MyRepairMans.Length * 155 + 50);
        TamirkarParent.anchoredPosition = new Vector2(0, 0);
        for (int i = 0; i < DataBase.Instance.MyRepairMans.Length; i++)
        {
            myRK[i] = GameObject.Instantiate(TamirkarPrefabUi).GetComponent<RapirmanKadr>();
            myRK[i].MyTransform.parent = TamikarParentT;
            myRK[i].MyTransform.localScale = new Vector3(1f, 1f, 1f);
            myRK[i].MyTransform.sizeDelta = new Vector2(0f, 150);
            // The buy handler uses the reported int as an index into MyRepairMans, so each row is
            // initialised with its position i.
            myRK[i].Init(MYTab, i, DataBase.Instance.MyRepairMans[i].Name, DataBase.Instance.MyRepairMans[i].Price,
                DataBase.Instance.MyRepairMans[i].Ratio, DataBase.Instance.MyRepairMans[i].Avatar);
            // The last row hides its separator line.
            if (i == DataBase.Instance.MyRepairMans.Length - 1)
            {
                myRK[i].MyLine.SetActive(false);
            }
            myRK[i].OnClickBuy += StoreMyCarRepairPage_OnClickBuy;
        }

        if (MainManager.Instance.HaveAds())
        {
            RepairAllWithAdsButtonGameObject.SetActive(true);
        }
        else
        {
            RepairAllWithAdsButtonGameObject.SetActive(false);
        }

        // The ads button is shown only when an interstitial ad is ready at the moment the page
        // opens.
        RepairAllWithAdsButtonGameObject.SetActive(InterestialAdManager.Instance.IsAdAvailable);
    }

    private void OnDisable()
    {
        for (int i = 0; i < myRK.Length; i++)
        {
            Destroy(myRK[i].gameObject);
        }
    }
    /// <summary>
    /// Charges the current consumable's NecessaryInfo base price multiplied by the chosen repair
    /// man's Price, e.g. a TirePrice of 50 with a multiplier of 2 costs 100 coins. A consumable not
    /// listed leaves the price at 0 and buys nothing. The chosen repair man is stored in DataBase
    /// first, and CheckRepairButtons always runs at the end, even when coins were short.
    /// </summary>
    private void StoreMyCarRepairPage_OnClickBuy(int obj)
    {
        DataBase.Instance.CurrentRepairMan = obj;
        float newprice = 0;
        switch (MYTab.CurrentConsumable)
        {
            case Consumables.Pile:
                newprice = NecessaryInfo.Instance.PilePrice;
                break;
            case Consumables.Tire:
                newprice = NecessaryInfo.Instance.TirePrice;
                break;
            case Consumables.Oil:
                newprice = NecessaryInfo.Instance.OilPrice;
                break;
            case Consumables.BreakePad:
                newprice = NecessaryInfo.Instance.BreakePadPrice;
                break;
            default:
                break;
        }
        newprice *= DataBase.Instance.MyRepairMans[obj].Price;
        switch (MYTab.CurrentConsumable)
        {
            case Consumables.Pile:
                // The balance is checked against the unrounded price and the rounded price is
                // deducted. On success the consumable is set to 100, its repair man recorded, the
                // quest system told and the popup closed.
                if ((int)MainManager.Instance.Coin - newprice >= 0)
                {
                    MainManager.Instance.Coin -= Mathf.RoundToInt(newprice);
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].PileValue = 100;
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].PileRepairMan = obj;
                    QuestManager.Instance.Fixed(Consumables.Pile);
                    OnClickBlack();
                }
                else
                {
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
                }
                break;
            case Consumables.Tire:
                if ((int)MainManager.Instance.Coin - newprice >= 0)
                {
                    MainManager.Instance.Coin -= Mathf.RoundToInt(newprice);
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].TireValue = 100f;
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].TireRepairMan = obj;
                    QuestManager.Instance.Fixed(Consumables.Tire);
                    OnClickBlack();
                }
                else
                {
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
                }
                break;
            case Consumables.Oil:
                if ((int)MainManager.Instance.Coin - newprice >= 0)
                {
                    MainManager.Instance.Coin -= Mathf.RoundToInt(newprice);
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].OilValue = 100;
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].OilRepairMan = obj;
                    QuestManager.Instance.Fixed(Consumables.Oil);
                    OnClickBlack();
                }
                else
                {
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
                }
                break;
            case Consumables.BreakePad:
                if ((int)MainManager.Instance.Coin - newprice >= 0)
                {
                    MainManager.Instance.Coin -= Mathf.RoundToInt(newprice);
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].BreakePadValue = 100;
                    PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].BreakePadRepairMan = obj;
                    QuestManager.Instance.Fixed(Consumables.BreakePad);
                    OnClickBlack();
                }
                else
                {
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
                }
                break;
            default:
                break;
        }
        MYTab.CheckRepairButtons();
    }
    /// <summary>
    /// Closes the popup and re-enables the tab's touch pad.
    /// </summary>
    public void OnClickBlack()//UI
    {
        MYTab.TouchPad.SetActive(true);
        MyGameObject.SetActive(false);
    }
    /// <summary>
    /// Fixed-price repair-all sets all four consumables to 100 without recording a repair man. The
    /// popup closes whether or not there were enough coins.
    /// </summary>
    public void RepairAllWithCoin()
    {
        if ((int)MainManager.Instance.Coin - NecessaryInfo.Instance.AllRepairPrice >= 0)
        {
            MainManager.Instance.Coin -= NecessaryInfo.Instance.AllRepairPrice;
            PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].BreakePadValue = 100f;
            PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].OilValue = 100f;
            PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].PileValue = 100f;
            PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].TireValue = 100f;
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.NotEnoughCoin);
        }
        OnClickBlack();
    }

    /// <summary>
    /// Does nothing when no ad is ready. OnClickBlack is called right after ShowAd, not from the
    /// callback, and the callback reads MYTab.CurrentShowedCarNumber when it runs. Showed and
    /// Installed both refill all four consumables and count one ad watch; Failed and
    /// CancelledByUser only show a dialog.
    /// </summary>
    public void OnRepairAllWithAds()
    {
        if (InterestialAdManager.Instance.IsAdAvailable)
        {
            InterestialAdManager.Instance.ShowAd((doneMode, s) =>
            {
                switch (doneMode)
                {
                    case AdShowResult.Failed:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsFailed);
                        break;
                    case AdShowResult.CancelledByUser:
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AdsCancelledByUser);
                        break;
                    case AdShowResult.Showed:
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].BreakePadValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].OilValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].PileValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].TireValue = 100f;
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullWatchingAdsForConsumable);
                        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo, 1);
                        break;
                    case AdShowResult.Installed:
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].BreakePadValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].OilValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].PileValue = 100f;
                        PlayerInformation.Instance.PlayerCar[MYTab.CurrentShowedCarNumber].TireValue = 100f;
                        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.SuccesfullWatchingAdsForConsumable);
                        StatisticsData.Instance.AddSdValue(StatisticsData.SDType.WatchAdVideo, 1);
                        break;
                    default:
                        break;
                }
            });
            OnClickBlack();
        }
    }
}
