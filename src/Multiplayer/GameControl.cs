/*
 * Runs one multiplayer round on a single GameObject, from the home view through play to game over.
 * Awake caches the sibling components and UI canvases, starts the guest-name display and builds
 * the rotate target early. OnStageStart uses playersCheck to set Players (the highest occupied
 * player slot, 0 to 4), then hides the unused frames and lays out one column of glass per player
 * colour, with the local player's colour in the centre. TargetClear, TargetSkip and TargetFailed
 * advance MapControl's target index, create the next goal target and report to GameNetHandle; when
 * the index reaches 12, isGameClear is set and ItemClear_Meteor hands off to GameCleared.
 * OnGameOver, OnScoreEnd and OnGameEnd tear the round down, and m_status keeps OnStageStart and
 * OnScoreEnd from running twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Endless;
using UnityEngine.UI;
using static Multiplayer.NetworkController;
using ExitGames.Client.Photon;
using System.Linq;


namespace Multiplayer
{
 /// <summary>
 /// Expects MapControl, CheckClear, CameraControl, InputControl, ScoreControl, CoinControl,
 /// TutorialFinger, GameNetHandle and EFMystControl on the same GameObject; Awake fetches them with
 /// GetComponent, and later code calls them without null checks.
 /// </summary>
 public class GameControl : MonoBehaviour
    {
        public const int STAGE_MAX = 1;
        /// <summary>
        /// Number of GoalTargetBox children per runway that every CreateGlass_* method fills
        /// (GoalTargetBox1 to GoalTargetBox13). ClearAddedBlocks also uses it as the offset where
        /// extra walls start, so its first index is Wall14.
        /// </summary>
        public const int GLASS_MAX = 13;
        /// <summary>
        /// Applied once the camera reaches the stage start position in OnStageStart; OnGameOver and
        /// OnStageClear put the field of view back to 60.
        /// </summary>
        public const int STAGE_FIELD_OF_VIEW = 50;

        #region const variables

        /// <summary>
        /// Start and SetLife reset m_lifeCount to this. With the value 1, the first TargetFailed or
        /// GameCleared drops lives to 0 and starts OnGameOver. Being public, the Inspector value
        /// wins over this initializer.
        /// </summary>
        public int LIFE_MAX = 1;

        public int NORMAL_SPEED = 4;
        public int FEVER_SPEED = 4;
        public int HIGH_SPEED = 4;
        public float FEVER_ROTATE_TIME = 0.6f;

        public float GAIN_COIN_RATE = 0.01f;
        public int GAIN_COIN_MIN = 10;
        public int GAIN_COIN_MAX = 1000;

        /// <summary>
        /// TargetClear raises m_blockLevel and rebuilds the rotate target each time m_clearCount is
        /// a multiple of this; with 3 that happens at clears 3, 6, 9 and so on.
        /// </summary>
        public int CUBE_UP_COUNT = 3;
        public int CAMERA_SPEED_UP_COUNT = 6;

        #endregion

        #region private variables

        /// <summary>
        /// Reset to 0 in Awake and OnStageStart. TargetFailed and GameCleared clamp it so that any
        /// value above 1 becomes 1 and anything else becomes 0.
        /// </summary>
        private int m_speedUpCount;
        public float[] CAMERA_SPEED_UP =
                {
                    3.0f,
                    5.0f,
                    7.0f,
                    9.0f,
                    11.0f,
                    12.0f,
                    13.0f,
                    13.5f
                };

        // 一般モードゲーム内変数
        [HideInInspector]
        public float ZeroThrehold = 10f;
        private int feverRotateCount;
        public float feverRotateTime = 0.15f;
        public float feverRotateWaitInterval = 0.08f;
        private int feverRotateIndex;
        private Vector3[] feverRotateArray;

        //プレハブ

        public GameObject m_glassPrefab;
        /// <summary>
        /// One glass prefab per player colour; the matching CreateGlass_* methods instantiate one
        /// copy into each of the GLASS_MAX goal boxes.
        /// </summary>
        public GameObject m_glassPrefab_White;

        public GameObject m_glassPrefab_Yellow;

        public GameObject m_glassPrefab_Red;

        public GameObject m_glassPrefab_Blue;

        public GameObject m_glassPrefab_Green;

        /// <summary>
        /// Every glass instantiated by a CreateGlass_* method is added here so that DestroyGlass
        /// can remove them all at the end of a stage or when scoring ends.
        /// </summary>
        private List<GameObject> glasses = new List<GameObject>();

        /// <summary>
        /// Set to 1 in Start and used only to compute the home camera height there.
        /// </summary>
        private int m_nextStage;
        /// <summary>
        /// Remaining lives in the current round; the LifeImage objects on the game canvas are
        /// numbered to match it.
        /// </summary>
        private int m_lifeCount;
        /// <summary>
        /// Targets cleared this round, reset at stage start. StageLevel divides it by 3, and it is
        /// sent to the network after each clear.
        /// </summary>
        private int m_clearCount;
        /// <summary>
        /// Reset to 0 at stage start; ClearAddedBlocks removes this many extra wall/box pairs.
        /// </summary>
        private int m_usedBlockCount;
        /// <summary>
        /// Selects the goal prefab through MapControl.SetGoalPrefabWithNumber. It starts at 1,
        /// rises every CUBE_UP_COUNT clears, and DecreaseBlock lowers it but not below 0.
        /// </summary>
        private int m_blockLevel = 1;
        /// <summary>
        /// Keeps OnStageStart from running while already in STAT_GAME and OnScoreEnd from running
        /// while already in STAT_HOME; it is STAT_NULL until OnGameStart or OnStageStart sets it.
        /// </summary>
        private GameStatus m_status;
        private MapControl m_mapControl;
        private CheckClear m_checkClear;
        private CameraControl m_cameraControl;
        private InputControl m_inputControl;
        private ScoreControl m_scoreControl;
        private TutorialFinger m_finger;
        private CoinControl m_coinControl;
        private GameNetHandle m_gameNetHandle;
        private ItemControl m_itemControl;

        /// <summary>
        /// The current goal shape, parented under the GoalTargetBox the player is heading for. Each
        /// CreateGoalTarget* call overwrites this reference, so TargetClear, TargetSkip and
        /// TargetFailed always act on the most recent one.
        /// </summary>
        private GameObject m_goalTargetGO;
        /// <summary>
        /// The player-rotated object, which is also the camera's target. OnGameOver destroys it,
        /// and OnScoreEnd builds a new one through PreCreateRotateTarget.
        /// </summary>
        private GameObject m_rotateTargetGO;
        /// <summary>
        /// Fever tail effect, parented to the rotate target and inactive when created; TargetFailed
        /// and GameCleared switch it off and restore the normal music if it is active.
        /// </summary>
        private GameObject m_rotateFeverGO;

        private HomeFrontCanvasControl m_homeFrontControl;
        private GameFrontCanvasControl m_gameFrontControl;
        private GameEndFrontCanvasControl m_gameEndFrontControl;

        /// <summary>
        /// Fade controllers for the home, in-game and game-end canvases; Awake finds them by tag,
        /// and the fade functions below switch between them.
        /// </summary>
        private CanvasGroupFade m_homeFrontGroup;
        private CanvasGroupFade m_gameFrontGroup;
        private CanvasGroupFade m_gameEndFrontGroup;
        private GameObject m_canvasGroupBlink;

        /// <summary>
        /// The constructor does nothing; all setup happens in Awake and Start, which Unity calls on
        /// the component.
        /// </summary>
        public GameControl(){

        }

        /// <summary>
        /// Found by object name in Awake only so that the banner ads can be hidden when this scene
        /// starts.
        /// </summary>
        private AdMobManager m_AdMobManager;

        private bool CubeUICheck;

        #endregion



        #region unity functions

        /// <summary>
        /// Runs before Start, so every reference cached here is ready when Start builds the map and
        /// hides the canvases.
        /// </summary>
        public void Awake()
        {
            // GetComponent returns null when a component is missing, and the first use of that
            // component later would then throw.
            m_mapControl = GetComponent<MapControl>();
            m_checkClear = GetComponent<CheckClear>();
            m_cameraControl = GetComponent<CameraControl>();
            m_inputControl = GetComponent<InputControl>();
            m_scoreControl = GetComponent<ScoreControl>();
            m_coinControl = GetComponent<CoinControl>();
            m_finger = GetComponent<TutorialFinger>();
            m_gameNetHandle = GetComponent<GameNetHandle>();
            m_EFMystControl = GetComponent<EFMystControl>();

            // GameObject.Find only returns active objects, so these canvases and BlinkGroup must
            // be active when Awake runs; Start deactivates the game and game-end canvases
            // afterwards.
            m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
            m_gameFrontControl = GameObject.Find("GameFrontCanvas").GetComponent<GameFrontCanvasControl>();
            m_gameEndFrontControl = GameObject.Find("GameEndFrontCanvas").GetComponent<GameEndFrontCanvasControl>();
            m_canvasGroupBlink = GameObject.Find("BlinkGroup").gameObject;
			m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
			print("hide banner");
			// Banner ads are hidden as soon as this scene starts.
			m_AdMobManager.HideAllBannerAd();
            // canvasgroup
            m_homeFrontGroup = GameObject.FindWithTag("HomeFront").GetComponent<CanvasGroupFade>();
            // FindWithTag also only sees active objects, so each tagged canvas group must be
            // active at Awake time.
            m_gameFrontGroup = GameObject.FindWithTag("GameFront").GetComponent<CanvasGroupFade>();
            m_gameEndFrontGroup = GameObject.FindWithTag("GameEndFront").GetComponent<CanvasGroupFade>();
            // The speed-up counter starts at zero for the home view.
            m_speedUpCount = 0;

            // Started by name so that OnStageStart can stop it with StopCoroutine("GuestView");
            // Unity's string overload only stops coroutines that were started by string.
            StartCoroutine("GuestView");
            // Builds the rotate target here so m_rotateTargetGO exists before OnStageStart moves
            // it and before OnGameOver sends it messages.
            PreCreateRotateTarget();
        }

        /// <summary>
        /// Sets the round's starting values, builds the map, sets gravity, hides the in-game
        /// canvases and computes the home camera height.
        /// </summary>
        public void Start()
        {
            // ゲーム内変数初期化
            m_lifeCount = LIFE_MAX;
            // Only the home camera height below reads this value.
            m_nextStage = 1;

            // マップ生成
            m_mapControl.CreateMap();
            // The two map corrections run right after CreateMap, so they work on the freshly built
            // map before anything else uses it.
            m_mapControl.MapCorrection10();
            m_mapControl.MapCorrection1();

            // 重力の設定
            Physics.gravity = new Vector3(0, -gravity, 0);
        

            // フロントキャンバスを一旦隠す
            m_gameFrontGroup.gameObject.SetActive(false);
            // Both in-game canvases start inactive; GameFadeIn and GameEndFadeIn reactivate them
            // when they are needed.
            m_gameEndFrontGroup.gameObject.SetActive(false);

            // ホーム内カメラ初期位置設定
            float height = flameHeight * Mathf.Min(Mathf.Floor(m_nextStage / 4f), 10);
            // CameraControl reads HomeY when it moves to the home view, as in OnGameStart's
            // MoveToHome.
            m_cameraControl.HomeY = m_cameraControl.initPosition.y + height;
        }

        #endregion



        #region state function

        /// <summary>
        /// Yielding a started coroutine waits for it to finish, so the status switches to STAT_HOME
        /// only after the camera has reached home.
        /// </summary>
        public IEnumerator OnGameStart()
        {
            // ホーム内カメラ初期位置へ移動
            yield return m_cameraControl.StartCoroutine("MoveToHome", 1f);
            // From here on OnScoreEnd treats the game as already at home and returns at once.
            m_status = GameStatus.STAT_HOME;
            
        }



        /*
         * 移動を開始
         * 
         */

        public IEnumerator OnStageStart()
        {
            // Guards against a second start while a round is running.
            if (m_status == GameStatus.STAT_GAME)
            {
                yield break;
            }
            // Set before the first yield, so a repeat call made during the camera move below exits
            // at the guard.
            m_status = GameStatus.STAT_GAME;

			/*
			 * disable button in homeview
			 */
            m_homeFrontControl.ButtonsMakeUnable();
			
			
            // Started as its own coroutine, so the home canvas fades out in parallel with the
            // camera move instead of delaying it.
            StartCoroutine(HomeFadeOut());

            // ゲーム内変数初期化
            m_clearCount = 0;
            // Per-round counters go back to their starting values; m_blockLevel 1 matches the
            // rotate target that PreCreateRotateTarget built.
            m_usedBlockCount = 0;
            // Kept in step with the pre-built rotate target, which was made at block level 1.
            m_blockLevel = 1;
            // The speed-up counter restarts for each round.
            m_speedUpCount = 0;

            //  Save Coin
            m_coinControl.SaveCoin();

            // ボックスの有効をチェック
            m_gameFrontControl.FlurryCheckBoxItem();

            // Moves the pre-built rotate target to its play position and announces it through
            // GameNetHandle; PreCreateRotateTarget does not announce it.
            SetCretaRotateTarget(new Vector3(0f, 0f, -200f));

            // The rhythm music fades in before the camera transition starts.
            SoundManager.Instance.FadeIn("endlessBGMRhythm");
			
			/*
			 * ここでカメラを回転・ON
			 */
            yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(), m_mapControl.StartCameraRotation(), 2f));

            // Applied only after the camera coroutine above has finished, so the field of view
            // changes once the camera is at the start position.
            Camera.main.fieldOfView = STAGE_FIELD_OF_VIEW;

            // カメラ移動
            
            /*
             *ここでカメラを前進
             */
            m_cameraControl.StartCoroutine("MoveFor", m_mapControl.StartRotation() * new Vector3(0f, 0f, 1f));
            // Camera speed is reset right after the forward movement starts.
            m_cameraControl.InitSpeed();
            
            // 入力開始
            m_inputControl.StartCoroutine("OnStartRotationInput");

            // ゲーム内キャンバス
            m_gameFrontControl.SetBoxItems();
            // The game canvas appears and the lives are refilled before the network start and the
            // timers.
            GameFadeIn();
            // Refills m_lifeCount to LIFE_MAX for the new round.
            SetLife();

            // ゲーム開始
            m_gameNetHandle.StartCoroutine("GameStart");

            // タイマー開始
            m_scoreControl.StartCoroutine("StopWatch");
            // Unpausing the timer also stops GuestView from rewriting names, since that loop only
            // writes while TimerPaused is true.
            m_scoreControl.TimerPaused = false;

//--------------------------突貫工事過ぎるマルチ仕様解除変数-----------------------------
            m_scoreControl.TimerPaused2 = false;
            // The extra pause flags on ScoreControl are cleared together with the first one, so
            // every per-slot stopwatch started below can run.
            m_scoreControl.TimerPaused3 = false;
            m_scoreControl.TimerPaused4 = false;
            m_scoreControl.TimerPaused5 = false;
            // Must run before everything below that switches on Players: the Move marker hiding,
            // FrameCorrection, MultiPlayerMode and the effect choice.
            playersCheck();
//-------------------------------------------------------------------------------------

            SynkCheck = true;
            // Players is the highest slot index, so Players + 1 is the player count; with Players
            // = 2 the logged event is "Multi_Play_3".
            FlurryManager.logEvent("Multi_Play_"+(Players+1));
            

            // All five NameCheck flags are cleared at the start of each round.
            NameCheck0 = false;
            NameCheck1 = false;
            NameCheck2 = false;
            NameCheck3 = false;
            NameCheck4 = false;
            // Hides the frames of the slots above Players and applies MapControl's matching
            // corrections.
            FrameCorrection();
            // Hides the Move marker of every colour slot above Players; with Players 0 the yellow,
            // red, blue and green markers go, and with 3 only green. Each marker must still be
            // active, because GameObject.Find does not see inactive objects.
            switch (Players)
            {
                case 0:
                    GameObject.Find("MoveYellow").SetActive(false);
                    GameObject.Find("MoveRed").SetActive(false);
                    GameObject.Find("MoveBlue").SetActive(false);
                    GameObject.Find("MoveGreen").SetActive(false);
                    break;
                case 1:
                    GameObject.Find("MoveRed").SetActive(false);
                    GameObject.Find("MoveBlue").SetActive(false);
                    GameObject.Find("MoveGreen").SetActive(false);
                    break;
                case 2:
                    GameObject.Find("MoveBlue").SetActive(false);
                    GameObject.Find("MoveGreen").SetActive(false);
                    break;
                case 3:
                    GameObject.Find("MoveGreen").SetActive(false);
                    break;
                case 4:
                    break;
            }

            // Places the glass columns and the first goal target; it depends on Players having
            // been set by playersCheck above.
            MultiPlayerMode();
            // Chooses the EFMystControl effect index from the player count; a Players value
            // outside 0 to 4 falls back to the same index as 0.
            switch (Players)
            {
                case 0:
                    m_EFMystControl.SetEffect(1);
                    break;
                case 1:
                    m_EFMystControl.SetEffect(0);
                    break;
                case 2:
                    m_EFMystControl.SetEffect(5);
                    break;
                case 3:
                    m_EFMystControl.SetEffect(2);
                    break;
                case 4:
                    m_EFMystControl.SetEffect(3);
                    break;
                default:
                    m_EFMystControl.SetEffect(1);
                    break;
            }
            // Starts the UI refresh and the watcher that reacts to isGameClear.
            m_gameFrontControl.StartCoroutine("UIUpdate");
            // ItemClear_Meteor polls isGameClear every frame, so it has to start here for the
            // stage clear to be picked up.
            StartCoroutine("ItemClear_Meteor");
            // One stopwatch per player slot, all started by name alongside the main StopWatch
            // above.
            m_scoreControl.StartCoroutine("StopWatch1");
            m_scoreControl.StartCoroutine("StopWatch2");
            m_scoreControl.StartCoroutine("StopWatch3");
            m_scoreControl.StartCoroutine("StopWatch4");
            m_scoreControl.StartCoroutine("StopWatch5");
            // Guest names stop refreshing once play has begun; this works only because Awake
            // started GuestView by name.
            StopCoroutine("GuestView");
            // Re-enables the home buttons that were disabled at the top of this coroutine.
            m_homeFrontControl.ButtonsMakeAble();
        }
        
        /*
         * ゲームオーバー
         */

        public IEnumerator OnGameOver()
        {
            //アイテム(隕石)が残ってたら破壊
            CheckItemShowing();

            // Marks the round as ended before any yield, so OnScoreEnd can later move back to
            // STAT_HOME.
            m_status = GameStatus.STAT_GAMEEND;
            // Tells ScoreControl that scoring has ended.
            m_scoreControl.GameEnd = true;
            m_cameraControl.InitSpeed();

            // スコアスタートコルーチン止める
            m_scoreControl.StopCoroutine("KeepScore");
            // ターゲットの色戻し
            m_rotateTargetGO.SendMessage("ChangeLayerToDefault");
            // Sent to the rotate target before it is destroyed below; the target index is reset so
            // a new round starts from the first box.
            m_mapControl.ResetTargetIndex();
            // 入力切る
            m_inputControl.StopCoroutine("OnStartRotationInput");
            // カメラ移動止める
            m_cameraControl.StopCoroutine("MoveFor");
            // The field of view goes back from the stage value of 50 to 60.
            Camera.main.fieldOfView = 60.0f;
            SoundManager.Instance.FadeOut("endlessBGMRhythm");

            // 回転物、ターゲットを消す
            Destroy(m_goalTargetGO);
            // The rotate target is destroyed here, and m_rotateTargetGO keeps pointing at the
            // destroyed object until OnScoreEnd builds a new one.
            Destroy(m_rotateTargetGO);

            // ゲーム内キャンバスフェードアウト
            GameFadeOut();

            // Gives the game canvas fade-out a second before the game-end canvas fades in.
            yield return new WaitForSeconds(1f);

            // ゲームエンドキャンバス
            GameEndFadeIn();

            // Resets the game canvas flag and pauses the main timer; with the timer paused,
            // GuestView would again write names if it were running.
            m_gameFrontControl.CubeUICheck = false;
            m_scoreControl.TimerPaused = true;
        }

        /// <summary>
        /// アイテム関係
        /// </summary>
        /// 

        private void CheckItemShowing()
        {
            //GameManager 子要素の ItemMeteorParticleを検索
            if (GameObject.Find("ItemMeteorParticle") != null)
            {
                // Only the first active object named ItemMeteorParticle is destroyed on each call.
                GameObject meteorObject = GameObject.Find("ItemMeteorParticle").gameObject;
                Destroy(meteorObject);
            }
        }

        /// <summary>
        /// Waits for the camera to reach home, hides the wire frames of every used slot, applies
        /// the matching map corrections and then reloads the scene.
        /// </summary>
        public IEnumerator OnGameEnd()
        {
            // The scene reload below happens only after the camera has finished moving home.
            yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveToHome(1f));


			
			// For slots 0 up to Players, hides that slot's wire frame (CubeWireMerge_Re_long00,
			// 10, 20 …) and calls the matching PlayerCorrection; with Players 2 it handles slots
			// 0, 1 and 2.
			switch (Players)
            {
				
                case 0:
                    GameObject.Find("CubeWireMerge_Re_long00").SetActive(false);
                    m_mapControl.PlayerCorrection();
                    break;
                case 1:
                    GameObject.Find("CubeWireMerge_Re_long00").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long10").SetActive(false);
                    m_mapControl.PlayerCorrection();
                    m_mapControl.PlayerCorrection1();
                    break;
                case 2:
                    GameObject.Find("CubeWireMerge_Re_long00").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long10").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long20").SetActive(false);
                    m_mapControl.PlayerCorrection();
                    m_mapControl.PlayerCorrection1();
                    m_mapControl.PlayerCorrection2();
                    break;
                case 3:
                    GameObject.Find("CubeWireMerge_Re_long00").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long10").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long20").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long30").SetActive(false);
                    m_mapControl.PlayerCorrection();
                    m_mapControl.PlayerCorrection1();
                    m_mapControl.PlayerCorrection2();
                    m_mapControl.PlayerCorrection3();
                    break;
                case 4:
                    GameObject.Find("CubeWireMerge_Re_long00").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long10").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long20").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long30").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long40").SetActive(false);
                    m_mapControl.PlayerCorrection();
                    m_mapControl.PlayerCorrection1();
                    m_mapControl.PlayerCorrection2();
                    m_mapControl.PlayerCorrection3();
                    m_mapControl.PlayerCorrection4();
                    break;
            }
			
			
			// Reloading the scene destroys this component, so every field here starts fresh in the
			// new scene.
			Application.LoadLevel("MainMultiplayer");
			
		}

        /// <summary>
        /// Takes the view from the game-end screen back to home and removes the glass and the extra
        /// walls.
        /// </summary>
        public IEnumerator OnScoreEnd()
        {
            // Guards against running twice; the status flips before any yield.
            if (m_status == GameStatus.STAT_HOME)
            {
                yield break;
            }
            // Set before the first yield, so a repeat call made during the camera moves exits at
            // the guard.
            m_status = GameStatus.STAT_HOME;
        
            // The game-end canvas fades out while the camera moves.
            GameEndFadeOut();

            // カメラをスタートポジション
            yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(), m_mapControl.StartRotation(), 1f));
            // The camera first returns to the stage start pose and then moves home, each move
            // waiting for the one before.
            yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveToHome(1f));
            // OnGameOver destroyed the rotate target, so a new one is built here; this also resets
            // m_blockLevel to 1.
            PreCreateRotateTarget();
            // HomeFadeIn hides the game and game-end canvases before fading the home canvas in.
            HomeFadeIn();

            // 金塊消す
            DestroyGlass();

            // 拡張壁・ターゲット消す
            ClearAddedBlocks();
        }

        /// <summary>
        /// Ends scoring, stops input and forward movement, moves the camera to the map's end
        /// position and removes the glass.
        /// </summary>
        public IEnumerator OnStageClear()
        {
            // スコアストップ
            m_scoreControl.GameEnd = true;

            // Input and forward movement are stopped before the camera move, so the player can no
            // longer rotate or advance.
            m_inputControl.StopCoroutine("OnStartRotationInput");
            m_cameraControl.StopCoroutine("MoveFor");
            Camera.main.fieldOfView = 60.0f;
            SoundManager.Instance.FadeOut("endlessBGMRhythm");



            // Keeps this GameObject's own rotation as the end rotation and waits for the move to
            // finish before destroying the glass.
            yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.EndPosition(), transform.rotation, 1f));



            // Glass is removed only after the camera has reached the end position.
            DestroyGlass();
        }

        /// <summary>
        /// Runs from stage start, checking isGameClear once per frame.
        /// </summary>
        public IEnumerator ItemClear_Meteor()
        {
            // Each pass either hands off and ends, or yields one frame.
            while(true)
            {
                if (isGameClear)
                {
                    // When isGameClear is true, passes "GameCleared" to StartCoroutine and then
                    // ends, so this loop hands off only once.
                    StartCoroutine("GameCleared");
                    yield break;
                }
                yield return null;
            }
        }
        #endregion

        #region control functions
        /// <summary>
        /// Sets Players to the highest slot whose name is non-empty; with names in slots 0, 1 and 2
        /// only, Players becomes 2. When every name is empty, Players keeps its previous value.
        /// </summary>
        public void playersCheck()
        {
            if (m_gameNetHandle.GetComponent<GameNetHandle>().playerName4.Length != 0)
            {
               GetComponent<GameControl>().Players= 4;
            }
            else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerName3.Length != 0)
            {
                GetComponent<GameControl>().Players = 3;
            }
            else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerName2.Length != 0)
            {
                GetComponent<GameControl>().Players = 2;
            }
            else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerName1.Length != 0)
            {
                GetComponent<GameControl>().Players = 1;
            }
            else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerName0.Length != 0)
            {
                GetComponent<GameControl>().Players = 0;
            }
      

        }
        /*
         * ここでクリアしたか判定する
         */

        public void TargetClear()
        {
            // Without a goal target there is nothing to break, so the call is ignored.
            if (m_goalTargetGO == null)
            {
                return;
            }
            
            // Starts the goal target's clear effect before its box is broken.
            m_goalTargetGO.SendMessage("StartEffect");

            // The goal target's parent is the GoalTargetBox chosen in CreateGoalTarget, and it
            // holds the BreakTarget and the collider.
            GameObject targetBox = m_goalTargetGO.transform.parent.gameObject;
            // The box breaks in the local player's colour (playerColor0); any other colour value
            // breaks nothing, but the collider is still disabled below.
            switch (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0)
            {
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_WHITE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW:
                    targetBox.GetComponent<BreakTarget>().BreakIt_YELLOW();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED:
                    targetBox.GetComponent<BreakTarget>().BreakIt_RED();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_BLUE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_GREEN();
                    break;
            }
            // Disabling the collider keeps this box from triggering again.
            targetBox.GetComponent<BoxCollider>().enabled = false;
            // Must come before CreateGoalTarget, which parents the new goal to
            // GoalTargetBox(TargetIndex + 1), so the new goal lands in the next box.
            m_mapControl.IncrementTargetIndex();

            // StageLevel is read before the increment below; at 5 clears it is 5 / 3 = 1, giving
            // TARGET_SCORE_BASE + TARGET_SCORE_LEVEL.
            int newScore = m_scoreControl.TARGET_SCORE_BASE + m_scoreControl.TARGET_SCORE_LEVEL * StageLevel;

            // The count now includes this target and is the value sent to the network below.
            m_clearCount++; // gained clear count

            // With CUBE_UP_COUNT 3, clears 3, 6 and 9 raise the block level to 2, 3 and 4, and the
            // rotate target is rebuilt with the matching prefab before the new goal is made.
            if (m_clearCount % CUBE_UP_COUNT == 0)
            {
                m_blockLevel++;
                // The rebuild reads the already raised m_blockLevel.
                RecreateRotateTarget();
            }

            // The camera returns to normal speed after a clear.
            m_cameraControl.SetNormalSpeed();
            // Every Players value from 0 to 4 creates the goal target the same way; a value
            // outside that range creates none.
            switch (Players)
            {
                case 0:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 1:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 2:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 3:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 4:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
            }

            // Reports the updated clear count to the other players.
            SingleInstance<GameNetHandle>.Instance.G2N_PlayerTargetClear(m_clearCount);
            // Twelve increments take the index from 0 to 12, which makes the most recent goal sit
            // in GoalTargetBox13, the last of GLASS_MAX; ItemClear_Meteor picks the flag up on its
            // next frame.
            if (m_mapControl.TargetIndex == 12)
            {
                isGameClear = true;
            }
        }

        /// <summary>
        /// Follows the same steps as TargetClear, including the clear count, block level, network
        /// report and the index-12 check.
        /// </summary>
        public void TargetClearForDebug()
        {
            // Ignored when no goal target exists, as in TargetClear.
            if (m_goalTargetGO == null)
            {
                return;
            }
            
            m_goalTargetGO.SendMessage("StartEffect");

            GameObject targetBox = m_goalTargetGO.transform.parent.gameObject;
            switch (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0)
            {
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_WHITE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW:
                    targetBox.GetComponent<BreakTarget>().BreakIt_YELLOW();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED:
                    targetBox.GetComponent<BreakTarget>().BreakIt_RED();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_BLUE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_GREEN();
                    break;
            }
            targetBox.GetComponent<BoxCollider>().enabled = false;
            m_mapControl.IncrementTargetIndex();

            int newScore = m_scoreControl.TARGET_SCORE_BASE + m_scoreControl.TARGET_SCORE_LEVEL * StageLevel;

            m_clearCount++; // gained clear count

            if (m_clearCount % CUBE_UP_COUNT == 0)
            {
                m_blockLevel++;
                RecreateRotateTarget();
            }

            m_cameraControl.SetNormalSpeed();
            switch (Players)
            {
                case 0:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 1:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 2:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 3:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 4:
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
            }

            SingleInstance<GameNetHandle>.Instance.G2N_PlayerTargetClear(m_clearCount);
            if (m_mapControl.TargetIndex == 12)
            {
                isGameClear = true;
            }
        }
        /// <summary>
        /// クリア判定
        /// </summary>
        public void TargetSkip()
        {
            // Unlike TargetClear there is no null check here, so a goal target must already exist
            // when this is called.
            m_goalTargetGO.SendMessage("StartEffect");

            GameObject targetBox = m_goalTargetGO.transform.parent.gameObject;
            // Breaks and disables the box in the local player's colour; an unlisted colour leaves
            // the collider enabled.
            switch (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0)
            {
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_WHITE();
                    targetBox.GetComponent<BoxCollider>().enabled = false;
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW:
                    targetBox.GetComponent<BreakTarget>().BreakIt_YELLOW();
                    targetBox.GetComponent<BoxCollider>().enabled = false;
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED:
                    targetBox.GetComponent<BreakTarget>().BreakIt_RED();
                    targetBox.GetComponent<BoxCollider>().enabled = false;
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_BLUE();
                    targetBox.GetComponent<BoxCollider>().enabled = false;
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_GREEN();
                    targetBox.GetComponent<BoxCollider>().enabled = false;
                    break;
            }
            // The index is advanced, but m_clearCount, the block level and the network are left
            // unchanged, so a skip does not count as a clear.
            m_mapControl.IncrementTargetIndex();

            // The next goal is made in the box after the skipped one.
            CreateGoalTarget(m_checkClear.GetClearRotation());
            m_cameraControl.SetNormalSpeed();

            // A skip can also finish the stage when it moves the index to 12.
            if (m_mapControl.TargetIndex == 12)
            {
                isGameClear = true;
            }
        }

        /// <summary>
        /// Handles a miss: shows the fail effect, slows the camera, drops fever, spends a life, and
        /// either ends the game or moves on to the next box.
        /// </summary>
        public void TargetFailed()
        {
            // No null check here, so a goal target must exist when this is called.
            m_goalTargetGO.SendMessage("StartEffect");
            SoundManager.Instance.Play("hit", false);

            // The failed box is the goal target's parent, as in TargetClear.
            GameObject targetBox = m_goalTargetGO.transform.parent.gameObject;

            BreakTarget breakTarget = targetBox.GetComponent<BreakTarget>();

            // Plays the multiplayer fail effect and destroys the wall of the failed box.
            breakTarget.FailEffect_Multi();
            breakTarget.DestroyWall();
            // The failed box's collider is turned off so it cannot fire again.
            targetBox.GetComponent<BoxCollider>().enabled = false;

            // 共通スピードダウン
            m_cameraControl.SlowDownAndBackToNorm();

            //////////////////////////////////////////////////
            if (m_speedUpCount > 1)
            {
                // A count of 4 becomes 1 and a count of 1 becomes 0, so a miss keeps at most one
                // step.
                m_speedUpCount = 1;

            }
            else
            {
                m_speedUpCount = 0;
            }
            //////////////////////////////////////////////////////////////////

            if(m_rotateFeverGO.activeSelf)
            {
                // Fever is switched off and the fever music replaced by the normal and rhythm
                // tracks.
                m_rotateFeverGO.SetActive(false);
                SoundManager.Instance.Stop("endlessFeverBGM", true);
                SoundManager.Instance.Play("endlessBGM", true);
                SoundManager.Instance.Play("endlessBGMRhythm", true);
            }

            // The image is looked up by the count before the decrement; with one life, LifeImage1
            // is hidden. The lookup does not check for null, so a LifeImage must exist for every
            // life.
            Transform life = m_gameFrontGroup.gameObject.transform.Find("LifeImage" + m_lifeCount);
            life.gameObject.SetActive(false);

            // Lives are spent one at a time.
            m_lifeCount--;

            // At zero lives the game ends; otherwise play continues with a new goal in the next
            // box.
            if (m_lifeCount <= 0)
            {
                // OnGameOver is started by name, so its string-based stops work on it.
                StartCoroutine("OnGameOver");
            }
            else
            {
                // The failed box still counts as passed, and the next goal goes into the following
                // box.
                m_mapControl.IncrementTargetIndex();
                CreateGoalTarget(m_checkClear.GetClearRotation());
            }

            // Counted whether or not the game ended.
            m_scoreControl.FailedCount++; // add for each platform
            // Sends the number of the target just missed: after four clears it sends 5.
            SingleInstance<GameNetHandle>.Instance.G2N_PlayerTargetFailed(m_clearCount + 1);
        }


        /// <summary>
        /// Finishes the stage: starts OnStageClear, breaks the current box in the local colour,
        /// then applies the same speed, fever and life handling as TargetFailed.
        /// </summary>
        public void GameCleared()
        {
            // Ignored when no goal target exists.
            if (m_goalTargetGO == null)
            {
                return;
            }
            
            // The stage clear coroutine runs alongside the rest of this method.
            StartCoroutine("OnStageClear");
            GameObject targetBox = m_goalTargetGO.transform.parent.gameObject;
            // The box breaks in the local player's colour, as in TargetClear.
            switch (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0)
            {
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_WHITE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW:
                    targetBox.GetComponent<BreakTarget>().BreakIt_YELLOW();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED:
                    targetBox.GetComponent<BreakTarget>().BreakIt_RED();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_BLUE();
                    break;
                case NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE:
                    targetBox.GetComponent<BreakTarget>().BreakIt_GREEN();
                    break;
            }
            // The finished box's collider is turned off.
            targetBox.GetComponent<BoxCollider>().enabled = false;

            // 共通スピードダウン
            m_cameraControl.SlowDownAndBackToNorm();

            //////////////////////////////////////////////////
            if (m_speedUpCount > 1)
            {
                // The same clamp as in TargetFailed: above 1 becomes 1, anything else 0.
                m_speedUpCount = 1;

            }
            else
            {
                m_speedUpCount = 0;
            }
            //////////////////////////////////////////////////////////////////
            

            if(m_rotateFeverGO.activeSelf)
            {
                // Fever is ended on stage clear in the same way as on a miss.
                m_rotateFeverGO.SetActive(false);
                SoundManager.Instance.Stop("endlessFeverBGM", true);
                SoundManager.Instance.Play("endlessBGM", true);
                SoundManager.Instance.Play("endlessBGMRhythm", true);
            }

            // Hides the life image for the current count, as in TargetFailed.
            Transform life = m_gameFrontGroup.gameObject.transform.Find("LifeImage" + m_lifeCount);
            life.gameObject.SetActive(false);

            // With LIFE_MAX at 1 this reaches 0, so OnGameOver starts as well as OnStageClear.
            m_lifeCount--;

            if (m_lifeCount <= 0)
            {
                // OnGameOver runs after OnStageClear was started above; both stop input and
                // forward movement.
                StartCoroutine("OnGameOver");
            }
            else
            {
                // When lives remain, play moves on to the next box as after a miss.
                m_mapControl.IncrementTargetIndex();
                CreateGoalTarget(m_checkClear.GetClearRotation());
            }
            // Counted for the platform statistics before the network is told.
            m_scoreControl.ClearedCount++; // add for each platform
            // Tells the other players that this player has cleared the stage.
            SingleInstance<GameNetHandle>.Instance.G2N_PlayerGameCleard();
        }


        // 一般モードでの計算
        public void DecreaseBlock(int num)
        {
            // The level cannot go below 0: level 3 minus 5 gives 0.
            m_blockLevel -= num;
            if (m_blockLevel < 0)
            {
                m_blockLevel = 0;
            }
            
            // Without a goal target only the level changes; nothing is rebuilt until the next
            // rebuild.
            if (m_goalTargetGO == null)
            {
                return;
            }
            
            // The goal's clear effect plays before the shapes are rebuilt.
            m_goalTargetGO.SendMessage("StartEffect");
            // Rebuilds the rotate target with the lowered level, then creates a new goal target in
            // the same box, since the index is not advanced.
            RecreateRotateTarget();
            CreateGoalTarget(m_checkClear.GetClearRotation());

            // The camera returns to normal speed after the rebuild.
            m_cameraControl.SetNormalSpeed();
        }

        #endregion

        #region fade functions

        /// <summary>
        /// Hides the in-game and game-end canvases at alpha 0 and fades the home canvas in over the
        /// value 1 passed to FadeIn.
        /// </summary>
        public void HomeFadeIn()
        {
            // Setting alpha to 0 before deactivating means the canvas starts invisible the next
            // time it is activated.
            m_gameFrontGroup.Alpha = 0;
            m_gameFrontGroup.gameObject.SetActive(false);
            m_gameEndFrontGroup.Alpha = 0;
            m_gameEndFrontGroup.gameObject.SetActive(false);

            m_homeFrontGroup.gameObject.SetActive(true);
            m_homeFrontGroup.StartCoroutine("FadeIn", 1);
        }

        /// <summary>
        /// Stops the blink, waits for the blink group and then the home group to fade out, one
        /// after the other, and only then deactivates the home canvas.
        /// </summary>
        public IEnumerator HomeFadeOut()
        {
            // Blinking is turned off first so it does not change the alpha during the fade.
            m_canvasGroupBlink.GetComponent<CanvasGroupBlink>().isBlink = false;

            // Yielding each started fade waits for it to finish before the next one starts.
            yield return m_canvasGroupBlink.GetComponent<CanvasGroupFade>().StartCoroutine("FadeOut", 1);

            yield return m_homeFrontGroup.StartCoroutine("FadeOut", 1);
            // The home canvas is deactivated only after its fade-out has finished.
            m_homeFrontGroup.gameObject.SetActive(false);
        }

        /// <summary>
        /// Alpha is zeroed before activation so the canvas does not show for a frame at its old
        /// alpha.
        /// </summary>
        public void GameFadeIn()
        {
            m_gameFrontGroup.Alpha = 0;
            m_gameFrontGroup.gameObject.SetActive(true);
            // FadeIn is started on the canvas group itself, by name.
            m_gameFrontGroup.StartCoroutine("FadeIn", 1);
        }

        /// <summary>
        /// Only fades; the canvas stays active until GameEndFadeIn deactivates it.
        /// </summary>
        public void GameFadeOut()
        {
            // Runs on the group itself, so it is not tied to this component's coroutines.
            m_gameFrontGroup.StartCoroutine("FadeOut", 1);
        }

        /// <summary>
        /// Turns the game canvas off and fades the game-end canvas in from alpha 0.
        /// </summary>
        public void GameEndFadeIn()
        {
            // The game canvas is switched off at once, whatever state its fade-out is in.
            m_gameFrontGroup.gameObject.SetActive(false);
            m_gameEndFrontGroup.Alpha = 0;
            m_gameEndFrontGroup.gameObject.SetActive(true);
            // The game-end canvas fades in from the alpha 0 set above.
            m_gameEndFrontGroup.StartCoroutine("FadeIn", 1);
        }
        /// <summary>
        /// Stops a running FadeIn first, so the two fades do not both change the alpha.
        /// </summary>
        public void GameEndFadeOut()
        {
            m_gameEndFrontGroup.StopCoroutine("FadeIn");
            // Fades the game-end canvas out; it is not deactivated here.
            m_gameEndFrontGroup.StartCoroutine("FadeOut", 1);
        }

        #endregion

        #region statges functions

        /// <summary>
        /// Refills lives for a new round.
        /// </summary>
        public void SetLife()
        {
            // Lives go back to LIFE_MAX; TargetFailed and GameCleared count down from here.
            m_lifeCount = LIFE_MAX;
            for (int i = 1; i <= 1; i++)
            {
                Transform life = m_gameFrontGroup.gameObject.transform.Find("LifeImage" + i);
            }
        }
        #endregion

        #region game functions

        /// <summary>
        /// Builds the home-view rotate target at block level 1 at (0, 0, −200), without announcing
        /// it to the network; SetCretaRotateTarget does that at stage start.
        /// </summary>
        private void PreCreateRotateTarget()
        {
            // Resets the block level to 1, so OnScoreEnd also resets it when it calls this.
            m_blockLevel = 1;
            // SetGoalPrefabWithNumber must run before GetGoalPrefab so that the prefab matches the
            // level.
            m_mapControl.SetGoalPrefabWithNumber(m_blockLevel);
            m_rotateTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), new Vector3(0, 0, -200), Quaternion.identity) as GameObject;
            m_rotateTargetGO.transform.localScale = new Vector3(2.4f, 2.4f, 2.4f);
            m_rotateTargetGO.AddComponent<Rigidbody>();
            // Position and rotation are frozen and gravity is off, so physics never moves the
            // object; its rotation comes from the RotationObject added below.
            m_rotateTargetGO.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            m_rotateTargetGO.rigidbody.useGravity = false;
            m_rotateTargetGO.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            // A sphere collider of radius 4 is added alongside the frozen Rigidbody.
            m_rotateTargetGO.AddComponent<SphereCollider>();
            m_rotateTargetGO.GetComponent<SphereCollider>().radius = 4f;
            m_rotateTargetGO.AddComponent<RotationObject>();
            // The children are centred before the object is registered as the rotate target.
            m_rotateTargetGO.SendMessage("MoveChildrenToCenter");

            // SendMessage on this GameObject calls SetRotateTarget on every component that has it,
            // so all sibling controllers learn about the new object.
            SendMessage("SetRotateTarget", m_rotateTargetGO);
            // The camera follows the new object.
            m_cameraControl.Target = m_rotateTargetGO;

            // The fever effect is made at the same position, parented to the rotate target and
            // left inactive until fever starts.
            m_rotateFeverGO = Instantiate(m_mapControl.FeverTailEffectPrefab, new Vector3(0, 0, -200), Quaternion.identity) as GameObject;
            m_rotateFeverGO.transform.SetParent(m_rotateTargetGO.transform);
            m_rotateFeverGO.SetActive(false);
        }

        /// <summary>
        /// Moves the existing rotate target to pos and announces it to the other players.
        /// </summary>
        private void SetCretaRotateTarget(Vector3 pos)
        {
            // Only the position changes; the object itself is reused.
            m_rotateTargetGO.transform.position = pos;
            SingleInstance<GameNetHandle>.Instance.G2N_CreateNewRotateTarget(m_rotateTargetGO);
        }


        /// <summary>
        /// Same build as PreCreateRotateTarget but at pos, with the current m_blockLevel, and
        /// announced through GameNetHandle at the end.
        /// </summary>
        public void CreateRotateTarget(Vector3 pos)
        {
            // Uses the current block level, which TargetClear or DecreaseBlock may have changed
            // just before.
            m_mapControl.SetGoalPrefabWithNumber(m_blockLevel);
            // The new object is created at the given position rather than at the home position.
            m_rotateTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), pos, Quaternion.identity) as GameObject;
            m_rotateTargetGO.transform.localScale = new Vector3(2.4f, 2.4f, 2.4f);
            m_rotateTargetGO.AddComponent<Rigidbody>();
            m_rotateTargetGO.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
            m_rotateTargetGO.rigidbody.useGravity = false;
            m_rotateTargetGO.rigidbody.constraints = RigidbodyConstraints.FreezePosition | RigidbodyConstraints.FreezeRotation;
            m_rotateTargetGO.AddComponent<SphereCollider>();
            m_rotateTargetGO.GetComponent<SphereCollider>().radius = 4f;
            m_rotateTargetGO.AddComponent<RotationObject>();
            m_rotateTargetGO.SendMessage("MoveChildrenToCenter");

            SendMessage("SetRotateTarget", m_rotateTargetGO);
            m_cameraControl.Target = m_rotateTargetGO;

            // The fever effect is made at the same position and parented to the new target.
            m_rotateFeverGO = Instantiate(m_mapControl.FeverTailEffectPrefab, pos, Quaternion.identity) as GameObject;
            m_rotateFeverGO.transform.SetParent(m_rotateTargetGO.transform);
            m_rotateFeverGO.SetActive(false);
            // The announcement comes last, after the object is fully set up and registered.
            SingleInstance<GameNetHandle>.Instance.G2N_CreateNewRotateTarget(m_rotateTargetGO);
        }

        /// <summary>
        /// Replaces the rotate target with one built for the current block level at the same
        /// position.
        /// </summary>
        public void RecreateRotateTarget()
        {
            // The position is saved before the old reference is handed off and cleared.
            Vector3 currentPos = m_rotateTargetGO.gameObject.transform.position;
            // The old object is passed to G2N_DestroyRotateTarget, and this class then drops its
            // reference.
            SingleInstance<GameNetHandle>.Instance.G2N_DestroyRotateTarget(m_rotateTargetGO);
            m_rotateTargetGO = null;
            // Rebuilds at the saved position using the current m_blockLevel.
            CreateRotateTarget(currentPos);
        }

        /// <summary>
        /// Maps Players to a wall colour: 1 white, 2 yellow, 3 red, 4 blue, 5 green; 0 or any other
        /// value does nothing.
        /// </summary>
        public void SwitchDestroyWall()
        {
            switch (Players)
            {
                case 1:
                    DestroyWall_White();
                    break;
                case 2:
                    DestroyWall_Yellow();
                    break;
                case 3:
                    DestroyWall_Red();
                    break;
                case 4:
                    DestroyWall_Blue();
                    break;
                case 5:
                    DestroyWall_Green();
                    break;
                

            }
        }
        /// <summary>
        /// Instantiate names copies "&lt;prefab&gt;(Clone)", so this looks for an instantiated
        /// white wall effect among this transform's children and destroys it if present; calling it
        /// again when none is left does nothing.
        /// </summary>
        public void DestroyWall_White()
        {
            Transform DWall = transform.FindChild("EF_Wall_Idle_White(Clone)");
            if (DWall != null)
            {

                Destroy(DWall.gameObject);
            }
        }
        /// <summary>
        /// Same as DestroyWall_White for the yellow wall effect.
        /// </summary>
        public void DestroyWall_Yellow()
        {
            Transform DWall = transform.FindChild("EF_Wall_Idle_Yellow(Clone)");
            if (DWall != null)
            {

                Destroy(DWall.gameObject);
            }
        }
        /// <summary>
        /// Same as DestroyWall_White for the red wall effect.
        /// </summary>
        public void DestroyWall_Red()
        {
            Transform DWall = transform.FindChild("EF_Wall_Idle_Red(Clone)");
            if (DWall != null)
            {

                Destroy(DWall.gameObject);
            }
        }
        /// <summary>
        /// Same as DestroyWall_White for the blue wall effect.
        /// </summary>
        public void DestroyWall_Blue()
        {
            Transform DWall = transform.FindChild("EF_Wall_Idle_Blue(Clone)");
            if (DWall != null)
            {

                Destroy(DWall.gameObject);
            }
        }
        /// <summary>
        /// Same as DestroyWall_White for the green wall effect.
        /// </summary>
        public void DestroyWall_Green()
        {
            Transform DWall = transform.FindChild("EF_Wall_Idle_Green(Clone)");
            if (DWall != null)
            {

                Destroy(DWall.gameObject);
            }
        }

        // 最大人数考慮
        public void FrameCorrection()
        {
            switch (Players)
            {
                case 0:
                    m_mapControl.PlayerCorrection1();
                    m_mapControl.PlayerCorrection2();
                    m_mapControl.PlayerCorrection3();
                    m_mapControl.PlayerCorrection4();
                    GameObject.Find("CubeWireMerge_Re_long10").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long20").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long30").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long40").SetActive(false);
                    break;
                case 1:
                    m_mapControl.PlayerCorrection2();
                    m_mapControl.PlayerCorrection3();
                    m_mapControl.PlayerCorrection4();
                    GameObject.Find("CubeWireMerge_Re_long20").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long30").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long40").SetActive(false);
                    break;
                case 2:
                    m_mapControl.PlayerCorrection3();
                    m_mapControl.PlayerCorrection4();
                    GameObject.Find("CubeWireMerge_Re_long30").SetActive(false);
                    GameObject.Find("CubeWireMerge_Re_long40").SetActive(false);
                    break;
                case 3:
                    m_mapControl.PlayerCorrection4();
                    GameObject.Find("CubeWireMerge_Re_long40").SetActive(false);
                    break;
                case 4:  
                    break;

            }
        }







        /// <summary>
        /// Puts the local player's colour (playerColor0) in the centre column and fills right,
        /// left, up and down with the other colours in a fixed order, then creates the first goal
        /// target. With Players 3 and local blue: centre blue, right white, left yellow, up red.
        /// </summary>
        public void MultiPlayerMode()
        {
            
            // Each CreateGlass call adds GLASS_MAX pieces, so with Players 4 there are 5 × 13 = 65
            // glass pieces.
            switch (Players)
            {
				
                case 0:
                    CreateGlass_Center_White();
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 1:
                    // Only white or yellow is handled for two players; any other local colour
                    // places no glass, but the goal target is still created.
                    if ((m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE))
                    {
                        CreateGlass_Center_White();
                        CreateGlass_Right_Yellow();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                    {
                        CreateGlass_Center_Yellow();
                        CreateGlass_Right_White();
                    }


                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 2:
                    // Three players handle white, yellow or red in the centre; the other two
                    // colours take right and left.
                    if ((m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE))
                    {
                        CreateGlass_Center_White();
                        CreateGlass_Right_Yellow();
                        CreateGlass_Left_Red();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                    {
                        CreateGlass_Center_Yellow();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Red();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                    {
                        CreateGlass_Center_Red();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();

                    }


                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 3:
                    // Four players add an up column; when blue is local, red moves to the up slot.
                    if ((m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE))
                    {
                        CreateGlass_Center_White();
                        CreateGlass_Right_Yellow();
                        CreateGlass_Left_Red();
                        CreateGlass_Up_Blue();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                    {
                        CreateGlass_Center_Yellow();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Red();
                        CreateGlass_Up_Blue();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                    {
                        CreateGlass_Center_Red();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();
                        CreateGlass_Up_Blue();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                    {
                        CreateGlass_Center_Blue();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();
                        CreateGlass_Up_Red();
                    }
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;
                case 4:
                    // Five players fill all five positions; the local colour takes the centre, and
                    // the colour displaced from it takes the freed side.
                    if ((m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE))
                    {
                        CreateGlass_Center_White();
                        CreateGlass_Right_Yellow();
                        CreateGlass_Left_Red();
                        CreateGlass_Up_Blue();
                        CreateGlass_Down_Green();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
                    {
                        CreateGlass_Center_Yellow();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Red();
                        CreateGlass_Up_Blue();
                        CreateGlass_Down_Green();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
                    {
                        CreateGlass_Center_Red();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();
                        CreateGlass_Up_Blue();
                        CreateGlass_Down_Green();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
                    {
                        CreateGlass_Center_Blue();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();
                        CreateGlass_Up_Red();
                        CreateGlass_Down_Green();
                    }
                    else if (m_gameNetHandle.GetComponent<GameNetHandle>().playerColor0 == NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
                    {
                        CreateGlass_Center_Green();
                        CreateGlass_Right_White();
                        CreateGlass_Left_Yellow();
                        CreateGlass_Up_Red();
                        CreateGlass_Down_Blue();
                    }
                    CreateGoalTarget(m_checkClear.GetClearRotation());
                    break;

            }
        }

        /// <summary>
        /// Every frame while the main timer is paused, writes the names of slots 0 up to Players
        /// into the Guest text objects. OnStageStart stops it.
        /// </summary>
        public IEnumerator GuestView()
        {
            while (true)
            {
                // Names are written only while the main timer is paused, which means outside
                // active play.
                if (m_scoreControl.TimerPaused)
                {
                    // Writes the name for each slot up to Players; higher Guest texts keep
                    // whatever they already show.
                    switch (Players)

                    {


                        case 0:
                            Guest0.GetComponent<Text>().text = m_gameNetHandle.playerName0;
                            break;
                        case 1:
                            Guest0.GetComponent<Text>().text = m_gameNetHandle.playerName0;
                            Guest1.GetComponent<Text>().text = m_gameNetHandle.playerName1;
                            break;
                        case 2:
                            Guest0.GetComponent<Text>().text = m_gameNetHandle.playerName0;
                            Guest1.GetComponent<Text>().text = m_gameNetHandle.playerName1;
                            Guest2.GetComponent<Text>().text = m_gameNetHandle.playerName2;
                            break;
                        case 3:
                            Guest0.GetComponent<Text>().text = m_gameNetHandle.playerName0;
                            Guest1.GetComponent<Text>().text = m_gameNetHandle.playerName1;
                            Guest2.GetComponent<Text>().text = m_gameNetHandle.playerName2;
                            Guest3.GetComponent<Text>().text = m_gameNetHandle.playerName3;
                            break;
                        case 4:
                            Guest0.GetComponent<Text>().text = m_gameNetHandle.playerName0;
                            Guest1.GetComponent<Text>().text = m_gameNetHandle.playerName1;
                            Guest2.GetComponent<Text>().text = m_gameNetHandle.playerName2;
                            Guest3.GetComponent<Text>().text = m_gameNetHandle.playerName3;
                            Guest4.GetComponent<Text>().text = m_gameNetHandle.playerName4;
                            break;





                    }
                }
                // Yields one frame per pass, so the loop never blocks the main thread.
                yield return null;
            }
        }




        /// <summary>
        /// Set by TargetClear, TargetClearForDebug and TargetSkip once the target index reaches 12,
        /// and polled every frame by ItemClear_Meteor.
        /// </summary>
        public bool isGameClear = false;


        public bool SynkCheck = false;
        /// <summary>
        /// Builds the goal shape from the current goal prefab, sets its rotation, parents it to the
        /// box the player is heading for and wires that box's clear check.
        /// </summary>
        public void CreateGoalTarget(Vector3 rotation)
        {

            // GetGoalPrefab returns the prefab last chosen by SetGoalPrefabWithNumber, so it
            // matches the current rotate target's block level.
            m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;

            m_goalTargetGO.AddComponent<ClearEffect>();
            m_goalTargetGO.AddComponent<RotationObject>();
            m_goalTargetGO.SendMessage("MoveChildrenToCenter");

            // The rotation is applied in world space before the object is parented.
            m_goalTargetGO.transform.eulerAngles = rotation;
            // Parents to runway(Stage + 1)/GoalTargetBox(TargetIndex + 1); with Stage 0 and
            // TargetIndex 2 that is runway1/GoalTargetBox3. The lookup does not check for null, so
            // that box must exist.
            m_goalTargetGO.transform.parent = GameObject.Find("runway" + (m_mapControl.Stage + 1)).transform.FindChild("GoalTargetBox" + (m_mapControl.TargetIndex + 1));
            // Set after parenting, so the offset of 8 up and 20 back is measured from the box.
            m_goalTargetGO.transform.localPosition = new Vector3(0, 8, -20);
            m_goalTargetGO.transform.localScale = new Vector3(4f, 4f, 4f);
            

            // The box runs CheckClear.Check through this callback; it replaces any callback a
            // previous goal left on the box.
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => { m_checkClear.Check(); };
            // Resets the box's BreakTarget after the new callback is set.
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();




        }

        /// <summary>
        /// Same as CreateGoalTarget, but the goal sits 22 units along local +x.
        /// </summary>
        public void CreateGoalTarget1(Vector3 rotation)
        {

            m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;

            m_goalTargetGO.AddComponent<ClearEffect>();
            m_goalTargetGO.AddComponent<RotationObject>();
            m_goalTargetGO.SendMessage("MoveChildrenToCenter");

            m_goalTargetGO.transform.eulerAngles = rotation;
            m_goalTargetGO.transform.parent = GameObject.Find("runway" + (m_mapControl.Stage + 1)).transform.FindChild("GoalTargetBox" + (m_mapControl.TargetIndex + 1));
            // The +22 on x matches the x offset of the right-hand glass column.
            m_goalTargetGO.transform.localPosition = new Vector3(22, 8, -20);
            m_goalTargetGO.transform.localScale = new Vector3(4f, 4f, 4f);
            

            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => { m_checkClear.Check(); };
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();




        }


        /// <summary>
        /// Same as CreateGoalTarget, but the goal sits 22 units along local −x, matching the
        /// left-hand glass column.
        /// </summary>
        public void CreateGoalTarget2(Vector3 rotation)
        {

            m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;

            m_goalTargetGO.AddComponent<ClearEffect>();
            m_goalTargetGO.AddComponent<RotationObject>();
            m_goalTargetGO.SendMessage("MoveChildrenToCenter");

            m_goalTargetGO.transform.eulerAngles = rotation;
            m_goalTargetGO.transform.parent = GameObject.Find("runway" + (m_mapControl.Stage + 1)).transform.FindChild("GoalTargetBox" + (m_mapControl.TargetIndex + 1));
            m_goalTargetGO.transform.localPosition = new Vector3(-22, 8, -20);
            m_goalTargetGO.transform.localScale = new Vector3(4f, 4f, 4f);
            

            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => { m_checkClear.Check(); };
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();




        }


        /// <summary>
        /// Same as CreateGoalTarget, but the goal sits 22 units along local +y.
        /// </summary>
        public void CreateGoalTarget3(Vector3 rotation)
        {

            m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;

            m_goalTargetGO.AddComponent<ClearEffect>();
            m_goalTargetGO.AddComponent<RotationObject>();
            m_goalTargetGO.SendMessage("MoveChildrenToCenter");

            m_goalTargetGO.transform.eulerAngles = rotation;
            m_goalTargetGO.transform.parent = GameObject.Find("runway" + (m_mapControl.Stage + 1)).transform.FindChild("GoalTargetBox" + (m_mapControl.TargetIndex + 1));
            m_goalTargetGO.transform.localPosition = new Vector3(0, 22, -20);
            m_goalTargetGO.transform.localScale = new Vector3(4f, 4f, 4f);
            

            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => { m_checkClear.Check(); };
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();




        }

        /// <summary>
        /// Same as CreateGoalTarget, but the goal sits 22 units along local −y.
        /// </summary>
        public void CreateGoalTarget4(Vector3 rotation)
        {

            m_goalTargetGO = Instantiate(m_mapControl.GetGoalPrefab(), Vector3.zero, Quaternion.identity) as GameObject;

            m_goalTargetGO.AddComponent<ClearEffect>();
            m_goalTargetGO.AddComponent<RotationObject>();
            m_goalTargetGO.SendMessage("MoveChildrenToCenter");

            m_goalTargetGO.transform.eulerAngles = rotation;
            m_goalTargetGO.transform.parent = GameObject.Find("runway" + (m_mapControl.Stage + 1)).transform.FindChild("GoalTargetBox" + (m_mapControl.TargetIndex + 1));
            m_goalTargetGO.transform.localPosition = new Vector3(0, -22, -20);
            m_goalTargetGO.transform.localScale = new Vector3(4f, 4f, 4f);
            
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().CheckClear = () => { m_checkClear.Check(); };
            m_goalTargetGO.transform.parent.GetComponent<BreakTarget>().Reset();




        }


        /// <summary>
        /// For each of the GLASS_MAX boxes on the current runway, enables the box collider, parents
        /// a white glass at the box origin, sets its scale and records it in glasses.
        /// </summary>
        public void CreateGlass_Center_White()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_White, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                // The collider is turned back on because cleared or failed boxes have it disabled.
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                // Local position is set after parenting, so the glass sits at the box's own
                // origin.
                glass.transform.localPosition = Vector3.zero;
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                // Every glass column uses this scale; only the prefab and the local position
                // differ between the CreateGlass_* methods.
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Same as CreateGlass_Center_White with the glass at local x = 22.
        /// </summary>
        public void CreateGlass_Right_White()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_White, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(22, 0, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Same as CreateGlass_Center_White with the yellow prefab.
        /// </summary>
        public void CreateGlass_Center_Yellow()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Yellow, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = Vector3.zero;
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Yellow glass at local x = 22.
        /// </summary>
        public void CreateGlass_Right_Yellow()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Yellow, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(22, 0, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Yellow glass at local x = −22.
        /// </summary>
        public void CreateGlass_Left_Yellow()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Yellow, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(-22, 0, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }

        /// <summary>
        /// Red glass at the box origin.
        /// </summary>
        public void CreateGlass_Center_Red()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Red, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = Vector3.zero;
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Red glass at local x = −22.
        /// </summary>
        public void CreateGlass_Left_Red()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Red, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(-22, 0, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Red glass at local y = 27.
        /// </summary>
        public void CreateGlass_Up_Red()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Red, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(0, 27, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }

        /// <summary>
        /// Blue glass at the box origin.
        /// </summary>
        public void CreateGlass_Center_Blue()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Blue, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = Vector3.zero;
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Blue glass at local y = 27.
        /// </summary>
        public void CreateGlass_Up_Blue()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Blue, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(0, 27, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Blue glass at local y = −27.
        /// </summary>
        public void CreateGlass_Down_Blue()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Blue, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(0, -27, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }

        /// <summary>
        /// Green glass at the box origin.
        /// </summary>
        public void CreateGlass_Center_Green()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Green, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = Vector3.zero;
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }
        /// <summary>
        /// Green glass at local y = −27.
        /// </summary>
        public void CreateGlass_Down_Green()
        {
            GameObject runway = GameObject.Find("runway" + (m_mapControl.Stage + 1));
            for (int i = 0; i < GLASS_MAX; i++)
            {
                GameObject glass = Instantiate(m_glassPrefab_Green, Vector3.zero, Quaternion.identity) as GameObject;
                Transform wall = runway.transform.FindChild("GoalTargetBox" + (i + 1));
                wall.GetComponent<BoxCollider>().enabled = true;
                glass.transform.parent = wall;
                glass.transform.localPosition = new Vector3(0, -27, 0);
                glass.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                glass.transform.localScale = new Vector3(2.0f, 1.5f, 83.3334f);

                glasses.Add(glass);
            }
        }

        /// <summary>
        /// Destroys each glass recorded by the CreateGlass_* methods; OnStageClear and OnScoreEnd
        /// both call it.
        /// </summary>
        public void DestroyGlass()
        {
            for (int i = 0; i < glasses.Count; i++)
            {
                Destroy(glasses[i]);
            }
        }


        /// <summary>
        /// Destroys each extra wall and goal box numbered after GLASS_MAX; with m_usedBlockCount 2
        /// it destroys Wall14, Wall15, GoalTargetBox14 and GoalTargetBox15.
        /// </summary>
        public void ClearAddedBlocks()
        {
            for (int i = 0; i < m_usedBlockCount; i++)
            {

                // Extra blocks are numbered after the GLASS_MAX fixed boxes.
                int createdIndex = GLASS_MAX + i;
                Destroy(GameObject.Find("Wall" + (createdIndex + 1)));
                Destroy(GameObject.Find("GoalTargetBox" + (createdIndex + 1)));
            }
        }

        #endregion

        #region tutorial functions

        /// <summary>
        /// Sends BlinkTarget to the TutorialFinger's GameObject and ends after one frame.
        /// </summary>
        public IEnumerator SignalTargets()
        {
            // ターゲットを点滅させる
            m_finger.SendMessage("BlinkTarget");

            yield return null;
        }

        /// <summary>
        /// Sends BlinkGoalTarget to the TutorialFinger's GameObject and ends after one frame.
        /// </summary>
        public IEnumerator SignalGoalTargets()
        {
            // ターゲットを点滅させる
            m_finger.SendMessage("BlinkGoalTarget");

            yield return null;
        }

        #endregion

        #region debug functions

        // debug function
        public void ToggleRotateTargets()
        {
            // Flips the renderer of each direct child of the rotate target; each child must have a
            // renderer.
            for (int i = 0; i < m_rotateTargetGO.transform.childCount; i++)
            {
                m_rotateTargetGO.transform.GetChild(i).renderer.enabled = !m_rotateTargetGO.transform.GetChild(i).renderer.enabled;
            }
        }

        // debug function
        public void ToggleGoalTargets()
        {
            // Flips the renderer of each direct child of the current goal target; a goal target
            // must exist.
            for (int i = 0; i < m_goalTargetGO.transform.childCount; i++)
            {
                m_goalTargetGO.transform.GetChild(i).renderer.enabled = !m_goalTargetGO.transform.GetChild(i).renderer.enabled;
            }
        }

        // delete all local preferences (for debug)
        public void PlayerPrefsReset()
        {
            // Removes every PlayerPrefs key stored for the application, not only this game's keys.
            PlayerPrefs.DeleteAll();
        }
        #endregion

        #region properties

        // next selected stage
        public int NextStage
        {
            // Returns the value set in Start.
            get { return m_nextStage; }
        }

        // game status
        public GameStatus Status
        {
            // Returns the current state; STAT_NULL until OnGameStart or OnStageStart sets it.
            get { return m_status; }
        }

        // how many targets are cleared
        public int ClearCount
        {
            // Returns the number of targets cleared this round.
            get { return m_clearCount; }
        }

        // level of stage
        public int StageLevel
        {
            // Integer division: 0 to 2 clears give 0, 3 to 5 give 1, 7 gives 2.
            get { return m_clearCount / 3; }
        }

        public int BlockLevel
        {
            get { return m_blockLevel; }
            // Unlike DecreaseBlock, the setter neither clamps the value nor rebuilds the rotate
            // target; the new level applies at the next rebuild.
            set { m_blockLevel = value; }
        }

        public GameObject RotateTarget
        {
            // The reference may point at a destroyed object between OnGameOver and the next
            // PreCreateRotateTarget.
            get { return m_rotateTargetGO; }
        }

        #endregion

        #region enum

        /// <summary>
        /// States checked by the guards in OnStageStart and OnScoreEnd.
        /// </summary>
        public enum GameStatus
        {
            /// <summary>
            /// The default value of m_status before any state change.
            /// </summary>
            STAT_NULL,
            STAT_HOME,
            STAT_GAME,
            STAT_GAMEEND
        }

        #endregion

        /// <summary>
        /// Highest occupied player slot (0 to 4), so the player count minus one; set by
        /// playersCheck and used by every per-player switch in this class.
        /// </summary>
        public int Players;//モブ決定
        /// <summary>
        /// Height added per step to the home camera in Start.
        /// </summary>
        private float flameHeight = 300.0f;

        private Vector3 flameInitPosition = new Vector3(0.0f, 150.0f, -150.0f);

        /// <summary>
        /// Start sets Physics.gravity to (0, −100, 0); the setting is global, so it applies to
        /// every rigidbody in the scene.
        /// </summary>
        private float gravity = 100.0f;

        //ゲストプレイヤー名前表示
        [HideInInspector] public GameObject Guest0,Guest1,Guest2,Guest3,Guest4;

        /// <summary>
        /// All five are cleared at the start of each round.
        /// </summary>
        public bool NameCheck0, NameCheck1, NameCheck2, NameCheck3, NameCheck4;


        [HideInInspector] public int PlayerCount;

        public string Debug_Mode;

        public int adTimes = 3;
        public int adBaseDistance = 1000;

        /// <summary>
        /// Fetched in Awake; OnStageStart picks its effect from the player count.
        /// </summary>
        private EFMystControl m_EFMystControl;
    }
}
