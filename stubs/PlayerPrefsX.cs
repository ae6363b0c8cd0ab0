// Stand-in for PlayerPrefsX (arrays in PlayerPrefs): a string array kept as one JSON string.
using Newtonsoft.Json;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetStringArray(string key, string[] stringArray)
    {
        PlayerPrefs.SetString(key, JsonConvert.SerializeObject(stringArray ?? new string[0]));
        return true;
    }

    // A missing key gives an empty array.
    public static string[] GetStringArray(string key)
    {
        string json = PlayerPrefs.GetString(key, "");
        return json.Length == 0 ? new string[0] : JsonConvert.DeserializeObject<string[]>(json);
    }
}
