/*
 * Writes the game's analytics events to the Unity log, each with its parameters as key=value
 * pairs. A timed event stores its start in real seconds under its name. EndTimedEvent then logs
 * the seconds since that start and forgets the name, so each timed start pairs with one end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's analytics calls. No analytics service is here, so each event is written to the log
/// as "Metrics: Event name {key=value, ...}".
/// </summary>
public static class NoMetrics
{
	private static Dictionary<string, float> sTimedEvents = new Dictionary<string, float>();

	public static void LogEvent(string inName, bool inIsTimed)
	{
		LogEventWithParameters(inName, null, inIsTimed);
	}

	public static void LogEventWithParameters(string inName, Dictionary<string, string> inParameters, bool inIsTimed)
	{
		string line = "Metrics: Event " + inName;

		if (inParameters != null)
		{
			List<string> parts = new List<string>();

			foreach (KeyValuePair<string, string> pair in inParameters)
				parts.Add(pair.Key + "=" + pair.Value);

			line += " {" + string.Join(", ", parts) + "}";
		}

		if (inIsTimed)
		{
			// Starting a timed event again under the same name replaces its earlier start time.
			sTimedEvents[inName] = Time.realtimeSinceStartup;
			line += " (timed)";
		}

		Debug.Log(line);
	}

	public static void EndTimedEvent(string inName)
	{
		string line = "Metrics: EndTimedEvent " + inName;
		float start;

		if (sTimedEvents.TryGetValue(inName, out start))
		{
			line += " " + (Time.realtimeSinceStartup - start).ToString("0.00") + "s";
			// An unknown or already ended name logs without a duration.
			sTimedEvents.Remove(inName);
		}

		Debug.Log(line);
	}

	public static string GetStringValueRange(int inValue, int inStep)
	{
		// Floor rather than integer division keeps negative values in the right bucket: 23 with
		// step 10 gives "20-29", and -3 gives "-10--1".
		int low = (int)Math.Floor((double)inValue / inStep) * inStep;
		return low + "-" + (low + inStep - 1);
	}
}
