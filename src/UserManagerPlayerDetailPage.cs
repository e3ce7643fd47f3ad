/*
 * Shows the player's phone number and one gift row per GiftPartUi, and redraws them whenever
 * player data finishes refreshing while the page is enabled.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class UserManagerPlayerDetailPage : MonoBehaviour
{
    public GameObject MyGameObject;

   
    public Text PhoneNumberText;

    public GiftPartUi[] MyPart;

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the refresh handler attached only
    /// while the page is active.
    /// </summary>
    private void OnEnable()
    {
        UserManager.Instance.OnEndRefreshingPlayerData += Instance_OnEndRefreshingPlayerData;
        Refresh();
    }

    public void Refresh()
    {
        PhoneNumberText.text = "0934" + UserManager.Instance.MyPhone.ToString();

        for (int i = 0; i < MyPart.Length; i++)
        {
            MyPart[i].Active(i);
        }
    }

    public void Close()
    {
        MyGameObject.SetActive(false);
    }

    private void OnDisable()
    {
        UserManager.Instance.OnEndRefreshingPlayerData -= Instance_OnEndRefreshingPlayerData;
   
    }

    private void Instance_OnEndRefreshingPlayerData()
    {
        Refresh();
        UserManager.Instance.LoadingPage.SetActive(false);
        
    }

    /// <summary>
    /// The visible loading page serves as a busy flag: a click while it is shown starts no new
    /// request, and the end-of-refresh handler hides it.
    /// </summary>
    public void OnRefreshClick()
    {
        if (!UserManager.Instance.LoadingPage.activeSelf)
        {
            UserManager.Instance.LoadingPage.SetActive(true);
            UserManager.Instance.RefreshPlayerData();
        }
    }
}
