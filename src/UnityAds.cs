/*
 * Initialises Unity Ads with the configured ID, outside test mode. It then checks every frame and
 * shows one ad as soon as one is ready, then stops checking.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Advertisement.Initialize(SingletonMonoBehaviour<Util>.Instance.UNITYADS_ID, false);
	}
	
	// Update is called once per frame
	void Update () {
		if (Advertisement.isReady()) {
			Advertisement.Show();
			enabled = false;
		}
	}
}
