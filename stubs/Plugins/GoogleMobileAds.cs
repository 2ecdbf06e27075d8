// Stand-in for the Google Mobile Ads (AdMob) plug-in: no ad network here. A banner reports when it
// loads (shows) and hides; an interstitial loads at once and reports when it is shown.
namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize();
	}

	public enum AdPosition { Top, Bottom }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class BannerView
	{
		readonly string m_adUnitId;
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { m_adUnitId = adUnitId; }
		public bool IsShown { get; private set; }
		public void LoadAd(AdRequest request)
		{
			IsShown = true;
			UnityEngine.Debug.Log("[admob] banner " + m_adUnitId + " shown");
		}
		public void Hide()
		{
			IsShown = false;
			UnityEngine.Debug.Log("[admob] banner " + m_adUnitId + " hidden");
		}
	}

	public class InterstitialAd
	{
		readonly string m_adUnitId;
		bool m_loaded;
		public InterstitialAd(string adUnitId) { m_adUnitId = adUnitId; }
		public void LoadAd(AdRequest request)
		{
			m_loaded = true;
			UnityEngine.Debug.Log("[admob] interstitial " + m_adUnitId + " loaded");
		}
		public bool IsLoaded() { return m_loaded; }
		public void Show()
		{
			if (!m_loaded) return;
			m_loaded = false;
			UnityEngine.Debug.Log("[admob] interstitial " + m_adUnitId + " shown");
		}
	}
}
