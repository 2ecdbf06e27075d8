/*
 * Initialises Unity Ads with the configured ID, outside test mode. It then checks every frame and
 * shows an ad whenever one is ready.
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
		}
	}
}
