// Stand-in for the PoolManager plug-in: a SpawnPool in the scene holds prefabs by name and hands out active
// instances (reused after Despawn); SpawnPoolsDict finds the scene's pools by their name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		public SpawnPool this[string poolName]
		{
			get
			{
				if (SpawnPool.live.TryGetValue(poolName, out SpawnPool pool) && pool != null) return pool;
				throw new KeyNotFoundException("A pool with the name '" + poolName + "' not found");
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		internal static readonly Dictionary<string, SpawnPool> live = new Dictionary<string, SpawnPool>();

		public string poolName = "";
		/// <summary>The prefabs this pool spawns (as the inspector's prefab list holds them).</summary>
		public List<Transform> prefabs = new List<Transform>();
		readonly List<Transform> spawned = new List<Transform>(), despawned = new List<Transform>();

		void Awake()
		{
			if (poolName.Length == 0) poolName = gameObject.name;
			live[poolName] = this;
		}

		void OnDestroy()
		{
			if (live.TryGetValue(poolName, out SpawnPool p) && p == this) live.Remove(poolName);
		}

		/// <summary>An active instance of the named prefab under this pool: a despawned one again, or a new one.</summary>
		public Transform Spawn(string prefabName)
		{
			Transform inst = despawned.Find(t => t != null && t.name == prefabName);
			if (inst != null)
			{
				despawned.Remove(inst);
				inst.gameObject.SetActive(true);
			}
			else
			{
				Transform prefab = prefabs.Find(p => p.name == prefabName);
				if (prefab == null)
				{
					Debug.LogError("SpawnPool " + poolName + ": no prefab " + prefabName);
					return null;
				}
				inst = ((GameObject)Object.Instantiate(prefab.gameObject)).transform;
				inst.name = prefabName;
				inst.parent = transform;
			}
			spawned.Add(inst);
			return inst;
		}

		/// <summary>Deactivates the instance and keeps it for the next Spawn of its prefab.</summary>
		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance)) return;
			instance.gameObject.SetActive(false);
			despawned.Add(instance);
		}
	}
}
