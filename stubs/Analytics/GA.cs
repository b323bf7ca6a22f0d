// Stand-in for the GameAnalytics plug-in (GA.API.Design / GA.API.Business): takes each event and prints it.
using UnityEngine;

public class GA : MonoBehaviour
{
	private static readonly GA_API api = new GA_API();

	public static GA_API API
	{
		get { return api; }
	}
}

public class GA_API
{
	public readonly GA_Design Design = new GA_Design();
	public readonly GA_Business Business = new GA_Business();
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		Debug.Log("[GameAnalytics] design " + eventName);
	}

	public void NewEvent(string eventName, float eventValue)
	{
		Debug.Log("[GameAnalytics] design " + eventName + " = " + eventValue);
	}
}

public class GA_Business
{
	/// <summary>
	/// This only logs the event. The real GameAnalytics API records and sends the business event.
	/// </summary>
	public void NewEvent(string eventName, string currency, int amount)
	{
		Debug.Log("[GameAnalytics] business " + eventName + " " + amount + " " + currency);
	}
}
