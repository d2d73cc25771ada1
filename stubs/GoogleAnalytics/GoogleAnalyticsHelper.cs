// Stand-in for the GoogleAnalyticsHelper script (an analytics service; no network here): it writes the events it would send to the log.
using UnityEngine;

public static class GoogleAnalyticsHelper {

	static string mAccountId = "";
	static string mUrl = "";

	// The analytics account and the address events would be sent to.
	public static void Settings (string accountId, string url) {
		mAccountId = accountId ?? "";
		mUrl = url ?? "";
	}

	public static void LogEvent (string studioName, string gameName, string category, string action, int value) {
		// "account|studio|game|category|action|value"
		string entry = mAccountId + "|" + studioName + "|" + gameName + "|" + category + "|" + action + "|" + value;
		Debug.Log("Analytics event (not sent to " + mUrl + "): " + entry);
	}
}
