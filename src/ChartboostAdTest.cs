/*
 * Test screen of IMGUI buttons that call the ChartboostAd singleton. There are rows for
 * interstitial, interstitial with a named location, more-apps and rewarded video ads. Each row
 * offers load-and-show, load-and-hide (passing true) and show. A fifth row cycles through three
 * sample scenes, and Escape quits the application.
 */
using UnityEngine;

public class ChartboostAdTest : MonoBehaviour {

	/// <summary>
	/// Three buttons and their 10-pixel gaps fit across the shorter screen side. For example, a
	/// 640-pixel side gives (640 - 40) / 3 = 200. Computed once when the component is created, so
	/// later resolution changes are not picked up.
	/// </summary>
	private float _buttonWidth = (Mathf.Min (Screen.height, Screen.width) - 40) / 3f;
	private float _buttonHeight = 60f;

	private void OnGUI() {
		// Columns sit at x = 10, 20 + width and 30 + 2 * width, and rows are 100 pixels apart from
		// y = 100. GUI.Button returns true only during the event in which it was clicked.
		if (GUI.Button (new Rect (10, 100, _buttonWidth, _buttonHeight), "Load Interstitial\nAnd Show")) {
			ChartboostAd.Instance ().LoadInterstitialAd ();
		}
		if (GUI.Button (new Rect (20 + _buttonWidth, 100, _buttonWidth, _buttonHeight), "Load Interstitial\nAnd Hide")) {
			ChartboostAd.Instance ().LoadInterstitialAd (true);
		}
		if (GUI.Button (new Rect (30 + 2 * _buttonWidth, 100, _buttonWidth, _buttonHeight), "Show Interstitial")) {
			ChartboostAd.Instance ().ShowInterstitialAd ();
		}

		if (GUI.Button (new Rect (10, 200, _buttonWidth, _buttonHeight), "Load Interstitial\n(Location) And Show")) {
			ChartboostAd.Instance ().LoadInterstitialAd ("TEST_LOCATION", false);
		}
		if (GUI.Button (new Rect (20 + _buttonWidth, 200, _buttonWidth, _buttonHeight), "Load Interstitial\n(Location) And Hide")) {
			ChartboostAd.Instance ().LoadInterstitialAd ("TEST_LOCATION", true);
		}
		if (GUI.Button (new Rect (30 + 2 * _buttonWidth, 200, _buttonWidth, _buttonHeight), "Show Interstitial\n(Location)")) {
			ChartboostAd.Instance ().ShowInterstitialAd ("TEST_LOCATION");
		}

		if (GUI.Button (new Rect (10, 300, _buttonWidth, _buttonHeight), "Load MoreApps\nAnd Show")) {
			ChartboostAd.Instance ().LoadMoreAppsAd ();
		}
		if (GUI.Button (new Rect (20 + _buttonWidth, 300, _buttonWidth, _buttonHeight), "Load MoreApps\nAnd Hide")) {
			ChartboostAd.Instance ().LoadMoreAppsAd (true);
		}
		if (GUI.Button (new Rect (30 + 2 * _buttonWidth, 300, _buttonWidth, _buttonHeight), "Show MoreApps")) {
			ChartboostAd.Instance ().ShowMoreAppsAd ();
		}

		if (GUI.Button (new Rect (10, 400, _buttonWidth, _buttonHeight), "Load RewardedVideo\nAnd Show")) {
			ChartboostAd.Instance ().LoadRewardedVideoAd ();
		}
		if (GUI.Button (new Rect (20 + _buttonWidth, 400, _buttonWidth, _buttonHeight), "Load RewardedVideo\nAnd Hide")) {
			ChartboostAd.Instance ().LoadRewardedVideoAd (true);
		}
		if (GUI.Button (new Rect (30 + 2 * _buttonWidth, 400, _buttonWidth, _buttonHeight), "Show RewardedVideo")) {
			ChartboostAd.Instance ().ShowRewardedVideoAd ();
		}

		if (GUI.Button (new Rect (10, 500, _buttonWidth, _buttonHeight), "Load Next Scene")) {
			string cScene = Application.loadedLevelName;
			string nScene = null;
			// Names are compared ignoring case. Any scene outside the three-scene cycle leaves
			// nScene null, so the click does nothing.
			if (cScene.Equals ("SampleScene", System.StringComparison.InvariantCultureIgnoreCase))
				nScene = "SampleSceneNext1";
			else if (cScene.Equals ("SampleSceneNext1", System.StringComparison.InvariantCultureIgnoreCase))
				nScene = "SampleSceneNext2";
			else if (cScene.Equals ("SampleSceneNext2", System.StringComparison.InvariantCultureIgnoreCase))
				nScene = "SampleScene";

			if (nScene != null) {
				Application.LoadLevel (nScene);
			}
		}
	}

	private void Update() {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Application.Quit has no effect when running inside the Unity editor.
			Application.Quit();
		}
	}
}
