// Stand-in for the GameAnalytics manager (analytics service, not rebuilt): design events are kept in order and logged.
using System.Collections.Generic;
using UnityEngine;

public static class GAManager
{
	/// <summary>
	/// Every design event sent, in order; Host.Clear() does not empty it.
	/// </summary>
	public static List<string> DesignEvents = new List<string>();

	public static void LogDesignEvent(string eventName)
	{
		DesignEvents.Add(eventName);
		Debug.Log("GA: " + eventName);
	}
}
