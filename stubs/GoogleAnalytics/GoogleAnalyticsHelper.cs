// Stand-in for the GoogleAnalyticsHelper script (an analytics service; no network here): it keeps the events it would send in a list and writes them to the log.
using UnityEngine;
using System.Collections.Generic;

public static class GoogleAnalyticsHelper {

	// Each event that would have been sent: "account|studio|game|category|action|value".
	public static readonly List<string> sentEvents = new List<string>();

	static string mAccountId = "";
	static string mUrl = "";

	// The analytics account and the address events would be sent to.
	public static void Settings (string accountId, string url) {
		mAccountId = accountId ?? "";
		mUrl = url ?? "";
	}

	public static void LogEvent (string studioName, string gameName, string category, string action, int value) {
		string entry = mAccountId + "|" + studioName + "|" + gameName + "|" + category + "|" + action + "|" + value;
		sentEvents.Add(entry);
		Debug.Log("Analytics event (not sent to " + mUrl + "): " + entry);
	}
}
