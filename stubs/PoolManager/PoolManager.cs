// Stand-in for the PoolManager plug-in (PathologicalGames): a small working replacement that keeps despawned
// copies of prefabs for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
	}

	/// <summary>Registers itself under poolName when it wakes; prefabs are the ones Spawn(name) knows.</summary>
	public class SpawnPool : MonoBehaviour
	{
		public string poolName;
		public List<Transform> prefabs = new List<Transform>();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly HashSet<Transform> spawned = new HashSet<Transform>();

		void Awake() { PoolManager.Pools[poolName] = this; }

		public Transform Spawn(Transform prefab)
		{
			Transform made = null;
			foreach (KeyValuePair<Transform, Transform> kv in prefabOf)
				if (kv.Value == prefab && kv.Key != null && !spawned.Contains(kv.Key)) { made = kv.Key; break; }
			if (made == null)
			{
				made = (Transform)Instantiate(prefab);
				prefabOf[made] = prefab;
			}
			spawned.Add(made);
			made.parent = transform;
			made.gameObject.SetActive(true);
			return made;
		}

		public Transform Spawn(string prefabName) { return Spawn(prefabs.Find(p => p.name == prefabName)); }

		/// <summary>Deactivates the instance and keeps it under the pool for reuse; one the pool did not spawn is only deactivated.</summary>
		public void Despawn(Transform instance)
		{
			instance.gameObject.SetActive(false);
			if (spawned.Remove(instance)) instance.parent = transform;
		}

		public bool IsSpawned(Transform instance) { return spawned.Contains(instance); }
	}
}
