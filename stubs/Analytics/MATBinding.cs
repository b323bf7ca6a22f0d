// Stand-in for the MobileAppTracking (MAT) plug-in binding: takes each call and prints it.
using UnityEngine;

public static class MATBinding
{
	public static void Init(string advertiserId, string conversionKey)
	{
		Debug.Log("[MAT] Init advertiser " + advertiserId);
	}

	public static void MeasureSession()
	{
		Debug.Log("[MAT] MeasureSession");
	}

	public static void MeasureActionWithRevenue(string eventName, double revenue, string currencyCode, string refId)
	{
		Debug.Log("[MAT] MeasureAction " + eventName + " " + revenue + " " + currencyCode + " ref " + refId);
	}
}
