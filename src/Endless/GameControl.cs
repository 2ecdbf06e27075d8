/*
 * Runs one endless game of matching a rotated target to goal targets along a runway. A status
 * field moves from home to game to game end and back, and a coroutine for each phase moves the
 * camera, fades the canvas groups and builds or tears down scene objects. During a run,
 * TargetClear, TargetSkip and TargetFailed break the current goal box, add one glass panel to the
 * runway and spawn the next goal target. Clear counts raise the block level and step the camera
 * speed, and combo state switches fever mode on and off. Failures use up lives until OnGameOver
 * turns score and bonus into coins and sets up the result screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace Endless
{
	/// <summary>
	/// Awake fetches MapControl, CheckClear, CameraControl, InputControl, ArrivalControl,
	/// ComboControl, CoinControl, TutorialFinger and EFMystControl from this same GameObject, so
	/// they must all sit beside this component.
	/// </summary>
	public class GameControl : MonoBehaviour {

		/// <summary>
		/// m_status starts as STAT_NULL, the enum's zero value, until a phase coroutine sets it;
		/// OnStageStart and OnScoreEnd read it to ignore a repeated call.
		/// </summary>
		public enum GameStatus
		{
			STAT_NULL,
			STAT_HOME,
			STAT_GAME,
			STAT_GAMEEND
		}

		public const int STAGE_MAX = 1;
		/// <summary>
		/// Sets how many panels CreateGlass places on GoalTargetBox1 to GoalTargetBox10, and the
		/// base index for boxes added one at a time. It is also the score threshold in
		/// CheckShowADBtn and the multiplier in the clear-panel analytics event.
		/// </summary>
		public const int GLASS_MAX = 10;
		/// <summary>
		/// Field of view used while on the runway; OnGameOver sets 60 for the home view.
		/// </summary>
		public const int STAGE_FIELD_OF_VIEW = 50;

		/// <summary>
		/// Index into CAMERA_SPEED_UP, kept at or below its last index; EFMystControl gets this
		/// value plus one outside fever.
		/// </summary>
		private int m_speedUpCount;
		/// <summary>
		/// Read by TargetClear at every CAMERA_SPEED_UP_COUNT-th clear, so it needs at least one
		/// element before the first speed step.
		/// </summary>
		public float [] CAMERA_SPEED_UP;

		public int LIFE_MAX = 3;
		public int NORMAL_SPEED = 4;
		public int FEVER_SPEED = 24;
		public int HIGH_SPEED = 40;
		/// <summary>
		/// Length in seconds of the spin in OnFeverRotation.
		/// </summary>
		public float FEVER_ROTATE_TIME = 0.6f;
		public float GAIN_COIN_RATE = 0.01f;
		public int GAIN_COIN_MIN = 10;
		public int GAIN_COIN_MAX = 1000;
		/// <summary>
		/// Used as a modulus in TargetClear, so it must not be zero, or the % throws
		/// DivideByZeroException.
		/// </summary>
		public int CUBE_UP_COUNT = 3;
		/// <summary>
		/// Also used as a modulus in TargetClear; zero would throw there too.
		/// </summary>
		public int CAMERA_SPEED_UP_COUNT = 6;
		
		private int feverRotateCount;
		private int feverRotateIndex = 0;
		private Vector3 [] feverRotateArray;
		
		[HideInInspector]
		public float ZeroThrehold = 10f;
		
		public float feverRotateTime = 0.15f;
		public float feverRotateWaitInterval = 0.08f;
		
		/// <summary>
		/// PlayerPrefs key holding how many result screens passed the score threshold since NoAdBtn
		/// was last shown.
		/// </summary>
		public string AdBtnCountKey = "AdWatchCountKey";
		
		/// <summary>
		/// Overwritten from PlayerPrefs on every CheckShowADBtn call, so its inspector value only
		/// lasts until the first game over.
		/// </summary>
		public int m_AdBtnCount = 0;
		
		public GameObject m_glassPrefab;
		/// <summary>
		/// The goal target of the current box; TargetClear and DecreaseBlock return early while it
		/// is null, and OnGameOver destroys it.
		/// </summary>
		private GameObject m_goalTargetGO;
		/// <summary>
		/// The player-rotated target. The camera follows it, and it is rebuilt whenever the block
		/// level changes.
		/// </summary>
		private GameObject m_rotateTargetGO;
		/// <summary>
		/// Child of m_rotateTargetGO; its active state tells whether fever visuals are on, and
		/// TargetClear, TargetFailed and OnStartFever test it.
		/// </summary>
		private GameObject m_rotateFeverGO;
		/// <summary>
		/// Collects every panel made by CreateGlass and CreateBlockOneMore so DestroyGlass can
		/// destroy them.
		/// </summary>
		private List<GameObject> glasses = new List<GameObject>();
		private int m_nextStage;
		private int m_lifeCount;
		private int m_clearCount;
		/// <summary>
		/// Chooses the goal prefab through SetGoalPrefabWithNumber; it goes up every CUBE_UP_COUNT
		/// clears and down in DecreaseBlock, never below 0.
		/// </summary>
		private int m_blockLevel;
		/// <summary>
		/// Counts the panels added past GLASS_MAX in this run; it names the next added box and
		/// drives ClearAddedBlocks.
		/// </summary>
		private int m_usedBlockCount;

		private GameStatus m_status;

		private MapControl m_mapControl;
		private CheckClear m_checkClear;
		private CameraControl m_cameraControl;
		private InputControl m_inputControl;
		private ArrivalControl m_arrivalControl;
		private TutorialFinger m_finger;
		private ItemControl m_itemControl;
		private CoinControl m_coinControl;
		private ComboControl m_comboControl;
		
		private HomeFrontCanvasControl m_homeFrontControl;
		private GameFrontCanvasControl m_gameFrontControl;
		private GameEndFrontCanvasControl m_gameEndFrontControl;
		private CanvasGroupFade m_homeFrontGroup;
		private CanvasGroupFade m_homeBackGroup;
		private CanvasGroupFade m_gameFrontGroup;
		private CanvasGroupFade m_gameEndFrontGroup;
		private EFMystControl m_EFMystControl;
		
		private readonly Vector3 flameInitPosition = new Vector3(0, 150, -150);
		/// <summary>
		/// Height per step that Start adds to the camera's home Y.
		/// </summary>
		private readonly float flameHeight = 300;
		/// <summary>
		/// Start uses this as the downward magnitude of Physics.gravity.
		/// </summary>
		private readonly float gravity = 100;
		
		/// <summary>
		/// Set through ItemDoublePtn; when true, TargetClear shows the DoublePointsControl effect
		/// on each cleared box.
		/// </summary>
		private bool m_itemDoublePtn = false;
		
		/// <summary>
		/// Is 0 or 1. LifeUp sets it, SetLife adds it to LIFE_MAX, the life-image names in
		/// TargetFailed use it, and OnGameOver resets it, so the extra life lasts for one run only.
		/// </summary>
		public int LIFE_UP = 0;
		
		public bool isPose = false;
		
		/// <summary>
		/// True only while OnPostCardView is moving the camera to the runway start.
		/// </summary>
		public bool isMovingToPostCard = false;
		
		private AdMobManager m_AdMobManager;

		private GameObject zodiacImageRaycaster;
		private GameObject zodiacImageCanvas;
		private UnityEngine.UI.Button playButton;
		
		/// <summary>
		/// When set, OnFeverRotation stops its spin loop early; OnStageStart clears it for each
		/// run.
		/// </summary>
		public bool isPushBackButton = false;
		
		/// <summary>
		/// Fetched in Awake and hidden when the game-end screen fades in.
		/// </summary>
		public GameObject efSmash = null;

		/// <summary>
		/// Awake runs before Start, so every reference is ready when Start builds the map and sets
		/// up the UI. A missing named object or tag makes the chained GetComponent throw here.
		/// </summary>
		private void Awake(){

			// コンポーネント取得
			m_mapControl = GetComponent<MapControl>();
			m_checkClear = GetComponent<CheckClear>();
			m_cameraControl = GetComponent<CameraControl>();
			m_inputControl = GetComponent<InputControl>();
			m_arrivalControl = GetComponent<ArrivalControl>();
			m_comboControl = GetComponent<ComboControl>();
			m_coinControl = GetComponent<CoinControl>();
            m_finger = GetComponent<TutorialFinger>();
			
			m_EFMystControl = GetComponent<EFMystControl>();

			m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
			m_gameFrontControl = GameObject.Find("GameFrontCanvas").GetComponent<GameFrontCanvasControl>();
			m_gameEndFrontControl = GameObject.Find("GameEndFrontCanvas").GetComponent<GameEndFrontCanvasControl>();
			// ItemControl is read from the HomeFrontCanvas object itself, not from this
			// GameObject.
			m_itemControl = m_homeFrontControl.GetComponent<ItemControl>();
			m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();

            m_homeFrontGroup = GameObject.FindWithTag("HomeFront").GetComponent<CanvasGroupFade>();
			m_homeBackGroup = GameObject.FindWithTag("HomeBack").GetComponent<CanvasGroupFade>();
			m_gameFrontGroup = GameObject.FindWithTag ("GameFront").GetComponent<CanvasGroupFade>();
			m_gameEndFrontGroup = GameObject.FindWithTag ("GameEndFront").GetComponent<CanvasGroupFade>();
			
			zodiacImageRaycaster = GameObject.Find("RayCasterForZodiacImage");
			zodiacImageCanvas = GameObject.Find("ZodiacImageCanvas");
			
			playButton = GameObject.FindWithTag("PlayButton").GetComponent<UnityEngine.UI.Button>();

			// 速度UP初期化
			m_speedUpCount = 0;

			// 回転ターゲット仮生成(カメラ用)
			PreCreateRotateTarget();
			
			// PreCreateRotateTarget above needs m_mapControl and m_cameraControl, which is why it
			// runs after the lookups. EF_Smash must be a direct child of this transform.
			efSmash = transform.FindChild("EF_Smash").gameObject;
		}
		
		
		private void Start() {
			
			// 残機
			m_lifeCount = LIFE_MAX;
			
			// 初期ステージ
			m_nextStage = 1;
			
			// マップ生成
			m_mapControl.CreateMap();

			// 重力加速度設定
			Physics.gravity = new Vector3(0, -gravity, 0);

			// フロントGUIボタン非表示
			m_gameFrontGroup.gameObject.SetActive(false);
			m_gameEndFrontGroup.gameObject.SetActive(false);

			// カメラ表示位置初期化
			float addY = flameHeight * Mathf.Min(Mathf.Floor(m_nextStage / 4), 10);
			// m_nextStage / 4 is integer division, so with m_nextStage 1 addY is flameHeight * 0 =
			// 0 and HomeY equals initPosition.y. The Min cap limits the raise to ten steps, at
			// most 3000.
			m_cameraControl.HomeY = m_cameraControl.initPosition.y + addY;
			
			// ボックスアイテムの非表示解除
			m_itemControl.RefreshItemButtons();
		}

		/// <summary>
		/// The bonus only takes effect at the next SetLife, when OnStageStart gives LIFE_MAX + 1
		/// lives.
		/// </summary>
		public void LifeUp()
		{
			LIFE_UP = 1;
		}
		
		/// <summary>
		/// Waits for the one-second MoveToHome to finish before marking the status as home.
		/// </summary>
		private IEnumerator OnGameStart()
		{
			// カメラをホームに移動
			yield return m_cameraControl.StartCoroutine("MoveToHome", 1.0f);

			// ステータス変更
			m_status = GameStatus.STAT_HOME;
		}
		
		/// <summary>
		/// The home buttons are disabled before the duplicate-start check, so a second call made
		/// while a run is active exits and leaves them disabled until the first call reaches
		/// ButtonsMakeAble at its end.
		/// </summary>
		private IEnumerator OnStageStart()
		{
			isPushBackButton = false;

			// ゲーム開始の時はホームボタンを非アクティブにして、
			// 他はゲーム開始ボタンを非アクティブにして
			// ボタンをタップしても二度開始されないようにする
			m_homeFrontControl.ButtonsMakeUnable();

			// 二重起動防止
			if(m_status == GameStatus.STAT_GAME)
				yield break;

			// ステータス変更
			m_status = GameStatus.STAT_GAME;
			// Hidden for the run; HomeFadeIn turns it back on.
			zodiacImageCanvas.SetActive(false);

			HomeFadeOut();
			
			// ガラス生成
			CreateGlass();
			
			// クリア数クリア
			m_clearCount = 0;
			// Resetting here makes CreateBlockOneMore number new boxes from GLASS_MAX again. The
			// previous run's added boxes were already removed in OnScoreEnd, using the old count.
			m_usedBlockCount = 0;
			
			// コインのセーブ
			m_coinControl.SaveCoin();
			
			m_gameFrontControl.FlurryCheckBoxItem();
			
			Text clearCountText = m_gameFrontGroup.gameObject.transform.Find ("ClearCountText").gameObject.GetComponent<Text>();
			clearCountText.text = m_clearCount.ToString();

			var cProcessbar = m_gameFrontGroup.gameObject.transform.Find ("ClearProgressBar").gameObject.GetComponent<ClearProgressBar>();
			// With zero clears the bar starts at 0 of its three steps.
			cProcessbar.SetProgress(m_clearCount%3);

			// The rotate target from PreCreateRotateTarget was also built at level 0, so the
			// prefab and the level agree at the start.
			m_blockLevel = 0;
			m_speedUpCount = 0;
			
			SoundManager.Instance.FadeIn("endlessBGMRhythm");

			// カメラをステージ開始位置に移動
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(
				m_mapControl.StartPosition(),
				m_mapControl.StartCameraRotation(),
				2.0f
			));

			// 回転ターゲットをステージ開始位置に移動
			SetRotateTargetPosition(Vector3.zero);

			// クリア判定の基準変更
			m_checkClear.Reset();

			// クリアターゲット生成
			CreateGoalTarget(m_checkClear.GetClearRotation());
			
			// カメラ視野角リセット
			Camera.main.fieldOfView = STAGE_FIELD_OF_VIEW;
			
			// MoveFor receives the forward vector of the start rotation and is started by name so
			// OnGameOver can stop it by name.
			m_cameraControl.StartCoroutine("MoveFor", (m_mapControl.StartRotation() * new Vector3(0.0f, 0.0f, 1.0f)));
			
			// カメラスピードリセット
			m_cameraControl.InitSpeed();
			
			// フリック開始
			m_inputControl.StartCoroutine("OnStartRotationInput");
			
			// アイテム設定
			m_gameFrontControl.SetBoxItems();

			// The game HUD fades in only after the camera has reached the runway start and the
			// goal target exists.
			GameFadeIn();
			
			// SetLife overwrites the LIFE_MAX value from Start with LIFE_MAX + LIFE_UP.
			SetLife();
			m_arrivalControl.StartStage();
			m_comboControl.StartStage();
			
			// Buttons disabled at the top are enabled again once setup is done.
			m_homeFrontControl.ButtonsMakeAble();
		}

		/// <summary>
		/// Started by name from TargetFailed when the last life is lost.
		/// </summary>
		private IEnumerator OnGameOver()
		{
			// ステータス変更
			m_status = GameStatus.STAT_GAMEEND;
			
			CheckItemShowing();
			
			m_arrivalControl.EndStage();
			m_comboControl.EndStage();
			
			// カメラスピード初期化
			m_cameraControl.InitSpeed();
			// Stopped by name, so it only ends a KeepScore coroutine that was started by name.
			m_arrivalControl.StopCoroutine("KeepScore");

            // クリア情報リセット
			m_rotateTargetGO.SendMessage("ChangeLayerToDefault");
			// Resets the target index and clear reference so the next run starts from the first
			// box.
			m_mapControl.ResetTargetIndex();
			m_checkClear.Reset();
			
			// フリック終了
			m_inputControl.StopCoroutine("OnStartRotationInput");
			// Ends the forward camera motion started in OnStageStart.
			m_cameraControl.StopCoroutine("MoveFor");

			// カメラ視野角をホームに合わせる
			Camera.main.fieldOfView = 60f;
			
			// BGM停止
			SoundManager.Instance.FadeOut("endlessBGMRhythm");

			// モノメリを集める
			m_EFMystControl.SetEffect(1);
			
			// オブジェクト消去
			Destroy(m_goalTargetGO);
			// Destroy takes effect at the end of the frame. OnScoreEnd later builds a fresh rotate
			// target through PreCreateRotateTarget.
			Destroy(m_rotateTargetGO);

			// The HUD group only fades here and stays active until GameEndFadeIn deactivates it.
			GameFadeOut();
			
			// The one-second pause lets the fades and the effect play before the score is paid
			// out.
			yield return new WaitForSeconds(1);
			
			// スコアを換金
			int score = m_arrivalControl.Score;
			m_coinControl.AddCoin(score);
			int coin = m_arrivalControl.Bonus;
			// Both the score and the bonus are added to coins, and their sum is sent to the
			// leaderboard below.
			m_coinControl.AddCoin(coin);
			
			// score / 10 is integer division, so a score of 37 gives 3, times GLASS_MAX 10 gives
			// 30, and the event is named Plus_Clear_Panel_30.
			int clearPanel = Mathf.FloorToInt(score / 10) * GLASS_MAX;
			FlurryManager.logEvent("Plus_Clear_Panel_" + clearPanel.ToString());
			
			// ランキングにスコア送信
			SocialPlayManager.Instance.ReportScore(0, score + coin, null);

			// スコアエンド画面に結果表示
			m_gameEndFrontControl.SetScore(score, m_arrivalControl.HiScore, coin, m_arrivalControl.NewRecord);
			// Button visibility is set before GameEndFadeIn so the screen never appears with the
			// wrong buttons.
			CheckShowADBtn();
			
			GameEndFadeIn();
			
			// Cleared so the extra life from LifeUp does not carry over to the next run.
			LIFE_UP = 0;
			
			// ボックスアイテムの非表示解除
			m_homeFrontControl.ReOnItem4();
		}
		
		/// <summary>
		/// Destroys the first active object named ItemMeteorParticle, if any; other objects with
		/// the same name stay.
		/// </summary>
		private void CheckItemShowing()
		{
			if(GameObject.Find("ItemMeteorParticle") != null)
			{
				var effectObj = GameObject.Find("ItemMeteorParticle").gameObject;
				Destroy(effectObj);
			}
		}

		/// <summary>
		/// Two calls in a row run once, because the first call sets STAT_HOME before it yields.
		/// </summary>
		private IEnumerator OnScoreEnd()
		{
			// ダブルクリック対策
			if(m_status == GameStatus.STAT_HOME)
				yield break;

			// ステータス変更
			m_status = GameStatus.STAT_HOME;

			GameEndFadeOut();
			
			// カメラをホームに移動
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(), m_mapControl.StartRotation(), 1.0f));
			// The camera first goes back to the runway start pose, then to home, one second each.
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveToHome(1.0f));

			// 回転ターゲットを再生成
			PreCreateRotateTarget();

			// Brings back the object disabled elsewhere while the post-card view is shown.
			zodiacImageRaycaster.SetActive(true);
			
			m_itemControl.DestroyBoxItems();
			
			// The home UI fades in first; the run's panels and added boxes are destroyed right
			// after, in the same frame.
			HomeFadeIn();
			
			// ガラスの掃除
			DestroyGlass();
			
			// 板の掃除
			ClearAddedBlocks();
		}

		/// <summary>
		/// Started by name from TargetClear when fever begins, and stopped by name in TargetClear
		/// and StopFever, which ends the wait below early.
		/// </summary>
		private IEnumerator OnStartFever() {
			
			// スピードUP(ワープ)
			m_cameraControl.SetFeverSpeed();
			// Fever uses EFMystControl effect 0, while normal play uses m_speedUpCount + 1.
			m_EFMystControl.SetEffect(0);
			
			SoundManager.Instance.Play("endlessFeverBGM", true, false, 1f);
			SoundManager.Instance.Stop("endlessBGM", true);
			SoundManager.Instance.Stop("endlessBGMRhythm", true);

			
			// チュートリアル設定
			if(PlayerPrefs.GetInt("FeverTutorial") == 0)
			{
				// PlayerPrefs.GetInt returns 0 for a missing key, so the tutorial runs on the
				// first fever only and then stores 1.
				yield return new WaitForSeconds(0.8f);
				m_finger.SendMessage("FeverUp");
				yield return m_inputControl.StartCoroutine("OnFeverTutorial");
				m_finger.SendMessage("StopFeverUp");
				PlayerPrefs.SetInt("FeverTutorial", 1);
				yield return null;
			}
			
			// The FEVER_TIME wait starts only after any tutorial, so the first fever lasts longer.
			yield return new WaitForSeconds(ComboControl.FEVER_TIME);


			// If fever already ended during the wait, nothing is restored here; TargetClear or
			// StopFever handled it.
			if(m_comboControl.IsFever()) {
				m_comboControl.changeComboBackImage();

				// 速度を戻す
				m_cameraControl.SetNormalSpeed();
				
	
				// Puts back the effect for the current speed step after fever's effect 0.
				m_EFMystControl.SetEffect(m_speedUpCount + 1);

				if(m_rotateFeverGO.activeSelf){
					m_rotateFeverGO.SetActive(false);
					
					SoundManager.Instance.Stop("endlessFeverBGM", true);
					SoundManager.Instance.Play("endlessBGM", true, false, 1f);
					SoundManager.Instance.Play("endlessBGMRhythm", true, false, 1f);

				}			
			
			}
		}

		// サッと回転させるコルーチン
		private IEnumerator OnFeverRotation() {
			
			Vector3 startRot = m_rotateTargetGO.transform.eulerAngles;
			// Adding 720 to each axis gives two extra full turns per axis before landing. At half
			// of FEVER_ROTATE_TIME, for example 0.3 of 0.6 s, the angles are startRot + rotDiff /
			// 2.
			Vector3 rotDiff = (m_checkClear.GetClearRotation() - startRot) + new Vector3(720.0f, 720.0f, 720.0f);
			float startTime = Time.time;

			// If isPushBackButton is set, the loop ends with the target left mid-spin, and the
			// speed still switches to high.
			while(!isPushBackButton)
			{
				float timeDiff = Time.time - startTime;
				
				if(timeDiff < FEVER_ROTATE_TIME) {
					m_rotateTargetGO.transform.eulerAngles = startRot + (rotDiff) * (timeDiff / FEVER_ROTATE_TIME);
					yield return null;
				} else {
					// Snaps to the exact clear rotation so float drift from the interpolation does
					// not remain.
					m_rotateTargetGO.transform.eulerAngles = m_checkClear.GetClearRotation();
					break;
				}
			}
			
			// スピードを戻す
			m_cameraControl.SetHighSpeed();
		}
		
		// デバック用：サッと回転させるコルーチン
		private IEnumerator OnDebugRotation() {
			
			// Same spin as OnFeverRotation but fixed at 0.2 s, and it ends by restoring normal
			// speed.
			Vector3 startRot = m_rotateTargetGO.transform.eulerAngles;
			Vector3 rotDiff = (m_checkClear.GetClearRotation() - startRot) + new Vector3(720.0f, 720.0f, 720.0f);
			float startTime = Time.time;

			while(true)
			{
				float timeDiff = Time.time - startTime;
				
				if(timeDiff < 0.20f) {
					m_rotateTargetGO.transform.eulerAngles = (rotDiff) * (timeDiff / 0.2f);
					yield return null;
				} else {
					m_rotateTargetGO.transform.eulerAngles = m_checkClear.GetClearRotation();
					break;
				}
			}

			// スピードを戻す
			m_cameraControl.SetNormalSpeed();
		}
		// デバック用ここまで
		
		
		// ベクトルを90度単位に丸める
		private Vector3 NormalizeRotationVector3(Vector3 g_value){
			
			// Rounds each axis to the nearest multiple of 90 and maps it into 0 to 270. For (-95,
			// 44, 359), x gives -90 then 270, y gives 0, and z gives 360 then 0, so the result is
			// (270, 0, 0).
			Vector3 rot = g_value;
			rot.x = Mathf.Round(g_value.x / 90) * 90;
			rot.y = Mathf.Round(g_value.y / 90) * 90;
			rot.z = Mathf.Round(g_value.z / 90) * 90;
			rot.x = rot.x < 0 ? rot.x + 360 : rot.x;
			rot.y = rot.y < 0 ? rot.y + 360 : rot.y;
			rot.z = rot.z < 0 ? rot.z + 360 : rot.z;
			rot.x = rot.x == 360 ? 0 : rot.x;
			rot.y = rot.y == 360 ? 0 : rot.y;
			rot.z = rot.z == 360 ? 0 : rot.z;
			
			return rot;
		}

		// 距離を計算するのだ
		private int DistanceBetween2Rotation(Vector3 g_from, Vector3 g_to){

			// Adds up the per-axis angle gaps, counting a gap over 200 as 90 so 0 against 270 is
			// one step and not three, and returns the total in 90-degree steps. From (0, 90, 0) to
			// (270, 180, 0) the gaps are 90, 90 and 0, so the result is 2.
			float count = 0;
			float distance = 0;

			distance = Mathf.Abs(g_from.x - g_to.x);
			distance = distance > 200 ? 90 : distance;
			count += distance;

			distance = Mathf.Abs(g_from.y - g_to.y);
			distance = distance > 200 ? 90 : distance;
			count += distance;

			distance = Mathf.Abs(g_from.z - g_to.z);
			distance = distance > 200 ? 90 : distance;
			count += distance;

			return Mathf.RoundToInt(count/90);
		}

		// ターゲットクリア時の処理
		public void TargetClear()
		{
			// クリアターゲットがなかった時は処理を抜ける
			if(m_goalTargetGO == null){
				// Returning here does nothing more: no score, no new panel and no new goal.
				return;
			}
			
			// クリアエフェクト
			m_goalTargetGO.SendMessage("StartEffect");
			
			// ターゲット取得
			GameObject successTargetGO = m_goalTargetGO.transform.parent.gameObject;

			// ターゲットを割る
			successTargetGO.GetComponent<BreakTarget>().BreakIt();

			// 衝突を無効
			successTargetGO.GetComponent<BoxCollider>().enabled = false;

			// ダブルスコアの時
			if(m_itemDoublePtn){
				// Shown only while the double-points item flag is set.
				var itemDoublePoints = m_gameFrontGroup.gameObject.transform.parent.Find("ItemDoublePoints").gameObject;
				if(itemDoublePoints != null)
					itemDoublePoints.GetComponent<DoublePointsControl>().ShowTargetSucessEffect(successTargetGO.transform);
			}

			// 次のターゲットを指定
			m_mapControl.IncrementTargetIndex();

			// コンボ加算
			m_comboControl.AddCombo();

			// Checked after AddCombo, so the clear that reaches the fever threshold already takes
			// the fever branch. In that branch the clear count, block level and speed steps do not
			// advance.
			if(m_comboControl.IsFever()) 
			{
				SoundManager.Instance.Play("endlessSkip", false, false, 1f);

				// ターゲットチェインの開始
				m_comboControl.TargetComboStart();

				// 速度を戻す
				m_cameraControl.SetNormalSpeed();
				
				// FEVERレイヤーを有効化
				if(!m_rotateFeverGO.activeSelf){
					// Fever effects and OnStartFever start only on entering fever, not on each
					// clear made during it.
					m_rotateFeverGO.SetActive(true);
					m_gameFrontControl.StartCoroutine("FeverStartEffect");
					StartCoroutine("OnStartFever");
				}
			}
			else 
			{
				// FEVERレイヤーを無効化
				if(m_rotateFeverGO.activeSelf){
					// A clear made after the combo drops out of fever ends the fever music and its
					// timer.
					m_rotateFeverGO.SetActive(false);
					SoundManager.Instance.Stop("endlessFeverBGM", true);
					SoundManager.Instance.Play("endlessBGM", true, false, 1f);
					SoundManager.Instance.Play("endlessBGMRhythm", true, false, 1f);

					// FEVERコルーチンを停止
					StopCoroutine("OnStartFever");
				}
				
				// クリア数加算
				m_clearCount += 1;
				
				// クリア数更新：テキスト
				Text clearCountText = m_gameFrontGroup.gameObject.transform.Find ("ClearCountText").gameObject.GetComponent<Text>();
				clearCountText.text = m_clearCount.ToString();
				// クリア数更新：プログレスバー
				var cProcessbar = m_gameFrontGroup.gameObject.transform.Find ("ClearProgressBar").gameObject.GetComponent<ClearProgressBar>();
				// The bar shows progress toward the next group of three clears; for example, the
				// fourth clear gives 4 % 3 = 1.
				cProcessbar.SetProgress(m_clearCount%3);

				
				// CUBE_UP_COUNTの倍数のときに回転ターゲットを大きくする
				if(m_clearCount%CUBE_UP_COUNT == 0) {
					// With CUBE_UP_COUNT 3, clears 3, 6 and 9 take the level to 1, 2 and 3, and
					// the target is rebuilt at its current position with the larger prefab.
					m_blockLevel++;
					RecreateRotateTarget();
				}
				
				// CAMERA_SPEED_UP_COUNTの倍数の時にカメラ速度アップ
				if(m_clearCount%CAMERA_SPEED_UP_COUNT == 0) {
					// At clear 6 with m_speedUpCount 0, CAMERA_SPEED_UP[0] is applied and the
					// index becomes 1. Once the index reaches the last element it stays there, so
					// later speed steps reuse the last value.
					m_cameraControl.IncleaseSpeed(CAMERA_SPEED_UP[m_speedUpCount]);
					m_speedUpCount += 1;
					m_speedUpCount = m_speedUpCount > CAMERA_SPEED_UP.Length-1 ? CAMERA_SPEED_UP.Length-1 : m_speedUpCount;
					m_EFMystControl.SetEffect(m_speedUpCount + 1);
				}
				
				//スピードを戻す
				m_cameraControl.SetNormalSpeed();
			}


			// スコア加算
			m_arrivalControl.AddScore();
			// Score, bonus display and score shot run in both the fever and normal branches.
			m_arrivalControl.ShowBonus();
			m_arrivalControl.StartCoroutine("ShootScore");
			
			// 壁を一枚追加
			CreateBlockOneMore();
			
			// 次のクリアターゲット生成
			CreateGoalTarget(m_checkClear.GetClearRotation());
		}

		// ターゲットスキップ時の処理
		public void TargetSkip()
		{
			// クリアエフェクト
			m_goalTargetGO.SendMessage("StartEffect");
			
			// ターゲット取得
			GameObject successTargetGO = m_goalTargetGO.transform.parent.gameObject;

			// ターゲットを割る
			successTargetGO.GetComponent<BreakTarget>().BreakIt();
			
			// 衝突を無効
			successTargetGO.GetComponent<BoxCollider>().enabled = false;

			// 次のターゲットを指定
			m_mapControl.IncrementTargetIndex();
			
			// 壁を一枚追加
			CreateBlockOneMore();

			
			// 次のクリアターゲット生成
			CreateGoalTarget(m_checkClear.GetClearRotation());
			
			// Unlike TargetClear, a skip changes no combo, clear count, score, block level or
			// speed step; it only advances to the next box.
			m_cameraControl.SetNormalSpeed();
			
			m_arrivalControl.StartCoroutine("ShootScore");

		}
	
		// ターゲット失敗時の処理
		public void TargetFailed()
		{
			// クリアエフェクト
			m_goalTargetGO.SendMessage("StartEffect");
			
			// 効果音
			SoundManager.Instance.Play("hit", false, false, 1f);

			// ターゲット取得
			GameObject failTargetGO = m_goalTargetGO.transform.parent.gameObject;
			
			// On failure the box's wall is destroyed instead of broken, and no score is added.
			BreakTarget scr = failTargetGO.GetComponent<BreakTarget>();
			
			// 失敗エフェクト
			scr.FailEffect();
			
			// 壁を壊す
			scr.DestroyWall();
			
			// 衝突を無効
			failTargetGO.GetComponent<BoxCollider>().enabled = false;

			// カメラスピードUP→DOWN
			m_cameraControl.SlowDownAndBackToNorm();
			
			// スピード戻る
			if(m_speedUpCount > 1)
			{
				// A speed index of 3 drops to 1, and 1 or 0 drops to 0. Only the index and the
				// effect change here; no CAMERA_SPEED_UP value is applied.
				m_speedUpCount = 1;
			}
			else
			{
				m_speedUpCount = 0;
			}
			
			m_EFMystControl.SetEffect(m_speedUpCount + 1);
			
			// FEVERレイヤーを無効化
			if(m_rotateFeverGO.activeSelf){
				// StopFever also sets Time.timeScale back to 1 and stops OnStartFever.
				StopFever();
			}

			// ライフ減少
			Transform downImage = m_gameFrontGroup.gameObject.transform.Find("LifeImage"+(LIFE_MAX+LIFE_UP)+"_"+m_lifeCount);
			// The image name uses the count before it goes down. With LIFE_MAX 3, LIFE_UP 0 and 3
			// lives, LifeImage3_3 is hidden and 2 lives remain.
			downImage.gameObject.SetActive(false);
			// At zero lives no new box or goal target is made, because OnGameOver tears the run
			// down.
			m_lifeCount -= 1;
			
			if(m_lifeCount <= 0) {
				// 残機切れゲームオーバー
				StartCoroutine("OnGameOver");
			} else {
				// 次のターゲットを指定
				m_mapControl.IncrementTargetIndex();
				
				// 壁を一枚追加
				CreateBlockOneMore();
				
				// 次のクリアターゲット生成
				CreateGoalTarget(m_checkClear.GetClearRotation());
			}
			
			// Runs on both the game-over path and the continue path.
			m_arrivalControl.StartCoroutine("ShootScore");
		}
		
		// FEVERを解除する
		public void StopFever(){
			
			// Sets Time.timeScale back to 1 so normal-speed play resumes.
			Time.timeScale = 1f;
			m_rotateFeverGO.SetActive(false);
			
			SoundManager.Instance.Stop("endlessFeverBGM", true);
			SoundManager.Instance.Play("endlessBGM", true, false, 1f);
			SoundManager.Instance.Play("endlessBGMRhythm", true, false, 1f);
			
			// FEVERコルーチンを停止
			StopCoroutine("OnStartFever");
		}
		
		/// <summary>
		/// Lowers the level but not below 0; for example, level 1 with num 3 gives 0. If a goal
		/// target exists, the rotate target is rebuilt with the smaller prefab and a new goal is
		/// made on the same box, since the target index is not advanced.
		/// </summary>
		public void DecreaseBlock(int num){
			
			// 板の減少数分だけBlockLevelを引く
			m_blockLevel -= num;
			
			if(m_blockLevel < 0){
				m_blockLevel = 0;
			}
			
			// クリアターゲットがなかったので、ここで処理を終わる
			if(m_goalTargetGO == null){
				return;
			}
			
			// クリアエフェクト
			m_goalTargetGO.SendMessage("StartEffect");

			// 回転ターゲットを再生成
			RecreateRotateTarget();
			
			// 次のクリアターゲット生成
			CreateGoalTarget(m_checkClear.GetClearRotation());
			
			//スピードを戻す
			m_cameraControl.SetNormalSpeed();
		}

		/// <summary>
		/// Hides the game and game-end groups at alpha 0 and fades both home groups in over one
		/// second; the home back group starts from alpha 0.
		/// </summary>
		private void HomeFadeIn()
		{
			m_gameFrontGroup.Alpha = 0.0f;
			m_gameFrontGroup.gameObject.SetActive(false);
			
			m_gameEndFrontGroup.Alpha = 0.0f;
			m_gameEndFrontGroup.gameObject.SetActive(false);
			
			m_homeFrontGroup.gameObject.SetActive(true);
			m_homeBackGroup.Alpha = 0.0f;
			m_homeBackGroup.gameObject.SetActive(true);
			m_homeFrontGroup.StartCoroutine("FadeIn", 1);
			m_homeBackGroup.StartCoroutine("FadeIn", 1);
			
			// 中心球
			GameObject centerCube = GameObject.Find("CenterCube");
			if(centerCube != null)
				iTween.FadeTo(centerCube, iTween.Hash("alpha", 0.7f,"time", 2.0f));
			
			// 十二星座
			zodiacImageCanvas.SetActive(true);
			// Every object tagged RotateZodiac fades to alpha 0.7 over two seconds.
			GameObject[] objs = GameObject.FindGameObjectsWithTag("RotateZodiac");
			foreach(var zodiacObj in objs)
			{
				iTween.FadeTo(zodiacObj, iTween.Hash("a", 0.7f,"time", 2.0f));
			}

			// ボックスアイテムの非表示解除
			m_itemControl.RefreshItemButtons();
		}
	
		private void HomeFadeOut()
		{
			// Stopping the running FadeIn coroutines first keeps them from competing with the
			// FadeOut.
			m_homeFrontGroup.StopCoroutine("FadeIn");
			m_homeBackGroup.StopCoroutine("FadeIn");
			m_homeFrontGroup.StartCoroutine("FadeOut", 1);
			m_homeBackGroup.StartCoroutine("FadeOut", 1);
			
			// 中心球
			GameObject centerCube = GameObject.Find("CenterCube");
			if(centerCube != null)
				iTween.FadeTo(centerCube, iTween.Hash("a", 0, "time", 2.0f));

			// 十二星座
			GameObject[] objs = GameObject.FindGameObjectsWithTag("RotateZodiac");
			foreach(var zodiacObj in objs)
			{
				iTween.FadeTo(zodiacObj, iTween.Hash("a", 0, "time", 2.0f));
			}
		}

		/// <summary>
		/// Home groups are switched off at once, not faded, since HomeFadeOut ran earlier in
		/// OnStageStart.
		/// </summary>
		private void GameFadeIn()
		{
			m_homeFrontGroup.gameObject.SetActive(false);
			m_homeBackGroup.gameObject.SetActive(false);
			
			m_gameFrontGroup.Alpha = 0.0f;
			m_gameFrontGroup.gameObject.SetActive(true);
			m_gameFrontGroup.StartCoroutine("FadeIn", 1);
		}
		
		private void GameFadeOut()
		{
			// Only fades the HUD; GameEndFadeIn later deactivates it.
			m_gameFrontGroup.StartCoroutine("FadeOut", 1);
		}

		private void GameEndFadeIn()
		{
			// Hides EF_Smash when the result screen appears.
			efSmash.SetActive(false);

			m_gameFrontGroup.gameObject.SetActive(false);
			
			m_gameEndFrontGroup.Alpha = 0.0f;
			m_gameEndFrontGroup.gameObject.SetActive(true);
			m_gameEndFrontGroup.StartCoroutine("FadeIn", 1);
		}
		
		private void GameEndFadeOut()
		{
			// Stops any unfinished FadeIn so it cannot fight the FadeOut.
			m_gameEndFrontGroup.StopCoroutine("FadeIn");
			m_gameEndFrontGroup.StartCoroutine("FadeOut", 1);
		}

		private void SetLife() {
			// Sets the count for a new run; TargetFailed lowers it by one per failure.
			m_lifeCount = LIFE_MAX+LIFE_UP;
			Transform lifeImage1 = m_gameFrontGroup.gameObject.transform.Find("LifeImage1_1");
			Transform lifeImage2 = m_gameFrontGroup.gameObject.transform.Find("LifeImage2_1");
			Transform lifeImage3 = m_gameFrontGroup.gameObject.transform.Find("LifeImage2_2");
			// Activates LifeImage{n}_1 through LifeImage{n}_n for n lives; with 4 lives that is
			// LifeImage4_1 to LifeImage4_4.
			for (int i = 1; i <= m_lifeCount; i++) m_gameFrontGroup.gameObject.transform.Find("LifeImage"+m_lifeCount+"_"+i).gameObject.SetActive(true);
			// At the base life count LifeImage1_1 is shown and LifeImage2_1 and LifeImage2_2 are
			// hidden; with the extra life it is the other way round.
			if(m_lifeCount == LIFE_MAX) {
				lifeImage1.gameObject.SetActive(true);
				lifeImage2.gameObject.SetActive(false);
				lifeImage3.gameObject.SetActive(false);
			} else {
				lifeImage1.gameObject.SetActive(false);
				lifeImage2.gameObject.SetActive(true);
				lifeImage3.gameObject.SetActive(true);
			}
		}


		// 回転ターゲットの仮生成 このターゲットは位置が変更されるだけで使われない
		private void PreCreateRotateTarget()
		{
			// 仮生成
			m_blockLevel = 0;
			// Resets the block level to 0, so the rotate target always starts with the smallest
			// prefab.
			m_mapControl.SetGoalPrefabWithNumber(m_blockLevel);
			// Made at z = -200, away from the runway; OnStageStart moves it to the origin.
			m_rotateTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), new Vector3(0, 0f, -200f), Quaternion.identity) as GameObject;
			
			// スケール変更
			m_rotateTargetGO.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
			
			// Rigidbodyアタッチ
			m_rotateTargetGO.AddComponent<Rigidbody>();
			m_rotateTargetGO.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;	// 離散的
			m_rotateTargetGO.rigidbody.useGravity = false;														// 重力を無効
			// All position and rotation axes are frozen, so physics never moves the body; the
			// Rigidbody and the radius-4 SphereCollider only take part in collision detection.
			m_rotateTargetGO.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
				| RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;				// 座標と回転を固定
			
			// 衝突判定を追加
			m_rotateTargetGO.AddComponent<SphereCollider>();
			m_rotateTargetGO.GetComponent<SphereCollider>().radius = 4.0f;
			
			// 回転キッチリ用スクリプトをアタッチ
			m_rotateTargetGO.AddComponent<RotationObject>();
			
			// 子のレイヤー設定してバウンディング
			m_rotateTargetGO.SendMessage("MoveChildrenToCenter");
			// The SetRotateTarget message goes to the components on this GameObject, so each of
			// them receives the new target.
			SendMessage("SetRotateTarget", m_rotateTargetGO);
			m_cameraControl.Target = m_rotateTargetGO;
			
			// FEVERエフェクトオブジェクト生成
			m_rotateFeverGO = Instantiate(m_mapControl.FeverTailEffectPrefab, new Vector3(0, 0f, -200f), Quaternion.identity) as GameObject;
			m_rotateFeverGO.transform.SetParent(m_rotateTargetGO.transform);
			m_rotateFeverGO.SetActive(false);
		}
		
		// 回転ターゲットの位置だけ移動
		private void SetRotateTargetPosition(Vector3 pos)
		{
			m_rotateTargetGO.transform.position = pos;
		}

		// 回転ターゲットを生成
		private void CreateRotateTarget(Vector3 pos)
		{
			// Unlike PreCreateRotateTarget, this keeps the current m_blockLevel and uses the given
			// position.
			m_mapControl.SetGoalPrefabWithNumber(m_blockLevel);
			m_rotateTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), pos, Quaternion.identity) as GameObject;
			
			// スケール変更
			m_rotateTargetGO.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

			// Rigidbodyアタッチ
			m_rotateTargetGO.AddComponent<Rigidbody>();
			m_rotateTargetGO.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;	// 離散的
			m_rotateTargetGO.rigidbody.useGravity = false;														// 重力を無効
			m_rotateTargetGO.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ
				| RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;				// 座標と回転を固定

			// 衝突判定を追加
			m_rotateTargetGO.AddComponent<SphereCollider>();
			m_rotateTargetGO.GetComponent<SphereCollider>().radius = 4.0f;
			
			// 回転キッチリ用スクリプトをアタッチ
			m_rotateTargetGO.AddComponent<RotationObject>();

			// 子のレイヤー設定してバウンディング
			m_rotateTargetGO.SendMessage("MoveChildrenToCenter");
			SendMessage("SetRotateTarget", m_rotateTargetGO);
			m_cameraControl.Target = m_rotateTargetGO;
			
			// FEVERエフェクトオブジェクト生成
			m_rotateFeverGO = Instantiate(m_mapControl.FeverTailEffectPrefab, pos, Quaternion.identity) as GameObject;
			m_rotateFeverGO.transform.SetParent(m_rotateTargetGO.transform);
			m_rotateFeverGO.SetActive(false);
		}

		// 回転ターゲット再生成
		private void RecreateRotateTarget()
		{
			// The position is read before Destroy so the new target appears at the same spot. The
			// fever child goes with the old target and is replaced by an inactive one.
			Vector3 targetPosition = m_rotateTargetGO.gameObject.transform.position;
			Destroy(m_rotateTargetGO);
			m_rotateTargetGO = null;
			
			CreateRotateTarget(targetPosition);
		}
		
		// クリアターゲット生成
		private void CreateGoalTarget(Vector3 rotation)
		{
			
			// 生成
			m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;
			
			// クリアエフェクト用コンポーネントアタッチ
			m_goalTargetGO.AddComponent<ClearEffect>();
			
			// 回転キッチリ用スクリプトをアタッチ
			m_goalTargetGO.AddComponent<RotationObject>();
			
			// Centres the children before the rotation is set, so the model turns about its
			// middle.
			m_goalTargetGO.SendMessage("MoveChildrenToCenter");
			// The rotation is set before the object is parented, and assigning transform.parent
			// keeps world rotation, so the goal keeps the world rotation from CheckClear.
			m_goalTargetGO.transform.eulerAngles = rotation;
			
			// 次のターゲットの子要素としてクリアターゲットを配置
			m_goalTargetGO.transform.parent = GameObject.Find("runway"+(m_mapControl.Stage + 1).ToString()).transform.FindChild("GoalTargetBox"+((m_mapControl.TargetIndex + 1).ToString())).transform;
			
			// ターゲットの位置・スケールを初期化
			m_goalTargetGO.transform.localPosition = new Vector3(0, 8f, -20f);
			// The parent is GoalTargetBox{TargetIndex+1} under runway{Stage+1}; with Stage 0 and
			// TargetIndex 0 that is runway1/GoalTargetBox1. The goal sits 8 units up and 20 back
			// inside the box, at three times scale.
			m_goalTargetGO.transform.localScale = new Vector3(3f, 3f, 3f);
			
			// 衝突判定
			m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => m_checkClear.Check();
			// The lambda reads m_checkClear only when BreakTarget calls it, so it always uses this
			// component's current CheckClear.
			m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();
		}

		// ガラスを生成
		private void CreateGlass()
		{
			// Fills GoalTargetBox1 to GoalTargetBox10 of the current runway, and turns each box's
			// collider back on after earlier runs.
			GameObject runway = GameObject.Find("runway"+(m_mapControl.Stage+1).ToString());
			for(int i=0; i < GLASS_MAX; i++)
			{
				GameObject glass = Instantiate(m_glassPrefab, Vector3.zero, Quaternion.identity) as GameObject;
				Transform targetBox = runway.transform.FindChild("GoalTargetBox"+(i+1).ToString());
				
				targetBox.GetComponent<BoxCollider>().enabled = true;
				glass.transform.parent = targetBox;
				glass.transform.localPosition = Vector3.zero;
				glass.transform.localEulerAngles = new Vector3(0f,0f,0f);
				glass.transform.localScale = new Vector3(2f,2.1f,83.3334f);
				glasses.Add(glass);
			}
		}
		
		// ガラスを一枚追加
		private void CreateBlockOneMore()
		{
			// The first added panel uses index 10 when GLASS_MAX is 10, the second 11, and so on.
			int newIndex = GLASS_MAX + m_usedBlockCount;
			GameObject glass = Instantiate(m_glassPrefab, Vector3.zero, Quaternion.identity) as GameObject;
			Transform targetBox = m_mapControl.CreateMapOneMore(newIndex);
			
			targetBox.GetComponent<BoxCollider>().enabled = true;
			glass.transform.parent = targetBox;
			glass.transform.localPosition = Vector3.zero;
			glass.transform.localEulerAngles = new Vector3(0f,0f,0f);
			glass.transform.localScale = new Vector3(2f,2.1f,83.3334f);
			glasses.Add(glass);
			
			m_usedBlockCount += 1;
		}

		// ガラスを削除
		private void DestroyGlass()
		{
			// Destroys each listed panel; panels whose box was already destroyed are gone already.
			for(int i=0; i < glasses.Count; i++)
			{
				Destroy(glasses[i]);
			}
		}

		// 使用したブロックを掃除
		private void ClearAddedBlocks()
		{
			// With two added panels this destroys Wall11, GoalTargetBox11, Wall12 and
			// GoalTargetBox12. GameObject.Find returns the first active match, so an inactive one
			// is not found.
			for(int i=0; i<m_usedBlockCount; i++)
			{
				int createdIndex = GLASS_MAX + i;
				Destroy(GameObject.Find("Wall"+(createdIndex+1).ToString()));
				Destroy(GameObject.Find("GoalTargetBox"+(createdIndex+1).ToString()));
			}
		}
		
		// スコアエンド画面に広告ボタンを出すかどうか
		private void CheckShowADBtn()
		{
			// A score below GLASS_MAX hides all three buttons and leaves the stored counter
			// unchanged.
			if(m_arrivalControl.Score < GLASS_MAX)
			{
				m_gameEndFrontGroup.transform.Find("AdBtn").gameObject.SetActive(false);
				m_gameEndFrontGroup.transform.Find("NoAdBtn").gameObject.SetActive(false);
				m_gameEndFrontGroup.transform.Find("PremiumButton").gameObject.SetActive(false);
			}
			else
			{
				
				m_AdBtnCount = PlayerPrefs.GetInt(AdBtnCountKey);
				// The counter goes up once per qualifying game. When the stored value has reached
				// ADD_COUNT_MOVI1, the next qualifying game resets it to 0 and is the only case
				// that shows NoAdBtn.
				if(m_AdBtnCount >= Util.Instance.ADD_COUNT_MOVI1)
				{
					PlayerPrefs.SetInt(AdBtnCountKey, 0);
					PlayerPrefs.Save();
					m_gameEndFrontGroup.transform.Find("AdBtn").gameObject.SetActive(false);
					m_gameEndFrontGroup.transform.Find("NoAdBtn").gameObject.SetActive(true);
					m_gameEndFrontGroup.transform.Find("PremiumButton").gameObject.SetActive(false);
				}
				else
				{
					PlayerPrefs.SetInt(AdBtnCountKey, m_AdBtnCount+1);
					PlayerPrefs.Save();
					m_gameEndFrontGroup.transform.Find("AdBtn").gameObject.SetActive(false);
					m_gameEndFrontGroup.transform.Find("NoAdBtn").gameObject.SetActive(false);
					m_gameEndFrontGroup.transform.Find("PremiumButton").gameObject.SetActive(false);
				}
			}
		}

		private IEnumerator SignalTargets() {
			m_finger.SendMessage("BlinkTarget");
			yield return null;
		}

		private IEnumerator SignalGoalTargets() {
            m_finger.SendMessage("BlinkGoalTarget");
            yield return null;
		}

		// 回転ターゲットの子要素を表示・非表示
		private void ToggleRotateTargets()
		{
			for(int i=0; i < m_rotateTargetGO.transform.childCount; i++)
			{
				// Flips each direct child's renderer, so two calls restore the first state.
				m_rotateTargetGO.transform.GetChild(i).renderer.enabled = !m_rotateTargetGO.transform.GetChild(i).renderer.enabled;
			}
			
		}

		// クリアターゲットの子要素を表示・非表示
		private void ToggleGoalTargets()
		{
			for(int i=0; i < m_goalTargetGO.transform.childCount; i++)
			{
				m_goalTargetGO.transform.GetChild(i).renderer.enabled = !m_goalTargetGO.transform.GetChild(i).renderer.enabled;
			}
		}
		
		
		// ポストカード閲覧中
		private IEnumerator OnPostCardView(int num)
		{
			m_homeFrontControl.ButtonsMakeUnable();
			
			HomeFadeOut();
			// The flag is true only for the two-second camera move.
			isMovingToPostCard = true;
			
			// カメラをステージ開始位置に移動
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(
				m_mapControl.StartPosition(),
				m_mapControl.StartCameraRotation(),
				2.0f
			));
			isMovingToPostCard = false;
			// カメラ視野角リセット
			Camera.main.fieldOfView = STAGE_FIELD_OF_VIEW;
			
			m_gameFrontControl.OnPostCardButton(true);
			m_gameFrontControl.OnPostCardShareButton(true);
			
			// The post-card name and the zodiac shown both come from the same number passed in.
			m_gameFrontControl.OnPostCardName(num);
			
			m_homeFrontGroup.gameObject.SetActive(false);
			m_homeBackGroup.gameObject.SetActive(false);

			m_comboControl.onZodiac(num);
			
			// Buttons disabled at the start stay off until the view is fully set up.
			m_homeFrontControl.ButtonsMakeAble();
		}
		
		// ポストカード閲覧終了
		private IEnumerator OnPostCardViewEnd()
		{
			m_gameFrontControl.OnPostCardButton(false);
			m_gameFrontControl.OnPostCardShareButton(false);
			
			m_gameFrontControl.OffPostCardName();
			
			m_comboControl.StartCoroutine("offZodiac");
			// The static flag is set before the camera moves home.
			RayCasterForZodiacImages.throwRayCast = true;
			
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(), m_mapControl.StartRotation(), 1.0f));
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveToHome(1.0f));
            // The home UI fades in only after both camera moves have finished.
            HomeFadeIn();
		}


		public int NextStage { get { return m_nextStage; } }
		public GameStatus Status { get { return m_status; } }
		public int ClearCount { get { return m_clearCount; } }
		/// <summary>
		/// Integer division: 7 clears give stage level 2.
		/// </summary>
		public int StageLevel { get { return Mathf.FloorToInt(m_clearCount / 3); } }
		/// <summary>
		/// The setter stores any value without the clamp at 0 that DecreaseBlock applies.
		/// </summary>
		public int BlockLevel { get { return m_blockLevel; } set {m_blockLevel = value; } }
		public GameObject RotateTarget { get {return m_rotateTargetGO; } }
		public bool ItemDoublePtn { set { m_itemDoublePtn = value; } }

	}
}
