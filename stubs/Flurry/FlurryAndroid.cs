// Stand-in for Flurry's Android analytics binding: nothing is sent; each session start or end, user id and event
// (with its parameters) is printed to the console.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAndroid
{
	public static void onStartSession(string appCode, bool b1, bool b2)
	{
		Debug.Log("Flurry: session start " + appCode);
	}

	public static void onEndSession()
	{
		Debug.Log("Flurry: session end");
	}

	public static void setUserID(string userId)
	{
		Debug.Log("Flurry: user " + userId);
	}

	/// <summary>
	/// Ignores enabled: this stub prints every call anyway, whereas Flurry's own setting turns its
	/// SDK's log output on or off.
	/// </summary>
	public static void setLogEnabled(bool enabled)
	{
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry: event " + eventName + (isTimed ? " (timed)" : ""));
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Flurry: event " + eventName + (isTimed ? " (timed)" : "") + Pairs(parameters));
	}

	public static void endTimedEvent(string eventName)
	{
		Debug.Log("Flurry: end timed event " + eventName);
	}

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry: end timed event " + eventName + Pairs(parameters));
	}

	static string Pairs(Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		return " {" + string.Join(", ", pairs) + "}";
	}
}
