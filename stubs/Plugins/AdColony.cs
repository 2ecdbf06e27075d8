// Stand-in for the AdColony plug-in (ADCAdManager, V4VC rewarded video): no ad network here. A video is
// always available; showing one is reported with [adcolony], and it plays to the end at once, so
// every registered V4VC result method hears success with the zone as the reward name.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
}

public class ADCAdManager : MonoBehaviour
{
	static List<AdColony.V4VCResultDelegate> s_results = new List<AdColony.V4VCResultDelegate>();

	public static bool IsVideoAvailableByZoneKey(string key)
	{
		return true;
	}

	public static void AddOnV4VCResultMethod(AdColony.V4VCResultDelegate method)
	{
		s_results.Add(method);
	}

	public static void RemoveOnV4VCResultMethod(AdColony.V4VCResultDelegate method)
	{
		s_results.Remove(method);
	}

	public static void ShowVideoAdByZoneKey(string key, bool showPrePopup, bool showPostPopup)
	{
		Debug.Log("[adcolony] video shown in zone " + key);
		foreach (AdColony.V4VCResultDelegate result in s_results.ToArray()) result(true, key, 1);
	}
}
