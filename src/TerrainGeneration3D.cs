/*
 * Builds an endless track from pooled segment prefabs, placing each platform at the previous one's
 * EndPoint. Start sorts prefab IDs into difficulty tiers and extends the track; each UpdateTerrain
 * call appends one platform through NewRight and despawns the oldest. NewRight alternates between
 * the first easy tier and the tier matching the segments passed. A totem is added every
 * CheckpointEvery platforms created, and a Checkpoint record is saved every CheckpointEvery
 * segments passed. RestartFromLastCheckpoint rebuilds the track from that record.
 */
using UnityEngine;
using System.Collections.Generic;

public class TerrainGeneration3D : MonoBehaviour
{

    public GameObject[] BGElements;
	public GameObject[] Segments;
	public int vertCount = 10;
	public List<DifficultyElement> EasyElements;
	public List<DifficultyElement> DifficultyElements;
	public List<Platform> GeneratedPlatforms;
	public int CheckpointEvery = 5;
	public GameObject CheckpointTotem, CheckpointParticle;
	public AudioClip CheckpointAudio;

	private int PassedSegments;
	private List<int> AllIDs;
	private int segmentsInCheckpoint;
	/// <summary>
	/// Counts platforms since the last totem; its parity chooses easy or tiered platforms, and it
	/// resets at CheckpointEvery.
	/// </summary>
	private int platformsCreatedCount;
	private Vector3 originalPosition;
	public Checkpoint Checkpoint = new Checkpoint();
    private int currentBGElement;

	// Use this for initialization
	void Start ()
	{
		// GeneratedPlatforms must already hold a platform; a restart places its first segment at
		// this position.
		originalPosition = GeneratedPlatforms[0].transform.position;

		AllIDs = new List<int>();
		foreach (GameObject segment in Segments) {
			if (segment != null) {
				AllIDs.Add(segment.GetComponent<Platform>().PlatformID);
			}
		}

		foreach (DifficultyElement element in EasyElements) {
			// Bounds are cut to int and inclusive, so (1.0, 3.0) collects every prefab of
			// difficulty 1, 2 or 3.
			element.IDs = GetPlatformsWithDifficulty((int)element.MinMaxDifficulty.x, (int)element.MinMaxDifficulty.y);
		}

		foreach (DifficultyElement element in DifficultyElements) {
			element.IDs = GetPlatformsWithDifficulty((int)element.MinMaxDifficulty.x, (int)element.MinMaxDifficulty.y);
		}

		for (int j = 0; j < vertCount; j++) {
			NewRight ();
		}
	}



	public void RestartFromLastCheckpoint (bool fromCheckpoint, bool tutorialDone)
	{
		platformsCreatedCount = 0;
		segmentsInCheckpoint = 0;
		if (!fromCheckpoint) {
			Checkpoint = new Checkpoint();
		}
		// A full restart swaps in a fresh Checkpoint first, so the difficulty tier follows that
		// new record.
		PassedSegments = Checkpoint.SegmentReached;
		foreach (Platform p in GeneratedPlatforms) {
			Transform t = p.transform;
			Transform ckPoint = t.FindChild ("CheckPoint");
			if (ckPoint != null) {
				// Totems return to the pool separately, and only when the pool tracks them, before
				// their parent segment does.
				if (PathologicalGames.PoolManager.Pools ["Segments"].IsSpawned (ckPoint)) {
					PathologicalGames.PoolManager.Pools ["Segments"].Despawn (ckPoint);
				}
			}
			PathologicalGames.PoolManager.Pools ["Segments"].Despawn (t);
		}
		GeneratedPlatforms.Clear ();
		AllIDs.Clear ();

		string segment = "Segment1";
		if (!tutorialDone) {
			segment = "SegmentTutorial1";
		}

		Transform s1 = PathologicalGames.PoolManager.Pools ["Segments"].Spawn (segment);
		s1.position = originalPosition;
		s1.parent = transform;
		if (fromCheckpoint) {
			Transform tc = PathologicalGames.PoolManager.Pools["Segments"].Spawn(CheckpointTotem.transform);
			tc.name = "CheckPoint";
			tc.parent = s1.transform;
			tc.localPosition = new Vector3(100f, 0f, 35f);
			tc.eulerAngles = new Vector3(0f, 180f, 0f);
			tc.animation.Play();
		}
		GeneratedPlatforms.Add (s1.GetComponent<Platform> ());

		// One short of vertCount because the first segment is already in the list.
		for (int j = 0; j < vertCount - 1; j++) {
			NewRight ();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	
	}

	public void UpdateTerrain (int numberOfCoins, int distance)
	{
		PassedSegments++;
		segmentsInCheckpoint++;

		// The counter restarts from zero after each restart, so with CheckpointEvery 5 the 5th,
		// 10th and later calls record a checkpoint.
		if (segmentsInCheckpoint == CheckpointEvery) {
			NGUITools.PlaySound (CheckpointAudio);
			GameManager.Instance.PassedSegments++;
			segmentsInCheckpoint = 0;
			Checkpoint.NumberOfCoins = numberOfCoins;
			Checkpoint.SegmentReached = PassedSegments;
			Checkpoint.DistanceReached = distance;
			// Relies on the oldest platform having had its Checkpoint assigned by NewRight.
			GeneratedPlatforms[0].Checkpoint.animation.Play ();

			CheckpointParticle.particleSystem.Play ();
		}

		// Appending before removing keeps a platform to attach to, and it also excludes the
		// outgoing platform's ID from this pick.
		NewRight ();
		Platform platform = GeneratedPlatforms [0];
		Transform t = platform.transform;
		Transform ckPoint = t.FindChild ("CheckPoint");
		if (ckPoint != null) {
			if (PathologicalGames.PoolManager.Pools ["Segments"].IsSpawned (ckPoint)) {
				PathologicalGames.PoolManager.Pools ["Segments"].Despawn (ckPoint);
			}
		}
		GeneratedPlatforms.RemoveAt (0);

		PathologicalGames.PoolManager.Pools ["Segments"].Despawn (t);
	}

	private void NewRight ()
	{
		DifficultyElement diff = null;
		foreach (DifficultyElement element in DifficultyElements) {
			// Takes the first tier whose LevelSegments exceeds PassedSegments; with limits 10 and
			// 25, 12 passed picks the second tier and 30 falls through to the last.
			if (PassedSegments < element.LevelSegments) {
				diff = element;
				break;
			}
		}

		if (diff == null) {
			diff = DifficultyElements[DifficultyElements.Count - 1];
		}
		int platformID = 0;

		//if it's the time to put an easy platform
		if (platformsCreatedCount % 2 == 0) {
			// Only EasyElements[0] is used, picked at random with repeats allowed, so its IDs must
			// not be empty. With CheckpointEvery 5, counts 4 and then 0 both land here.
			diff = EasyElements[0];
			int randomIndex = Random.Range(0, diff.IDs.Count);
			platformID = diff.IDs[randomIndex];
		}
		else {
			// Pieces already on the track are excluded, unless the tier holds no other ID.
			platformID = SelectRandomElement (diff.IDs, GetGeneratedIDs ());
		}

		// A matching prefab must exist in Segments, because a null result is dereferenced here.
		GameObject go = GetPlatformWithID (platformID);
		Transform t = PathologicalGames.PoolManager.Pools ["Segments"].Spawn (go.transform);
		Platform lastCreated = GeneratedPlatforms [GeneratedPlatforms.Count - 1];
		t.position = lastCreated.EndPoint.transform.position;
		t.parent = transform;

		GeneratedPlatforms.Add (t.GetComponent<Platform> ());

		platformsCreatedCount++;
		
		if (platformsCreatedCount == CheckpointEvery) {
			platformsCreatedCount = 0;
			Transform tc = PathologicalGames.PoolManager.Pools["Segments"].Spawn(CheckpointTotem.transform);
			tc.name = "CheckPoint";
			tc.parent = t.transform;
			tc.localPosition = new Vector3(100f, 0f, 35f);
			tc.eulerAngles = new Vector3(0f, 180f, 0f);
			// Rewinding and stopping the clip holds the totem in its first pose until
			// UpdateTerrain plays it.
			tc.animation["Take 001"].time = 0f;
			tc.animation.Stop();

			// The totem is a child of the new platform but is stored on the platform spawned just
			// before it.
			GeneratedPlatforms[GeneratedPlatforms.Count - 2].Checkpoint = tc.gameObject;
		}
	}

	private List<int> GetGeneratedIDs ()
	{
		List<int> usedIds = new List<int> ();
		foreach (Platform platform in GeneratedPlatforms) {
			usedIds.Add (platform.PlatformID);
		}

		return usedIds;
	}

	private GameObject GetPlatformWithID (int ID)
	{
		foreach (GameObject  platform in Segments) {
			if (platform != null) {
				if (ID == platform.GetComponent<Platform> ().PlatformID) {
					return platform;
				}
			}
			
		}
		return null;
	}

	private List<int> GetPlatformsWithDifficulty (int min, int max)
	{
		List<int> allIDs = new List<int> ();
		foreach (GameObject platform in Segments) {
			if (platform != null) {
				Platform p = platform.GetComponent<Platform> ();
				if (p.DifficultyLevel >= min && p.DifficultyLevel <= max) {
					allIDs.Add (p.PlatformID);
				}
			}
		}

		return allIDs;
	}

	public List<int> CollectAllowedElements (List<int> allElements, List<int> excludedElements)
	{
		List<int> allowedElements = new List<int>(); // make an empty list

		// check each element
		foreach (int element in allElements)
		{
			// if the element is not on the excluded list.
			if (!excludedElements.Contains(element)) {
				allowedElements.Add(element); // add it to the list.
			}
		}

		return allowedElements;
	}

	/// <summary>
	/// Integer Random.Range excludes the upper bound, so every index can be chosen; an empty list
	/// fails on the index.
	/// </summary>
	public int SelectRandomElement (List<int> allowedElements)
	{
		// pick a random element from the list.
		int chosenElementIndex = Random.Range(0, allowedElements.Count);
		return allowedElements[chosenElementIndex];
	}

	public int SelectRandomElement (List<int> allElements, List<int> excludedElements)
	{
		List<int> allowedElements = CollectAllowedElements(allElements, excludedElements);
		// For example, a tier of {3, 4} with {3, 4, 7} on the track leaves nothing allowed, so the
		// pick falls back to 3 or 4.
		if (allowedElements.Count == 0)
			allowedElements = allElements;
		return SelectRandomElement(allowedElements);
	}
}
