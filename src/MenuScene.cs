/*
 * Drives the main menu panels through animator Show flags, chooses the opening panel when enabled,
 * and reacts to server, league and back-key input. OnEnable picks the login, logo or first page.
 * ChangePanel hides the four animated panels and shows the requested one. The first page runs most
 * checks: the mission notice, update prompt, end-of-league pages, rate button, and delayed rate
 * and daily reward prompts. Start subscribes to the server response, league initialize and
 * MainManager end-league events, which OnDisable and OnDestroy remove again. A dialed number
 * becomes a friend request after a short delay, and the server's answer code selects the dialog
 * shown while the wait panel is up.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using SytaVel;

public class MenuScene : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake; Instance returns null until then.
	/// </summary>
	private static MenuScene _refrence = null;
	
	public static MenuScene Instance { get { return _refrence; } }
	
	public Animator CamAnimator;
	
	public GameObject LoginPage;
	public GameObject FirstPagePanel;
	public GameObject SelectCarPanel;
	public GameObject SelectMapPanel;
	public GameObject LogoPanel;
	public GameObject PhonePleaseWait;
	public GameObject AvailbeMissionObj;
    public GameObject RateButtonObj;
    public GameObject RateDialog;
    public GameObject PleaseWaitCancellObj;

    public SelectCarPanel SelectCarPanelScript;
    public Text AvailbeMissionObjText;
	public UIPanel CurrentPanel = UIPanel.FirstPage;
	
	public Animator LoginPageAnimator;
	public Animator FirstPageAnimator;
	public Animator SelectCarAnimator;
	public Animator SelectMapAnimator;
	public Animator LogoPageAnimator;
    public Animator RateButtonAnimator;

    public LeagueRewardPageUi MyLeagueRewardPageUI;
    public LeagueEndPageUI MyLeagueEndPageUi;

    public GameObject MyGLeagueGameObject;
	public MapSelectPage MyMapSelectPage;

	void Awake()
	{
		_refrence = this;
	}
	
	/// <summary>
	/// Unsubscribes from MainManager here, so MainManager.Instance must still exist when this
	/// object is disabled.
	/// </summary>
	void OnDisable()
	{
        MainManager.Instance.OnEndLeague -= Instance_OnEndLeague;
        Destroy(_refrence);	
	}

	void OnDestroy()
	{
		UserManager.Instance.OnServerResponse -= Instance_OnServerResponse;
		LeagueSystem.OnInitialize -= LeagueSystem_OnInitialize;
	}

	public bool ShowUpdate;

	public Material MainMaterial;

	/// <summary>
	/// MainManager.Instance must already be set, which holds once MainManager's Awake has run.
	/// </summary>
	void Start(){

		UserManager.Instance.OnServerResponse += Instance_OnServerResponse;

        LeagueSystem.OnInitialize += LeagueSystem_OnInitialize;

        MainManager.Instance.OnEndLeague += Instance_OnEndLeague;

        SetDefualtTextures();
    }

	/// <summary>
	/// Loads the map texture from Resources and applies it only if found; a missing asset leaves
	/// the material's current texture.
	/// </summary>
	public void SetDefualtTextures(){
		
		Texture texture = Resources.Load("Textures/MapTexture1") as Texture; 

		if(texture != null){
			
			MainMaterial.mainTexture = texture;

		}

	}
    /// <summary>
    /// Shows the end-of-league page when MainManager reports a league end.
    /// </summary>
    void Instance_OnEndLeague(LeagueState state, bool playerWinInLeague)
    {
        ShowEndLeague(state);
    }

    void LeagueSystem_OnInitialize()
    {
       
    }

	/// <summary>
	/// Applies a collected gift by category. -1 adds item as coins through the Coin setter. -2
	/// removes ads and hides the banner. 11 to 15 each unlock one item. 16 unlocks the items of 13,
	/// 14 and 15 together. Only -1 uses item, and unknown categories change nothing.
	/// </summary>
	void FetchGifts_OnCollected(int categoryIndex, int item)
	{

        MainManager MyMainManager = MainManager.Instance;
		
		UnityEngine.Debug.Log(categoryIndex + " " + item);
		
		switch (categoryIndex)
		{
		case -1://سکه
                MyMainManager.Coin += item;
			break;
		case -2://حذف تمامی تبلیغات
                DataBase.Instance.AdsClear.Purchased = true;
                MainManager.Instance.DisableBannerAds();
                UnityEngine.Debug.Log ("Phone Soldatro Game - Remove Ads");
			break;
		case 11: //ماشین دمو
                DataBase.Instance.Drivers [3].Purchased = true;
			break;
		case 12: //ماشین کمارو
                PlayerInformation.Instance.AddCar (CarType.PersonalChevroletCamaro);
                UnityEngine.Debug.Log ("Phone Soldatro Game - Camaro");
            break;
		case 13: //پرچم خروج
                DataBase.Instance.GetOutDriver.Purchased = true;
		break;
		case 14://ترمز دستی
                DataBase.Instance.HandBrake.Purchased = true;
		break;
		case 15://سرنشین اضافه
                DataBase.Instance.PlusPassenger.Purchased = true;
		break;
		case 16://پک ویژه
                DataBase.Instance.GetOutDriver.Purchased = true;
                DataBase.Instance.HandBrake.Purchased = true;
                DataBase.Instance.PlusPassenger.Purchased = true;
		break;
		default:

		break;
		}

		 
	}

	/// <summary>
	/// Acts only while the wait panel is open, so a reply that arrives after the player cancelled
	/// is logged but shows nothing. Codes 0 to 7 each open one server dialog; any other code just
	/// closes the wait panel.
	/// </summary>
	void Instance_OnServerResponse (int obj)
	{
		UnityEngine.Debug.Log (obj);
		if (PhonePleaseWait.activeSelf) {
			PhonePleaseWait.SetActive (false);
			
			switch (obj) {
			case 0:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerNumberNotFind, string.Empty, string.Empty, null);
				break;
			case 1:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerSuccesfull, string.Empty, string.Empty, null);
				break;
			case 2:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerFriendFullFriend, string.Empty, string.Empty, null);
				break;
			case 3:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerMineFully, string.Empty, string.Empty, null);
				break;
			case 4:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerThisNumberUsed, string.Empty, string.Empty, null);
				break;
			case 5:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerNoResponse, string.Empty, string.Empty, null);
				break;
			case 6:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerYourNumberInput, string.Empty, string.Empty, null);
				break;
			case 7:
				SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.ServerNoAvailbeNumber, string.Empty, string.Empty, null);
				break;
			}
		}
	}

	/// <summary>
	/// Accepts only an 11-character number starting with 0934, then keeps the remaining seven
	/// characters in nn. The wait panel opens first, and ConnectToUseManager sends the request 0.3
	/// seconds later.
	/// </summary>
	void MyPhone_OnDial (string obj)
	{
		if (obj.StartsWith ("0934") && obj.Length == 11) {

			PhonePleaseWait.SetActive (true);
			PleaseWaitCancellObj.SetActive(true);
            UnityEngine.Debug.Log (obj);
			nn = obj.Substring (4);
			Invoke ("ConnectToUseManager", 0.3f);
		}
	}

	/// <summary>
	/// Hides the wait panel and its cancel button. Instance_OnServerResponse checks that panel, so
	/// it then ignores the reply.
	/// </summary>
	public void OnPleaseWaitCancellClick()
	{
		if (PhonePleaseWait.activeSelf) 
        {
			PhonePleaseWait.SetActive(false);
			PleaseWaitCancellObj.SetActive(false);
		}	
	}

	public void AvailbeMision(){
	}

	/// <summary>
	/// Parses the seven characters saved by MyPhone_OnDial and sends them as a friend request.
	/// </summary>
	void ConnectToUseManager()
	{
		UserManager.Instance.FriendRequest (int.Parse(nn));
	}
	
	/// <summary>
	/// A user with no name goes to login. Otherwise, coming from the menu scene itself shows the
	/// logo page, and any other previous scene shows the first page.
	/// </summary>
	public void OnEnable() {
		
		if (string.IsNullOrEmpty (UserManager.Instance.MyUsers.Name)) {
			ChangePanel(UIPanel.LoginPage);
		}else{
			if(SceneLoader.Instance.LastScene == Scenes.Menu)
				ChangePanel(UIPanel.LogoPage);
			else
				ChangePanel(UIPanel.FirstPage);
		}
	}
	
	/// <summary>
	/// Clears every Show flag first so only the requested panel animates in. The select-map panel
	/// has no animator here and is only activated. RefreshCarSelect runs whichever panel is chosen.
	/// </summary>
	public void ChangePanel(UIPanel r)
	{
		CurrentPanel = r;
		
		LoginPageAnimator.SetBool("Show",false);
		LogoPageAnimator.SetBool("Show",false);
		FirstPageAnimator.SetBool("Show",false);
		SelectCarAnimator.SetBool("Show",false);
		
		switch (r)
		{
            case UIPanel.LoginPage:
                LoginPage.SetActive(true);
                LoginPageAnimator.SetBool("Show", true);
                break;
            case UIPanel.LogoPage:
                LogoPanel.SetActive(true);
                // Camera states used here: 0 for the logo page, 1 for the first page and 2 for car
                // select.
                CamAnimator.SetInteger("State", 0);
                LogoPageAnimator.SetBool("Show", true);
                break;
            case UIPanel.FirstPage:
                CamAnimator.SetInteger("State", 1);
                FirstPageAnimator.SetBool("Show", true);
			
                // The mission notice and update check use title data only after it has been
                // fetched; before that, the notice is hidden.
                if (UserManager.Instance.GetTitleDataUpdated)
                {
					// The notice shows only when misionAvailbe is exactly "1". Its text comes from
					// misionAvailbeUpdateName, converted for right-to-left display with Persian
					// digits.
					if(!string.IsNullOrEmpty(UserManager.Instance.GetTitleDataResponseData.Data["misionAvailbe"]))
                    {
                        if (UserManager.Instance.GetTitleDataResponseData.Data["misionAvailbe"] == "1")
                        {
							AvailbeMissionObj.SetActive(true);
							
							AvailbeMissionObjText.text = RTLService.RTL.GetText(UserManager.Instance.GetTitleDataResponseData.Data["misionAvailbeUpdateName"], RTLService.RTL.NumberFormat.PERSIAN);
                            
                        }
                        else
                            AvailbeMissionObj.SetActive(false);
					}
					else
						AvailbeMissionObj.SetActive(false);
					
					// Both versions must parse as integers. ShowUpdate limits the dialog to once:
					// server 131 over client 130 opens it on the first visit only.
					if(!string.IsNullOrEmpty(UserManager.Instance.GetTitleDataResponseData.Data["version"]))
					{
						int serverVersion,clientVersion;

						bool parseServerVersion = int.TryParse(UserManager.Instance.GetTitleDataResponseData.Data["version"], 
							out serverVersion);
						bool parseClientVersion = int.TryParse(Application.version, out clientVersion);

						if(parseServerVersion && parseClientVersion)
						{
							if(serverVersion > clientVersion && ShowUpdate == false) {
								ShowUpdate = true;
								SubDialogSystem.Instance.ShowSubDialog (SubDialogTypes.GameUpdate,
								                                        string.Empty, string.Empty, null);
							}
						}
					}
                }
				else
					AvailbeMissionObj.SetActive(false);

                // Requests fresh title data when online, so a later visit to the first page can
                // use it.
                if (UserManager.CurrentLoginState == LoginState.Online)
                    UserManager.Instance.GetServerTitleData();

                // Shows the end-of-league page on each first-page visit until its callback clears
                // LeagueEnded.
                if (MainManager.Instance.LeagueEnded)
                    ShowEndLeague(MainManager.Instance.LeagueWinState);

                MyGLeagueGameObject.SetActive(UserManager.Instance.LeagueSystemInit);

                // The rate button animates when neither rate flag is set, shows without animation
                // when rated before but not on this version, and hides once rated on this version.
                if (!PlayerInformation.Instance.IsRated && !PlayerInformation.Instance.IsRatedOnCurrentVersion)
                {
                    RateButtonObj.SetActive(true);
                    RateButtonAnimator.enabled = true;
                }
                else if (!PlayerInformation.Instance.IsRatedOnCurrentVersion)
                {
                    RateButtonObj.SetActive(true);
                    RateButtonAnimator.enabled = false;
                }
                else
                    RateButtonObj.SetActive(false);

                // The rate prompt is delayed 1.75 seconds and the daily reward check 2 seconds.
                // The daily reward check needs both the feature flag and
                // MainManager.ShowDailyRewardEid.
                if (MainManager.Instance.IsTimeToSuggestRate())
                    Invoke("ShowRatePageInvoke", 1.75f);

                if (FeaturesSystem.Instance.GetCurrentFeatures().DailyReward && MainManager.Instance.ShowDailyRewardEid)
                    Invoke("CheckForNewDailyReward", 2f);

                break;
            case UIPanel.SelectCar:
                // Restores the last selected car before the panel shows.
                SelectCarPanelScript._SelectedCarNumeber = PlayerInformation.Instance.LastCarSelected;
                CamAnimator.SetInteger("State", 2);
                SelectCarAnimator.SetBool("Show", true);
                break;
            case UIPanel.SelectMap:
                SelectMapPanel.SetActive(true);
                break;
        }
		
		RefreshCarSelect();
	}

    /// <summary>
    /// Chains two pages. The end page gets the saved rank, and its callback clears LeagueEnded. For
    /// rank 1 it then opens the reward page, whose callback clears PlayerWinInLeague.
    /// </summary>
    public void ShowEndLeague(LeagueState state)
    {
        Debug.Log("Show End League Func Start");

        MyLeagueEndPageUi.Active(state, MainManager.Instance.LeagueEndedRanking, (int myRank) =>
        {
            MainManager.Instance.LeagueEnded = false;
            

            if (myRank == 1)
                MyLeagueRewardPageUI.Active(state, () =>
                {
                    MainManager.Instance.PlayerWinInLeague = false;
                });
        });
    }

    /// <summary>
    /// Incrementing LastSuggestTime moves on to the next threshold, so each threshold prompts once.
    /// </summary>
    public void ShowRatePageInvoke()
    {
        MainManager.Instance.ShowRatePage();
        MainManager.Instance.LastSuggestTime++;
    }

    public void CheckForNewDailyReward()
    {
        DailyRewardSystem.Instance.CheckForFirstShow();
    }


    public void RefreshCarSelect()
    {
        SelectCarPanelScript.RefreshDetailCar();
    }

    /// <summary>
    /// Only FirstPage and SelectCar activate an object; the other panels do nothing.
    /// </summary>
    public void ActiveChunk(UIPanel u)
    {
        switch (u)
        {
            case UIPanel.LoginPage:
                break;
            case UIPanel.LogoPage:
                break;
            case UIPanel.FirstPage:
                FirstPagePanel.SetActive(true);
                break;
            case UIPanel.SelectCar:
                SelectCarPanel.SetActive(true);
                break;
            case UIPanel.SelectMap:
                break;
        }
    }

    public void OnAvialbleMissionClick()
    {
        SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.AvialbeMissionUpdatGame, string.Empty, string.Empty, null);
    }

    /// <summary>
    /// The back key opens the exit dialog on the logo and first pages, returns from car select to
    /// the first page, and does nothing on login or map select.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            switch (CurrentPanel)
            {
                case UIPanel.LoginPage:
                    break;
                case UIPanel.LogoPage:
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.Exit,string.Empty,string.Empty,null);
                    break;
                case UIPanel.FirstPage:
                    SubDialogSystem.Instance.ShowSubDialog(SubDialogTypes.Exit, string.Empty, string.Empty, null);
                    break;
                case UIPanel.SelectCar:
                    ChangePanel(UIPanel.FirstPage);
                    break;
                case UIPanel.SelectMap:
                    break;
            }
    }
    public SytaVel.Phone MyPhone;
	/// <summary>
	/// Holds the seven characters between MyPhone_OnDial and ConnectToUseManager.
	/// </summary>
	public string nn;
}
