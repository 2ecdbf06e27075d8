/*
 * Keeps one Google Mobile Ads banner registry alive across scene loads. Any extra instance
 * destroys itself, and every banner added anywhere goes into one static list that is created only
 * once per run.
 */
using UnityEngine;
using System.Collections.Generic;
using GoogleMobileAds.Api;

public class AdmobContainer : SingletonMonoBehaviour<AdmobContainer> {

	private static bool isFirst = true;
	private static List<BannerView> bannerLists;

	void Awake () {
		if (this != Instance) {
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		
		if(isFirst) {
			bannerLists = new List<BannerView>();
			isFirst = false;
		}
		DontDestroyOnLoad(gameObject);
	}

	public void AddBannerLists(BannerView banner) {
		bannerLists.Add(banner);
		print("bannerlistcount" + bannerLists.Count);
	}

	/// <summary>
	/// Returns the live list itself, so changes made by callers change the registry.
	/// </summary>
	public List<BannerView> GetBannerLists() {
		return bannerLists;
	}

}
