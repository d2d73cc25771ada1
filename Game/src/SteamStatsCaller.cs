using UnityEngine;

/// <summary>
/// Sits on the Singleton object and hands achievement and progress stats to Steam.
/// </summary>
public class SteamStatsCaller : MonoBehaviour {

	public void ReportSteamStats (string statName, int value) {
		SteamStats.SetStat(statName, value);
		SteamStats.StoreStats();
	}
}
