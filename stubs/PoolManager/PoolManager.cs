// Stand-in for Path-o-logical Games' PoolManager (PathologicalGames.PoolManager, SpawnPool): PoolManager.Pools["name"]
// gives the SpawnPool of that name. A SpawnPool object of a scene registers itself on Awake (its poolName, or its
// object's name without "Pool"); a name that no scene object registered gets a new pool object, standing in for the
// one the scene held. Spawn reuses a despawned instance of the same prefab or instantiates the prefab, puts it under
// the pool at the given place and activates it; Despawn deactivates it and keeps it for the next Spawn. Both send
// OnSpawned/OnDespawned to the instance, as the library does. A spawned ParticleSystem is played and despawned
// by itself once it has stopped playing.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				return TryGetValue(poolName, out pool) ? pool : Create(poolName);
			}
		}
		public bool ContainsKey(string poolName) { SpawnPool pool; return TryGetValue(poolName, out pool); }
		public bool TryGetValue(string poolName, out SpawnPool pool)
		{
			if (pools.TryGetValue(poolName, out pool) && pool) return true;
			pools.Remove(poolName);
			pool = null;
			return false;
		}
		public SpawnPool Create(string poolName)
		{
			GameObject owner = new GameObject(poolName + "Pool");
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			if (pool.poolName != poolName) { Remove(pool); pool.poolName = poolName; Add(pool); }
			return pool;
		}
		internal void Add(SpawnPool pool)
		{
			if (ContainsKey(pool.poolName)) { Debug.LogError("A pool with the name '" + pool.poolName + "' already exists."); return; }
			pools[pool.poolName] = pool;
		}
		internal void Remove(SpawnPool pool)
		{
			SpawnPool known;
			if (pool.poolName != null && pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool)) pools.Remove(pool.poolName);
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public bool dontDestroyOnLoad;
		readonly HashSet<Transform> spawned = new HashSet<Transform>();
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

		public Transform group { get { return transform; } }

		void Awake()
		{
			if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
			if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
			PoolManager.Pools.Add(this);
		}
		void OnDestroy() { PoolManager.Pools.Remove(this); }

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = null;
			List<Transform> free;
			if (despawned.TryGetValue(prefab, out free))
				while (free.Count > 0 && inst == null)
				{
					inst = free[free.Count - 1];
					free.RemoveAt(free.Count - 1);
				}
			if (inst == null)
			{
				inst = ((GameObject)Instantiate(prefab.gameObject)).transform;
				inst.name = prefab.name + (prefabOf.Count + 1).ToString("000");
				prefabOf[inst] = prefab;
			}
			inst.SetParent(group, false);
			inst.position = pos;
			inst.rotation = rot;
			spawned.Add(inst);
			inst.gameObject.SetActive(true);
			inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 pos, Quaternion rot)
		{
			Transform inst = Spawn(prefab.transform, pos, rot);
			ParticleSystem emitter = inst.GetComponent<ParticleSystem>();
			if (emitter == null) return null;
			emitter.Play();
			StartCoroutine(DespawnWhenStopped(emitter));
			return emitter;
		}
		IEnumerator DespawnWhenStopped(ParticleSystem emitter)
		{
			yield return null;
			while (emitter && emitter.IsAlive())
			{
				if (!emitter.gameObject.activeInHierarchy) yield break;
				yield return null;
			}
			if (emitter && IsSpawned(emitter.transform)) Despawn(emitter.transform);
		}

		public bool IsSpawned(Transform instance) { return instance != null && spawned.Contains(instance); }

		public void Despawn(Transform instance)
		{
			if (!IsSpawned(instance))
			{
				Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " hasn't been spawned by this pool.");
				return;
			}
			spawned.Remove(instance);
			if (!instance) return;
			instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
			instance.gameObject.SetActive(false);
			instance.SetParent(group, false);
			Transform prefab;
			if (!prefabOf.TryGetValue(instance, out prefab)) return;
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
			free.Add(instance);
		}
	}
}
