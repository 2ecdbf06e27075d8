/*
 * Holds read-only ad counts, service identifiers and store and privacy-policy link strings on one
 * object that survives scene loads. Awake keeps only the object that
 * SingletonMonoBehaviour<Util>.Instance returns.
 */
using UnityEngine;

public class Util : SingletonMonoBehaviour<Util>
{
	/// <summary>
	/// Fixed counts read through the singleton; nothing in this class uses them.
	/// </summary>
	public readonly int		ADD_COUNT_MOVI1 = 1;
	public readonly int		ADD_COUNT_MOVI4 = 4;
	public readonly int		ADD_COUNT_INTERSTITIAL = 4;
	public readonly string	ADCOLONY_ADDID = "ADCOLONY_APP_ID_PLACEHOLDER";
	public readonly string	ADCOLONY_ZONEID_1 = "ADCOLONY_ZONE_ID_1_PLACEHOLDER";
	public readonly string	ADCOLONY_ZONEID_2 = "ADCOLONY_ZONE_ID_2_PLACEHOLDER";
	public readonly string	ADCOLONY_ZONEID_3 = "ADCOLONY_ZONE_ID_3_PLACEHOLDER";
	public readonly string	UNITYADS_ID = "UNITYADS_GAME_ID_PLACEHOLDER";
	public readonly string	ADMOB_INTERSTITIAL_ID = "ADMOB_INTERSTITIAL_ID_PLACEHOLDER";
	public readonly string	ADMOB_BANNER_ID = "ADMOB_BANNER_ID_PLACEHOLDER";
	public readonly string	FLURRY_API_KEY = "FLURRY_API_KEY_PLACEHOLDER";
	public readonly string	STORE_URL = "https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium";
	public readonly string	PRIVACY_POLICY_URL = "http://www.publisher.example/products/privacypolicy_en.html";
	public readonly string	PREMIUM_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium";

	void Awake()
	{
		// Any copy other than Instance destroys its component and its GameObject, then returns
		// before DontDestroyOnLoad. So only one Util is ever carried across loads.
		if( this != SingletonMonoBehaviour<Util>.Instance )
		{
			Destroy( this );
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this.gameObject );
	}
}
