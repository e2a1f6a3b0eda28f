/*
 * Checks running itself: each test starts from Game.Running and then feeds key and button commands
 * or sends OnTriggerEnter to the runner's PlatformInputController. The colliders it sends come
 * from copies of the terrain's segment prefabs, and the tests check position, animator triggers,
 * GameManager values and logged sound names. Pickup and Rock build those colliders by
 * instantiating a prefab child at x = -500, so the copy itself sits away from the track the runner
 * is on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	[Fact]
	public void PlayStartsTheRunAndCountsTheDistance()
	{
		using (Game game = Game.Running())
		{
			Assert.Contains("[sound] GamePlayMusic", game.Log);
			Assert.True(game.Manager.GameUI.activeSelf);
			Assert.False(game.Manager.MenuUI.activeSelf);
			Assert.True(Game.Find("Parallax1").GetComponent<Parallax>().StartMoving);
			game.Do("wait 1");
			// The cast applies to x before the division, so x = 57.3 gives 57 / 10 = 5. At least 5
			// means the runner covered 50 units by 1.5 seconds into the run.
			int distance = (int)game.Runner.transform.position.x / 10;
			Assert.True(distance >= 5);
			Assert.Equal(distance.ToString(), game.Label("distanceText"));
			// On a first run the best distance equals the current one, and the new-score sound has
			// played once.
			Assert.Equal(distance.ToString(), game.Label("BestDistance"));
			Assert.Equal(1, game.Count("NewScoreAudio"));
		}
	}

	[Fact]
	public void SpaceJumpsAndLandsAndASecondPressJumpsOnceMore()
	{
		using (Game game = Game.Running())
		{
			// Space held for 0.1 seconds is a tap, and half a second later the runner is higher
			// than 8.
			game.Do("down Space", "wait 0.1", "up Space", "wait 0.5");
			Assert.True(game.Runner.transform.position.y > 8);
			Assert.Equal("Jump", game.Animator.lastTrigger);
			game.Do("wait 1");
			Assert.Equal(0, game.Runner.transform.position.y);
			// The count covers every landing logged since the session began, not only this jump's.
			Assert.Equal(2, game.Count("LandedAudio"));

			// The second press comes while the runner is still in the air, so it triggers
			// SecondJump with an upward velocity between 30 and 34.
			game.Do("press Jump", "wait 0.1", "release Jump", "wait 0.5", "press Jump", "wait 0.1", "release Jump");
			Assert.Equal("SecondJump", game.Animator.lastTrigger);
			Assert.InRange(game.Motor.movement.velocity.y, 30, 34);
			game.Do("wait 0.5");
			float apex = game.Runner.transform.position.y;
			Assert.True(apex > 16);
			// A third press in the air adds no jump: 0.1 seconds later the runner is falling.
			game.Do("press Jump", "wait 0.1", "release Jump", "wait 0.1");
			Assert.True(game.Motor.movement.velocity.y < 0);
		}
	}

	[Fact]
	public void TheFeatherAuraRaisesTheJumpUntilItEnds()
	{
		using (Game game = Game.Running())
		{
			// The copy's active time is 2, so the raised jump takes the runner above 13. Two
			// seconds later baseHeight is back at 12.
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "FeatherAura", 2));
			game.Do("down Space", "wait 0.1", "up Space", "wait 0.5");
			Assert.True(game.Runner.transform.position.y > 13);
			Assert.Contains("FeatherJumpAudio", game.Log);
			game.Do("wait 2");
			Assert.Equal(12, game.Motor.jumping.baseHeight);
		}
	}

	/// <summary>
	/// Searches each segment prefab in order and clones the first Pickup with that tag, setting its
	/// active time on the clone only. It returns null when no prefab has that tag.
	/// </summary>
	static Collider Pickup(Game game, string tag, int activeTime)
	{
		foreach (GameObject segment in game.Terrain.Segments)
			foreach (Pickup p in segment.GetComponentsInChildren<Pickup>())
				if (p.tag == tag)
				{
					GameObject copy = (GameObject)Object.Instantiate(p.gameObject);
					copy.GetComponent<Pickup>().PickupActiveTime = activeTime;
					copy.transform.position = new Vector3(-500, 0, 0);
					return copy.collider;
				}
		return null;
	}

	[Fact]
	public void HoldingJumpFliesTheCarpetUntilTheFuelEndsAndRRefillsIt()
	{
		using (Game game = Game.Running())
		{
			// Holding Space for 0.8 seconds starts the carpet flight instead of an ordinary jump.
			game.Do("down Space", "wait 0.8");
			Assert.Contains("JumpOnCarpetAudio", game.Log);
			Assert.True(game.Animator.GetBool("Fly"));
			float height = game.Runner.transform.position.y;
			game.Do("wait 1");
			// In flight the height holds to one decimal place, while the fuel bar drains below 0.8
			// within a second.
			Assert.Equal(height, game.Runner.transform.position.y, 1);
			Assert.True(game.Manager.CarpetSprite.fillAmount < 0.8f);
			// Five more seconds of holding empty the fuel, and the runner comes down to y = 0.
			game.Do("wait 5");
			Assert.Contains("OutOfFuelAudio", game.Log);
			Assert.Equal(0, game.Runner.transform.position.y);
			game.Do("up Space", "down R", "wait 0.1", "up R");
			Assert.Equal(1, game.Manager.CarpetSprite.fillAmount);

			// With the fuel at 0, a CarpetFuel pickup sets CarpetFuel to 5. Its active time of -1
			// is passed as given.
			game.Manager.CarpetFuel = 0;
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "CarpetFuel", -1));
			Assert.Equal(5, game.Manager.CarpetFuel);
		}
	}

	[Fact]
	public void CoinsAddOneOrTwoWithDoubleCoinsAndRespawnWithTheirSegmentAndItsPickups()
	{
		using (Game game = Game.Running())
		{
			int before = game.Manager.CoinsCollected;
			// The segment is placed at 1000 with the runner 10 before it, so the runner passes
			// through it. Its coins add five and all of them deactivate.
			Transform segment = game.Segment(1, 1000, 990);
			Coin[] coins = segment.GetComponentsInChildren<Coin>();
			Quaternion turned = coins[0].transform.rotation;
			game.Do("wait 1.5");
			Assert.NotEqual(turned, coins[0].transform.rotation);
			Assert.Equal(before + 5, game.Manager.CoinsCollected);
			Assert.All(coins, c => Assert.False(c.gameObject.activeSelf));

			// DoubleCoins is active for 10 seconds, so the second copy at 2000 adds two per coin:
			// 5 + 10 gives before + 15.
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "DoubleCoins", 10));
			game.Segment(1, 2000, 1990);
			game.Do("wait 1.5");
			Assert.Equal(before + 15, game.Manager.CoinsCollected);
			// The runner is already past the first segment, so its jewel is triggered directly and
			// must deactivate.
			Collider jewel = segment.GetComponentsInChildren<CoinsPickup>()[0].collider;
			game.Controller.SendMessage("OnTriggerEnter", jewel);
			Assert.False(jewel.gameObject.activeSelf);

			// The pool gives back the same instance after Despawn. The respawn must reactivate the
			// coins with Picked cleared and bring the jewel back. runnerX 0 keeps the runner far
			// from the segment.
			PathologicalGames.PoolManager.Pools["Segments"].Despawn(segment);
			Transform again = game.Segment(1, 3000, 0);
			Assert.Same(segment, again);
			Assert.All(coins, c => Assert.True(c.gameObject.activeSelf && !c.Picked));
			Assert.True(jewel.gameObject.activeSelf);
		}
	}

	[Fact]
	public void ACoinsPickupAddsANumberInItsRange()
	{
		using (Game game = Game.Running())
		{
			int before = game.Manager.CoinsCollected;
			// The copy's active time is -1. The coins added must lie between 5 and 9.
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "CoinPickup", -1));
			int added = game.Manager.CoinsCollected - before;
			Assert.InRange(added, 5, 9);
			Assert.Contains("JewelPickupAudio", game.Log);
		}
	}

	[Fact]
	public void TheGoldenAuraPullsCoinsWhileItsBarRunsDown()
	{
		using (Game game = Game.Running())
		{
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "GoldenAura", 2));
			Assert.True(game.Controller.Magnet.activeSelf);
			// The coin is on a segment 10 ahead of the runner and rises within 0.1 seconds while
			// the magnet pulls it.
			Transform coin = game.Segment(1, 1000, 990).GetComponentsInChildren<Coin>()[0].transform;
			float y = coin.position.y;
			game.Do("wait 0.1");
			Assert.True(coin.position.y > y);
			UISprite bar = Game.Find("MagnetUI").GetComponent<UISprite>();
			Assert.True(bar.gameObject.activeSelf && bar.fillAmount < 1);
			// After the 2 seconds of the copy's active time, the magnet is off and RadarRadius is
			// back to 0.
			game.Do("wait 2");
			Assert.False(game.Controller.Magnet.activeSelf);
			Assert.Equal(0, game.Controller.RadarRadius);
		}
	}

	[Fact]
	public void TheCamelAbsorbsAHitWithABounceAndAShortImmunity()
	{
		using (Game game = Game.Running())
		{
			game.Controller.SendMessage("OnTriggerEnter", Pickup(game, "CamelPickup", 10));
			Assert.True(game.Controller.Camel.activeSelf);
			Assert.True(game.Animator.GetBool("CamelRide"));
			// The rock hits while the camel is active: the camel is lost and the runner goes to
			// IgnoreLayer instead of dying.
			game.Controller.SendMessage("OnTriggerEnter", Rock(game));
			Assert.False(game.Controller.Camel.activeSelf);
			Assert.Equal(LayerMask.NameToLayer("IgnoreLayer"), game.Runner.layer);
			game.Do("wait 0.3");
			// The hit bounces the runner above 5. By 0.6 seconds the immunity ends and the layer
			// is Character again, with no death in the log.
			Assert.True(game.Runner.transform.position.y > 5);
			game.Do("wait 0.3");
			Assert.Equal(LayerMask.NameToLayer("Character"), game.Runner.layer);
			Assert.DoesNotContain("died", game.Log);
		}
	}

	static Collider Rock(Game game)
	{
		// Copies the first ground obstacle prefab of the first ObstacleGenerator in segment prefab
		// index 2.
		GameObject rock = (GameObject)Object.Instantiate(game.Terrain.Segments[2].GetComponentsInChildren<ObstacleGenerator>()[0].GroundObstaclePrefabs[0]);
		rock.transform.position = new Vector3(-500, 0, 0);
		return rock.collider;
	}

	[Fact]
	public void AnObstacleKillsAndTheGameOverWindowShowsTheNewBestWithItsCrown()
	{
		using (Game game = Game.Running())
		{
			// Without the camel the rock kills, so Hit is triggered. By 0.3 seconds the ad load,
			// its failure and the score report have been logged.
			game.Controller.SendMessage("OnTriggerEnter", Rock(game));
			Assert.Equal("Hit", game.Animator.lastTrigger);
			game.Do("wait 0.3");
			Assert.Contains("Chartboost: LoadInterstitialAd", game.Log);
			Assert.Contains("OnFailedToReceiveAdInterstitial", game.Log);
			Assert.Contains("Social: score " + game.Manager.UserData.user.BestDistance, game.Log);
			Assert.True(game.Manager.NewHighScoreLabel.activeSelf);
			// The new-best label shows at once, and the crown only appears 0.4 seconds later.
			Assert.False(game.Manager.NewScoreCrown.activeSelf);
			game.Do("wait 0.4");
			Assert.True(game.Manager.NewScoreCrown.activeSelf);
			Assert.Equal(Vector3.zero, game.Manager.GameOverWindow.transform.localPosition);
		}
	}

	[Fact]
	public void APitSinksTheRunnerAndWithACheckpointTheCheckpointWindowOpens()
	{
		using (Game game = Game.Running())
		{
			// A reached checkpoint makes a death open the checkpoint window instead of game over.
			game.Terrain.Checkpoint.DistanceReached = 3;
			// Segment 6 is the prefab whose Obstacle child Game.Die uses. Putting the runner at
			// 1030 on it runs it into that pit.
			game.Segment(6, 1000, 1030);
			game.Do("wait 0.7");
			Assert.Contains("died from Obstacle", game.Log);
			Assert.Equal("SinkDeath", game.Animator.lastTrigger);
			Assert.Equal(Vector3.zero, game.Manager.CheckpointWindow.transform.localPosition);
			Assert.NotEqual(Vector3.zero, game.Manager.GameOverWindow.transform.localPosition);
		}
	}

	[Fact]
	public void WithAdsRemovedADeathAsksForNoAd()
	{
		// RemovedAds set to 1 in the preferences keeps every Chartboost line out of the log after
		// a death.
		using (Game game = Game.Running("i\tRemovedAds\t1\n"))
		{
			game.Controller.SendMessage("OnTriggerEnter", Rock(game));
			game.Do("wait 0.3");
			Assert.DoesNotContain("Chartboost", game.Log);
		}
	}

	[Fact]
	public void TheCameraFollowsTheRunnerAndTheParallaxLayersWrap()
	{
		using (Game game = Game.Running())
		{
			game.Do("wait 2");
			// After 2 seconds of running, the camera leads the runner by 30 on x, to one decimal
			// place.
			Assert.Equal(game.Runner.transform.position.x + 30, Camera.main.transform.position.x, 1);
			Transform layer = Game.Find("Parallax2").transform;
			// The layer is pushed to local x -99, and within a second it must wrap to between 90
			// and 99.
			layer.localPosition = new Vector3(-99, 0, 100);
			game.Do("wait 1");
			Assert.InRange(layer.localPosition.x, 90, 99);
		}
	}
}
