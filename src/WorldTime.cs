/*
 * Gets the current time from a PlayFab cloud script and passes it to a callback. Instance creates
 * a "_WorldTime" GameObject on first use if none exists, and FetchUctTime runs a coroutine on it.
 * The coroutine first waits for a web request, then calls the "getUTC" cloud function and converts
 * its millisecond timestamp to a DateTime.
 */
using UnityEngine;
using System.Collections;
using System;

public class WorldTime : MonoBehaviour
{
    private static WorldTime _instance;
    public static WorldTime Instance
    {
        get
        {
            if (_instance == null)
            {
                var obj = new GameObject("_WorldTime");
                _instance = obj.AddComponent<WorldTime>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Awake also registers an instance placed in a scene. OnDestroy clears it, so the next
    /// Instance read builds a new one.
    /// </summary>
    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void FetchUctTime(Action<DateTime> onDone, Action<string> onError = null)
    {
        StartCoroutine(_FetchUctTime(onDone, onError));
    }

    IEnumerator _FetchUctTime(Action<DateTime> onDone, Action<string> onError)
    {
        DateTime result = DateTime.MinValue;
        var www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
        // The coroutine does not move on to the cloud call until this request completes.
        yield return www;

        PlayFab.ClientModels.ExecuteCloudScriptRequest request = new PlayFab.ClientModels.ExecuteCloudScriptRequest()
        {
            FunctionName = "getUTC"
        };

        // onDone and onError are invoked from PlayFab's callbacks, after the coroutine itself has
        // ended.
        PlayFab.PlayFabClientAPI.ExecuteCloudScript(request, (cloudResult) =>
        {
            PlayFab.Json.JsonObject functionResult = (PlayFab.Json.JsonObject)cloudResult.FunctionResult;
            object messageValue;
            functionResult.TryGetValue("messageValue", out messageValue);

            // messageValue holds milliseconds since the Unix epoch; for example, 60000 is one
            // minute after the epoch. 12600 seconds (3 h 30 min) are then added.
            double unixTimeStamp = PlayFab.SimpleJson.DeserializeObject<double>(messageValue.ToString());
            result = (new System.DateTime(1970, 1, 1).AddMilliseconds(unixTimeStamp));
            result = result.AddSeconds(12600);
            result = result.AddDays(0);

            if (onDone != null) onDone(result);
        }, (error) =>
        {
            if (onError != null) onError(error.ErrorMessage);
        }, null);
    }
}
