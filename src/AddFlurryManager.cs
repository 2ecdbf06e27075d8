/*
 * Creates a FlurryManager from the Prefabs/FlurryManager resource when none exists and gives it
 * the Android API key read from Util.
 */
using UnityEngine;

public class AddFlurryManager : MonoBehaviour {

	private string API_KEY_IOS_JAPAN;
	private string API_KEY_ANDROID_JAPAN;
	
	void Start () {
		API_KEY_IOS_JAPAN = SingletonMonoBehaviour<Util>.Instance.FLURRY_API_KEY;
		// Both key fields take the same Util value.
		API_KEY_ANDROID_JAPAN = SingletonMonoBehaviour<Util>.Instance.FLURRY_API_KEY;
		
		if (FlurryManager.instance == null) {
			GameObject obj = (GameObject)Instantiate(Resources.Load("Prefabs/FlurryManager"));
			obj.GetComponent<FlurryManager>().apiKey_Android = API_KEY_ANDROID_JAPAN;
		}
		
	}
}
