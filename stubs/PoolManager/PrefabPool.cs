// Stand-in for the PoolManager library's PrefabPool (the library is not available here): the instances of one prefab that a SpawnPool made, the ones in use and the ones put away.
using UnityEngine;
using System.Collections.Generic;

public class PrefabPool {

	public Transform prefab;
	internal readonly List<Transform> spawned = new List<Transform>();
	internal readonly List<Transform> despawned = new List<Transform>();

	public PrefabPool (Transform prefab) {
		this.prefab = prefab;
	}

	// A put-away instance that still exists, taken out of the list; null if there is none.
	internal Transform TakeDespawned () {
		despawned.RemoveAll(t => t == null);
		if (despawned.Count == 0)
			return null;
		Transform inst = despawned[0];
		despawned.RemoveAt(0);
		return inst;
	}
}
