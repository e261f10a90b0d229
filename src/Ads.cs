/*
 * Wraps an Android-only ad controller. Awake builds a Java wrapper object around the current Unity
 * activity and keeps it in a static field. The static game-event hooks then ask that object to
 * load banner or audio ads. Every call checks canExecute first, so on other platforms nothing is
 * created or called.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Ads : MonoBehaviour {
    [System.NonSerialized]
    protected static AndroidJavaObject adController;

    public static bool canExecute()
        => Application.platform == RuntimePlatform.Android;

    public void Awake () {
        if (!canExecute()) return;
        AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity");
        adController = new AndroidJavaObject("com.unity.wrapper.LeadBoltUnity", new object[]{activity});
    }

    public static void OnStart () {
        BannerAd();
        AudioAd();
    }

    public static void OnLose () => AudioAd();

    public static void OnWin () => AudioAd();

    public static void OnExit () => AudioAd();

    public static void AudioAd () {
        if (!canExecute()) return;
        adController.Call("loadAudioAd", new object[] { "YOUR_AUDIO_AD_ID" });
    }

    public static void BannerAd () {
        if (!canExecute()) return;
        adController.Call("loadAd", new object[] { "YOUR_BANNER_AD_ID" });
    }
}
