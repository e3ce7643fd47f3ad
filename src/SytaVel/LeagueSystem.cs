/*
 * Runs a repeating league on PlayFab. Initialize logs in, or reuses an existing login, then gets a
 * server date through the required TimeService and builds a current League and a last League whose
 * data key names come from that date. Time is split into periods of LeagueDays + WaitingDays days,
 * and the period index cycles through three key slots. Static accessors read the single instance
 * set in Awake, so Initialize must run after Awake. The properties that read CurrentLeague or
 * LastLeague need InitLeagues to have run. The local UserName and the PlayFab title display name
 * are kept in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
namespace SytaVel
{
    [RequireComponent(typeof(TimeService))]
    public class LeagueSystem : MonoBehaviour
    {
        /// <summary>
        /// Rank, Trophy and LastAwardWeek use the anti-cheat ObscuredInt type, which keeps their
        /// in-memory values masked; Score stays a plain int.
        /// </summary>
        [Serializable]
        public class LeaguePlayer
        {
            public string Name;
            public string PlayFabId;
            public int Score;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Rank;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt Trophy;
            public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt LastAwardWeek = 0;
            public bool IsMe;
        }
        [Serializable]
        public class LeagueRanking
        {
            public List<LeaguePlayer> Players = new List<LeaguePlayer>();
            public void AddPlayer(LeaguePlayer player)
            {
                Players.Add(player);
            }

            /// <summary>
            /// When name is null or empty, the PlayFab id is used as the display name, so every
            /// entry has some text to show.
            /// </summary>
            public void AddPlayer(string name, string playfabId, int score)
            {
                LeaguePlayer player = new LeaguePlayer();
                if (!string.IsNullOrEmpty(name))
                {
                    player.Name = name;
                }
                else
                {
                    player.Name = playfabId;
                }

                player.PlayFabId = playfabId;
                player.Score = score;
                Players.Add(player);
            }

            public void RemovePlayer(LeaguePlayer player)
            {
                Players.Remove(player);
            }

            /// <summary>
            /// Sorts by Score from highest to lowest, because p2 is compared with p1. List.Sort is
            /// not stable, so players with equal scores can end up in either order.
            /// </summary>
            public void SortPlayers()
            {
                Players.Sort((p1, p2) => p2.Score.CompareTo(p1.Score));
            }
        }
        #region Public Variables
        /// <summary>
        /// Assigned in Awake. Every static member except Initialize reads it without a null check.
        /// </summary>
        private static LeagueSystem _refrence;
        public static LeagueSystem Instance
        {
            get
            {
                return _refrence;
            }
        }
        public League CurrentLeague;
        public League LastLeague;
        [HideInInspector]
        public string PlayFabId = string.Empty;
        private static string username;
        /// <summary>
        /// Setting the name sends it to the server only after SetServerName has replaced the "*"
        /// placeholder in playfabUsername. Until then the value is kept only locally.
        /// </summary>
        public static string UserName
        {
            get
            {
                return username;
            }
            set
            {
                username = value;
                if (playfabUsername != "*")
                {
                    PlayfabUsername = username;
                }
            }
        }

        /// <summary>
        /// "*" means the display name has not been read from the server yet.
        /// </summary>
        private static string playfabUsername = "*";
        /// <summary>
        /// A server update is sent only when the value differs from the cached one, so assigning
        /// the same name again sends no request.
        /// </summary>
        private static string PlayfabUsername
        {
            get
            {
                return playfabUsername;
            }
            set
            {
                if (value != playfabUsername)
                {
                    playfabUsername = value;
                    UpdateServerName(value);
                }
            }
        }

        /// <summary>
        /// Does nothing while offline. On success the returned name goes back through UserName,
        /// which sends no second request when it equals the name just sent. Errors are ignored.
        /// </summary>
        private static void UpdateServerName(string newName)
        {
            if (Instance.IsOnline)
            {
                PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest request = new PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest()
                {
                    DisplayName = newName
                };
                PlayFab.PlayFabClientAPI.UpdateUserTitleDisplayName(request, (result) =>
                {
                    UserName = result.DisplayName;
                }, (error) =>
                {
                });
            }

        }
        /// <summary>
        /// Reconciles the server name with the local name. If the local name is empty, it takes the
        /// server name. If the local name is set and differs, it wins and is uploaded. For example,
        /// server "A" and local "" give username "A", while server "A" and local "B" send "B" to
        /// the server. Afterwards the placeholder is gone, so later UserName assignments are
        /// uploaded.
        /// </summary>
        public static void SetServerName(string name)
        {
            playfabUsername = name;


            if (playfabUsername != username)
            {
                if (string.IsNullOrEmpty(username))
                {
                    username = playfabUsername;
                }
                else
                {
                    playfabUsername = username;
                    UpdateServerName(username);
                }
            }
        }

        /// <summary>
        /// Copied into PlayFabSettings.TitleId before a new custom-id login.
        /// </summary>
        public string TitleId = "Enter Playfab TitleID";
        /// <summary>
        /// Set to true only once a login exists and InitLeagues has been started. UpdateServerName
        /// checks it before calling the server.
        /// </summary>
        public bool IsOnline;
        public int GroupMaxSize = 5;
        public int WaitingDays = 1;
        /// <summary>
        /// LeagueDays + WaitingDays is the period length in days. With the defaults it is 6 + 1 =
        /// 7: six league days followed by one waiting day.
        /// </summary>
        public int LeagueDays = 6;

        #endregion
        #region Events
        public static event Action OnInitialize;
        public delegate void LeaguePlayerWin(LeagueState State, int Rank);
        public static event LeaguePlayerWin OnPlayerWinInLeague;
        #endregion
        #region Public Methods
        /// <summary>
        /// Does nothing if no instance has woken yet. When both leagues report ready, it starts the
        /// account-info request that reconciles the display name. It then fires OnInit and
        /// OnInitialize at once, without waiting for that request to return.
        /// </summary>
        public static void Initialize(Action OnInit = null, string playFabId = "")
        {
            if (Instance != null)
            {
                Instance.Init(() =>
                {
                    try
                    {
                        PlayFab.ClientModels.GetAccountInfoRequest request = new PlayFab.ClientModels.GetAccountInfoRequest() { PlayFabId = Instance.PlayFabId };
                        PlayFab.PlayFabClientAPI.GetAccountInfo(request, (result) =>
                        {
                            SetServerName(result.AccountInfo.TitleInfo.DisplayName);
                        }, (error) =>
                        {

                        });
                        if (OnInit != null)
                            OnInit();
                        if (OnInitialize != null)
                        {
                            OnInitialize();
                        }
                    }
                    catch (Exception)
                    {

                        throw;
                    }
                }, playFabId);
            }
        }
        public static bool IsLeagueRunning
        {
            get
            {
                return Instance.CurrentLeague.IsLeagueRunning;
            }
        }
        /// <summary>
        /// Throws while the current league is still loading, so callers should wait for
        /// OnInitialize.
        /// </summary>
        public static bool IsParticipating
        {
            get
            {
                if (Instance.CurrentLeague.LeagueAvailble == AvailbltyState.Loading)
                {
                    throw new UnityException("This League data is not availble yet. Plaese wait for OnInitilize event.");
                }
                return Instance.CurrentLeague.LeagueAvailble == AvailbltyState.Registered;
            }
        }
        /// <summary>
        /// Guarded by the loading state of the current league; the result comes from the
        /// registration state of the last league.
        /// </summary>
        public static bool WasParticipatingInLastLeague
        {
            get
            {
                if (Instance.CurrentLeague.LeagueAvailble == AvailbltyState.Loading)
                {
                    throw new UnityException("This League data is not availble yet. Plaese wait for OnInitilize event.");
                }
                return Instance.LastLeague.LeagueAvailble == AvailbltyState.Registered;
            }
        }

        public static void SubmitScore(int score, Action<int> OnSubmit = null)
        {
            Instance.CurrentLeague.SubmitScore(score, OnSubmit);
        }
        public static void GetRankingTable(Action<List<LeaguePlayer>> onTableLoaded)
        {
            // A null callback is ignored and no ranking request is made.
            if (onTableLoaded != null)
                Instance.CurrentLeague.GetRanking(onTableLoaded);
        }
        public static void GetLastLeagueRankingTable(Action<List<LeaguePlayer>> onTableLoaded)
        {
            if (onTableLoaded != null)
                Instance.LastLeague.GetRanking(onTableLoaded);
        }
        public static event Action<string> OnFailedToConnectToServer;
        public static void FailedToConnectToServer(string errorMessage)
        {
            if (OnFailedToConnectToServer != null)
            {
                OnFailedToConnectToServer(errorMessage);
            }
        }
        public static void GetTimeToEndOfLeague(Action<int> seconds)
        {
            Instance.CurrentLeague.GetTimeToEndLeague(seconds);
        }
        public static void GetTimeTStartOfNextLeague(Action<int> seconds)
        {
            Instance.CurrentLeague.GetTimeToStartNextLeague(seconds);
        }
        [ContextMenu("ReserPlayerPrefs")]
        public void ResetPlayerPrefs()
        {
            PlayerPrefs.DeleteAll();
        }
        #endregion
        #region Private Methods
        private void Start()
        {
            // RequireComponent makes sure the component exists. It must be fetched here before
            // InitLeagues calls GetCurrentDate.
            MyTimeService = GetComponent<TimeService>();
        }
        private void Awake()
        {
            _refrence = this;
        }
        /// <summary>
        /// With no client login, logs in with a custom id built from the device identifier,
        /// creating the account if needed, and uses the PlayFabId that comes back. Otherwise it
        /// takes the playFabId argument as given. IsOnline is set right after InitLeagues starts,
        /// before the league callbacks run.
        /// </summary>
        private void Init(Action OnInit, string playFabId = "")
        {
            if (!PlayFab.PlayFabClientAPI.IsClientLoggedIn())
            {
                IsOnline = false;
                PlayFab.PlayFabSettings.TitleId = TitleId;
                PlayFab.ClientModels.LoginWithCustomIDRequest request = new PlayFab.ClientModels.LoginWithCustomIDRequest()
                {
                    CustomId = SystemInfo.deviceUniqueIdentifier + "10",
                    CreateAccount = true
                };
                PlayFab.PlayFabClientAPI.LoginWithCustomID(request, r =>
                {
                    PlayFabId = r.PlayFabId;
                    InitLeagues(() =>
                    {
                        OnInit();
                    });
                    Instance.IsOnline = true;
                }, OnLoginFailure);
            }
            else
            {
                PlayFabId = playFabId;
                InitLeagues(() =>
                {
                    OnInit();
                });
                Instance.IsOnline = true;
            }

        }
        [HideInInspector]
        public bool FakeDate = false;
        [HideInInspector]
        public TimeService MyTimeService;
        /// <summary>
        /// Logs the failure and passes PlayFab's error message to subscribers of
        /// OnFailedToConnectToServer.
        /// </summary>
        private void OnLoginFailure(PlayFab.PlayFabError error)
        {
            Debug.LogWarning("Something went wrong with your first API call.  :(");
            Debug.LogError("Here's some debug information:");
            FailedToConnectToServer(error.ErrorMessage);
        }
        /// <summary>
        /// Both leagues are built from one server date so their key names agree. Each Init callback
        /// sets its own flag and calls Suc only if the other flag is already set, so Suc runs once
        /// after both finish, whichever finishes first. If the time fetch fails, both leagues are
        /// marked NotAvailble and Suc never runs. The win handlers are attached only on success.
        /// </summary>
        private void InitLeagues(Action Suc)
        {
            CurrentLeague = new League();
            LastLeague = new League();
            bool currentReady = false;
            bool lastReady = false;
            GetCurrentDate((d) =>
            {
                CurrentLeague.Init(LeagueState.Current, GroupMaxSize, GetCurrentMathInfoName(d), GetCurrentScoreWeekName(d), GetCurrentWeek(d), () =>
                {
                    currentReady = true;
                    if (lastReady)
                    {
                        Suc();
                    }
                });
                LastLeague.Init(LeagueState.Last, GroupMaxSize, GetLastMathInfoName(d), GetLastScoreWeekName(d), GetLastWeekInt(d), () =>
                {
                    lastReady = true;
                    if (currentReady)
                    {
                        Suc();
                    }
                });

                CurrentLeague.OnPlayerWin += CurrentLeague_OnPlayerWin;
                LastLeague.OnPlayerWin += LastLeague_OnPlayerWin;
            }, (error) =>
            {
                Debug.Log("Cant " + error);
                CurrentLeague.LeagueAvailble = LastLeague.LeagueAvailble = AvailbltyState.NotAvailble;
                FailedToConnectToServer(error);
            });
        }

        /// <summary>
        /// Passes a win in the last league on to OnPlayerWinInLeague, tagged with LeagueState.Last.
        /// </summary>
        void LastLeague_OnPlayerWin(int rank)
        {
            if (OnPlayerWinInLeague != null)
                OnPlayerWinInLeague(LeagueState.Last, rank);
            Debug.Log("Last League Win.");
        }

        void CurrentLeague_OnPlayerWin(int rank)
        {
            if (OnPlayerWinInLeague != null)
                OnPlayerWinInLeague(LeagueState.Current, rank);
            Debug.Log("Current League Win.");
        }
        /// <summary>
        /// Sets FakeDate so that GetCurrentDateTime returns d. GetCurrentDate still asks
        /// TimeService.
        /// </summary>
        public void SetDateTime(DateTime d)
        {
            FakeDate = true;
            DatePlusCatch = d;
        }
        public DateTime DatePlusCatch = new DateTime(0);


        /// <summary>
        /// When _function is null nothing is requested, so failed is not called either.
        /// </summary>
        public void GetCurrentDate(Action<DateTime> _function, Action<string> failed)
        {
            if (_function != null)
                MyTimeService.GetTime((result) => { _function(result); },
                (error) =>
                {
                    failed(error);
                });
        }




        public DateTime GetCurrentDateTime()
        {
            DateTime t = new DateTime();


            if (FakeDate)
            {
                t = DatePlusCatch;
            }
            else
            {
                t = DateTime.Now;
            }


            return t;
        }


        /// <summary>
        /// Key names are 1-based: week index 0–2 gives MatchInfo1 to MatchInfo3. The MatchScore
        /// names follow the same rule.
        /// </summary>
        public string GetCurrentMathInfoName()
        {
            int I = GetCurrentWeek(GetCurrentDateTime());

            string Name = "MatchInfo" + (I + 1).ToString();
            return Name;
        }
        public string GetCurrentMathInfoName(DateTime dateTime)
        {
            int I = GetCurrentWeek(dateTime);

            string Name = "MatchInfo" + (I + 1).ToString();
            return Name;
        }
        public string GetCurrentScoreWeekName()
        {
            int w = GetCurrentWeek(GetCurrentDateTime());
            string Name = "MatchScore" + (w + 1).ToString();
            return Name;
        }

        public string GetCurrentScoreWeekName(DateTime dateTime)
        {
            int w = GetCurrentWeek(dateTime);
            string Name = "MatchScore" + (w + 1).ToString();
            return Name;
        }

        /// <summary>
        /// Steps the three-slot index back by one and wraps around: 0→2, 1→0, 2→1. Any other value
        /// returns 0.
        /// </summary>
        public int GetLastWeekInt()
        {

            switch (GetCurrentWeek(GetCurrentDateTime()))
            {
                case 0: return 2;
                case 1: return 0;
                case 2: return 1;
                default:
                    break;
            }
            return 0;
        }

        public int GetLastWeekInt(DateTime dateTime)
        {

            switch (GetCurrentWeek(dateTime))
            {
                case 0: return 2;
                case 1: return 0;
                case 2: return 1;
                default:
                    break;
            }
            return 0;
        }

        public string GetLastMathInfoName()
        {

            int w = GetLastWeekInt();

            string Name = "MatchInfo" + (w + 1).ToString();
            return Name;
        }

        public string GetLastMathInfoName(DateTime dateTime)
        {

            int w = GetLastWeekInt(dateTime);

            string Name = "MatchInfo" + (w + 1).ToString();
            return Name;
        }
        public string GetLastScoreWeekName()
        {
            int w = GetLastWeekInt();
            string Name = "MatchScore" + (w + 1).ToString();
            return Name;
        }

        public string GetLastScoreWeekName(DateTime dateTime)
        {
            int w = GetLastWeekInt(dateTime);
            string Name = "MatchScore" + (w + 1).ToString();
            return Name;
        }

        /// <summary>
        /// Builds a second count from year 2000, treating every month as 30 days and every year as
        /// 12 such months. Day and month are 1-based and added as they are. For example, 2001-01-01
        /// 00:00:00 gives 86400 + 2592000 + 31104000 = 33782400.
        /// </summary>
        public int GetCurrentTimeInSecond(DateTime t)
        {
            int i = 0;

            i += t.Second;
            i += t.Minute * 60;
            i += t.Hour * 3600;
            i += t.Day * 24 * 3600;
            i += t.Month * 30 * 24 * 3600;
            i += (t.Year - 2000) * 12 * 30 * 24 * 3600;

            return i;
        }

        /// <summary>
        /// Converts to whole days, divides by the period length, and takes that period number mod
        /// 3. With the 7-day default, 33782400 s is 391 days, which is period 55. Since 55 % 3 = 1,
        /// current keys end in 2 and last keys, at index 0, end in 1.
        /// </summary>
        public int GetCurrentWeek(DateTime w)
        {
            int Week = 0;
            int Second = GetCurrentTimeInSecond(w);

            int day = Second / 60 / 60 / 24;
            int i = day / (LeagueDays + WaitingDays);
            Week = i % 3;

            return Week;
        }

        /// <summary>
        /// Same period number as GetCurrentWeek, but without the mod 3 wrap.
        /// </summary>
        public int GetNumberOfWeek(DateTime date)
        {
            int C = 0;
            int Second = GetCurrentTimeInSecond(date);

            int day = Second / 60 / 60 / 24;
            int i = day / (LeagueDays + WaitingDays);
            C = i;

            return C;
        }

        public int GetSecondOfDay(int day)
        {
            return day *= 24 * 3600;
        }


        /// <summary>
        /// Finds the first day of the period that contains the date and checks whether the time
        /// falls within its first LeagueDays days. The end bound is inclusive. With the defaults, a
        /// period starting on day 385 returns true for days 385–390 and for the exact start of day
        /// 391.
        /// </summary>
        public bool IsLeagueDays(DateTime date)
        {

            int Second = GetCurrentTimeInSecond(date);


            int day = Second / 60 / 60 / 24;
            int i = day / (LeagueDays + WaitingDays);
            i *= (LeagueDays + WaitingDays);


            int endC = i + LeagueDays;
            int secondEndC = GetSecondOfDay(endC);

            int secondStartC = GetSecondOfDay(i);

            if (Second >= secondStartC && Second <= secondEndC)
                return true;


            return false;
        }
        /// <summary>
        /// Whole-day count mod 3, giving a slot that changes every day instead of every period.
        /// </summary>
        public int GetCurrentDay3(DateTime w)
        {
            int Week = 0;
            int Second = GetCurrentTimeInSecond(w);

            int day = Second / 60 / 60 / 24;


            Week = day % 3;


            return Week;
        }

        /// <summary>
        /// Detaches the win handlers that InitLeagues attached.
        /// </summary>
        void OnDisable()
        {
            CurrentLeague.OnPlayerWin -= CurrentLeague_OnPlayerWin;
            LastLeague.OnPlayerWin -= LastLeague_OnPlayerWin;
        }

        #endregion

    }
}
