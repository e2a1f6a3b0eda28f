/*
 * Checks the track generator TerrainGeneration3D and the segments' hazards. Some tests call
 * UpdateTerrain directly to step the track without running; the checkpoint test reads its
 * arguments back as the coins and distance stored. Others spawn segment prefabs through
 * Game.Segment and let time pass. The track is held at four GeneratedPlatforms, with index 0 the
 * oldest and 3 the newest.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class TerrainTests
{
	[Fact]
	public void PassingAnEndPointMovesTheTrackOn()
	{
		using (Game game = Game.Running())
		{
			Platform first = game.Terrain.GeneratedPlatforms[0];
			Platform last = game.Terrain.GeneratedPlatforms[3];
			// Putting the runner at 96 passes the first platform's end point. The oldest platform
			// deactivates, the count stays 4, and the new last platform starts at the old last
			// one's EndPoint.
			game.Runner.transform.position = new Vector3(96, 0, 0);
			game.Do("wait 0.2");
			Assert.False(first.gameObject.activeSelf);
			Assert.Equal(4, game.Terrain.GeneratedPlatforms.Count);
			Assert.Equal(last.EndPoint.transform.position, game.Terrain.GeneratedPlatforms[3].transform.position);
		}
	}

	[Fact]
	public void PlatformsFollowTheTiersEveryOtherOneEasyAndNoHarderOneTwiceOnTheTrack()
	{
		using (Game game = Game.Running())
		{
			TerrainGeneration3D terrain = game.Terrain;
			// created counts platforms since a checkpoint, starting at 3. Even values must give an
			// easy id 1 or 2. Odd values give a harder id, 3 to 5 for the first five passes and 6
			// to 8 after, that is not already on the track. With CheckpointEvery 5, created runs
			// 3, 4, 0, 1, 2, 3.
			int created = 3, passed = 0;
			for (int i = 0; i < 30; i++)
			{
				List<int> onTrack = new List<int>();
				foreach (Platform p in terrain.GeneratedPlatforms) onTrack.Add(p.PlatformID);
				terrain.UpdateTerrain(0, 0);
				passed++;
				int id = terrain.GeneratedPlatforms[3].PlatformID;
				if (created % 2 == 0) Assert.InRange(id, 1, 2);
				else
				{
					Assert.InRange(id, passed < 6 ? 3 : 6, passed < 6 ? 5 : 8);
					Assert.DoesNotContain(id, onTrack);
				}
				created = (created + 1) % terrain.CheckpointEvery;
			}
			// A tier whose only platform is on the track already gives it again.
			terrain.DifficultyElements[1].IDs = new List<int> { 6 };
			for (int i = 0; i < 4; i++) terrain.UpdateTerrain(0, 0);
			Assert.Equal(2, terrain.GeneratedPlatforms.FindAll(p => p.PlatformID == 6).Count);
		}
	}

	[Fact]
	public void ACheckpointIsStoredEveryCheckpointEverySegmentsWithItsTotem()
	{
		using (Game game = Game.Running())
		{
			TerrainGeneration3D terrain = game.Terrain;
			// Four updates at distance 40 store no checkpoint, and the oldest platform's
			// CheckPoint totem stays still.
			for (int i = 1; i <= 4; i++) terrain.UpdateTerrain(7, 40);
			Assert.Equal(0, terrain.Checkpoint.SegmentReached);
			GameObject totem = terrain.GeneratedPlatforms[0].Checkpoint;
			Assert.Equal("CheckPoint", totem.name);
			Assert.False(totem.animation.isPlaying);
			// The fifth update stores segment 5, distance 50 and 7 coins. It starts the totem, the
			// particles and one checkpoint sound, and counts one passed segment.
			terrain.UpdateTerrain(7, 50);
			Assert.Equal(5, terrain.Checkpoint.SegmentReached);
			Assert.Equal(50, terrain.Checkpoint.DistanceReached);
			Assert.Equal(7, terrain.Checkpoint.NumberOfCoins);
			Assert.True(totem.animation.isPlaying);
			Assert.True(terrain.CheckpointParticle.particleSystem.isPlaying);
			Assert.Equal(1, game.Count("CheckpointAudio"));
			Assert.Equal(1, game.Manager.PassedSegments);
		}
	}

	[Fact]
	public void AnObstacleGeneratorPutsOneObstacleOfItsPointsKindAndPointsSpawnTheirPrefab()
	{
		using (Game game = Game.Running())
		{
			Transform segment = game.Segment(3, 1000, 0);
			game.Do("wait 0.1");
			ObstacleGenerator generator = segment.GetComponentsInChildren<ObstacleGenerator>()[0];
			int placed = 0;
			foreach (GameObject point in generator.ObstaclePoints)
				foreach (Transform child in point.transform)
				{
					// The Cactus clone is set on point 0 whatever the kind. Exactly one other
					// child must be placed, named for its point's kind: TallRock for DoubleJump,
					// LongPit for Fly, Rock otherwise.
					if (child.name == "Cactus(Clone)") continue;
					placed++;
					PointTypeEnum kind = point.GetComponent<PointType>().Type;
					string expected = kind == PointTypeEnum.DoubleJump ? "TallRock" : kind == PointTypeEnum.Fly ? "LongPit" : "Rock";
					Assert.Equal(expected + "(Clone)", child.name);
				}
			Assert.Equal(1, placed);
			Assert.NotNull(generator.ObstaclePoints[0].transform.FindChild("Cactus(Clone)"));

			// A generator of a single point puts its obstacle there.
			Transform ground = generator.ObstaclePoints[1].transform;
			int before = ground.childCount;
			// The fields are assigned right after AddComponent, before the component's first frame
			// runs. After 0.1 seconds its only point has gained one child.
			ObstacleGenerator single = new GameObject("Single").AddComponent<ObstacleGenerator>();
			single.GroundObstaclePrefabs = generator.GroundObstaclePrefabs;
			single.ObstaclePoints = new[] { ground.gameObject };
			game.Do("wait 0.1");
			Assert.Equal(before + 1, ground.childCount);
		}
	}

	[Fact]
	public void RestartingFromTheCheckpointCostsFibonacciSoulsAndTooFewOpensTheShop()
	{
		using (Game game = Game.Running())
		{
			game.Terrain.Checkpoint.DistanceReached = 40;
			// Starting with 10 souls, the restarts cost 1, 1, 2 and 3, the Fibonacci order,
			// leaving 9, 8, 6 and 3. RequiredSouls shows the next cost: 1, 2, 3, 5.
			int[] souls = { 9, 8, 6, 3 }, required = { 1, 2, 3, 5 };
			for (int i = 0; i < 4; i++)
			{
				game.Die();
				game.Do("click RestartFromCheckpoint", "wait 0.1");
				Assert.Equal(souls[i], game.Manager.Souls);
				Assert.Equal(required[i], game.Manager.RequiredSouls);
				Assert.Equal("40", game.Label("distanceText"));
				// Each restart puts the runner back at x = 0 with the checkpoint's distance of 40,
				// and it runs again within 2 seconds.
				Assert.Equal(0, game.Runner.transform.position.x);
				game.Do("wait 2");
				Assert.True(game.Runner.transform.position.x > 5);
			}
			// The fifth restart needs 5 souls but only 3 are left, so the souls are kept and the
			// shop's TweenScale starts.
			game.Die();
			game.Do("click RestartFromCheckpoint", "wait 0.1");
			Assert.Equal(3, game.Manager.Souls);
			Assert.True(game.Manager.ShopUI.GetComponent<TweenScale>().enabled);
		}
	}

	[Fact]
	public void TooManyRequiredSoulsHideTheCheckpointOfferAndEndTheGame()
	{
		using (Game game = Game.Running())
		{
			game.Terrain.Checkpoint.DistanceReached = 40;
			// With 90 required, the RequiredSouls label is already hidden before the death, and
			// the death shows the game-over window instead.
			game.Manager.RequiredSouls = 90;
			Assert.False(Game.Find("RequiredSouls").activeSelf);
			game.Die();
			Assert.Equal(Vector3.zero, game.Manager.GameOverWindow.transform.localPosition);
		}
	}

	[Fact]
	public void RestartingFromTheBeginningDropsTheCheckpointAndReloadingBuildsTheSceneAgain()
	{
		using (Game game = Game.Running())
		{
			game.Terrain.Checkpoint.DistanceReached = 40;
			game.Manager.RequiredSouls = 3;
			game.Die();
			// Restarting from the beginning clears the checkpoint, resets the cost to 1 and starts
			// the track at platform 1. The checkpoint window then sits off-screen at y -800, where
			// its button cannot be touched.
			game.Do("click RestartFromBegining", "wait 0.1");
			Assert.Equal(0, game.Terrain.Checkpoint.DistanceReached);
			Assert.Equal(1, game.Manager.RequiredSouls);
			Assert.Equal("0", game.Label("distanceText"));
			Assert.Equal(1, game.Terrain.GeneratedPlatforms[0].PlatformID);
			game.Do("wait 0.5", "click RestartFromCheckpoint");
			Assert.Equal(new Vector3(0, -800, 0), game.Manager.CheckpointWindow.transform.localPosition);
			Assert.Contains("no button RestartFromCheckpoint can be touched", game.Log);

			GameManager before = game.Manager;
			game.Die();
			game.Do("click Restart", "wait 0.1");
			Assert.NotSame(before, game.Manager);
			// Restart reloads the scene. Unity's == reports a destroyed object as null even though
			// the old reference itself is kept.
			Assert.True(before == null);
			Assert.True(game.Manager.MenuUI.activeSelf);
		}
	}

	[Fact]
	public void TutorialPointsFreezeTimeShowTheTextAndTheHandUntilAPressAndTheEndPointSavesItDone()
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.5", "click StartGame", "wait 0.5");
			// The tutorial point slows time to 0.0001 and shows the text and hand. The hand still
			// changes to HandB 1.4 seconds later.
			Assert.Equal(0.0001f, Time.timeScale);
			Assert.Equal("Tap to jump", game.Label("TutorialLabel"));
			Assert.True(Game.Find("TutorialHand").activeSelf);
			game.Do("wait 1.4");
			Assert.Equal("Running-tutorial-HandB", Game.Find("TutorialHand").GetComponent<UISprite>().spriteName);
			// A jump press restores timeScale 1 and hides the hand. Passing the end point at 96
			// then saves TutorialDone as 1.
			game.Do("press Jump", "wait 0.1", "release Jump");
			Assert.Equal(1, Time.timeScale);
			Assert.False(Game.Find("TutorialHand").activeSelf);
			game.Runner.transform.position = new Vector3(96, 0, 0);
			game.Do("wait 0.2");
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialDone"));
		}
	}

	[Fact]
	public void TheCatapultLaunchesTheRunner()
	{
		using (Game game = Game.Running())
		{
			// Starting at 1020 on segment 4, the runner reaches the catapult within 0.8 seconds
			// and is thrown above 30.
			Transform segment = game.Segment(4, 1000, 1020);
			game.Do("wait 0.8");
			Assert.Contains("SpiralSound", game.Log);
			Assert.Equal("Shoot", segment.FindChild("Catapult").GetComponent<Animator>().lastTrigger);
			Assert.Equal("CatapultJump", game.Animator.lastTrigger);
			Assert.True(game.Runner.transform.position.y > 30);
		}
	}

	[Fact]
	public void WolvesMoveOnlyOnceTheRunnerIsNear()
	{
		using (Game game = Game.Running())
		{
			// With the runner 200 units back, the wolf stays at 1080. Moved to 1030, it starts
			// moving left within half a second.
			Transform wolf = game.Segment(5, 1000, 800).FindChild("WolfSpot").FindChild("Wolf");
			game.Do("wait 0.5");
			Assert.Equal(1080, wolf.position.x);
			game.Runner.transform.position = new Vector3(1030, 0, 0);
			game.Do("wait 0.5");
			Assert.True(wolf.position.x < 1075);
		}
	}

	[Fact]
	public void AMeteorFallsOnceTheRunnerIsNearAndExplodesOnTheGround()
	{
		using (Game game = Game.Running())
		{
			Transform meteor = game.Segment(6, 1000, 1000).FindChild("MeteorSpot").FindChild("Meteor");
			MeteorEnemy enemy = meteor.GetComponent<MeteorEnemy>();
			// Within 2.5 seconds the meteor falls and hits, its explosion shows and its trail
			// stops. Half a second later it has not moved.
			game.Do("wait 2.5");
			Assert.Contains("MeteorFall", game.Log);
			Assert.Contains("MeteorHit", game.Log);
			Assert.True(enemy.ExplosionParticles.activeSelf);
			Assert.False(enemy.TrailParticles.activeSelf);
			float y = meteor.position.y;
			game.Do("wait 0.5");
			Assert.Equal(y, meteor.position.y);
		}
	}

	[Fact]
	public void ALavaPitShootsPooledBallsAtARunnerOnFootOnItsSegment()
	{
		using (Game game = Game.Running())
		{
			// Starting at 900, the runner is on segment 7 after 3.1 seconds. The lava ball comes
			// from the Segments pool, and a second later the same instance is shot again with a
			// second volcano sound.
			game.Segment(7, 1000, 900);
			game.Do("wait 3.1");
			Assert.InRange(game.Runner.transform.position.x, 1000, 1060);
			Assert.Contains("VolcanoAudio", game.Log);
			GameObject ball = Game.Find("LavaBall(Clone)");
			Assert.True(PoolManager.Pools["Segments"].IsSpawned(ball.transform));
			Assert.True(ball.transform.position.y > 2);
			game.Do("wait 1");
			Assert.Same(ball, Game.Find("LavaBall(Clone)"));
			Assert.Equal(2, game.Count("VolcanoAudio"));
		}
	}

	[Fact]
	public void AFireSpitterTurnsOffAndOnFromEachSpawnOfItsSegmentAndWaitsWhilePaused()
	{
		using (Game game = Game.Running())
		{
			Transform segment = game.Segment(8, 1000, 0);
			FireSpitter spitter = segment.FindChild("FireSpitter").GetComponent<FireSpitter>();
			// Each spawn restarts the fire cycle, which is off 2.1 seconds after spawning and on
			// again 2 seconds later. While paused the fire stays on for 5 seconds.
			game.Do("wait 2.1");
			Assert.False(spitter.FireParticles.collider.enabled || spitter.FireParticles.isPlaying);
			PoolManager.Pools["Segments"].Despawn(segment);
			Assert.Same(segment, game.Segment(8, 1000, 0));
			game.Do("wait 0.1");
			Assert.True(spitter.FireParticles.collider.enabled && spitter.FireParticles.isPlaying);
			game.Do("wait 2.1");
			Assert.False(spitter.FireParticles.collider.enabled || spitter.FireParticles.isPlaying);
			game.Do("wait 2");
			Assert.True(spitter.FireParticles.collider.enabled && spitter.FireParticles.isPlaying);
			game.Manager.GamePaused = true;
			game.Do("wait 5");
			Assert.True(spitter.FireParticles.collider.enabled);
		}
	}
}
