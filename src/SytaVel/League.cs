/*
 * One league (this week's or last week's) as the local player sees it. Its data lives in PlayFab
 * user data: the info key ("MatchInfo1-3") holds the league number the player registered for, the
 * player's stars (one per registration), the last league number awarded and the group's players;
 * the score key ("MatchScore1-3") holds each player's score. Registering joins the player to a group
 * of up to GroupMaxSize players of the same league on the server (cloud script "JoinLeagueGroup"),
 * which lists the whole group in each member's info key. Leagues run LeagueDays days and then
 * wait WaitingDays days, so the three keys are used in turn, and a stored league number tells a
 * registration of this league from one three leagues ago.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace SytaVel
{
    [Serializable]
    public class League
    {
        /// <summary>
        /// This is the JSON stored under the info key. Week and LastAwardWeek of -1 mean none.
        /// Names[j] belongs to Players[j], and a missing name becomes null in the ranking.
        /// </summary>
        [Serializable]
        private class MatchInfo
        {
            public int Week = -1;
            public int Trophy;
            public int LastAwardWeek = -1;
            public List<string> Players = new List<string>();
            public List<string> Names = new List<string>();
        }

        /// <summary>
        /// Init moves this from Loading to NotRegister, Registered or NotAvailble. OnError only
        /// changes it while it is still Loading.
        /// </summary>
        public AvailbltyState LeagueAvailble = AvailbltyState.Loading;
        /// <summary>
        /// Refreshed on every server-time read; it is true only for the Current league during
        /// league days.
        /// </summary>
        public bool IsLeagueRunning;
        public List<LeagueSystem.LeaguePlayer> MyPlayers = new List<LeagueSystem.LeaguePlayer>();
        /// <summary>
        /// Receives the local player's rank once the award for a league number has been saved.
        /// </summary>
        public event Action<int> OnPlayerWin;

        LeagueState _state;
        int _groupMaxSize;
        string _matchInfoName;
        string _scoreName;
        /// <summary>
        /// This is LeagueSystem's week number for the Current league, and one less for the Last
        /// league. For example, 52 gives 52 and 51.
        /// </summary>
        int _leagueNumber;
        MatchInfo _info = new MatchInfo();

        /// <summary>
        /// Control runs from server time, to the league number, to reading info, and then to
        /// reading the ranking only when the stored Week matches. If the time service fails, onDone
        /// is never called.
        /// </summary>
        public void Init(LeagueState state, int groupMaxSize, string matchInfoName, string scoreName, int week, Action onDone)
        {
            _state = state;
            _groupMaxSize = groupMaxSize;
            _matchInfoName = matchInfoName;
            _scoreName = scoreName;
            LeagueSystem.Instance.MyTimeService.GetTime((DateTime now) =>
            {
                RefreshTime(now);
                _leagueNumber = LeagueSystem.Instance.GetNumberOfWeek(now) - (state == LeagueState.Last ? 1 : 0);
                ReadInfo(() =>
                {
                    // A stored Week from another league, or -1, means the player has not
                    // registered. MyPlayers is then left as it was.
                    if (_info.Week != _leagueNumber)
                    {
                        LeagueAvailble = AvailbltyState.NotRegister;
                        onDone();
                        return;
                    }
                    ReadRanking((players) =>
                    {
                        LeagueAvailble = AvailbltyState.Registered;
                        onDone();
                    });
                });
            }, (error) =>
            {
                LeagueAvailble = AvailbltyState.NotAvailble;
                LeagueSystem.FailedToConnectToServer(error);
            });
        }

        /// <summary>
        /// Reads the player's info key as the server holds it (the group grows as players register).
        /// </summary>
        void ReadInfo(Action onRead)
        {
            GetUserDataRequest request = new GetUserDataRequest()
            {
                PlayFabId = LeagueSystem.Instance.PlayFabId,
                Keys = new List<string> { _matchInfoName }
            };
            // A missing or empty record keeps the current _info and still calls onRead. A request
            // error goes to OnError and onRead never runs.
            PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) =>
            {
                UserDataRecord record;
                if (result.Data != null && result.Data.TryGetValue(_matchInfoName, out record) && !string.IsNullOrEmpty(record.Value))
                {
                    _info = JsonUtility.FromJson<MatchInfo>(record.Value);
                }
                onRead();
            }, OnError);
        }

        /// <summary>
        /// The first submit registers the player for this league (with score 0 from the register
        /// page); later ones store the new score.
        /// </summary>
        public void SubmitScore(int score, Action<int> onSubmit)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            data[_scoreName] = score.ToString();
            // Any state other than Registered registers, including Loading and NotAvailble.
            bool registering = LeagueAvailble != AvailbltyState.Registered;
            if (registering)
            {
                League last = LeagueSystem.Instance.LastLeague;
                MatchInfo info = new MatchInfo();
                info.Week = _leagueNumber;
                // Because the info key is reused every three leagues, _info may hold an old
                // registration. The trophy count is the larger of that and the last league's
                // count, plus one. For example, 3 and 4 give 5.
                info.Trophy = Mathf.Max(_info.Trophy, last != null ? last._info.Trophy : 0) + 1;
                // The written group holds only the local player; JoinLeagueGroup adds the others
                // on the server.
                info.Players.Add(LeagueSystem.Instance.PlayFabId);
                info.Names.Add(LeagueSystem.UserName);
                data[_matchInfoName] = JsonUtility.ToJson(info);
                // _info is replaced locally before the server confirms the write.
                _info = info;
            }
            UpdateUserDataRequest request = new UpdateUserDataRequest() { Data = data };
            PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
            {
                if (!registering)
                {
                    // The new score is copied into the local entry without re-sorting MyPlayers,
                    // so ranks stay as last loaded.
                    GetLocalPlayer().Score = score;
                    if (onSubmit != null)
                        onSubmit(score);
                    return;
                }
                // The join runs only after the score and info are saved, so the server sees both.
                ExecuteCloudScriptRequest join = new ExecuteCloudScriptRequest()
                {
                    FunctionName = "JoinLeagueGroup",
                    FunctionParameter = new { InfoKey = _matchInfoName, GroupMaxSize = _groupMaxSize }
                };
                PlayFabClientAPI.ExecuteCloudScript(join, (ExecuteCloudScriptResult joined) =>
                {
                    object info;
                    // Without an Info field, _info keeps the local one-player group.
                    if (((PlayFab.Json.JsonObject)joined.FunctionResult).TryGetValue("Info", out info))
                        _info = JsonUtility.FromJson<MatchInfo>(info.ToString());
                    ReadRanking((players) =>
                    {
                        // Registered is set only after the ranking has loaded; onSubmit receives
                        // the submitted score.
                        LeagueAvailble = AvailbltyState.Registered;
                        if (onSubmit != null)
                            onSubmit(score);
                    });
                }, OnError);
            }, OnError);
        }

        /// <summary>
        /// Reads every group player's score and ranks them, highest first; once the league is
        /// over, the player's final rank is reported.
        /// </summary>
        public void GetRanking(Action<List<LeagueSystem.LeaguePlayer>> onLoaded)
        {
            // When the player is not registered, the current MyPlayers is returned with no server
            // call. Otherwise the info is read again first, so players who joined since are
            // counted.
            if (_info.Week != _leagueNumber)
            {
                onLoaded(MyPlayers);
                return;
            }
            ReadInfo(() => ReadRanking(onLoaded));
        }

        void ReadRanking(Action<List<LeagueSystem.LeaguePlayer>> onLoaded)
        {
            // Players beyond _groupMaxSize are ignored. A missing or unparsable score stays 0.
            int count = Mathf.Min(_info.Players.Count, _groupMaxSize);
            int[] scores = new int[count];
            int answers = 0;
            for (int i = 0; i < count; i++)
            {
                // The loop variable is copied so that each callback writes its own slot.
                int index = i;
                GetUserDataRequest request = new GetUserDataRequest()
                {
                    PlayFabId = _info.Players[index],
                    Keys = new List<string> { _scoreName }
                };
                PlayFabClientAPI.GetUserData(request, (GetUserDataResult result) =>
                {
                    UserDataRecord record;
                    if (result.Data != null && result.Data.TryGetValue(_scoreName, out record))
                        int.TryParse(record.Value, out scores[index]);
                    // Replies can arrive in any order; the ranking is built only on the last one.
                    // With zero players, or if any request fails, onLoaded is not called.
                    answers++;
                    if (answers < count)
                        return;
                    LeagueSystem.LeagueRanking ranking = new LeagueSystem.LeagueRanking();
                    for (int j = 0; j < count; j++)
                    {
                        ranking.AddPlayer(j < _info.Names.Count ? _info.Names[j] : null, _info.Players[j], scores[j]);
                    }
                    ranking.SortPlayers();
                    for (int j = 0; j < ranking.Players.Count; j++)
                    {
                        // Ranks start at 1 after sorting. IsMe marks the entry whose id matches
                        // the local PlayFab id.
                        ranking.Players[j].Rank = j + 1;
                        ranking.Players[j].IsMe = ranking.Players[j].PlayFabId == LeagueSystem.Instance.PlayFabId;
                    }
                    // MyPlayers must be set before the next two calls, because both find the local
                    // player through it.
                    MyPlayers = ranking.Players;
                    SetLocalPlayerInfo();
                    CheckAward();
                    onLoaded(MyPlayers);
                }, OnError);
            }
        }

        public void GetTimeToEndLeague(Action<int> seconds)
        {
            LeagueSystem.Instance.MyTimeService.GetTime((DateTime now) =>
            {
                RefreshTime(now);
                LeagueSystem system = LeagueSystem.Instance;
                int second = system.GetCurrentTimeInSecond(now);
                // The day count is floored to the start of the league-plus-wait cycle. For
                // example, with LeagueDays 7, WaitingDays 1 and day 20: 20/8 = 2, so the cycle
                // starts on day 16 and ends on day 23. During waiting days the result is clamped
                // to 0.
                int start = second / 86400 / (system.LeagueDays + system.WaitingDays) * (system.LeagueDays + system.WaitingDays);
                seconds(Mathf.Max(0, system.GetSecondOfDay(start + system.LeagueDays) - second));
            }, LeagueSystem.FailedToConnectToServer);
        }

        public void GetTimeToStartNextLeague(Action<int> seconds)
        {
            LeagueSystem.Instance.MyTimeService.GetTime((DateTime now) =>
            {
                RefreshTime(now);
                LeagueSystem system = LeagueSystem.Instance;
                int second = system.GetCurrentTimeInSecond(now);
                // In the same example, the next cycle starts on day (2+1)*8 = 24. This result is
                // not clamped.
                int next = (second / 86400 / (system.LeagueDays + system.WaitingDays) + 1) * (system.LeagueDays + system.WaitingDays);
                seconds(system.GetSecondOfDay(next) - second);
            }, LeagueSystem.FailedToConnectToServer);
        }

        public LeagueSystem.LeaguePlayer GetLocalPlayer()
        {
            // Returns null when no entry is marked IsMe, for example before any ranking has
            // loaded.
            return MyPlayers.Find(p => p.IsMe);
        }

        void RefreshTime(DateTime now)
        {
            // The Last league is never running.
            IsLeagueRunning = _state == LeagueState.Current && LeagueSystem.Instance.IsLeagueDays(now);
        }

        void SetLocalPlayerInfo()
        {
            LeagueSystem.LeaguePlayer me = GetLocalPlayer();
            if (me == null)
                return;
            me.Trophy = _info.Trophy;
            me.LastAwardWeek = _info.LastAwardWeek;
        }

        /// <summary>
        /// The award is saved at most once per league number, only after the league has ended and
        /// only when the local player is ranked. LastAwardWeek is set locally before the write, and
        /// OnPlayerWin fires only once the write succeeds.
        /// </summary>
        void CheckAward()
        {
            LeagueSystem.LeaguePlayer me = GetLocalPlayer();
            if (IsLeagueRunning || me == null || _info.LastAwardWeek == _leagueNumber)
                return;
            _info.LastAwardWeek = _leagueNumber;
            me.LastAwardWeek = _leagueNumber;
            UpdateUserDataRequest request = new UpdateUserDataRequest()
            {
                Data = new Dictionary<string, string> { { _matchInfoName, JsonUtility.ToJson(_info) } }
            };
            PlayFabClientAPI.UpdateUserData(request, (UpdateUserDataResult result) =>
            {
                if (OnPlayerWin != null)
                    OnPlayerWin(me.Rank);
            }, OnError);
        }

        /// <summary>
        /// Only the Loading state is downgraded, so a Registered or NotRegister league keeps its
        /// state after an error.
        /// </summary>
        void OnError(PlayFabError error)
        {
            if (LeagueAvailble == AvailbltyState.Loading)
                LeagueAvailble = AvailbltyState.NotAvailble;
            LeagueSystem.FailedToConnectToServer(error.ErrorMessage);
        }
    }
}
