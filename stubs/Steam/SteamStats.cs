// Stand-in for the Steam client's user stats (Steam is not available here): stats kept in memory by name; StoreStats commits the changed ones, as the client would upload them, and logs them.
using UnityEngine;
using System.Collections.Generic;

public static class SteamStats {

	static readonly Dictionary<string, int> mStats = new Dictionary<string, int>();
	static readonly List<string> mChanged = new List<string>();

	public static void SetStat (string name, int value) {
		mStats[name] = value;
		if (!mChanged.Contains(name))
			mChanged.Add(name);
	}

	// The stat's value; 0 for a stat never set.
	public static int GetStat (string name) {
		int value;
		return mStats.TryGetValue(name, out value) ? value : 0;
	}

	// Commits (logs) the stats changed since the last store; the store always succeeds here.
	public static bool StoreStats () {
		foreach (string name in mChanged)
			Debug.Log("Steam stat stored: " + name + " = " + mStats[name]);
		mChanged.Clear();
		return true;
	}
}
