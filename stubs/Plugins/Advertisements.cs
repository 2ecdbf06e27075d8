// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here. An ad is ready once the
// service is initialised and again 30 seconds (an ad's length) after one was shown; showing one is reported with [unityads].
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static bool s_initialized;
		static float s_readyAt;

		public static void Initialize(string appId, bool testMode)
		{
			s_initialized = true;
			s_readyAt = Time.realtimeSinceStartup;
			Debug.Log("[unityads] initialised " + appId + (testMode ? " (test mode)" : ""));
		}

		public static bool isReady() { return s_initialized && Time.realtimeSinceStartup >= s_readyAt; }

		public static void Show()
		{
			if (!isReady()) return;
			s_readyAt = Time.realtimeSinceStartup + 30f;
			Debug.Log("[unityads] ad shown");
		}
	}
}
