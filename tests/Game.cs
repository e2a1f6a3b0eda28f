using System;
using System.IO;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One of play's scenes on a fresh engine with its own saved preferences; commands go through play's own
/// command reader, and what the game printed is kept.</summary>
public sealed class Game : IDisposable
{
	public const string TutorialDone = "i\tTutorialDone\t1\n";
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	public readonly string Prefs;

	public Game(string scene = "Main", string prefs = "", string prefsFile = null)
	{
		Scenes.Register();
		Console.SetOut(log);
		Prefs = prefsFile ?? Path.GetTempFileName();
		if (prefsFile == null) File.WriteAllText(Prefs, prefs);
		Host.Reset(Prefs);
		Host.LoadScene(scene);
		Host.Frame();
	}

	/// <summary>The Main scene with the tutorial done, a run started and the first second run.</summary>
	public static Game Running(string prefs = "")
	{
		Game game = new Game("Main", TutorialDone + prefs);
		game.Do("wait 0.5", "click StartGame", "wait 0.5");
		return game;
	}

	public void Do(params string[] commands) { foreach (string c in commands) Program.Run(c); }
	public string Log { get { return log.ToString(); } }
	public int Count(string text) { return Log.Split(text).Length - 1; }

	public GameManager Manager { get { return GameManager.Instance; } }
	public GameObject Runner { get { return Find("Runner"); } }
	public PlatformInputController Controller { get { return Runner.GetComponent<PlatformInputController>(); } }
	public CharacterMotor Motor { get { return Runner.GetComponent<CharacterMotor>(); } }
	public Animator Animator { get { return Find("Model").GetComponent<Animator>(); } }
	public TerrainGeneration3D Terrain { get { return Find("Terrain").GetComponent<TerrainGeneration3D>(); } }
	public string Label(string name) { return Find(name).GetComponent<UILabel>().text; }

	/// <summary>The active object of that name, else any outside the prefabs.</summary>
	public static GameObject Find(string name)
	{
		GameObject any = null;
		foreach (GameObject go in Host.Objects)
			if (go.name == name && go.transform.root.name != "Prefabs") { if (go.activeInHierarchy) return go; any = any ?? go; }
		return any;
	}

	/// <summary>Spawns the segment prefab of that id through the game's pool at x, and puts the runner on the ground before it.</summary>
	public Transform Segment(int id, float x, float runnerX)
	{
		Transform segment = PoolManager.Pools["Segments"].Spawn(Terrain.Segments[id - 1].transform);
		segment.position = new Vector3(x, 0, 0);
		Runner.transform.position = new Vector3(runnerX, 0, 0);
		return segment;
	}

	/// <summary>The runner falls into the pit of a segment prefab, and the end of the game has time to show.</summary>
	public void Die()
	{
		Controller.SendMessage("OnTriggerEnter", Terrain.Segments[5].transform.FindChild("Obstacle").collider);
		Do("wait 0.7");
	}

	/// <summary>Plays a session of the Main scene and gives back what it saved on quitting.</summary>
	public static string Saved(Action<Game> play)
	{
		using (Game game = new Game("Main"))
		{
			game.Do("wait 0.5");
			play(game);
			game.Do("quit");
			return File.ReadAllText(game.Prefs);
		}
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(Prefs);
		Assert.Empty(Host.Errors);
	}
}
