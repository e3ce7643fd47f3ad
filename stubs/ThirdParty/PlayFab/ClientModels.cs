// Stand-in for PlayFab.ClientModels, the PlayFab client SDK's request and result classes: only the
// requests and fields the game's calls use.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest
    {
        public string TitleId;
        public string CustomId;
        public bool CreateAccount;
    }

    public class LoginResult
    {
        public string PlayFabId;
        public bool NewlyCreated;
    }

    public class ExecuteCloudScriptRequest
    {
        public string FunctionName;
        public object FunctionParameter;
    }

    public class LogStatement
    {
        public string Message;
    }

    /// <summary>
    /// Unlike the SDK's ExecuteCloudScriptResult, this class has no Error field, so a script that
    /// fails can't be reported inside the result.
    /// </summary>
    public class ExecuteCloudScriptResult
    {
        public object FunctionResult;
        public List<LogStatement> Logs = new List<LogStatement>();
    }

    public class UserDataRecord
    {
        public string Value;
        public DateTime LastUpdated;
    }

    public class GetUserDataRequest
    {
        public string PlayFabId;
        public List<string> Keys;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult
    {
        public object Request;
    }

    public class GetTitleDataRequest
    {
        public List<string> Keys;
    }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class GetAccountInfoRequest
    {
        public string PlayFabId;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
    }

    public class UserAccountInfo
    {
        public UserTitleInfo TitleInfo;
    }

    public class GetAccountInfoResult
    {
        public UserAccountInfo AccountInfo;
    }
}
