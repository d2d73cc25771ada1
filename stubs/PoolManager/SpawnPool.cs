// Stand-in for the PoolManager library's SpawnPool (the library is not available here): a scene object that spawns prefab instances under itself, reusing the ones despawned before; it registers itself in PoolManager.Pools by poolName when it wakes.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpawnPool : MonoBehaviour {

	public string poolName = "";

	readonly Dictionary<Transform, PrefabPool> mPrefabPools = new Dictionary<Transform, PrefabPool>(ReferenceEqualityComparer.Instance);
	readonly Dictionary<Transform, PrefabPool> mInstances = new Dictionary<Transform, PrefabPool>(ReferenceEqualityComparer.Instance);

	void Awake () {
		PoolManager.Pools[poolName] = this;
	}

	void OnDestroy () {
		SpawnPool registered;
		if (PoolManager.Pools.TryGetValue(poolName, out registered) && ReferenceEquals(registered, this))
			PoolManager.Pools.Remove(poolName);
	}

	// An instance of prefab at position and rotation, parented to the pool: a despawned one is
	// reused and activated, else a new one is made. Its objects get OnSpawned.
	public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation) {
		PrefabPool pool;
		if (!mPrefabPools.TryGetValue(prefab, out pool)) {
			pool = new PrefabPool(prefab);
			mPrefabPools[prefab] = pool;
		}
		Transform inst = pool.TakeDespawned();
		if (inst != null) {
			inst.parent = transform;
			inst.position = position;
			inst.rotation = rotation;
			inst.gameObject.SetActive(true);
		} else {
			GameObject made = (GameObject)Instantiate(prefab.gameObject, position, rotation);
			inst = made.transform;
			inst.parent = transform;
			inst.position = position;
			inst.rotation = rotation;
			mInstances[inst] = pool;
		}
		pool.spawned.Add(inst);
		inst.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return inst;
	}

	// Puts a spawned instance away: its objects get OnDespawned, then it is deactivated.
	public void Despawn (Transform instance) {
		PrefabPool pool;
		if (instance == null || !mInstances.TryGetValue(instance, out pool) || !pool.spawned.Contains(instance)) {
			Debug.LogWarning("SpawnPool " + poolName + ": " + (instance != null ? instance.name : "null")
				+ " was not spawned by this pool, or is despawned already.");
			return;
		}
		pool.spawned.Remove(instance);
		instance.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		if (instance.parent != transform)
			instance.parent = transform;
		pool.despawned.Add(instance);
	}

	// Despawns the instance after seconds (game time), unless it is despawned before then.
	public void Despawn (Transform instance, float seconds) {
		StartCoroutine(DespawnAfter(instance, seconds));
	}

	IEnumerator DespawnAfter (Transform instance, float seconds) {
		PrefabPool pool;
		if (instance == null || !mInstances.TryGetValue(instance, out pool) || !pool.spawned.Contains(instance))
			yield break;
		yield return new WaitForSeconds(seconds);
		if (instance != null && pool.spawned.Contains(instance))
			Despawn(instance);
	}

	// Despawns every spawned instance.
	public void DespawnAll () {
		List<Transform> all = new List<Transform>();
		foreach (PrefabPool pool in mPrefabPools.Values) {
			pool.spawned.RemoveAll(t => t == null);
			all.AddRange(pool.spawned);
		}
		foreach (Transform inst in all)
			Despawn(inst);
	}
}
