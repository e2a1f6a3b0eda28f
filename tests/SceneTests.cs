/*
 * Checks three scenes besides normal play. The ad sample scene is driven by its GUI buttons with
 * the gui command and checked through Game.Count on the log. The first-person controller is driven
 * by input axes, and level art components are checked during a run.
 */
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void TheAdTestButtonsReachTheAdServiceAndTheListenerAndCycleTheSampleScenes()
	{
		using (Game game = new Game("SampleScene"))
		{
			string[] buttons = {
				"Load Interstitial And Show", "Load Interstitial And Hide", "Show Interstitial",
				"Load Interstitial (Location) And Show", "Load Interstitial (Location) And Hide", "Show Interstitial (Location)",
				"Load MoreApps And Show", "Load MoreApps And Hide", "Show MoreApps",
				"Load RewardedVideo And Show", "Load RewardedVideo And Hide", "Show RewardedVideo" };
			// Twelve button presses give 12 Chartboost lines. The six interstitial presses all
			// fail, and the three with a location log TEST_LOCATION. MoreApps and RewardedVideo
			// fail three times each.
			foreach (string button in buttons) game.Do("gui " + button, "wait 0.02");
			Assert.Equal(12, game.Count("Chartboost: "));
			Assert.Equal(6, game.Count("OnFailedToReceiveAdInterstitial() Fired"));
			Assert.Equal(3, game.Count("Location: TEST_LOCATION"));
			Assert.Equal(3, game.Count("OnFailedToReceiveAdMoreApps() Fired"));
			Assert.Equal(3, game.Count("OnFailedToReceiveAdRewardedVideo() Fired"));
			// Load Next Scene cycles from SampleScene to Next1, then Next2, then back to
			// SampleScene. After the cycle a MoreApps press must still log its failure, as the
			// fourth count.
			foreach (string next in new[] { "SampleSceneNext1", "SampleSceneNext2", "SampleScene" })
			{
				game.Do("gui Load Next Scene", "wait 0.04");
				Assert.Equal(next, Application.loadedLevelName);
			}
			game.Do("gui Show MoreApps", "wait 0.02");
			Assert.Equal(4, game.Count("OnFailedToReceiveAdMoreApps() Fired"));
			game.Do("down Escape", "wait 0.02");
			Assert.True(Host.Quitted);
		}
	}

	[Fact]
	public void TheFirstPersonControllerMovesJumpsAndLooks()
	{
		using (Game game = new Game("FirstPerson"))
		{
			Transform player = Game.Find("Player").transform, eyes = Game.Find("Camera").transform;
			// Half a second of Horizontal input moves the player past x = 10, and 0.1 seconds of
			// Mouse X turns it to yaw 75.
			game.Do("axis Horizontal 1", "wait 0.5");
			Assert.True(player.position.x > 10);
			game.Do("axis Horizontal 0", "axis Mouse X 1", "wait 0.1");
			Assert.Equal(75, player.eulerAngles.y, 1);
			game.Do("axis Mouse X 0", "axis Vertical 1", "wait 0.5");
			Assert.True(player.position.x > 25);
			game.Do("axis Vertical 0", "axis Mouse Y 1", "wait 0.1");
			// Mouse Y tilts only the camera. Unity reports euler angles from 0 to 360, so 300 is a
			// pitch of -60 degrees.
			Assert.Equal(300, eyes.localEulerAngles.x, 1);
			game.Do("down Space", "wait 0.3");
			Assert.True(player.position.y > 5);
		}
	}

	[Fact]
	public void GroupsAreBatchedTexturesSwapToLowResolutionParticlesSortWithTheSpriteAndHeadsSpin()
	{
		using (Game game = Game.Running())
		{
			// Both segments are placed with the runner at x = 0, away from them. Segment 8 holds
			// the stones and segment 7 holds the spinning head.
			Transform segment = game.Segment(8, 1000, 0);
			Transform head = game.Segment(7, 2000, 0).FindChild("SpinningHead");
			Quaternion turned = head.rotation;
			game.Do("click SetLowRes", "wait 1");
			// A second after SetLowRes, every stone in the group is static and every material's
			// texture name ends in -Low.
			foreach (Transform stone in segment.FindChild("Stones")) Assert.True(stone.gameObject.isStatic);
			foreach (Material m in Game.Find("TextureSwap").GetComponent<TextureResolutionSwap>().AllMaterials) Assert.EndsWith("-Low", m.mainTexture.name);
			Renderer particles = Game.Find("Sparkles").GetComponent<ParticleSystemRenderer>();
			Assert.Equal(2, particles.sortingLayerID);
			Assert.Equal(7, particles.sortingOrder);
			Assert.NotEqual(turned, head.rotation);
		}
	}
}
