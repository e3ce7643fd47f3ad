/*
 * Prefixes saved-setting keys with the current username so each player's PlayerPrefs values stay
 * apart. SetUsername stores a converted name, and every Get, Set and Delete builds "name-key"
 * before calling PlayerPrefs. The overloads that take a username convert the given name instead of
 * using the stored one.
 */
using UnityEngine;

public class PlayerData
{
    static string username;
    static string usernameASCII;

    public static string UsernameASCII
    {
        get { return usernameASCII; }
    }

    public static string Username
    {
        get { return username; }
    }

    /// <summary>
    /// The stored username is itself the converted name, and UsernameASCII converts that result a
    /// second time.
    /// </summary>
    public static void SetUsername(string username)
    {
        PlayerData.username = MathHelper.ConvertUnicodeNameToAsciiName(username);
        PlayerData.usernameASCII = MathHelper.ConvertUnicodeNameToAsciiName(PlayerData.username);
    }

    /// <summary>
    /// With username "p1" and key "Music", the key is "p1-Music". Before SetUsername the username
    /// is null, and the concatenation yields "-Music".
    /// </summary>
    public static string GetKey(string key)
    {
        return username + "-" + key;
    }

    /// <summary>
    /// Returns defaultValue when the prefixed key is not stored.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(GetKey(key), defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(GetKey(key), value);
    }

    public static float GetFloat(string key, float defaultValue = 0.0f)
    {
        return PlayerPrefs.GetFloat(GetKey(key), defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(GetKey(key), value);
    }

    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(GetKey(key), defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(GetKey(key), value);
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(GetKey(key));
    }





    /// <summary>
    /// Reads a value under the given name without changing the stored username.
    /// </summary>
    public static float GetFloat(string username, string key, float defaultValue = 0.0f)
    {
        string uniqueKey = MathHelper.ConvertUnicodeNameToAsciiName(username) + "-" + key;
        return PlayerPrefs.GetFloat(uniqueKey, defaultValue);
    }

    public static void SetFloat(string username, string key, float value)
    {
        string uniqueKey = MathHelper.ConvertUnicodeNameToAsciiName(username) + "-" + key;
        PlayerPrefs.SetFloat(uniqueKey, value);
    }

    public static bool HasKey(string key)
    {
        // This key runs the stored username through the conversion again, whereas GetKey uses it
        // as stored.
        string uniqueKey = MathHelper.ConvertUnicodeNameToAsciiName(username) + "-" + key;
        return PlayerPrefs.HasKey(uniqueKey);
    }

}
