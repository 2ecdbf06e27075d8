/*
 * Drives the end-of-run result panel. Awake caches the score, best-score and coin texts and labels
 * from the GameEndFront-tagged object, along with the scene controllers. SetScore fills those
 * texts, and a coroutine then counts the coin bonus into the score one point at a time and settles
 * which best-score label stays shown, passing a beaten best to ArrivalControl. The buttons lead to
 * sounds, a title-scene load, the leaderboard and achievement UIs, a store link and a screenshot
 * share. A rewarded video or the ad button leads to AddPoint, which grants 50 coins and flashes
 * the AdPoint objects for 1.3 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;


namespace Endless
{
	public class GameEndFrontCanvasControl : MonoBehaviour
	{
        /// <summary>
        /// Shown by AddPoint and hidden again by AdPointAnimation 1.3 seconds later; assign both in
        /// the Inspector, since AddPoint dereferences them.
        /// </summary>
        public GameObject AdPoint;
        public GameObject AdPointEffect;

		//------------------- 参照体
		private GameObject m_soundManager;
		private GameControl m_gameControl;
		private MapControl m_mapControl;
		private ArrivalControl m_arrivalControl;
		private ItemControl m_itemControl;
		private ScoreControl m_scoreControl;
		private CoinControl m_coinControl;
		private Text m_scoreText;
		private Text m_bestScoreText;
		private Text m_coinText;
		private Image m_bestScoreLabel;
		private Image m_newBestScoreLabel;
		private ADCAdManager m_ADCAdManager;
		private AdMobManager m_AdMobManager;

		private const string ZONE_KEY = "V4VCZone1";
		private const string ZONE_KEY2 = "V4VCZone2";
		private const string ZONE_KEY3 = "V4VCZone3";



		/// <summary>
		/// Every lookup here uses a fixed scene name, tag or child name, so renaming any of those
		/// objects makes Awake throw at that lookup. Both best-score labels start hidden until
		/// SetScore picks one.
		/// </summary>
		public void Awake()
		{
			m_soundManager = GameObject.Find("SoundManager");
			m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
			m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
			m_arrivalControl = Camera.main.gameObject.GetComponent<ArrivalControl>();
			m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
			m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();
			m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();

			GameObject homeFrontCanvasGO = GameObject.Find("HomeFrontCanvas");
			m_itemControl = homeFrontCanvasGO.GetComponent<ItemControl>();

			GameObject gameEndFrontGO = GameObject.FindWithTag ("GameEndFront");
            m_scoreText = gameEndFrontGO.transform.Find("ScoreText").GetComponent<Text>();
            m_bestScoreText = gameEndFrontGO.transform.Find("BestScoreText").GetComponent<Text>();
            m_coinText = gameEndFrontGO.transform.Find("CoinText").GetComponent<Text>();
            m_bestScoreLabel = gameEndFrontGO.transform.Find("BestScoreLabel").GetComponent<Image>();
            m_newBestScoreLabel = gameEndFrontGO.transform.Find("NewBestScoreLabel").GetComponent<Image>();
		
			m_bestScoreLabel.enabled = false;
			m_newBestScoreLabel.enabled = false;

			m_ADCAdManager = gameObject.GetComponent<ADCAdManager>();

            IsReady_Score();
			Advertisement.Initialize( SingletonMonoBehaviour<Util>.Instance.UNITYADS_ID, false );

			// GameObject.Find only sees active objects, so PremiumButton must be active in the
			// scene when Awake runs.
			GameObject.Find ("PremiumButton").SetActive (false);

		}
		
		//------------------- スコアセット
		public void SetScore(int score, int hiscore, int coin, bool newRecord) {
			
			if (newRecord == true) {
				m_newBestScoreLabel.enabled = true;
				m_bestScoreLabel.enabled = false;
			} else {
				m_bestScoreLabel.enabled = true;
				m_newBestScoreLabel.enabled = false;
			}

			m_scoreText.enabled = true;
			m_bestScoreText.enabled = true;

			m_scoreText.text = score.ToString();
			m_bestScoreText.text = hiscore.ToString();
			m_coinText.text = coin.ToString();
			
			// A coin count of 0 still starts SetBonus; its loop is skipped and it goes straight to
			// the best-score check.
			if (coin >= 0) {
				StartCoroutine("SetBonus");
			}
		}

		//------------------- コインをスコアに足し込み
		private IEnumerator SetBonus() {

			int bonus = int.Parse (m_coinText.text);
			int score = int.Parse (m_scoreText.text);
			int bestScore = int.Parse (m_bestScoreText.text);
			
			yield return new WaitForSeconds (0.8f);

			//------- ボーナスが加算されてく演出
			while (bonus > 0) {
				score++;
				bonus--;
				m_scoreText.text = score.ToString();
				m_coinText.text = bonus.ToString();
				yield return new WaitForSeconds (0.05f);
			}
			score = int.Parse (m_scoreText.text);

			//------- ベスト更新チェック
			if (score > bestScore) {
				m_newBestScoreLabel.enabled = true;
				m_bestScoreLabel.enabled = false;
				m_bestScoreText.text = score.ToString();
				m_arrivalControl.SetBestScore(score);
			} else {
				m_bestScoreLabel.enabled = true;
				m_newBestScoreLabel.enabled = false;
			}
		}

		//------------------- ボタン
		public void OnBackButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			// The coroutine is started on GameControl, so it runs on that component rather than on
			// this panel.
			m_gameControl.StartCoroutine ("OnScoreEnd");
		}

		public void OnShareButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			OnPushShare();
		}
		public void OnTitleBack() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGMRhythm");
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title",0.4f);
		}
		
		public void OnLeaderBoard() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			SocialPlayManager.Instance.ShowLeaderBoardUI(0);
		}
		
		public void OnAchievement() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			SocialPlayManager.Instance.ShowAchievementsUI();
		}





		public void AdBtn(){
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			AddPoint();
		}


		public void OnStorePopup(){
			FlurryManager.logEvent ("Premium_Plus_Result");
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			string storeURL = SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL;
			Application.OpenURL(storeURL);
		}


		/// <summary>
		/// Checks ZONE_KEY2, the same zone Show_Score plays.
		/// </summary>
		public bool IsReady_Score()
        {
            return ADCAdManager.IsVideoAvailableByZoneKey(ZONE_KEY2);
           
        }


        public void Show_Score()
        {
            // The handler is registered per show and removed in OnVideoFinished, so handlers do
            // not pile up across repeated shows.
            ADCAdManager.AddOnV4VCResultMethod(OnVideoFinished);
            ADCAdManager.ShowVideoAdByZoneKey(ZONE_KEY2, false, false);
        }

        /// <summary>
        /// Unregisters first whatever the result, then restarts the endless BGM; the reward is
        /// granted only when success is true.
        /// </summary>
        public void OnVideoFinished(bool success, string name, int amount)
        {
			ADCAdManager.RemoveOnV4VCResultMethod(OnVideoFinished);
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessBGM",true);

			if (success)
				AddPoint();
        }


		/// <summary>
		/// Adds 50 both to the run's coin points on ScoreControl and to the CoinControl total.
		/// NoAdBtn is hidden so the offer cannot be tapped again from that button.
		/// </summary>
		public void AddPoint(){

			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			GameObject.Find ("NoAdBtn").SetActive (false);
            StartCoroutine("AdPointAnimation");
            AdPoint.SetActive(true);
            AdPointEffect.SetActive(true);
			m_scoreControl.m_GetCoinPoint += 50;
			m_coinControl.AddCoin(50);
		}

        public IEnumerator AdPointAnimation()
        {
            yield return new WaitForSeconds(1.3f);
            AdPoint.SetActive(false);
            AdPointEffect.SetActive(false);
        }

		//------------------- シェアボタン
		public void OnPushShare()
		{
			StartCoroutine(Share());
		}
		
		//シェア画面の生成
		private IEnumerator Share()
		{
			Application.CaptureScreenshot("screenShot.png");
			yield return new WaitForEndOfFrame();
			string message = "Score : " + m_scoreText.text + " " + "#CubicTourPlus" + " ";
			string url = SingletonMonoBehaviour<Util>.Instance.STORE_URL;
			string texture_url = Application.persistentDataPath + "/" + "screenShot.png";
			SocialConnector.Share(message, url,texture_url);
		}
	}
}
