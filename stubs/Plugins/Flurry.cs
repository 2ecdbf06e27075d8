// Stand-in for the Flurry analytics plug-in (FlurryManager, made from the Prefabs/FlurryManager prefab):
// no analytics service here. The session starts with the API key; each event is reported with [flurry].
using UnityEngine;

public class FlurryManager : MonoBehaviour
{
	public static FlurryManager instance;
	public string apiKey_Android;

	void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		Debug.Log("[flurry] session started with key " + apiKey_Android);
	}

	public static void logEvent(string eventName)
	{
		Debug.Log("[flurry] event " + eventName);
	}
}
