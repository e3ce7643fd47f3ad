// Stand-in for the game's PlayFab title on the server side (which isn't rebuilt): it keeps the accounts
// (custom id -> PlayFab id), each player's user data and display name, the phone-number directory and the
// title data in one JSON file, playfab.json, in the directory of the PlayerPrefs file (PLAYERPREFS_FILE,
// default ~/.config/taxi/playerprefs.json). Title data starts from TitleData.json beside this assembly.
// The cloud script functions the game calls are answered here from the same data. Answers reach the
// callbacks one frame later, from a coroutine on a hidden GameObject kept across scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

namespace PlayFab
{
    internal static class LocalServer
    {
        class Player
        {
            public string DisplayName;
            public Dictionary<string, UserDataRecord> Data = new Dictionary<string, UserDataRecord>();
        }

        class Store
        {
            public Dictionary<string, string> Accounts = new Dictionary<string, string>();
            public Dictionary<string, Player> Players = new Dictionary<string, Player>();
            public Dictionary<string, string> PhoneNumbers = new Dictionary<string, string>();
            public Dictionary<string, string> TitleData;
        }

        class ServerError : Exception
        {
            public ServerError(string message) : base(message) { }
        }

        class Replies : MonoBehaviour
        {
        }

        static Replies replies;
        static string loggedInId;

        public static bool IsLoggedIn
        {
            get { return loggedInId != null; }
        }

        public static void Answer<T>(Func<T> work, Action<T> onResult, Action<PlayFabError> onError)
        {
            if (replies == null)
            {
                GameObject host = new GameObject("PlayFabLocalServer");
                UnityEngine.Object.DontDestroyOnLoad(host);
                replies = host.AddComponent<Replies>();
            }
            replies.StartCoroutine(Reply(work, onResult, onError));
        }

        static IEnumerator Reply<T>(Func<T> work, Action<T> onResult, Action<PlayFabError> onError)
        {
            yield return null;
            T result = default(T);
            PlayFabError error = null;
            // Only a ServerError thrown by work reaches onError. Any other exception, such as a
            // missing TitleData.json, ends the coroutine with neither callback run, whereas the
            // PlayFab SDK reports a failed call through its error callback.
            try
            {
                result = work();
            }
            catch (ServerError e)
            {
                // PlayFab's errors carry an error code and an HTTP code besides the message. Here
                // only ErrorMessage is set, so a check on the code never sees any of PlayFab's
                // values.
                error = new PlayFabError { ErrorMessage = e.Message };
            }
            if (error != null)
            {
                if (onError != null)
                    onError(error);
            }
            else if (onResult != null)
                onResult(result);
        }

        /// <summary>
        /// request.TitleId is ignored, so every title shares the one store, whereas PlayFab keeps a
        /// separate set of accounts for each title.
        /// </summary>
        public static LoginResult LoginWithCustomID(LoginWithCustomIDRequest request)
        {
            Store store = Load();
            string id;
            bool created = false;
            if (!store.Accounts.TryGetValue(request.CustomId, out id))
            {
                if (!request.CreateAccount)
                    throw new ServerError("User not found");
                do
                    id = System.Random.Shared.NextInt64().ToString("X16");
                while (store.Players.ContainsKey(id));
                store.Accounts[request.CustomId] = id;
                store.Players[id] = NewPlayer();
                created = true;
                Save(store);
            }
            loggedInId = id;
            return new LoginResult { PlayFabId = id, NewlyCreated = created };
        }

        public static GetUserDataResult GetUserData(GetUserDataRequest request)
        {
            Store store = Load();
            // Another player's data comes back whole here, whereas PlayFab gives a client only
            // that player's keys with public permission. Records in this store carry no permission
            // at all.
            Player player = FindPlayer(store, request.PlayFabId);
            Dictionary<string, UserDataRecord> data = new Dictionary<string, UserDataRecord>();
            foreach (KeyValuePair<string, UserDataRecord> pair in player.Data)
            {
                if (request.Keys == null || request.Keys.Contains(pair.Key))
                    data[pair.Key] = pair.Value;
            }
            return new GetUserDataResult { Data = data };
        }

        public static UpdateUserDataResult UpdateUserData(UpdateUserDataRequest request)
        {
            Store store = Load();
            Player player = LoggedInPlayer(store);
            foreach (KeyValuePair<string, string> pair in request.Data)
                SetData(player, pair.Key, pair.Value);
            Save(store);
            return new UpdateUserDataResult { Request = request };
        }

        public static GetTitleDataResult GetTitleData(GetTitleDataRequest request)
        {
            Store store = Load();
            LoggedInPlayer(store);
            Dictionary<string, string> data = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in store.TitleData)
            {
                if (request.Keys == null || request.Keys.Contains(pair.Key))
                    data[pair.Key] = pair.Value;
            }
            return new GetTitleDataResult { Data = data };
        }

        /// <summary>
        /// Any name is stored here, empty or null included, with no check on its length, whereas
        /// PlayFab accepts display names of 3 to 25 characters only.
        /// </summary>
        public static UpdateUserTitleDisplayNameResult UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request)
        {
            Store store = Load();
            LoggedInPlayer(store).DisplayName = request.DisplayName;
            Save(store);
            return new UpdateUserTitleDisplayNameResult { DisplayName = request.DisplayName };
        }

        public static GetAccountInfoResult GetAccountInfo(GetAccountInfoRequest request)
        {
            Store store = Load();
            Player player = FindPlayer(store, request.PlayFabId);
            return new GetAccountInfoResult
            {
                AccountInfo = new UserAccountInfo { TitleInfo = new UserTitleInfo { DisplayName = player.DisplayName } }
            };
        }

        public static ExecuteCloudScriptResult ExecuteCloudScript(ExecuteCloudScriptRequest request)
        {
            Store store = Load();
            Player caller = LoggedInPlayer(store);
            JObject parameter = request.FunctionParameter == null ? new JObject() : JObject.FromObject(request.FunctionParameter);
            JsonObject result = new JsonObject();
            switch (request.FunctionName)
            {
                case "getUTC":
                    // Milliseconds since the Unix epoch.
                    result["messageValue"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    break;
                case "MakePhoneNumber":
                    // A seven-digit number no other player has.
                    string number;
                    do
                        number = System.Random.Shared.Next(1000000, 10000000).ToString();
                    while (store.PhoneNumbers.ContainsKey(number) || store.Players.Values.Any(p => DataValue(p, "PhoneNumber") == number));
                    SetData(caller, "PhoneNumber", number);
                    result["PhoneNumber"] = number;
                    break;
                case "RegisterPhoneNumber":
                    string phone = (string)parameter["PhoneNumber"];
                    if (store.PhoneNumbers.ContainsKey(phone))
                        result["Error"] = "Phone number " + phone + " already exists";
                    else
                        store.PhoneNumbers[phone] = (string)parameter["PlayFabId"];
                    break;
                case "GetPlayFabIdByPhoneNumber":
                    string owner;
                    if (store.PhoneNumbers.TryGetValue((string)parameter["PhoneNumber"], out owner))
                        result["PlayFabId"] = owner;
                    else
                        result["Error"] = "Phone number not found";
                    break;
                case "FriendRequest2":
                    result["State"] = FriendRequest(store, (string)parameter["PlayerIDFriend"]);
                    break;
                case "GetUserInformation":
                    Player friend = FindPlayer(store, (string)parameter["PlayerIDFriend"]);
                    result["Name"] = DataValue(friend, "Name") ?? string.Empty;
                    result["Gender"] = DataValue(friend, "Gender") ?? "0";
                    result["Level"] = DataValue(friend, "Level") ?? "0";
                    break;
                case "DeleteUser":
                    string deleted = (string)parameter["PlayerIDFriend"];
                    store.Players.Remove(deleted);
                    foreach (string customId in store.Accounts.Where(a => a.Value == deleted).Select(a => a.Key).ToList())
                        store.Accounts.Remove(customId);
                    foreach (string deletedPhone in store.PhoneNumbers.Where(a => a.Value == deleted).Select(a => a.Key).ToList())
                        store.PhoneNumbers.Remove(deletedPhone);
                    break;
                case "JoinLeagueGroup":
                    result["Info"] = JoinLeagueGroup(store, caller, (string)parameter["InfoKey"], (int)parameter["GroupMaxSize"]);
                    break;
                case "VideoAdsView":
                    // A count of the videos watched, per ad network (HavaSsValue), in the player's data.
                    string views = "VideoAdsView" + (int)parameter["HavaSsValue"];
                    SetData(caller, views, ((DataValue(caller, views) == null ? 0 : int.Parse(DataValue(caller, views))) + 1).ToString());
                    break;
                default:
                    throw new ServerError("No cloud script function named " + request.FunctionName);
            }
            Save(store);
            return new ExecuteCloudScriptResult { FunctionResult = result };
        }

        /// <summary>
        /// The caller dialled a friend's number: the friend's first free gift slot (1-3) gets the caller's
        /// PlayFab id with its state 1 (a gift waiting). States as UserManager's OnServerResponse reads them:
        /// 0 no such player, 1 done, 2 the friend's slots are full, 4 the caller already has a slot.
        /// </summary>
        static int FriendRequest(Store store, string friendId)
        {
            Player friend;
            if (string.IsNullOrEmpty(friendId) || !store.Players.TryGetValue(friendId, out friend))
                return 0;
            for (int n = 1; n <= 3; n++)
            {
                if (DataValue(friend, "Friendrequest" + n) == loggedInId)
                    return 4;
            }
            for (int n = 1; n <= 3; n++)
            {
                string use = DataValue(friend, "Friendrequest" + n + "Use");
                if (string.IsNullOrEmpty(use) || use == "0")
                {
                    SetData(friend, "Friendrequest" + n, loggedInId);
                    SetData(friend, "Friendrequest" + n + "Use", "1");
                    return 1;
                }
            }
            return 2;
        }

        /// <summary>
        /// The caller has registered for a league: its info key holds the league's number ("Week") and a group of the
        /// caller alone. It joins the first group of that league, among the players holding the same key, that has
        /// fewer than groupMaxSize players; every member's info then lists the whole group ("Players", "Names").
        /// With no such group the caller stays in its own. Gives back the caller's info.
        /// </summary>
        static string JoinLeagueGroup(Store store, Player caller, string infoKey, int groupMaxSize)
        {
            JObject mine = JObject.Parse(DataValue(caller, infoKey));
            foreach (KeyValuePair<string, Player> other in store.Players)
            {
                string value = DataValue(other.Value, infoKey);
                if (other.Key == loggedInId || string.IsNullOrEmpty(value))
                    continue;
                JObject info = JObject.Parse(value);
                JArray players = (JArray)info["Players"], names = (JArray)info["Names"];
                if ((int)info["Week"] != (int)mine["Week"] || players.Count >= groupMaxSize)
                    continue;
                players.Add(loggedInId);
                names.Add(mine["Names"][0]);
                foreach (string member in players.Select(p => (string)p))
                {
                    Player player;
                    if (!store.Players.TryGetValue(member, out player))
                        continue;
                    JObject memberInfo = JObject.Parse(DataValue(player, infoKey));
                    memberInfo["Players"] = players.DeepClone();
                    memberInfo["Names"] = names.DeepClone();
                    SetData(player, infoKey, memberInfo.ToString(Formatting.None));
                }
                break;
            }
            return DataValue(caller, infoKey);
        }

        /// <summary>
        /// A new player's record holds the keys UserManager reads back; the phone number is "0" until
        /// "MakePhoneNumber" makes one.
        /// </summary>
        static Player NewPlayer()
        {
            Player player = new Player();
            SetData(player, "PhoneNumber", "0");
            SetData(player, "MyFriendsPhoneNumber", null);
            for (int n = 1; n <= 3; n++)
            {
                SetData(player, "Friendrequest" + n, string.Empty);
                SetData(player, "Friendrequest" + n + "Use", "0");
            }
            return player;
        }

        static Player LoggedInPlayer(Store store)
        {
            Player player;
            if (loggedInId == null || !store.Players.TryGetValue(loggedInId, out player))
                throw new ServerError("Must be logged in to call this method");
            return player;
        }

        /// <summary>
        /// The player with the given PlayFab id, or the logged-in one when none is given.
        /// </summary>
        static Player FindPlayer(Store store, string playFabId)
        {
            Player caller = LoggedInPlayer(store);
            if (string.IsNullOrEmpty(playFabId))
                return caller;
            Player player;
            if (!store.Players.TryGetValue(playFabId, out player))
                throw new ServerError("User not found");
            return player;
        }

        static string DataValue(Player player, string key)
        {
            UserDataRecord record;
            return player.Data.TryGetValue(key, out record) ? record.Value : null;
        }

        static void SetData(Player player, string key, string value)
        {
            player.Data[key] = new UserDataRecord { Value = value, LastUpdated = DateTime.UtcNow };
        }

        static string FilePath()
        {
            string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            if (string.IsNullOrEmpty(prefs))
                prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "taxi", "playerprefs.json");
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(prefs)), "playfab.json");
        }

        static Store Load()
        {
            string path = FilePath();
            Store store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) : new Store();
            if (store.TitleData == null)
            {
                string titleData = Path.Combine(Path.GetDirectoryName(typeof(LocalServer).Assembly.Location), "TitleData.json");
                store.TitleData = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(titleData));
            }
            return store;
        }

        static void Save(Store store)
        {
            string path = FilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(store, Formatting.Indented));
        }
    }
}
