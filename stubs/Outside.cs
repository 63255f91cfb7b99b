// Stand-ins for two outside plugins that the game's scripts call: PlayerPrefsPlus (a save-data
// plugin) hands on to the engine's PlayerPrefs, and HZInterstitialAd (an ad network) only prints
// that an interstitial was asked for and shows none.
using System;
using UnityEngine;

public static class PlayerPrefsPlus
{
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
}

public static class HZInterstitialAd
{
	public static void show(string tag) { Console.WriteLine("HZInterstitialAd.show " + tag + ": no ad is shown"); }
}
