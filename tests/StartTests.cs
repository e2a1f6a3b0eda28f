/*
 * Checks start-up and saving. Game.Saved plays a session, quits it and returns the preferences it
 * wrote, and a new Game then loads that text, so the tests check what comes back. Other tests
 * cover DataKeeper's field types, Escape, F12 screenshots, the FPS counter and the locale. The
 * culture test restores the process-wide culture in a finally block.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LoaderBringsInTheGameManagerWithTheSavedProgress()
	{
		// The first session changes coins, souls and distance and turns the sound off. Quitting
		// then writes them into the text that the Loader session starts from.
		string prefs = Game.Saved(first =>
		{
			first.Manager.CoinsCollected = 1234;
			first.Manager.Souls = 7;
			first.Manager.Distance = 56;
			first.Do("click SoundOnOff");
		});
		using (Game game = new Game("Loader", prefs))
		{
			game.Do("wait 0.5");
			// The Loader scene must move on to Main within half a second and show every saved
			// value there, with the default skin Herder.
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Contains("Tapstream: session", game.Log);
			Assert.Equal("1234", game.Label("coinsTextMenu"));
			Assert.Equal("7", game.Label("soulsTextMenu"));
			Assert.Equal("56", game.Label("BestDistance"));
			Assert.Equal("Running-Setting-NoSound", Game.Find("SoundsImage").GetComponent<UISprite>().spriteName);
			Assert.Equal("Herder", game.Label("skinName"));
			Assert.Contains("Authentication failed", game.Log);
		}
	}

	[Fact]
	public void ASavedValueEditedByHandReadsAsTheDefault()
	{
		// Coins are saved as a tab-separated line ending in 4321. Changing it to 9999 by hand must
		// make coins read as 0, while souls still show 10.
		string prefs = Game.Saved(first => first.Manager.CoinsCollected = 4321).Replace("\t4321\n", "\t9999\n");
		using (Game game = new Game("Main", prefs))
		{
			game.Do("wait 0.5");
			Assert.Equal(0, game.Manager.CoinsCollected);
			Assert.Equal("10", game.Label("soulsTextMenu"));
		}
	}

	/// <summary>
	/// A User subclass with int, enum, float, string and long fields to see which types DataKeeper
	/// keeps.
	/// </summary>
	class Kept : User { public int count; public User.Languages language; public float speed; public string title; public long other; }

	[Fact]
	public void DataKeeperSavesIntEnumFloatAndStringFieldsAndSkipsOthers()
	{
		using (Game game = new Game("Main"))
		{
			// Saving from one instance and loading into a new one brings back the int, enum, float
			// and string fields. The long field stays at its default of 0.
			new DataKeeper(new Kept { count = 3, language = User.Languages.Arabic, speed = 2.5f, title = "t", other = 9 }).Save();
			Kept loaded = new Kept();
			new DataKeeper(loaded).Load();
			Assert.Equal(3, loaded.count);
			Assert.Equal(User.Languages.Arabic, loaded.language);
			Assert.Equal(2.5f, loaded.speed);
			Assert.Equal("t", loaded.title);
			Assert.Equal(0, loaded.other);
		}
	}

	[Fact]
	public void EscapeQuitsAndSaves()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.5");
			// Distance 77 is set before Escape, and quitting must write the bestDistance key to
			// the preferences file.
			game.Manager.Distance = 77;
			game.Do("down Escape", "wait 0.1");
			Assert.True(Host.Quitted);
			Assert.Contains("bestDistance", File.ReadAllText(game.Prefs));
		}
	}

	[Fact]
	public void F12SavesNumberedScreenshots()
	{
		using (Game game = new Game("Main"))
		{
			// F12 is pressed twice with a release between. That gives Screenshot0 and Screenshot1
			// in the working directory and a counter of 2, and the files are deleted afterwards.
			game.Do("down F12", "wait 0.1", "up F12", "wait 0.1", "down F12", "wait 0.1");
			Assert.True(File.Exists("Screenshot0.png") && File.Exists("Screenshot1.png"));
			Assert.Equal(2, PlayerPrefs.GetInt("screenshotnumber"));
			File.Delete("Screenshot0.png");
			File.Delete("Screenshot1.png");
		}
	}

	[Fact]
	public void FpsCounterShowsTheFramesOfTheLastSecond()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 2.5");
			Assert.Contains("51", Host.Drawn);
		}
	}

	[Fact]
	public void FirstLaunchTakesTheSystemLanguageAndTheDailyBonusTimeReadsTheSameInAnotherLocale()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		try
		{
			// With ar-SA at first launch the game picks Arabic. The daily bonus time it stores
			// there must still read as recent under en-US, so the reload keeps the panel hidden.
			CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
			using (Game game = new Game("Main"))
			{
				game.Do("wait 0.5");
				Assert.Equal(User.Languages.Arabic, game.Manager.UserData.user.LanguageSelected);
				Assert.Equal(ArabicSupport.ArabicFixer.Fix("ابدأ", false, true), game.Label("PlayLabel"));
				CultureInfo.CurrentCulture = new CultureInfo("en-US");
				Application.LoadLevel("Main");
				game.Do("wait 0.1");
				Assert.False(game.Manager.DailyBonusPanel.activeSelf);
			}
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
