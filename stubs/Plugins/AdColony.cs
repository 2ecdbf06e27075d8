// Stand-in for the AdColony plug-in (ADCAdManager, AdColony's rewarded-video result delegate): no ad
// network here. A video is always available; showing one is reported with [adcolony] and, as it
// finishes, every registered result method is told it was watched to the end.
using System.Collections.Generic;
using UnityEngine;

public static class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);
}

public class ADCAdManager : MonoBehaviour
{
	static List<AdColony.V4VCResultDelegate> s_resultMethods;

	static List<AdColony.V4VCResultDelegate> ResultMethods { get { return s_resultMethods ?? (s_resultMethods = new List<AdColony.V4VCResultDelegate>()); } }

	public static bool IsVideoAvailableByZoneKey(string key) { return true; }

	public static void ShowVideoAdByZoneKey(string key, bool showPrePopup, bool showPostPopup)
	{
		Debug.Log("[adcolony] video " + key + " shown");
		foreach (AdColony.V4VCResultDelegate method in ResultMethods.ToArray()) method(true, key, 1);
	}

	public static void AddOnV4VCResultMethod(AdColony.V4VCResultDelegate method) { ResultMethods.Add(method); }
	public static void RemoveOnV4VCResultMethod(AdColony.V4VCResultDelegate method) { ResultMethods.Remove(method); }
}
