/*
 * Drives the Main scene's menus, shop, daily bonus, comic and social buttons through Game sessions
 * and checks the GameManager, UI labels and sprites, and the printed log. Each test starts a fresh
 * engine, either with the tutorial-done preference or with none, and feeds it click, press and
 * wait commands. Several tests reload Main with Application.LoadLevel inside the same session,
 * which checks that a choice such as a skin, the sound setting or the language was saved and read
 * back. Game's Dispose also asserts that no engine errors were recorded, so every using block ends
 * with that check.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void PauseStopsTheRunAndResumeCountsDownFirst()
	{
		using (Game game = Game.Running())
		{
			// The position is read after a full second of pause, so x is the still baseline for
			// showing that Unpause alone does not move the runner.
			game.Do("click PauseGame", "wait 1");
			float x = game.Runner.transform.position.x;
			Assert.Equal(0, Time.timeScale);
			Assert.True(game.Manager.GamePaused);
			Assert.False(game.Manager.GameUI.activeSelf);
			game.Do("click Unpause", "wait 1");
			// The precision of 1 compares to one decimal place. A second after Unpause the runner
			// has not moved, because the countdown runs first at timeScale 0.
			Assert.Equal(x, game.Runner.transform.position.x, 1);
			Assert.True(Game.Find("CountDown").activeSelf);
			game.Do("wait 0.6");
			Assert.Equal(1, Time.timeScale);
			// Count counts every occurrence in the log, so three means the countdown sound played
			// three times within the 1.6 seconds after Unpause.
			Assert.Equal(3, game.Count("CountDownAudio"));
			Assert.False(Game.Find("CountDown").activeSelf);
			game.Do("wait 0.5");
			// Half a second at timeScale 1 moves the runner more than 10 units past where it was
			// paused.
			Assert.True(game.Runner.transform.position.x > x + 10);
		}
	}

	[Fact]
	public void SkinsAreBoughtWithGoldOfAtLeastThePriceThenSelectedAndSaved()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			// One step forward from the starting skin reaches Knight, which costs 500 Gold.
			game.Do("wait 0.5", "click SkinsMenu", "click NextSkinChar");
			Assert.True(game.Manager.SkinsParticles1.activeSelf);
			Assert.Equal("Knight", game.Label("skinName"));
			Assert.Equal("500 Gold", game.Label("skinText"));
			// The first purchase uses 499 coins, one below the price. It must be refused, start
			// the coin label's TweenPosition and leave the coins unchanged.
			game.Manager.CoinsCollected = 499;
			game.Do("click SelectSkin");
			Assert.Contains("NotEnoughGold", game.Log);
			Assert.True(game.Manager.SkinCoinsUI.GetComponent<TweenPosition>().enabled);
			Assert.Equal(499, game.Manager.CoinsCollected);
			// Exactly the price buys the skin and leaves 0, so the rule is at least the price and
			// not more than it.
			game.Manager.CoinsCollected = 500;
			game.Do("click SelectSkin");
			Assert.Equal(0, game.Manager.CoinsCollected);
			Assert.Equal("Selected", game.Label("skinText"));
			Assert.Equal("Mesh-Knight", game.Manager.MhawishMesh.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
			// One step back reaches the starting skin, which is owned but no longer selected. A
			// second step back wraps around to Sultan.
			game.Do("click PrevSkinChar");
			Assert.Equal("Owned", game.Label("skinText"));
			game.Do("click PrevSkinChar");
			Assert.Equal("Sultan", game.Label("skinName"));
			// Two steps forward go from Sultan past the starting skin back to Knight before the
			// menu closes.
			game.Do("click NextSkinChar", "click NextSkinChar", "click SkinsBack");
			Assert.False(game.Manager.SkinsParticles1.activeSelf);

			// Reloading Main rebuilds the GameManager from the saved preferences, so the Bought
			// flag of skins[1], the skin bought above, must survive the reload.
			Application.LoadLevel("Main");
			game.Do("wait 0.1");
			Assert.Equal("Knight", game.Label("skinName"));
			Assert.True(game.Manager.skinData.skins[1].Bought);
		}
	}

	[Fact]
	public void SoundOffSilencesTheGameAndIsSaved()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			// Sound is switched off before the run starts, so the listener volume is 0 and the
			// game music never reaches the log.
			game.Do("wait 0.5", "click SoundOnOff", "click StartGame");
			Assert.Equal(0, AudioListener.volume);
			Assert.DoesNotContain("GamePlayMusic", game.Log);
			Application.LoadLevel("Main");
			game.Do("wait 0.1");
			// After the reload the sound button's sprite must still show no sound, which proves
			// the setting was saved.
			Assert.Equal("Running-Setting-NoSound", game.Manager.SoundsImage.GetComponent<UISprite>().spriteName);
			// A second toggle turns the sound back on, so the next start must restore volume 1 and
			// log the music.
			game.Do("click SoundOnOff", "click StartGame");
			Assert.Equal(1, AudioListener.volume);
			Assert.Contains("GamePlayMusic", game.Log);
		}
	}

	[Fact]
	public void ChangingTheLanguageRelabelsWithShapedArabicAndBack()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			// This label is made at runtime with LanguageLabel attached and holds text already
			// written in Arabic script. It must keep that text in English and be shaped when
			// Arabic is selected.
			UILabel authored = new GameObject("Authored").AddComponent<UILabel>();
			authored.text = "مرحبا 5";
			authored.gameObject.AddComponent<LanguageLabel>();
			// ViewComic is opened first so that Page1 exists for the texture check. The first
			// ChangeLanguage then switches from English to Arabic.
			game.Do("wait 0.5", "click ViewComic", "wait 0.1", "click ChangeLanguage");
			Assert.Equal(ArabicSupport.ArabicFixer.Fix("ابدأ", false, true), game.Label("PlayLabel"));
			// Shaping must change the characters, so the Fix comparison above is not true merely
			// because Fix returned its input.
			Assert.NotEqual("ابدأ", game.Label("PlayLabel"));
			Assert.Equal("Running-Language-Arabic", game.Manager.LanguageImage.GetComponent<UISprite>().spriteName);
			Assert.Equal("Comic-Arabic", Game.Find("Page1").GetComponent<UITexture>().mainTexture.name);
			Assert.Same(game.Manager.ArabicFont.GetComponent<UIFont>(), Game.Find("PlayLabel").GetComponent<UILabel>().font);
			// The coin label is checked right after CoinsCollected is set, so it must follow the
			// value in the selected language without any click.
			game.Manager.CoinsCollected = 120;
			Assert.Equal("\u0661\u0662\u0660", game.Label("coinsTextMenu"));
			game.Do("click ChangeLanguage");
			Assert.Equal("Play", game.Label("PlayLabel"));
			Assert.Equal("Running-Language-English", game.Manager.LanguageImage.GetComponent<UISprite>().spriteName);
			// In English the authored label gets back its text exactly as written, unshaped.
			// Switching to Arabic again shapes it once more.
			Assert.Equal("مرحبا 5", authored.text);
			game.Do("click ChangeLanguage");
			Assert.Equal(ArabicSupport.ArabicFixer.Fix("مرحبا 5", false, true), authored.text);

			// A destroyed label, sprite or texture no longer follows the language.
			UILabel label = Game.Find("PlayLabel").GetComponent<UILabel>();
			UISprite sprite = game.Manager.LanguageImage.GetComponent<UISprite>();
			UITexture page = Game.Find("Page1").GetComponent<UITexture>();
			// The components stay reachable through the local references after their objects are
			// destroyed. The next change to English must leave all three with their Arabic values.
			foreach (Component c in new Component[] { label, sprite, page }) UnityEngine.Object.Destroy(c.gameObject);
			game.Do("click ChangeLanguage");
			Assert.Equal(ArabicSupport.ArabicFixer.Fix("ابدأ", false, true), label.text);
			Assert.Equal("Running-Language-Arabic", sprite.spriteName);
			Assert.Equal("Comic-Arabic", page.mainTexture.name);
		}
	}

	[Fact]
	public void LookupsOfAnUnknownIdGiveNull()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.1");
			// 999 is not an id in the tables, and each lookup must return null rather than throw.
			Assert.Null(game.Manager.languageData.GetTextForID(999, User.Languages.English));
			Assert.Null(game.Manager.languageData.GetSpriteNameForID(999, User.Languages.Arabic));
			Assert.Null(game.Manager.languageData.GetTextureForID(999, User.Languages.English));
			Assert.Null(game.Manager.tutorialData.GetTextForID(999, User.Languages.Arabic));
			// A known id returns its text, so the nulls above come from the id and not from an
			// empty table.
			Assert.Equal("اجمع العملات", game.Manager.tutorialData.GetTextForID(3, User.Languages.Arabic));
			// Both product names index the same coinsData entry, and a name not in the table gives
			// null.
			Assert.Same(game.Manager.coinsData["mhawish_coins3"], game.Manager.coinsData["sku.coins3"]);
			Assert.Null(game.Manager.coinsData["nothing"]);
		}
	}

	[Fact]
	public void TheShopOpensWithFallbackPricesAndGoesBackToTheCheckpointWindowItCameFrom()
	{
		using (Game game = Game.Running())
		{
			// DistanceReached 40 counts as a reached checkpoint, so Die opens the checkpoint
			// window, and ShopGO there opens the shop.
			game.Terrain.Checkpoint.DistanceReached = 40;
			game.Die();
			game.Do("click ShopGO", "wait 1");
			Assert.Equal("1000 Gold $0.99", game.Manager.coins1Label.text);
			Assert.Equal("No ads $0.99", game.Manager.adsLabel.text);
			// The camera animation plays during the move to the shop and stops by 5.5 seconds. By
			// then the shop is at full scale and the checkpoint window has moved away from the
			// origin.
			Assert.True(Camera.main.animation.isPlaying);
			game.Do("wait 4.5");
			Assert.Equal(Vector3.one, game.Manager.ShopUI.transform.localScale);
			Assert.False(Camera.main.animation.isPlaying);
			Assert.NotEqual(Vector3.zero, game.Manager.CheckpointWindow.transform.localPosition);
			// The purchase fails and the restore finds nothing, as the log shows. BackFromShop
			// must shrink the shop to zero and put the checkpoint window back at the origin it
			// came from.
			game.Do("click mhawish_coins1", "click RestorePurchases", "click BackFromShop", "wait 1");
			Assert.Contains("purchase of sku.coins1 failed", game.Log);
			Assert.Contains("restore found nothing", game.Log);
			Assert.Equal(Vector3.zero, game.Manager.ShopUI.transform.localScale);
			Assert.Equal(Vector3.zero, game.Manager.CheckpointWindow.transform.localPosition);
			// Reopening the shop must show the same fallback price text again.
			game.Do("click ShopGO", "wait 1");
			Assert.Equal("1000 Gold $0.99", game.Manager.coins1Label.text);
		}
	}

	[Fact]
	public void APaidPurchaseCreditsItsCoinsOrRemovesTheAds()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			game.Do("wait 0.5", "click ShopView", "wait 6");
			// paying is set on the SmartIAP instance so that purchases succeed. The finally resets
			// it even when an assertion throws, so later tests see failing purchases again.
			SmartIAP.Instance().paying = true;
			try
			{
				game.Do("click mhawish_coins2", "click mhawish_noads");
				// A session with only tutorial-done preferences starts at 0 coins, so coins2 alone
				// gives 5100. The no-ads purchase stores RemovedAds as 1.
				Assert.Equal(5100, game.Manager.CoinsCollected);
				Assert.Equal(1, PlayerPrefs.GetInt("RemovedAds"));
				Assert.Equal(2, game.Count("BuyCoinsAudio"));
				// RestorePurchases raises the total from 5100 to 10100.
				game.Do("click RestorePurchases");
				Assert.Equal(10100, game.Manager.CoinsCollected);
			}
			finally { SmartIAP.Instance().paying = false; }
		}
	}

	[Fact]
	public void SoulsAreBoughtByTapAndByHoldWhileTheCoinsLast()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			// At 0 coins the button cannot be clicked, and the command reader logs that. With 2500
			// coins one tap buys a soul for 1000: souls go from the default 10 to 11 and coins to
			// 1500.
			game.Do("wait 0.5", "click ShopView", "wait 6", "click BuySouls");
			Assert.Contains("no button BuySouls", game.Log);
			game.Manager.CoinsCollected = 2500;
			game.Do("click BuySouls");
			Assert.Equal(11, game.Manager.Souls);
			Assert.Equal(1500, game.Manager.CoinsCollected);
			game.Do("click BuySouls");
			// The second tap leaves 500, below one soul's price, so the button turns off. Setting
			// 5000 turns it back on without a click, so its state follows each change of the coin
			// count.
			Assert.False(game.Manager.BuySoulsButton.enabled);
			game.Manager.CoinsCollected = 5000;
			Assert.True(game.Manager.BuySoulsButton.enabled);
			// Holding buys nothing in the first 0.9 seconds. It then keeps buying until the 5000
			// coins are spent: five more souls, from 12 to 17.
			game.Do("press BuySouls", "wait 0.9");
			Assert.Equal(12, game.Manager.Souls);
			game.Do("wait 1");
			Assert.Equal(17, game.Manager.Souls);
			Assert.Equal(0, game.Manager.CoinsCollected);
			Assert.False(game.Manager.BuySoulsButton.enabled);
		}
	}

	[Fact]
	public void TheDailyBonusShowsAtFirstLaunchAndItsChestOpensToACredit()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.5");
			// No DailyBonusTime has been saved yet, so the panel shows at start with the gold
			// labels still transparent.
			Assert.True(game.Manager.DailyBonusPanel.activeSelf);
			Assert.Equal(0, Game.Find("Gold1Label").GetComponent<UILabel>().alpha);
			int coins = game.Manager.CoinsCollected, souls = game.Manager.Souls;
			// The first four clicks step Chest3's background to Camel5. The fifth opens the chest,
			// hides the other chests and disables its collider so it cannot be clicked again.
			game.Do("click Chest3", "click Chest3", "click Chest3", "click Chest3");
			Assert.Equal("Running-DailyBonus-Camel5", Game.Find("Chest3").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
			game.Do("click Chest3");
			Assert.False(Game.Find("Chest1").activeSelf);
			Assert.False(Game.Find("Chest3").collider.enabled);
			game.Do("wait 2.1");
			int gold = game.Manager.CoinsCollected - coins, gained = game.Manager.Souls - souls;
			// Both gains are folded into one number, counting on only one of them being nonzero:
			// 100 gold gives 1000, 500 gold gives 5000, and 3 or 1 souls give themselves.
			Assert.Contains(gold * 10 + gained, new[] { 1000, 5000, 3, 1 });
			game.Do("wait 4");
			// Four seconds later the opened chest's background has faded to alpha 0.
			Assert.Equal(0, Game.Find("Chest3").transform.FindChild("Background").GetComponent<UISprite>().alpha);
		}
	}

	[Fact]
	public void TheDailyBonusShowsAgainOnlyAfterMoreThanDailyBonusHours()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.1");
			// The time is written with the invariant culture, so the stored text does not depend
			// on the machine's locale. 23 hours ago keeps the panel hidden, and 25 hours ago shows
			// it.
			EncryptedPlayerPrefs.SetString("DailyBonusTime", DateTime.Now.AddHours(-23).ToString(CultureInfo.InvariantCulture));
			Application.LoadLevel("Main");
			game.Do("wait 0.1");
			Assert.False(game.Manager.DailyBonusPanel.activeSelf);
			EncryptedPlayerPrefs.SetString("DailyBonusTime", DateTime.Now.AddHours(-25).ToString(CultureInfo.InvariantCulture));
			Application.LoadLevel("Main");
			game.Do("wait 0.1");
			Assert.True(game.Manager.DailyBonusPanel.activeSelf);
		}
	}

	[Fact]
	public void HowToPanelsWrapBothWays()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			Transform panels = Game.Find("Panels").transform;
			// Starting at panel 1, two Rights show panel 3, a third wraps to 1, and Left from 1
			// wraps back to 3, hiding 1.
			game.Do("wait 0.1", "click Right", "click Right");
			Assert.True(panels.FindChild("3").gameObject.activeSelf);
			game.Do("click Right");
			Assert.True(panels.FindChild("1").gameObject.activeSelf);
			game.Do("click Left");
			Assert.True(panels.FindChild("3").gameObject.activeSelf);
			Assert.False(panels.FindChild("1").gameObject.activeSelf);
		}
	}

	[Fact]
	public void TheComicShowsItsPagesAndHidesThemBlank()
	{
		using (Game game = new Game("Main", Game.TutorialDone))
		{
			// Half a second in, page 2 is still transparent, and by 2.1 seconds it has fully faded
			// in.
			game.Do("wait 0.1", "click ViewComic", "wait 0.5");
			Assert.Equal(0, Game.Find("Page2").GetComponent<UITexture>().alpha);
			game.Do("wait 1.6");
			Assert.True(game.Manager.Comic.activeSelf);
			Assert.Equal(1, Game.Find("Page2").GetComponent<UITexture>().alpha);
			// HideComic resets page 2 to alpha 0, so the next viewing starts blank.
			game.Do("click HideComic");
			Assert.False(game.Manager.Comic.activeSelf);
			Assert.Equal(0, Game.Find("Page2").GetComponent<UITexture>().alpha);
			game.Do("click ViewComic", "wait 0.5");
			// Half a second into the second viewing, page 1 is partway through its fade, so the
			// fade starts over each time the comic opens.
			Assert.InRange(Game.Find("Page1").GetComponent<UITexture>().alpha, 0.3f, 0.7f);
		}
	}

	[Fact]
	public void TheScoreIsPostedToFacebookAndTheLeaderboardIsShown()
	{
		using (Game game = Game.Running())
		{
			game.Die();
			game.Do("click PostToFacebook");
			// The logged message carries the game-over distance label's text.
			Assert.Contains("story not posted: I've just scored " + game.Label("distanceTextGameOver"), game.Log);
			Application.LoadLevel("Main");
			// The leaderboard button is reached from the menu after a reload of Main.
			game.Do("wait 0.1", "click Leaderboard");
			Assert.Contains("Social: no leaderboard can be shown", game.Log);
		}
	}
}
