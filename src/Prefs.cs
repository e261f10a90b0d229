using System;
using UnityEngine;

/// <summary>
/// Saved ints over Unity's PlayerPrefs; Flush writes them out so they last to the next start.
/// </summary>
public class Prefs {
    public static int Get (string key, int defaultValue) {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void Set (string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    public static void Flush () {
        PlayerPrefs.Save();
    }
}
