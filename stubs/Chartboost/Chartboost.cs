// Stand-in for the Chartboost ads plug-in: there is no ad service here. Each load or show is printed and answered
// with the matching OnFailedToReceive... event, so the game's listener hears of it.
using System;
using UnityEngine;

public class ChartboostAd
{
	static ChartboostAd instance;
	const string NoService = "no ad service in this build";

	public static ChartboostAd Instance() { return instance ?? (instance = new ChartboostAd()); }

	/// <summary>Prints the call and answers it with its failure event.</summary>
	static void Fail(string call, string location, Action<string, string> failed)
	{
		Debug.Log("Chartboost: " + call + " (" + location + ")");
		// The failure event runs inside the load or show call itself, before that call returns,
		// whereas the real plug-in's events come later from the ad service's answer, so a listener
		// here is already called while the game is still in its own call.
		if (failed != null) failed(location, NoService);
	}
	static void Interstitial(string call, string location) { Fail(call, location, ChartboostAdAgent.OnFailedToReceiveAdInterstitial); }
	static void MoreApps(string call) { Fail(call, "Default", ChartboostAdAgent.OnFailedToReceiveAdMoreApps); }
	static void RewardedVideo(string call) { Fail(call, "Default", ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo); }

	public void LoadInterstitialAd() { Interstitial("LoadInterstitialAd", "Default"); }
	public void LoadInterstitialAd(bool hide) { Interstitial("LoadInterstitialAd hide=" + hide, "Default"); }
	public void LoadInterstitialAd(string location, bool hide) { Interstitial("LoadInterstitialAd hide=" + hide, location); }
	public void ShowInterstitialAd() { Interstitial("ShowInterstitialAd", "Default"); }
	public void ShowInterstitialAd(string location) { Interstitial("ShowInterstitialAd", location); }
	public void LoadMoreAppsAd() { MoreApps("LoadMoreAppsAd"); }
	public void LoadMoreAppsAd(bool hide) { MoreApps("LoadMoreAppsAd hide=" + hide); }
	public void ShowMoreAppsAd() { MoreApps("ShowMoreAppsAd"); }
	public void LoadRewardedVideoAd() { RewardedVideo("LoadRewardedVideoAd"); }
	public void LoadRewardedVideoAd(bool hide) { RewardedVideo("LoadRewardedVideoAd hide=" + hide); }
	public void ShowRewardedVideoAd() { RewardedVideo("ShowRewardedVideoAd"); }
}

public static class ChartboostAdAgent
{
	public static Action<string> OnReceiveAdMoreApps, OnPresentScreenMoreApps, OnDismissScreenMoreApps;
	public static Action<string, string> OnFailedToReceiveAdMoreApps;
	public static Action<string> OnReceiveAdInterstitial, OnPresentScreenInterstitial, OnDismissScreenInterstitial;
	public static Action<string, string> OnFailedToReceiveAdInterstitial;
	public static Action<string> OnAdMoreAppsClicked, OnAdInterstitialClicked;
	public static Action<string> OnReceiveAdRewardedVideo, OnPresentScreenRewardedVideo, OnDismissScreenRewardedVideo;
	public static Action<string, string> OnFailedToReceiveAdRewardedVideo;
	public static Action<string, int> OnAdRewardedVideoCompleted;
	public static Action<string> OnAdRewardedVideoClicked;

	static GameObject retained;

	/// <summary>Keeps the first listener across scene loads and destroys any later one while it lives.</summary>
	public static void RetainGameObject(ref bool found, GameObject go)
	{
		if (found && retained != null && retained != go) { UnityEngine.Object.Destroy(go); return; }
		found = true;
		retained = go;
		UnityEngine.Object.DontDestroyOnLoad(go);
	}
}
