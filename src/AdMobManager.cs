/*
 * Creates and controls AdMob banner and interstitial ads. Each banner is registered with
 * AdmobContainer, so HideAllBannerAd can hide every banner made so far, while HideBannerAd hides
 * only the latest one. Start loads an interstitial. A game counter in PlayerPrefs, raised by
 * IncrementGameCount, decides when ShowInterstitialAd may show it.
 */
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdMobManager : MonoBehaviour
{
	//ゲームを５回プレイしたら広告表示
	public const int VIEW_ADMOB_COUNT = 5;
	//ゲーム回数のキーを設定
	public const string GAMECOUNT_KEY = "ADMOB_GAMECOUNT";
	public BannerView bannerView;
	public static BannerView[] bannerList;
	public InterstitialAd interstitial;
	
	private int gameCount;
	
	public void ShowBannerAd()
	{
		
		//広告ユニットID
		string adUnitId = SingletonMonoBehaviour<Util>.Instance.ADMOB_BANNER_ID;
		
		//バナー作成
		bannerView = new BannerView (adUnitId, AdSize.Banner,  AdPosition.Bottom);
		
		//バナーに登録する
		SingletonMonoBehaviour<AdmobContainer>.Instance.AddBannerLists(bannerView);
		
		//広告リクエスト
		AdRequest request = new AdRequest.Builder().Build();
		
		//広告インスタンスを読み込む
		bannerView.LoadAd(request);
	}
	
	public void HideBannerAd()
	{
		if (bannerView != null) {
			bannerView.Hide ();
		} else {
			print("banner view null");
		}
	}
	

	public void HideAllBannerAd()
	{
		print("Call Hide All Banner");
		List<BannerView> temp = SingletonMonoBehaviour<AdmobContainer>.Instance.GetBannerLists();
		
		foreach(var adBanner in temp)
		{
			print("Banner Hide loop");
			adBanner.Hide();
			
		}
	}
	
	public void Start()
	{
		InitializeInterstitialAd();
	}
	
	public void InitializeInterstitialAd()
	{
		string adUnitId = SingletonMonoBehaviour<Util>.Instance.ADMOB_INTERSTITIAL_ID;
		
		//Full Admobウィンドウ生成
		interstitial = new InterstitialAd(adUnitId);
		//広告リクエスト
		AdRequest request = new AdRequest.Builder().Build();
		//広告取得
		interstitial.LoadAd (request);
	}		

	public void ShowInterstitialAd()
	{
		// The ad shows only when one has loaded and at least VIEW_ADMOB_COUNT games are counted; a
		// count of 5 shows it and resets the count to 0, while 4 returns without showing.
		if (interstitial.IsLoaded ()) {

			//5回未満の時は広告を表示させない
			if (GetGameCount() < VIEW_ADMOB_COUNT) {
				return;
			}

			interstitial.Show ();
			ResetGameCount();
		}
	}
	
	/// <summary>
	/// ゲームカウンターを増やす
	/// </summary>
	public void IncrementGameCount ()
	{
		if(PlayerPrefs.HasKey(GAMECOUNT_KEY))
		{
			gameCount = PlayerPrefs.GetInt(GAMECOUNT_KEY);

			gameCount ++;
			PlayerPrefs.SetInt(GAMECOUNT_KEY, gameCount);
		}
		else
		{
			PlayerPrefs.SetInt(GAMECOUNT_KEY, ++gameCount);
		}
		
	}
	
	/// <summary>
	/// カウントを０にする
	/// </summary>
	private void ResetGameCount()
	{
		gameCount = 0;
		PlayerPrefs.SetInt(GAMECOUNT_KEY, gameCount);
	}
	
	/// <summary>
	/// ゲームカウントを取得
	/// </summary>
	/// <returns>The game count.</returns>
	private int GetGameCount()
	{
		gameCount = PlayerPrefs.GetInt(GAMECOUNT_KEY);
		return gameCount;
	}
}
