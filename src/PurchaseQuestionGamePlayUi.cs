/*
 * A gameplay dialog offering one of three upgrades, chosen by the static WantId: 0 HandBrake, 1
 * GetOutDriver, 2 PlusPassenger. Yes starts an in-app purchase with DoneF as its callback. A
 * successful purchase also marks AdsClear as bought and disables banner ads. Listeners on
 * OnClickButtons learn which button was pressed.
 */
using UnityEngine;

public class PurchaseQuestionGamePlayUi : MonoBehaviour {

    public GameObject MyGameObejct;
    /// <summary>
    /// Must be set before OnYesClick; any other value starts no purchase and leaves the dialog
    /// open.
    /// </summary>
    public static int WantId;

    public event System.Action<bool> OnClickButtons;

    public void OnYesClick()
    {
        if (OnClickButtons != null)
            OnClickButtons(true);
        switch(WantId)
        {
            case 0:
                InAppPurchases.Instance.Buy(DataBase.Instance.HandBrake.InAppPurchaseId,DoneF);
                break;
            case 1:
                InAppPurchases.Instance.Buy(DataBase.Instance.GetOutDriver.InAppPurchaseId, DoneF);
                break;
            case 2:
                InAppPurchases.Instance.Buy(DataBase.Instance.PlusPassenger.InAppPurchaseId, DoneF);
                break;
        }
    }

    /// <summary>
    /// Runs whatever the purchase result, so the HUD locks refresh and play resumes even after a
    /// failure.
    /// </summary>
    void DoneF(int index, bool successful, string desc)
    {
        if(successful)
        {
            switch (WantId)
            {
                case 0:
                    DataBase.Instance.HandBrake.Purchased = true;
                    DataBase.Instance.AdsClear.Purchased = true;
                    MainManager.Instance.DisableBannerAds();
                    break;
                case 1:
                    DataBase.Instance.GetOutDriver.Purchased = true;
                    DataBase.Instance.AdsClear.Purchased = true;
                    MainManager.Instance.DisableBannerAds();
                    break;
                case 2:
                    DataBase.Instance.PlusPassenger.Purchased = true;
                    DataBase.Instance.AdsClear.Purchased = true;
                    MainManager.Instance.DisableBannerAds();
                    break;
            }
        }else
        {

        }

        CoreManager.Instance.MyGamePlayHUD.RefreshLocking();
        CoreManager.Instance.CurrentGameState = GameState.Play;
        MyGameObejct.SetActive(false);
        // Time scale is restored only here, not in OnNoClick.
        Time.timeScale = 1;
    }
    public void OnNoClick()
    {
        CoreManager.Instance.CurrentGameState = GameState.Play;
        MyGameObejct.SetActive(false);
        if (OnClickButtons != null)
            OnClickButtons(false);
    }
	
}
