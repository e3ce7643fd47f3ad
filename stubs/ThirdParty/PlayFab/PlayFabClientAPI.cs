// Stand-in for PlayFab.PlayFabClientAPI, the PlayFab client calls the game makes. The game's server isn't
// rebuilt: each call goes to LocalServer in this process and is answered through its callbacks on a later
// frame, as the service would answer; a refused call goes to the error callback.
using System;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return LocalServer.IsLoggedIn;
        }

        /// <summary>
        /// Apart from ExecuteCloudScript, the calls here take no customData, which the real SDK's
        /// calls accept as an optional argument.
        /// </summary>
        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.LoginWithCustomID(request), resultCallback, errorCallback);
        }

        /// <summary>
        /// customData is ignored here; the real SDK hands it back on the result's CustomData.
        /// </summary>
        public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            LocalServer.Answer(() => LocalServer.ExecuteCloudScript(request), resultCallback, errorCallback);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.GetUserData(request), resultCallback, errorCallback);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.UpdateUserData(request), resultCallback, errorCallback);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.GetTitleData(request), resultCallback, errorCallback);
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.UpdateUserTitleDisplayName(request), resultCallback, errorCallback);
        }

        public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            LocalServer.Answer(() => LocalServer.GetAccountInfo(request), resultCallback, errorCallback);
        }
    }
}
