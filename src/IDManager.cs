/*
 * Holds advertising, splash and store-link IDs set in the inspector for each platform and edition,
 * and keeps one persistent instance.
 */
using UnityEngine;

public class IDManager : SingletonMonoBehaviour<IDManager> {

	[System.Serializable]
	public struct IDArray
	{
		public string Unityads;
		public string admobBanner;
		public string admobInterstitial;
		public string SplashImage;
        public string linkToChargedVer;
	}

	public IDArray ID_iOS_LANVETIA_FREE;
	public IDArray ID_iOS_LANVETIA_PREMIUM;
	public IDArray ID_iOS_JALSATO_FREE;
	public IDArray ID_iOS_JALSATO_PREMIUM;
	public IDArray ID_Android_LANVETIA_FREE;
	public IDArray ID_Android_LANVETIA_PREMIUM;
	public IDArray ID_Android_JALSATO_FREE;
	public IDArray ID_Android_JALSATO_PREMIUM;

	void Awake()
	{
		// Any copy other than the one the scene lookup found destroys itself, so only one survives
		// scene loads.
		if (this != SingletonMonoBehaviour<IDManager>.Instance)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}

		DontDestroyOnLoad(gameObject);
	}


}
