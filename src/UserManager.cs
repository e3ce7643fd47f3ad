/*
 * Manages the player's online identity and social features through PlayFab. It logs in with a
 * per-device custom ID, obtains or creates a numeric phone number that serves as a friend handle,
 * and registers that number so other players can look it up. After login it loads stored user
 * data, initializes the league system, uploads any profile or gift states not yet confirmed as
 * uploaded, and pulls title data that drives coins, radio, ads, daily rewards and league settings.
 * Friend requests pass through a chain of local checks, a phone-to-id lookup and a cloud script,
 * and their outcomes are reported as integer codes on OnServerResponse. Local values live in
 * PlayerPrefs and PlayerData, and the static CurrentLoginState gates most server calls.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using SytaVel;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;
using Random = UnityEngine.Random;

public class UserManager : MonoBehaviour
{
    public UserManagerGiftMessagePage MyGiftMessagePage;
    public UserManagerUserInformationPage MyInformationPage;
    public UserManagerPlayerDetailPage MyDetailPage;
    /// <summary>
    /// Shown while ShowUserInformation waits for the cloud script and hidden as soon as its
    /// callback arrives.
    /// </summary>
    public GameObject LoadingPage;
    /// <summary>
    /// Starts false, becomes true after a successful title data fetch and false again after a
    /// failed one.
    /// </summary>
    public bool GetTitleDataUpdated;
    /// <summary>
    /// Static and shared by all instances. OnEnable resets it to Offline, and it turns Online only
    /// in the login data callback or in the phone number cloud script result, so every method that
    /// checks it skips server work before then.
    /// </summary>
    public static LoginState CurrentLoginState;
    public bool LeagueSystemInit;
    /// <summary>
    /// Holds the last title data response; GetServerTitleData reads its Data dictionary for the ad,
    /// daily reward and league keys.
    /// </summary>
    public GetTitleDataResult GetTitleDataResponseData;
    /// <summary>
    /// Holds the most recent user data response, written by the login and refresh paths.
    /// ConvertPlayFabResultToData reads it, so that method must only run after this is assigned.
    /// </summary>
    public GetUserDataResult PlayFabUserDataReult;
    /// <summary>
    /// Holds the player's own number as a string; _SearchDone sends it as PlayerID in friend
    /// requests.
    /// </summary>
    public static string PhoneNumber;
    /// <summary>
    /// Holds the raw comma-split array from the server. Its items are appended to
    /// MyFriendsPhoneNumberList, which is the list used for the limit check, the duplicate check
    /// and uploading.
    /// </summary>
    public string[] MyFriendsPhoneNumber;
    public List<string> MyFriendsPhoneNumberList;
    /// <summary>
    /// Sets the upper bound on friend list entries; FriendRequest checks it and NumberCanUse uses
    /// it.
    /// </summary>
    public int MaxPhoneNumber;
    public PersianChar MyPersianChar;
    public User MyUsers;
    /// <summary>
    /// Queue of pending gift numbers from 1 to 3, filled by ConvertPlayFabResultToData and drained
    /// one at a time by ProcessGift.
    /// </summary>
    public List<int> GiftList;
    /// <summary>
    /// True while a gift state upload is in flight. While it is set, ConvertPlayFabResultToData
    /// returns early so server values cannot overwrite the local states being sent.
    /// </summary>
    bool savingData;
    int _numberOfTryToSave;
    int _numberOfTryToSaveInformation;
    /// <summary>
    /// Name returned by the last successful GetUserInformation call.
    /// </summary>
    public string LastUserInformationName;
    /// <summary>
    /// Singleton reference assigned in Awake; Instance returns null until Awake has run.
    /// </summary>
    private static UserManager _refrence = null;


    public static UserManager Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    void OnDisable()
    {
        Destroy(_refrence);
    }

    /// <summary>
    /// Local profile values. Name, Gender and PlayfabId persist in PlayerPrefs, and Level and Xp
    /// persist through PlayerData. Each property reads or writes storage directly, so the object
    /// itself holds no state.
    /// </summary>
    [Serializable]
    public class User
    {
        public string Name
        {
            get { return PlayerPrefs.GetString("UserName", string.Empty); }
            set { PlayerPrefs.SetString("UserName", value); }
        }

        public int Gender
        {
            // A missing Gender key reads as 0.
            get { return PlayerPrefs.GetInt("Gender"); }
            set { PlayerPrefs.SetInt("Gender", value); }
        }

        public string PlayfabId
        {
            get { return PlayerPrefs.GetString("UserPlayfabId", string.Empty); }
            set { PlayerPrefs.SetString("UserPlayfabId", value); }
        }

        public int Level
        {
            get { return PlayerData.GetInt("UserLevel"); }
            set { PlayerData.SetInt("UserLevel", value); }
        }

        public int Xp
        {
            get { return PlayerData.GetInt("UserXp"); }
            set { PlayerData.SetInt("UserXp", value); }
        }
    }


    /// <summary>
    /// Flags are stored as 1 or 0, and any other stored value reads as false.
    /// </summary>
    public bool CreatedPhone
    {
        set { PlayerData.SetInt("MakedPhoneNumber", value ? 1 : 0); }
        get { return PlayerData.GetInt("MakedPhoneNumber") == 1; }
    }

    public bool RegisteredPhone
    {
        set { PlayerData.SetInt("RegisteredPhone", value ? 1 : 0); }
        get { return PlayerData.GetInt("RegisteredPhone") == 1; }
    }

    /// <summary>
    /// Gift states mirror the server keys Friendrequest1Use to Friendrequest3Use.
    /// ConvertPlayFabResultToData treats a value of 1 as a gift to show, and SaveUserData uploads
    /// the states back.
    /// </summary>
    public int Gift1State
    {
        get { return PlayerData.GetInt("Gift1StatePhoneAward"); }
        set { PlayerData.SetInt("Gift1StatePhoneAward", value); }
    }

    public int Gift2State
    {
        get { return PlayerData.GetInt("Gift2StatePhoneAward"); }
        set { PlayerData.SetInt("Gift2StatePhoneAward", value); }
    }

    public int Gift3State
    {
        get { return PlayerData.GetInt("Gift3StatePhoneAward"); }
        set { PlayerData.SetInt("Gift3StatePhoneAward", value); }
    }


    /// <summary>
    /// Friend names for each gift slot, copied from the server keys Friendrequest1 to
    /// Friendrequest3.
    /// </summary>
    public string Gift1NameFriend
    {
        get { return PlayerData.GetString("Gift1StatePhoneFrinde", string.Empty); }
        set { PlayerData.SetString("Gift1StatePhoneFrinde", value); }
    }

    public string Gift2NameFriend
    {
        get { return PlayerData.GetString("Gift2StatePhoneFrinde", string.Empty); }
        set { PlayerData.SetString("Gift2StatePhoneFrinde", value); }
    }

    public string Gift3NameFriend
    {
        get { return PlayerData.GetString("Gift3StatePhoneFrinde", string.Empty); }
        set { PlayerData.SetString("Gift3StatePhoneFrinde", value); }
    }

    /// <summary>
    /// Cleared at the start of SaveUserInformation and set only when that upload succeeds, so a
    /// false value at login triggers another upload from the league callback.
    /// </summary>
    public bool ProfileUploded
    {
        get
        {
            if (PlayerData.GetInt("UplodedProfile") == 1)
                return true;

            return false;
        }
        set
        {
            if (value)
                PlayerData.SetInt("UplodedProfile", 1);
            else
                PlayerData.SetInt("UplodedProfile", 0);
        }
    }

    /// <summary>
    /// Cleared at the start of SaveUserData and set only on a successful upload, so a false value
    /// at login makes the league callback upload the gift states again.
    /// </summary>
    public bool GiftStatesUploaded
    {
        get
        {
            if (PlayerData.GetInt("GiftStatesUploaded") == 1)
                return true;

            return false;
        }
        set
        {
            if (value)
                PlayerData.SetInt("GiftStatesUploaded", 1);
            else
                PlayerData.SetInt("GiftStatesUploaded", 0);
        }
    }

    /// <summary>
    /// Returns the number of remaining friend slots. For example, MaxPhoneNumber 3 with one entry
    /// gives 2, and the result goes negative if the list ever holds more than the maximum.
    /// </summary>
    public int NumberCanUse()
    {
        int n = MaxPhoneNumber - MyFriendsPhoneNumberList.Count;

        return n;
    }

    /// <summary>
    /// Carries friend request outcome codes: the cloud script's State value, 3 when the list is
    /// full, 4 when the number is already a friend, 5 when offline, on a server error or when no
    /// State comes back, 6 for the player's own number, and 7 when the number lookup fails.
    /// </summary>
    public event Action<int> OnServerResponse;

    /// <summary>
    /// Stored as an int, so the number is parsed from the server string and compared as an integer,
    /// and ToString drops any leading zeros.
    /// </summary>
    public int MyPhone
    {
        get { return PlayerData.GetInt("UserPhone"); }
        set { PlayerData.SetInt("UserPhone", value); }
    }

    /// <summary>
    /// Each enable starts offline and begins a new login.
    /// </summary>
    void OnEnable()
    {
        CurrentLoginState = LoginState.Offline;

        PlayerData.SetUsername("User");
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        ConnectToServer();
    }

    /// <summary>
    /// Asks the MakePhoneNumber cloud script to assign a number. The result continues in
    /// OnPhoneNumberResult, and errors are only logged, which leaves the state Offline.
    /// </summary>
    public void MakePhoneNumberCloudServer()
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "MakePhoneNumber"
        };

        PlayFabClientAPI.ExecuteCloudScript(request, OnPhoneNumberResult,
            (PlayFabError errorServer) =>
            {
                Debug.Log("Errrrooooor");
                Debug.Log(errorServer.ErrorMessage);
                Debug.Log(errorServer.ErrorDetails);
            });
    }

    /// <summary>
    /// Logs in and then branches: a newly created account goes straight to number creation, while
    /// an existing one loads its stored user data first.
    /// </summary>
    public void ConnectToServer()
    {
        var request = new LoginWithCustomIDRequest
        {
            CreateAccount = true,
            TitleId = PlayFabSettings.TitleId,
            CustomId = SystemInfo.deviceModel + "-" + SystemInfo.deviceUniqueIdentifier + "1234"
        };

        PlayFab.PlayFabClientAPI.LoginWithCustomID(request, (PlayFab.ClientModels.LoginResult result) =>
        {
            // Stored locally before the later requests that need the id.
            MyUsers.PlayfabId = result.PlayFabId;

            if (result.NewlyCreated)
            {
                MakePhoneNumberCloudServer();
            }
            else
            {
                // Requests the same key set that RefreshPlayerData requests.
                var req = new GetUserDataRequest
                {
                    PlayFabId = MyUsers.PlayfabId,
                    Keys = new List<string>
                    {
                        "MyFriendsPhoneNumber",
                        "PhoneNumber",
                        "Friendrequest1Use",
                        "Friendrequest2Use",
                        "Friendrequest3Use",
                        "Friendrequest1",
                        "Friendrequest2",
                        "Friendrequest3"
                    }
                };

                PlayFabClientAPI.GetUserData(req, (GetUserDataResult result) =>
                    {
                        PlayFabUserDataReult = result;

                        // When the account has none of these keys, phone handling is skipped and
                        // the flow continues to league and title setup.
                        if (result.Data.Count > 0)
                        {
                            // A missing PhoneNumber key becomes 0.
                            PhoneNumber = result.Data.ContainsKey("PhoneNumber") ? result.Data["PhoneNumber"].Value : "0";
                            MyPhone = int.Parse(PhoneNumber);

                            if (result.Data.ContainsKey("MyFriendsPhoneNumber") && result.Data["MyFriendsPhoneNumber"].Value != null)
                            {
                                MyFriendsPhoneNumber =
                                    result.Data["MyFriendsPhoneNumber"].Value.Split(new[] {','});
                                for (int i = 0; i < MyFriendsPhoneNumber.Length; i++)
                                {
                                    MyFriendsPhoneNumberList.Add(MyFriendsPhoneNumber[i]);
                                }
                            }

                            // Numbers are expected to have exactly 7 digits. For example, a
                            // missing key gives 0, whose text has length 1, so a new number is
                            // requested. For a valid number, one login sets CreatedPhone and a
                            // later login registers it if it is not yet registered, so each login
                            // takes at most one of these steps.
                            if (MyPhone.ToString().Length != 7)
                                MakePhoneNumberCloudServer();
                            else if (!CreatedPhone)
                                CreatedPhone = true;
                            else if(!RegisteredPhone)
                                RegisterPhoneNumber(MyPhone.ToString(), MyUsers.PlayfabId);
                        }

                        // Online is set here so the league callback and the title data fetch below
                        // pass their offline checks.
                        CurrentLoginState = LoginState.Online;

                        Debug.Log("Playfab id :" + MyUsers.PlayfabId);

                        try
                        {
                            // The callback runs once the league system is ready, and only from
                            // here are the unconfirmed profile and gift states uploaded.
                            LeagueSystem.Initialize(() =>
                            {
                                LeagueSystemInit = true;

                                if (!ProfileUploded)
                                    SaveUserInformation();

                                if (!GiftStatesUploaded)
                                    SaveUserData();

                            }, MyUsers.PlayfabId);
                        }
                        catch (Exception)
                        {
                            throw;
                        }

                        // Set right after Initialize is called, not inside its callback.
                        LeagueSystem.UserName = MyUsers.Name;

                        // Gifts are processed and title data is requested immediately, without
                        // waiting for the league callback.
                        ConvertPlayFabResultToData();
                        GetServerTitleData();
                    },
                    error =>
                    {
                        Debug.Log(error.ErrorMessage);
                    }
                );
            }
        }, (PlayFabError error) => { Debug.Log(error.ErrorMessage); });
    }

    /// <summary>
    /// Completes login for a new account or an invalid number: it marks the player online, reads
    /// the assigned number and registers it.
    /// </summary>
    void OnPhoneNumberResult(ExecuteCloudScriptResult result)
    {
        CurrentLoginState = LoginState.Online;

        for (int i = 0; i < result.Logs.Count; i++)
        {
        }

        PlayFab.Json.JsonObject n = (PlayFab.Json.JsonObject) result.FunctionResult;
        object o;

        n.TryGetValue("PhoneNumber", out o);

        PhoneNumber = o.ToString();
        MyPhone = int.Parse(o.ToString());

        // CreatedPhone is set only for a nonzero number, but registration is attempted either way,
        // followed by the title data fetch.
        if (MyPhone != 0)
            CreatedPhone = true;

        RegisterPhoneNumber(MyPhone.ToString(), MyUsers.PlayfabId);
        GetServerTitleData();
    }

    /// <summary>
    /// The result arrives through _Done or _Failed, and both update RegisteredPhone.
    /// </summary>
    public void RegisterPhoneNumber(string phoneNumber, string playfabId)
    {
        PlayfabDictionary.Instance.RegisterPhoneNumber(phoneNumber, playfabId, _Done, _Failed);
    }

    void _Done()
    {
        RegisteredPhone = true;

        Debug.Log("registering done at " + Time.time);
    }

    private void _Failed(string obj)
    {
        // An error mentioning that the entry already exists counts as registered, so later logins
        // stop retrying registration.
        if (obj.IndexOf("already exists") != -1)
        {
            RegisteredPhone = true;
        }

        Debug.Log("registering failed at " + Time.time + ", err=" + obj);
    }

    /// <summary>
    /// Resolves a phone number to a PlayFab id. On success, _SearchDone receives both the id and
    /// the original number, so the number can be stored if the request is accepted.
    /// </summary>
    public void FindUserPlayfabId(string phoneNumber)
    {
  
        PlayfabDictionary.Instance.GetUser(phoneNumber, id => _SearchDone(id, phoneNumber), _SearchFailed);
    }

    /// <summary>
    /// Sends the friend request cloud script with the player's own number and the friend's id, then
    /// forwards the reply's State through OnServerResponse.
    /// </summary>
    private void _SearchDone(string playfabID, string friendPhoneNumber)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "FriendRequest2",
            FunctionParameter = new {PlayerID = PhoneNumber, PlayerIDFriend = playfabID}
        };

        Debug.Log("Start Sending Request");

        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
            {
                for (int i = 0; i < result.Logs.Count; i++)
                {
                    Debug.Log(result.Logs[i].Message);
                }

                JsonObject jsonResult = (JsonObject) result.FunctionResult;
                object requestResult;
                jsonResult.TryGetValue("State", out requestResult);

                Debug.Log("SucessFully: " + requestResult);

                Debug.Log("Succesfull Sending Request");

                if (requestResult != null)
                {
                    if (OnServerResponse != null)
                        OnServerResponse(int.Parse(requestResult.ToString()));
                }
                else
                {
                    if (OnServerResponse != null)
                        OnServerResponse(5);
                }

                // Only State 1 adds the friend's number to the list and uploads the whole list.
                // For example, a list holding one number plus a reply of State 1 grows to two, and
                // both numbers are sent comma-joined.
                if (requestResult != null && int.Parse(requestResult.ToString()) == 1)
                {
                    MyFriendsPhoneNumberList.Add(friendPhoneNumber);
                    SendFriendsPhoneNumbersToServer();
                }
            },
            (PlayFabError errorServer) =>
            {
                if (OnServerResponse != null)
                    OnServerResponse(5);

                Debug.Log("Errrrooooor");
                Debug.Log(errorServer.ErrorMessage);
                Debug.Log(errorServer.ErrorDetails);
            });

        // Logged right after the request is sent, before the cloud script reply arrives.
        Debug.Log("Search done at " + Time.time + ", playfab id=" + playfabID);
    }

    void _SearchFailed(string obj)
    {
        if (OnServerResponse != null)
            OnServerResponse(7);

        Debug.Log("search failed at " + Time.time + ", err=" + obj);
    }

    /// <summary>
    /// Fetches all title data and applies it to other systems; those systems can poll
    /// GetTitleDataUpdated.
    /// </summary>
    public void GetServerTitleData()
    {
        GetTitleDataRequest request = new GetTitleDataRequest();
        
        PlayFabClientAPI.GetTitleData(request, (GetTitleDataResult result) =>
        {
            GetTitleDataResponseData = result;
            GetTitleDataUpdated = true;
            // Coin offers and the radio are refreshed before any key is parsed.
            CoinSystem.Instance.RefreshOffer();
            RadioSystem.Instance.Initialize();

            int disableAdSystems;
            // A value that fails to parse leaves the current setting untouched, and the same
            // pattern repeats for each key below.
            if (Int32.TryParse(Instance.GetTitleDataResponseData.Data["disableAdSystems"], out disableAdSystems))
            {
                InterestialAdManager.Instance.SetDisabledSystems(disableAdSystems);
            }

            int dailyRewardEid;
            if (Int32.TryParse(Instance.GetTitleDataResponseData.Data["DailyRewardEid"], out dailyRewardEid))
            {
                // Only 1 enables the daily reward display; any other parsed number disables it.
                if (dailyRewardEid == 1)
                {
                    MainManager.Instance.ShowDailyRewardEid = true;
                }
                else
                {
                    MainManager.Instance.ShowDailyRewardEid = false;
                }
            }

            int leagueType1;
            if (Int32.TryParse(Instance.GetTitleDataResponseData.Data["LeagueType1"], out leagueType1))
            {
                // League values are cast to ObscuredInt before assignment.
                LeagueRewards.Instance.CurrentLeagueMatchActive1 = (ObscuredInt) leagueType1;
            }

            int leagueType2;
            if (Int32.TryParse(Instance.GetTitleDataResponseData.Data["LeagueType2"], out leagueType2))
            {
                LeagueRewards.Instance.CurrentLeagueMatchActive2 = (ObscuredInt) leagueType2;
            }

            int leagueType3;
            if (Int32.TryParse(Instance.GetTitleDataResponseData.Data["LeagueType3"], out leagueType3))
            {
                LeagueRewards.Instance.CurrentLeagueMatchActive3 = (ObscuredInt) leagueType3;
            }

            // Called after all three league values have been applied.
            LeagueRewards.Instance.RefreshSpeed();

        }, (PlayFabError error) =>
        {
            GetTitleDataUpdated = false;
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Checks run in order, and each failure reports a code and stops: offline (5, which also
    /// starts a reconnect), own number (6), list full (3), already a friend (4). The lookup begins
    /// only when all checks pass. Inside this method the int parameter hides the static PhoneNumber
    /// field.
    /// </summary>
    public void FriendRequest(int PhoneNumber)
    {
        if (CurrentLoginState == LoginState.Offline)
        {
            if (OnServerResponse != null)
                OnServerResponse(5);

            ConnectToServer();

            return;
        }

        if (PhoneNumber == MyPhone)
        {
            if (OnServerResponse != null)
                OnServerResponse(6);

            return;
        }

        if (MyFriendsPhoneNumberList.Count >= MaxPhoneNumber)
        {
            Debug.Log("Max");
            if (OnServerResponse != null)
                OnServerResponse(3);

            return;
        }

        for (int i = 0; i < MyFriendsPhoneNumberList.Count; i++)
        {
            // Compared as text because the list stores strings.
            if (MyFriendsPhoneNumberList[i] == PhoneNumber.ToString())
            {
                Debug.Log("Max");
                if (OnServerResponse != null)
                    OnServerResponse(4);

                return;
            }
        }

        FindUserPlayfabId(PhoneNumber.ToString());
    }

    /// <summary>
    /// Joins the list with commas, so 1234567 and 7654321 become 1234567,7654321, and overwrites
    /// the server key MyFriendsPhoneNumber, which ConnectToServer splits on commas when reading it
    /// back. An empty list leaves the value null.
    /// </summary>
    public void SendFriendsPhoneNumbersToServer()
    {
        if (CurrentLoginState == LoginState.Offline)
            return;

        string sendPhoneNumbers = null;
        for (int i = 0; i < MyFriendsPhoneNumberList.Count; i++)
        {
            sendPhoneNumbers = sendPhoneNumbers + MyFriendsPhoneNumberList[i];

            if (i < MyFriendsPhoneNumberList.Count - 1)
            {
                sendPhoneNumbers = sendPhoneNumbers + ',';
            }
        }

        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"MyFriendsPhoneNumber", sendPhoneNumbers}
            }
        };

        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
            {
                Debug.Log("UpdateFreindPhoneNumberSuccesfull");
            },
            (PlayFabError error) => { Debug.Log("UpdateFreindPhoneNumberError"); });
    }

    void Update()
    {
        // Only in debug builds, pressing P sends a video ad view report with the value 0.
        if (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.P))
        {
            SetAdVideoToServer(0);
        }
    }

    /// <summary>
    /// Concatenating the null family name adds nothing, so the result is the RTL-shaped name
    /// followed by one space.
    /// </summary>
    public string GiveMeFarsiName()
    {
        string name = RTLService.RTL.GetText(MyUsers.Name);

        string familyName = null;

        string nickName = name + " " + familyName;

        return nickName;
    }

    /// <summary>
    /// Writes the display name and the gender under the key gender, and only logs the results.
    /// </summary>
    public void SavePlayfabData()
    {
        if (CurrentLoginState == LoginState.Offline)
            return;

        var request = new UpdateUserTitleDisplayNameRequest {DisplayName = MyUsers.Name};
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, (UpdateUserTitleDisplayNameResult result) =>
        {
            Debug.Log("Playfab Username Is : " + result.DisplayName);
        }, (PlayFabError error) => { Debug.Log("Playfab set username failed : " + error.ErrorMessage); });
        var req = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"gender", MyUsers.Gender.ToString()}
            }
        };

        PlayFabClientAPI.UpdateUserData(req, (UpdateUserDataResult result) => { Debug.Log(result.Request); },
            (PlayFabError error) => { Debug.Log(error.ErrorMessage); });
    }

    /// <summary>
    /// Raised once per RefreshPlayerData call, whether the call is offline, succeeds or fails.
    /// </summary>
    public event Action OnEndRefreshingPlayerData;

    public void RefreshPlayerData()
    {
        if (CurrentLoginState == LoginState.Offline)
        {
            if (OnEndRefreshingPlayerData != null)
            {
                OnEndRefreshingPlayerData();
            }

            return;
        }

        var request = new GetUserDataRequest
        {
            PlayFabId = MyUsers.PlayfabId,
            Keys = new List<string>
            {
                "MyFriendsPhoneNumber",
                "PhoneNumber",
                "Friendrequest1Use",
                "Friendrequest2Use",
                "Friendrequest3Use",
                "Friendrequest1",
                "Friendrequest2",
                "Friendrequest3"
            }
        };

        PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) =>
            {
                // Listeners are notified before the new data is stored and converted.
                if (OnEndRefreshingPlayerData != null)
                {
                    OnEndRefreshingPlayerData();
                }

                PlayFabUserDataReult = result;
                ConvertPlayFabResultToData();
            },
            (PlayFabError error) =>
            {
                if (OnEndRefreshingPlayerData != null)
                {
                    OnEndRefreshingPlayerData();
                }
            }
        );
    }

    /// <summary>
    /// Copies gift states and friend names from the last user data response into local storage,
    /// queues each gift whose state is 1, and then shows the first queued gift. For example, a
    /// Friendrequest2Use of 1 sets Gift2State to 1, appends 2, and ProcessGift opens page index 1.
    /// </summary>
    public void ConvertPlayFabResultToData()
    {
        if (savingData)
            return;

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest1Use"))
        {
            Gift1State = int.Parse(PlayFabUserDataReult.Data["Friendrequest1Use"].Value);
            if (Gift1State == 1)
                GiftList.Add(1);
        }

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest1"))
            Gift1NameFriend = PlayFabUserDataReult.Data["Friendrequest1"].Value;

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest2Use"))
        {
            Gift2State = int.Parse(PlayFabUserDataReult.Data["Friendrequest2Use"].Value);

            if (Gift2State == 1)
                GiftList.Add(2);
        }

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest2"))
            Gift2NameFriend = PlayFabUserDataReult.Data["Friendrequest2"].Value;

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest3Use"))
        {
            Gift3State = int.Parse(PlayFabUserDataReult.Data["Friendrequest3Use"].Value);

            if (Gift3State == 1)
                GiftList.Add(3);
        }

        if (PlayFabUserDataReult.Data.ContainsKey("Friendrequest3"))
            Gift3NameFriend = PlayFabUserDataReult.Data["Friendrequest3"].Value;

        ProcessGift();
    }

    public void ProcessGift()
    {
        // Only one gift page is shown at a time; the rest stay queued until ProcessGift is called
        // again while the page is inactive.
        if ((GiftList.Count > 0) && (!MyGiftMessagePage.MyGameObject.activeSelf))
        {
            MyGiftMessagePage.Active(GiftList[0] - 1);
            // Remove deletes the first matching value, which is the element just shown.
            GiftList.Remove(GiftList[0]);
        }
    }

    /// <summary>
    /// Marks the gift states as not uploaded and blocks conversion of server data until the upload
    /// completes.
    /// </summary>
    public void SaveUserData()
    {
        savingData = true;
        GiftStatesUploaded = false;

        // When offline, the upload flag stays false, so the next successful login uploads the
        // states again.
        if (CurrentLoginState == LoginState.Offline)
        {
            savingData = false;
            return;
        }

        _numberOfTryToSave++;

        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"Friendrequest1Use", Gift1State.ToString()},
                {"Friendrequest2Use", Gift2State.ToString()},
                {"Friendrequest3Use", Gift3State.ToString()}
            }
        };

        _numberOfTryToSave = 0;

        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
            {
                GiftStatesUploaded = true;

                Debug.Log(name + " Save");
                savingData = false;
            },
            (PlayFabError error) =>
            {
                // Retries the save by name after 5 seconds when _numberOfTryToSave is below 3.
                if (_numberOfTryToSave < 3)
                    Invoke("SaveUserData", 5f);

                Debug.Log(name + " Dont Save");
            });
    }

    /// <summary>
    /// Uploads level, name and gender. ProfileUploded turns true only on success; on an error a
    /// retry is scheduled the same way as in SaveUserData.
    /// </summary>
    public void SaveUserInformation()
    {
        ProfileUploded = false;

        if (CurrentLoginState == LoginState.Offline)
        {
            return;
        }

        _numberOfTryToSaveInformation++;

        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string>
            {
                {"Level", MyUsers.Level.ToString()},
                {"Name", MyUsers.Name.ToString()},
                {"Gender", MyUsers.Gender.ToString()}
            }
        };

        _numberOfTryToSaveInformation = 0;

        PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) => { ProfileUploded = true; },
            (PlayFabError error) =>
            {
                if (_numberOfTryToSaveInformation < 3)
                    Invoke("SaveUserInformation", 5f);
            });
    }

    /// <summary>
    /// The value is passed to GetUserInformation as a PlayFab id.
    /// </summary>
    public void ShowUserInformation(string username)
    {
        LoadingPage.SetActive(true);
        GetUserInformation(username, (string name, int gender, int level) =>
        {
            LoadingPage.SetActive(false);
            string gend;

            // Gender 0 picks the first label, and any other value picks the second.
            if (gender == 0)
                gend = "ﺮﻛﺬﻣ";
            else
                gend = "ﺚﻧﻮﻣ";

            // The text Null, sent when offline or on an error, means no page is shown, although
            // the loading page has already been hidden.
            if (name != "Null")
            {
                // Level is used directly as an index into the nicknames array to get the title.
                MyInformationPage.Active(RTLService.RTL.GetText(name), NickNameSettings.Instance.nicknames[level].title, gend);
            }
        });
    }

    /// <summary>
    /// Runs the GetUserInformation cloud script for another player and returns name, gender and
    /// level through obj. When offline or on an error, obj receives Null, 0, 0.
    /// </summary>
    public void GetUserInformation(string playfabId, Action<string, int, int> obj)
    {
        if (CurrentLoginState == LoginState.Offline)
        {
            if (obj != null)
            {
                obj("Null", 0, 0);
            }

            return;
        }

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "GetUserInformation",
            FunctionParameter = new {PlayerIDFriend = playfabId}
        };

        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
            {
                for (int i = 0; i < result.Logs.Count; i++)
                {
                    Debug.Log(result.Logs[i].Message);
                }

                JsonObject jsonResult = (JsonObject) result.FunctionResult;
                object requestResult;
                jsonResult.TryGetValue("Name", out requestResult);

                object Gender;
                jsonResult.TryGetValue("Gender", out Gender);

                object Level;

                jsonResult.TryGetValue("Level", out Level);

                LastUserInformationName = requestResult.ToString();

                obj(requestResult.ToString(), int.Parse(Gender.ToString()), int.Parse(Level.ToString()));
            },
            (PlayFabError errorServer) =>
            {
                if (obj != null)
                {
                    obj("Null", 0, 0);
                }

                Debug.Log("Errrrooooor");
                Debug.Log(errorServer.ErrorMessage);
                Debug.Log(errorServer.ErrorDetails);
            });
    }

    public void ShowGiftViewPage()
    {
        MyDetailPage.MyGameObject.SetActive(true);
    }

    public void DeactiveGiftViewPage()
    {
        MyDetailPage.MyGameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when offline, and results are only logged.
    /// </summary>
    public void DeleteUser(string playfabId)
    {
        if (CurrentLoginState == LoginState.Offline)
            return;

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "DeleteUser",
            FunctionParameter = new {PlayerIDFriend = playfabId}
        };

        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
            {
                for (int i = 0; i < result.Logs.Count; i++)
                {
                    Debug.Log(result.Logs[i].Message);
                }

                Debug.Log("SuccesFull");
            },
            (PlayFabError errorServer) =>
            {
                Debug.Log("Errrrooooor");
                Debug.Log(errorServer.ErrorMessage);
                Debug.Log(errorServer.ErrorDetails);
            });
    }

    /// <summary>
    /// Sends n as the HavaSsValue parameter; success is ignored and errors are logged. Unlike most
    /// calls here, it does not check the login state.
    /// </summary>
    public void SetAdVideoToServer(int n)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "VideoAdsView",
            FunctionParameter = new {HavaSsValue = n}
        };

        PlayFabClientAPI.ExecuteCloudScript(request, (result) => { },
            (PlayFabError errorServer) =>
            {
                Debug.Log("Errrrooooor");
                Debug.Log(errorServer.ErrorMessage);
                Debug.Log(errorServer.ErrorDetails);
            });
    }
}
