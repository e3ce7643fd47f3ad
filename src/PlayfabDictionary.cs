/*
 * The phone-number directory shared by all players: phone number -> PlayFab id. It lives on the
 * server, so both calls go through cloud script: "RegisterPhoneNumber" {PhoneNumber, PlayFabId}
 * answers {} or {Error} (e.g. "... already exists"), "GetPlayFabIdByPhoneNumber" {PhoneNumber}
 * answers {PlayFabId} or {Error}.
 */
using System;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.Json;
using UnityEngine;

public class PlayfabDictionary : MonoBehaviour
{
    /// <summary>
    /// Awake sets this without checking for an existing instance, so the last instance to wake is
    /// the one Instance returns. Before any Awake it is null.
    /// </summary>
    static PlayfabDictionary _refrence = null;
    public static PlayfabDictionary Instance
    {
        get { return _refrence; }
    }

    void Awake()
    {
        _refrence = this;
    }

    /// <summary>
    /// Exactly one of the callbacks runs, from PlayFab's response. A transport or PlayFab failure
    /// passes PlayFab's message to onFailed, and a cloud-script Error field passes that field's
    /// text.
    /// </summary>
    public void RegisterPhoneNumber(string phone, string playfabId, Action onDone, Action<string> onFailed)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "RegisterPhoneNumber",
            FunctionParameter = new { PhoneNumber = phone, PlayFabId = playfabId }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
        {
            object error;
            // Only a JsonObject result is inspected, so a null or non-object result falls through
            // to onDone and counts as success.
            JsonObject jsonResult = result.FunctionResult as JsonObject;
            if (jsonResult != null && jsonResult.TryGetValue("Error", out error))
                onFailed(error.ToString());
            else
                onDone();
        }, (PlayFabError error) => { onFailed(error.ErrorMessage); });
    }

    /// <summary>
    /// PlayFabId is checked before Error. For example, {PlayFabId:"X"} gives onFound("X"),
    /// {Error:"E"} gives onFailed("E"), and a non-object result or one with neither field gives
    /// onFailed("not found").
    /// </summary>
    public void GetUser(string phone, Action<string> onFound, Action<string> onFailed)
    {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest
        {
            FunctionName = "GetPlayFabIdByPhoneNumber",
            FunctionParameter = new { PhoneNumber = phone }
        };
        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
        {
            object value;
            JsonObject jsonResult = result.FunctionResult as JsonObject;
            if (jsonResult != null && jsonResult.TryGetValue("PlayFabId", out value))
                onFound(value.ToString());
            else if (jsonResult != null && jsonResult.TryGetValue("Error", out value))
                onFailed(value.ToString());
            else
                onFailed("not found");
        }, (PlayFabError error) => { onFailed(error.ErrorMessage); });
    }
}
