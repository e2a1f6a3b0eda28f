/*
 * Keeps the player's coins, souls, sound setting, best distance and language, and persists them
 * through a DataKeeper. Initialize sets defaults, saves a language chosen from the system language
 * on first launch, then loads stored values over the defaults.
 */
using UnityEngine;

public class User
{

	public enum Languages
	{
		English,
		Arabic
	}
	private Languages languageSelected;
	private int coins;
	private int sounds;
	private int bestDistance;
	private int souls;
	private DataKeeper dataKeeper;

	public void Initialize ()
	{
		coins = 100;
		souls = 10;
		sounds = 1;
		bestDistance = 0;
		languageSelected = Languages.Arabic;
		// Must exist before the first-run Save, the Load below and any saving setter.
		dataKeeper = new DataKeeper (this);
		if (PlayerPrefs.GetInt ("FirstTime", 0) == 0) {

			if (Application.systemLanguage == SystemLanguage.Arabic) {
				languageSelected = Languages.Arabic;
			} else {
				languageSelected = Languages.English;
			}
			PlayerPrefs.SetInt ("FirstTime", 1);
			dataKeeper.Save ();
		}
		dataKeeper.Load ();
	}

	public int Coins {
		get {
			return coins;
		}
		set {
			coins = value;
			dataKeeper.Save ();
		}
	}

	public int Sounds {
		get {
			return sounds;
		}
		set {
			sounds = value;
			dataKeeper.Save ();
		}
	}

	/// <summary>
	/// Unlike Coins, Sounds and Souls, setting BestDistance or LanguageSelected does not call Save.
	/// </summary>
	public int BestDistance {
		get {
			return bestDistance;
		}
		set {
			bestDistance = value;
		}
	}

	public int Souls {
		get {
			return souls;
		}
		set {
			souls = value;
			dataKeeper.Save ();
		}
	}

	public Languages LanguageSelected {
		get {
			return languageSelected;
		}
		set {
			languageSelected = value;
		}
	}

	public void PostDistance ()
	{
		GameCenterLeaderboard.instance.PostScore (BestDistance);
	}

	public void SaveOnQuit ()
	{
		dataKeeper.Save ();
	}
}
