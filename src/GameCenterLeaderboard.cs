/*
 * Activates Google Play Games, signs in the local user at start and, if that succeeds, reports the
 * saved best distance to one leaderboard; other code can post scores or show the leaderboard
 * through the public methods, and every copy persists across scene loads.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameCenterLeaderboard : MonoBehaviour
{
	/// <summary>
	/// Set only by the first copy enabled; later copies leave it unchanged.
	/// </summary>
	public static GameCenterLeaderboard instance;

	void OnEnable()
	{
		if (instance == null)
		{
			instance = this;
		}

		DontDestroyOnLoad(gameObject);
	}
	
	// Use this for initialization
	void Start()
	{
		// Activation comes before authentication so that the Social calls go through Play Games.
		GooglePlayGames.PlayGamesPlatform.Activate();
		AuthenticateUser();
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void AuthenticateUser()
	{
		Social.localUser.Authenticate(success =>
		{
			if (success)
			{
				PostScore(GameManager.Instance.UserData.user.BestDistance);
			}
			else
			{
				Debug.Log("Authentication failed");
			}
		});
	}

	public void PostScore(int score)
	{
		Social.ReportScore(score, "LEADERBOARD_ID", ReportScoreCallBack);
	}
	
	public void ShowLeaderBoard()
	{
		Social.ShowLeaderboardUI();
	}

	void ReportScoreCallBack(bool success)
	{
	}

	public void OnUserConnectCallBack(bool isLoggedIn)
	{
		if (isLoggedIn)
		{
			PostScore(GameManager.Instance.UserData.user.BestDistance);
		}
	}
}
