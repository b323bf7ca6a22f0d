// Stand-in for the Localytics Android plug-in: takes each call and prints it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class LocalyticsAndroid
{
	/// <summary>
	/// This only prints. The real plug-in switches the SDK's own logging.
	/// </summary>
	public static void setLoggingEnabled(bool loggingEnabled)
	{
		Print("setLoggingEnabled " + loggingEnabled);
	}

	/// <summary>
	/// This ignores apiKey and opens no session. The Localytics plug-in starts its session for that
	/// key.
	/// </summary>
	public static void startSession(string apiKey)
	{
		Print("startSession");
	}

	public static void startSession(string apiKey, string[] customDimensions)
	{
		Print("startSession dimensions [" + string.Join(", ", customDimensions ?? new string[0]) + "]");
	}

	public static void tagEvent(string eventName)
	{
		Print("tagEvent " + eventName);
	}

	public static void tagEventWithAttributes(string eventName, Dictionary<string, string> attributes)
	{
		Print("tagEvent " + eventName + " " + Format(attributes));
	}

	public static void tagEventWithAttributesAndReportAttributes(string eventName, Dictionary<string, string> attributes, List<string> reportAttributes, long customerValueIncrease)
	{
		Print("tagEvent " + eventName + " " + Format(attributes) + " report [" + string.Join(", ", reportAttributes ?? new List<string>()) + "] value +" + customerValueIncrease);
	}

	public static void setCustomerData(string key, string value)
	{
		Print("setCustomerData " + key + "=" + value);
	}

	public static void setProfileAttribute(string key, string value)
	{
		Print("setProfileAttribute " + key + "=" + value);
	}

	public static void tagScreen(string screenName)
	{
		Print("tagScreen " + screenName);
	}

	private static string Format(Dictionary<string, string> attributes)
	{
		return attributes == null ? "{}" : "{" + string.Join(", ", attributes.Select(a => a.Key + "=" + a.Value)) + "}";
	}

	private static void Print(string call)
	{
		Debug.Log("[Localytics] " + call);
	}
}
