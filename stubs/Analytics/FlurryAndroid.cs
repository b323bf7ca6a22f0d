// Stand-in for the Flurry Android plug-in (analytics and ads): takes each call and prints it.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeAds, bool enableTestAds)
	{
		Debug.Log("[Flurry] onStartSession ads=" + initializeAds + " testAds=" + enableTestAds);
	}

	public static void onEndSession()
	{
		Debug.Log("[Flurry] onEndSession");
	}
}
