// Stand-in for the PoolManager library's PoolManager (the library is not available here): the spawn pools of the scene by name; a SpawnPool adds itself here when it wakes.
using System.Collections.Generic;

public static class PoolManager {

	public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}
