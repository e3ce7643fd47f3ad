/*
 * Gives a current time based on the server. The time comes from a PlayFab cloud script and is
 * cached together with the local clock reading at that moment. Later requests add local elapsed
 * time to the cached value, and a new fetch happens once an hour has passed.
 */
using System;
using UnityEngine;
using System.Collections;
using PlayFab;
using PlayFab.ClientModels;
namespace SytaVel
{
    public class TimeService : MonoBehaviour
    {
        private DateTime serverTime;
        private DateTime syncTime;

        public void FetchUctTime(Action<DateTime> onDone, Action<string> onError = null)
        {
            StartCoroutine(_FetchUctTime(onDone, onError));
        }

        /// <summary>
        /// The script's messageValue is read as milliseconds since 1970-01-01, then moved forward
        /// by a fixed 3 h 30 min before onDone receives it. Errors pass only PlayFab's message to
        /// onError.
        /// </summary>
        private IEnumerator _FetchUctTime(Action<DateTime> onDone, Action<string> onError)
        {
            DateTime dt = DateTime.MinValue;
            WWW www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
            yield return www;

            PlayFab.ClientModels.ExecuteCloudScriptRequest request = new PlayFab.ClientModels.ExecuteCloudScriptRequest()
            {
                FunctionName = "getUTC"
            };

            PlayFabClientAPI.ExecuteCloudScript(request,
           (r) =>
           {
               PlayFab.Json.JsonObject jsonResult = (PlayFab.Json.JsonObject)r.FunctionResult;
               object messageValue;
               jsonResult.TryGetValue("messageValue", out messageValue);
               double utcSec = PlayFab.SimpleJson.DeserializeObject<double>(messageValue.ToString());
               dt = new DateTime(1970, 1, 1).AddMilliseconds(utcSec);


               dt = dt.AddSeconds(3 * 3600 + 30 * 60);
               dt = dt.AddDays(0);

               if (onDone != null)
                   onDone(dt);
           },
           (error) =>
           {
               if (onError != null)
               {
                   onError(error.ErrorMessage);
               }
           });
        }

        /// <summary>
        /// syncTime starts at DateTime.MinValue, so the first call always fetches. Within an hour
        /// of the last sync it returns serverTime plus local elapsed time: synced at 10:00 with
        /// server time 14:00, a call at 10:20 returns 14:20. A failed fetch leaves the cache as it
        /// was, so the next call tries again.
        /// </summary>
        public void GetTime(Action<DateTime> result, Action<string> Error = null)
        {
            TimeSpan diff = DateTime.Now - syncTime;

            if (diff >= new TimeSpan(1, 0, 0))
            {
                FetchUctTime((result2) =>
                {
                    syncTime = DateTime.Now;
                    serverTime = result2;
                    if (result != null)
                        result(serverTime);
                }, (error) =>
                {
                    if (Error != null)
                        Error(error);
                });
            }
            else
            {
                if (result != null)
                    result(serverTime + diff);
            }
        }

    }
}
