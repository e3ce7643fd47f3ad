/*
 * Handles the menu start screen: each public method is a button handler that sends the player to
 * the league, car selection, store, free-coin store, phone, rating, gifts or daily reward. Update
 * runs every frame; it shows the free-coin button only while CoinSystem reports free coins
 * available, and it hides the phone-gift object whenever the login state is not Online. The start
 * button opens the league when UserManager reports the league system initialised, and opens the
 * car-selection panel otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class MenuFirstPageScript : MonoBehaviour
{

    public GameObject FreeCoinButton;

    public Animator ButtonAnimator;
    public GameObject GiftPhoneObj;
    public Color WhitColor;
    public Color LoadingColor;
    public Image CupImg;
    public GameObject RelaodObj, ErrorObj;
    public MenuOptionScript MyOptionPage;
    private bool lastIsOnline;
    private void LeagueSystem_OnInitialize()
    {

    }

    public void OnStartClick()
    {

        if (UserManager.Instance.LeagueSystemInit)
        {
            LeagueManager.Instance.Active();
        }
        else
        {
            MenuScene.Instance.ChangePanel(UIPanel.SelectCar);
        }
    }
    public void OnCheat()
    {
        MainManager.Instance.Coin += 50000;
    }

    /// <summary>
    /// Purchase result callback that shows the cafe success dialog or the cafe failure dialog;
    /// index and desc are not used.
    /// </summary>
    private void Done(int index, bool successful, string desc)
    {
        if (successful)
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeSuccesfullBuying);
            Debug.Log("Devug");
        }
        else
        {
            SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.CafeFailBuying);
        }
    }

    public void OnStoreClick()
    {
        SceneLoader.Instance.Load(Scenes.Store);
    }
    public void OnCloseClick()
    {
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.Exit);
    }


    /// <summary>
    /// Sets a static offer for the Driver tab with the arguments 1 and 0.5 before the Store scene
    /// loads, so the store can read it after the scene change.
    /// </summary>
    public void OnOfferClick()
    {
        StoreScene.SetStaticOffer(StoreTabs.Driver, 1, 0.5f);
        SceneLoader.Instance.Load(Scenes.Store);
    }

    public void ShowOption()
    {
        MyOptionPage.Show();
    }

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so r is 0, 1 or 2 and one of the
    /// animator triggers "1", "2" or "3" fires with equal chance; the default branch is never
    /// reached.
    /// </summary>
    public void Click()
    {
        int r = UnityEngine.Random.Range(0, 3);
        switch (r)
        {
            case 0:
                ButtonAnimator.SetTrigger("1");
                break;
            case 1:
                ButtonAnimator.SetTrigger("2");
                break;
            case 2:
                ButtonAnimator.SetTrigger("3");
                break;
            default:
                break;
        }
    }

    public void OnFreeCoinClick()
    {
        CoinSystem.Instance.ShowStore(CoinStore.CoinStoreState.FreeCoin);
    }
    public void OnMobileClick()
    {
        MenuScene.Instance.MyPhone.Activate();
    }
    public void HideMobile()
    {
        MenuScene.Instance.MyPhone.Deactivate();
    }
    public void ShowPhoneGifts()
    {
        UserManager.Instance.ShowGiftViewPage();
    }
    public void OnRatClick()
    {
        MainManager.Instance.ShowRatePage();
    }
    public void OnExtraGiftClick()
    {
        GiftBase.Instance.Active(false);
    }

    /// <summary>
    /// This method only ever hides the phone-gift object and never shows it again.
    /// </summary>
    private void Update()
    {
        if (CoinSystem.Instance.MyCoinStore.IsAvailbleFreeCoin)
        {
            FreeCoinButton.SetActive(true);
        }
        else
        {
            FreeCoinButton.SetActive(false);
        }
        if (UserManager.CurrentLoginState != LoginState.Online)
        {
            GiftPhoneObj.SetActive(false);
        }
    }
    public void OnEidiClick()
    {
        DailyRewardSystem.Instance.Active(true);
    }

    public void OnLeagueClick()
    {
        LeagueManager.Instance.Active();
    }
}
