// Stand-in for the PlayerPrefsX extension script (bools and arrays in PlayerPrefs), written for running the project's code on .NET.
// Arrays are stored as comma-separated invariant-culture strings.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetBool(string name, bool value)
    {
        PlayerPrefs.SetInt(name, value ? 1 : 0);
        return true;
    }

    public static bool GetBool(string name, bool defaultValue = false)
        => PlayerPrefs.HasKey(name) ? PlayerPrefs.GetInt(name) == 1 : defaultValue;

    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", intArray.Select(i => i.ToString(CultureInfo.InvariantCulture))));
        return true;
    }

    public static int[] GetIntArray(string key)
        => Split(key).Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();

    public static bool SetFloatArray(string key, float[] floatArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", floatArray.Select(f => f.ToString("R", CultureInfo.InvariantCulture))));
        return true;
    }

    public static float[] GetFloatArray(string key)
        => Split(key).Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();

    // Empty when the key is missing or holds an empty array.
    static string[] Split(string key)
        => PlayerPrefs.GetString(key, "").Split(',', StringSplitOptions.RemoveEmptyEntries);
}
