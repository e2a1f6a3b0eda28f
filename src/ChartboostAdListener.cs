/*
 * Logs the Chartboost ad lifecycle for the more-apps, interstitial and rewarded-video formats.
 * Awake hands this GameObject to ChartboostAdAgent together with a static flag shared by every
 * listener, then creates the ChartboostAd instance. OnEnable attaches one handler to each of
 * sixteen static ChartboostAdAgent events, and OnDisable detaches the same set, so handlers run
 * only while the component is enabled. Each handler just writes a line to the Unity console, and
 * only while debug is true.
 */
using UnityEngine;

public class ChartboostAdListener : MonoBehaviour
{
	/// <summary>
	/// Gates the logging in every handler; when false, events still arrive but produce no output.
	/// </summary>
	public bool debug = true;
	
	/// <summary>
	/// Static, so one value is shared by all listener instances, and it is passed by reference so
	/// ChartboostAdAgent.RetainGameObject can read and update it.
	/// </summary>
	private static bool _instanceFound = false;
	
	private void Awake()
	{
		// Runs before ChartboostAd.Instance(), so the agent already has this GameObject when the
		// ad instance is created.
		ChartboostAdAgent.RetainGameObject(ref _instanceFound, gameObject);
		
		// Create the singleton install so no accidental signals are missed
		ChartboostAd.Instance();
	}
	
	/// <summary>
	/// Each += here must have a matching -= in OnDisable; otherwise a re-enabled listener would
	/// hold two subscriptions and log every event twice, and a destroyed one would stay referenced
	/// by the static events.
	/// </summary>
	private void OnEnable()
	{
		ChartboostAdAgent.OnReceiveAdMoreApps += OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps += OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps += OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps += OnDismissScreenMoreApps;
		
		ChartboostAdAgent.OnReceiveAdInterstitial += OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial += OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial += OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial += OnDismissScreenInterstitial;
		
		ChartboostAdAgent.OnAdMoreAppsClicked += OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked += OnAdInterstitialClicked;

		ChartboostAdAgent.OnReceiveAdRewardedVideo += OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo += OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo += OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo += OnDismissScreenRewardedVideo;

		ChartboostAdAgent.OnAdRewardedVideoCompleted += OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked += OnAdRewardedVideoClicked;
	}
	
	/// <summary>
	/// Removes exactly the handlers OnEnable added, so the static events hold no reference to this
	/// instance while it is disabled or destroyed.
	/// </summary>
	private void OnDisable()
	{
		ChartboostAdAgent.OnReceiveAdMoreApps -= OnReceiveAdMoreApps;
		ChartboostAdAgent.OnFailedToReceiveAdMoreApps -= OnFailedToReceiveAdMoreApps;
		ChartboostAdAgent.OnPresentScreenMoreApps -= OnPresentScreenMoreApps;
		ChartboostAdAgent.OnDismissScreenMoreApps -= OnDismissScreenMoreApps;
		
		ChartboostAdAgent.OnReceiveAdInterstitial -= OnReceiveAdInterstitial;
		ChartboostAdAgent.OnFailedToReceiveAdInterstitial -= OnFailedToReceiveAdInterstitial;
		ChartboostAdAgent.OnPresentScreenInterstitial -= OnPresentScreenInterstitial;
		ChartboostAdAgent.OnDismissScreenInterstitial -= OnDismissScreenInterstitial;
		
		ChartboostAdAgent.OnAdMoreAppsClicked -= OnAdMoreAppsClicked;
		ChartboostAdAgent.OnAdInterstitialClicked -= OnAdInterstitialClicked;

		ChartboostAdAgent.OnReceiveAdRewardedVideo -= OnReceiveAdRewardedVideo;
		ChartboostAdAgent.OnFailedToReceiveAdRewardedVideo -= OnFailedToReceiveAdRewardedVideo;
		ChartboostAdAgent.OnPresentScreenRewardedVideo -= OnPresentScreenRewardedVideo;
		ChartboostAdAgent.OnDismissScreenRewardedVideo -= OnDismissScreenRewardedVideo;

		ChartboostAdAgent.OnAdRewardedVideoCompleted -= OnAdRewardedVideoCompleted;
		ChartboostAdAgent.OnAdRewardedVideoClicked -= OnAdRewardedVideoClicked;
	}
	
	/// <summary>
	/// All handlers use the same message shape: runtime type name, handler name and location. For
	/// example, location "Default" logs "ChartboostAdListener - OnReceiveAdMoreApps() Fired.
	/// Location: Default".
	/// </summary>
	private void OnReceiveAdMoreApps(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnReceiveAdMoreApps() Fired. Location: " + location);
	}
	
	/// <summary>
	/// Failure handlers take a second string holding the error and append it after the location.
	/// </summary>
	private void OnFailedToReceiveAdMoreApps(string location, string err)
	{
		if (debug) Debug.Log(GetType() + " - OnFailedToReceiveAdMoreApps() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenMoreApps(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnPresentScreenMoreApps() Fired. Location: " + location);
	}
	
	private void OnDismissScreenMoreApps(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnDismissScreenMoreApps() Fired. Location: " + location);
	}
	
	private void OnReceiveAdInterstitial(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnReceiveAdInterstitial() Fired. Location: " + location);
	}
	
	private void OnFailedToReceiveAdInterstitial(string location, string err)
	{
		if (debug) Debug.Log(GetType() + " - OnFailedToReceiveAdInterstitial() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenInterstitial(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnPresentScreenInterstitial() Fired. Location: " + location);
	}
	
	private void OnDismissScreenInterstitial(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnDismissScreenInterstitial() Fired. Location: " + location);
	}
	
	private void OnAdMoreAppsClicked(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnAdMoreAppsClicked() Fired. Location: " + location);
	}
	
	private void OnAdInterstitialClicked(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnAdInterstitialClicked() Fired. Location: " + location);
	}

	private void OnReceiveAdRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnReceiveAdRewardedVideo() Fired. Location: " + location);
	}
	
	private void OnFailedToReceiveAdRewardedVideo(string location, string err)
	{
		if (debug) Debug.Log(GetType() + " - OnFailedToReceiveAdRewardedVideo() Fired. Location: " + location + ", Error: " + err);
	}
	
	private void OnPresentScreenRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnPresentScreenRewardedVideo() Fired. Location: " + location);
	}
	
	private void OnDismissScreenRewardedVideo(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnDismissScreenRewardedVideo() Fired. Location: " + location);
	}

	/// <summary>
	/// The only handler with a numeric argument; the reward amount is only logged, and nothing is
	/// granted here.
	/// </summary>
	private void OnAdRewardedVideoCompleted(string location, int reward)
	{
		if (debug) Debug.Log(GetType() + " - OnAdRewardedVideoCompleted() Fired. Location: " + location + ", reward: " + reward);
	}
	
	private void OnAdRewardedVideoClicked(string location)
	{
		if (debug) Debug.Log(GetType() + " - OnAdRewardedVideoClicked() Fired. Location: " + location);
	}
}
