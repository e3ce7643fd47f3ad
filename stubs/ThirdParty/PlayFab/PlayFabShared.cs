// Stand-in for the PlayFab client SDK's shared pieces: PlayFabSettings (the title id), PlayFabError (what the
// error callbacks get), SimpleJson (JSON reading, done by Newtonsoft.Json) and Json.JsonObject (a cloud
// script's result: a dictionary of names and values).
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PlayFab
{
    public static class PlayFabSettings
    {
        public static string TitleId;
    }

    public class PlayFabError
    {
        public string ErrorMessage;
        public Dictionary<string, List<string>> ErrorDetails;
    }

    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
    }
}
