/*
 * Runs the result screen shown after a multiplayer round. Awake caches the game components on the
 * main camera, checks a rewarded-video zone, initializes Unity Ads and updates a counter saved in
 * PlayerPrefs that sets which ad buttons show. The button handlers play a sound and then end the
 * game, return to the title scene, open leaderboards, achievements or the store, or share a
 * screenshot. Rewards come either directly through AdBtn or from a finished video through
 * OnVideoFinished. Both go through AddPoint, which adds 50 coins and shows an effect that a
 * coroutine hides 1.3 seconds later.
 */
namespace Multiplayer {
	using UnityEngine;
	using UnityEngine.UI;
	using System.Collections;
	using UnityEngine.Advertisements;


	public class GameEndFrontCanvasControl : MonoBehaviour {
		
		public	GameObject Failed;
		private	const string ZONE_KEY = "V4VCZone1";
		private	const string ZONE_KEY2 = "V4VCZone2";
		private	const string ZONE_KEY3 = "V4VCZone3";
		//他Prefab読込
		private GameObject m_soundManager;
		private GameControl m_gameControl;
		private MapControl m_mapControl;
		private ScoreControl m_scoreControl;
		private GameNetHandle m_gameNetHandle;
		private CoinControl m_coinControl;
		private ADCAdManager m_ADCAdManager;
		public string AdBtnCountKey = "AdBtnCountKey";
		public int m_AdBtnCount;
		public GameObject AdPoint;
		public GameObject  AdPointEffect;
		private AdMobManager m_AdMobManager;
		//==============================================================
		//スクリプト他初期化
		//==============================================================
		public void Awake () {
			m_soundManager = GameObject.Find("SoundManager");
			m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
			m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
			m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
			m_gameNetHandle = Camera.main.gameObject.GetComponent<GameNetHandle>();
			m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();
			m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
			GameObject HomeFrontCanvas = GameObject.Find("HomeFrontCanvas");
			GameObject GameEndFrontCanvas = GameObject.FindWithTag("GameEndFront");
			m_ADCAdManager = this.gameObject.GetComponent<ADCAdManager>();
			IsReady_Cube();
			Advertisement.Initialize(Util.Instance.UNITYADS_ID,false);
			AdBtnCount();
		}
		//==============================================================
		//戻るボタン
		//==============================================================
		public void OnBackButton() {
			// Whether the BoxCollider on runway1/GoalTargetBox12 is enabled picks the path. When
			// it is enabled, OnScoreEnd starts before OnGameEnd; otherwise only OnGameEnd runs.
			// Both coroutines are started by name on GameControl, so they run on that component.
			bool afterCheck1 = GameObject.Find("runway1/GoalTargetBox12").GetComponent<BoxCollider>().enabled;
			if(afterCheck1){
				//サウンド再生
				SoundManager.Instance.Play("tap");
				m_gameControl.StartCoroutine("OnScoreEnd");
				m_gameControl.StartCoroutine("OnGameEnd");
			}
			else{
				//サウンド再生
				SoundManager.Instance.Play("tap");
				m_gameControl.StartCoroutine("OnGameEnd");
			}
		}
		//==============================================================
		//タイトルに戻る
		//==============================================================
		public void OnTitleBack() {
			// Advances the same counter as AdBtnCount, but wraps to 1 instead of 0, and only when
			// the value equals ADD_COUNT_MOVI4 exactly. A value above the threshold is still
			// incremented.
			m_AdBtnCount = PlayerPrefs.GetInt(AdBtnCountKey);
			if (m_AdBtnCount == Util.Instance.ADD_COUNT_MOVI4) {
				PlayerPrefs.SetInt(AdBtnCountKey, 1);
				PlayerPrefs.Save();
			}
			else{
				PlayerPrefs.SetInt(AdBtnCountKey,m_AdBtnCount+1);
				PlayerPrefs.Save();
			}
			//サウンド再生
			SoundManager.Instance.Play("button");
			SoundManager.Instance.Stop("endlessBGM",true);
			SoundManager.Instance.Stop("endlessBGMRhythm",true);
			FadeManager.Instance.LoadLevel("Title", 0.4f, 0);
		}
		//==============================================================
		//ランキングボタン
		//==============================================================
		public void OnLeaderBoardTime() {
			//サウンド再生
			SoundManager.Instance.Play("button");
			// The number tells SocialPlayManager which leaderboard to show; OnLeaderBoardGP passes
			// 2 for the other board.
			SocialPlayManager.Instance.ShowLeaderBoardUI(1);
		}
		public void OnLeaderBoardGP() {
			//サウンド再生
			SoundManager.Instance.Play("button");
			SocialPlayManager.Instance.ShowLeaderBoardUI(2);
		}
		//==============================================================
		//アチーブメントボタン
		//==============================================================
		public void OnAchievement() {
			//サウンド再生
			SoundManager.Instance.Play("button");
			SocialPlayManager.Instance.ShowAchievementsUI();
		}
		//==============================================================
		//ストアボタン
		//==============================================================
		public void OnStorePopup() {
			FlurryManager.logEvent ("Premium_Multi_Result");
			//サウンド再生
			SoundManager.Instance.Play("button");
			string url = Util.Instance.PREMIUM_STORE_URL;
			Application.OpenURL(url);
		}
		//==============================================================
		// Adボタンのcoin加算処理
		//==============================================================
		public void AdBtn(){
			AddPoint ();
		}
		//==============================================================
		// AdBtn数のカウント処理
		//==============================================================
		public void AdBtnCount() {
			// A missing key reads as 0. When the counter has reached
			// Util.Instance.ADD_COUNT_MOVI4, it is reset to 0 and only NoAdBtn is left active.
			// Otherwise it is incremented and all three buttons are hidden. With a threshold of 3,
			// the stored values 0, 1 and 2 become 1, 2 and 3, and the next call sees 3 and resets.
			m_AdBtnCount = PlayerPrefs.GetInt(AdBtnCountKey);
			if (m_AdBtnCount >= Util.Instance.ADD_COUNT_MOVI4) {
				PlayerPrefs.SetInt(AdBtnCountKey, 0);
				PlayerPrefs.Save();

				// GameObject.Find returns only active objects, so these buttons must be active
				// when this runs.
				GameObject.Find("AdBtn").SetActive(false);
				GameObject.Find("NoAdBtn").SetActive(true);
				GameObject.Find("PremiumButton").SetActive(false);
			}
			else{

				PlayerPrefs.SetInt(AdBtnCountKey,m_AdBtnCount+1);
				PlayerPrefs.Save();
				GameObject.Find("AdBtn").SetActive(false);
				GameObject.Find("NoAdBtn").SetActive(false);
				GameObject.Find("PremiumButton").SetActive(false);
			}
		}
		//==============================================================
		//広告ボタン
		//==============================================================
		public bool IsReady_Cube(){
			return ADCAdManager.IsVideoAvailableByZoneKey(ZONE_KEY3);
		}
		public void Show_Cube() {
			// The handler is registered just before the video plays and removed in
			// OnVideoFinished, so each Show_Cube call is paired with one callback.
			ADCAdManager.AddOnV4VCResultMethod( new AdColony.V4VCResultDelegate( OnVideoFinished ) );
			ADCAdManager.ShowVideoAdByZoneKey(ZONE_KEY3,false,false);
		}
		public void OnVideoFinished(bool success, string name, int amount) {
			// A new delegate instance still removes the earlier one, because C# delegates with the
			// same target and method compare equal.
			ADCAdManager.RemoveOnV4VCResultMethod( new AdColony.V4VCResultDelegate( OnVideoFinished ) );
			SoundManager.Instance.Play("endlessBGM",true);
			// Only a completed view grants the reward; the BGM restarts in either case.
			if(success) AddPoint ();
		}
		//==============================================================
		// ポイント加算処理
		//==============================================================
		public void AddPoint() {
			//サウンド再生
			SoundManager.Instance.Play("button");
			GameObject.Find("NoAdBtn").SetActive(false);
			// The coroutine waits 1.3 seconds before hiding anything, so starting it before the
			// objects are shown does not matter.
			StartCoroutine("AdPointAnimation");
			AdPoint.SetActive(true);
			AdPointEffect.SetActive(true);
			// The bonus goes both to this round's coin score and to CoinControl through AddCoin.
			m_scoreControl.m_GetCoinPoint = m_scoreControl.m_GetCoinPoint + 50;
			m_coinControl.AddCoin(50);
		}
		//==============================================================
		// コルーチン定義
		//==============================================================
		public IEnumerator AdPointAnimation(){
			yield return new WaitForSeconds( 1.3f );
			AdPoint.SetActive(false);
			AdPointEffect.SetActive(false);
		}
		//==============================================================
		// SNSボタン
		//==============================================================
		public void OnShareButton () {
			//サウンド再生
			SoundManager.Instance.Play("tap");
			StartCoroutine (Share ());
		}
		IEnumerator Share () {
			// The screenshot is written as the frame renders, so the coroutine waits for the end
			// of the frame before it passes the file's persistentDataPath location to the share
			// call.
			Application.CaptureScreenshot("screenShot.png");
			yield return new WaitForEndOfFrame();
			string text = "Time : "+ m_scoreControl.m_ClearTime +" #CubicTourPlus ";
			string url = Util.Instance.STORE_URL;
			string texture_url = Application.persistentDataPath+"/screenShot.png";
			SocialConnector.Share(text, url,texture_url);
		}
	}
}
