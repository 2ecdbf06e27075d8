/*
 * Runs the flow of a stage game, from the home view into a stage and back, by driving the sibling
 * components on this GameObject. Start loads saved progress from PlayerPrefs and seeds it on a
 * first run. It places the camera home height and the flame by that progress, then registers
 * OnGameStart and the game-over callback. OnStageStart builds the glass, goal and rotate targets,
 * moves the camera in, runs the one-time rotation tutorial and then enables rotation input.
 * CheckClear reports back through OnTargetClear, which either spawns the next goal or runs
 * OnStageClear, or through OnGameOver. Both paths tear the stage down and restore map input, and
 * they share rotateTarget, goalTarget, the glasses list and the PlayerPrefs keys.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Classic {
public class GameControl : MonoBehaviour {
	/// <summary>
	/// Used only while a stage is played; OnStageClear and OnGameOver set the main camera back to
	/// 60.
	/// </summary>
	public const int STAGE_FIELD_OF_VIEW = 50;

	//ゲームの状態
	[System.Serializable]
	public enum GameStatus{
		/// <summary>
		/// m_status becomes STAT_HOME on start, on game start, on stage clear and on game over, and
		/// STAT_GAME when a stage begins; Status exposes it.
		/// </summary>
		STAT_NULL,
		STAT_HOME,
		STAT_GAME,
		STAT_GAMEEND,
	}
	public GameStatus m_status;
	//MapControlのゴールを参照
	public GameObject goalTargetBoxPrefab;
	public GameObject glassPrefab;
	public GameObject blinkEffect;
	public GameObject m_totalScoreGO;
	//回転するオブジェクト
	private GameObject goalTarget;
	private GameObject rotateTarget;

	/// <summary>
	/// CreateGlass adds five objects per stage and DestroyGlass destroys each entry in the list.
	/// </summary>
	private List<GameObject> glasses = new List<GameObject>();

	/// <summary>
	/// Index of the furthest selectable stage, mirrored from the PlayerPrefs key "nextStage" and
	/// returned by GetNextStage.
	/// </summary>
	private int nextStage;
	private bool showNext;
	
	public bool isMoving;
	public bool isTutorial;

	//炎
	private GameObject m_flame;
	/// <summary>
	/// Flame base position; Start lifts it and the camera home by flameHeight per
	/// floor(nextStage/4), capped at 10 steps, so nextStage 9 gives floor(2.25)=2 steps, or 600
	/// units.
	/// </summary>
	private readonly Vector3 flameInitPosition = new Vector3(0,150,-150);
	private readonly float flameHeight = 300;

	//重力
	private readonly float gravity = 100;

	/// <summary>
	/// Stage count; the per-stage keys run from scoreInStage0 and timeScoreInStage0 to index 46.
	/// </summary>
	private readonly int maxStage = 47;
	
	private MapControl m_mapControl;
	private GUIControl m_guiControl;
	private CheckClear m_checkClear;
	private CameraControl m_cameraControl;
	private InputControl m_inputControl;
	private ScoreControl m_scoreControl;
	private CoinControl m_coinControl;
	private StageClearEffect m_stageClearEffect;
	private TutorialFinger m_finger;
	private GameObject m_buttonCanvas;

	private Text m_totalScore;
	private AdMobManager m_AdMobManager;

	private CanvasGroupFade buttonCanvasFade;
	
	/// <summary>
	/// Every GetComponent here reads this same GameObject, and each Find needs an object with that
	/// exact name in the scene. Alpha 0 keeps the button canvas invisible until a FadeIn runs.
	/// </summary>
	void Awake(){
		m_mapControl = GetComponent<MapControl> ();
		m_stageClearEffect = GetComponent<StageClearEffect>();

		m_guiControl = GetComponent<GUIControl> ();
		m_checkClear = GetComponent<CheckClear> ();
		m_cameraControl = GetComponent<CameraControl> ();
		m_inputControl = GetComponent<InputControl> ();
		m_scoreControl = GetComponent<ScoreControl> ();
		m_coinControl = GetComponent<CoinControl> ();
		m_finger = GetComponent<TutorialFinger> ();
		
		m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();

		m_buttonCanvas = GameObject.Find("ButtonCanvas");
		
		m_flame = GameObject.Find("Flame");

		m_totalScore = m_totalScoreGO.GetComponent<Text>();

		buttonCanvasFade = m_buttonCanvas.GetComponent<CanvasGroupFade>();

		m_buttonCanvas.GetComponent<CanvasGroup>().alpha = 0;
	}

	void Start () {
		m_status = GameStatus.STAT_HOME;

		// GetInt returns 0 for a missing key, so nextStage is 0 on a first run either way.
		nextStage = PlayerPrefs.GetInt("nextStage");
		
		m_mapControl.CreateMap ();
		
		m_stageClearEffect.OnStart();

		// First run only: seeds nextStage and a zero score and time score for every stage, plus
		// the total.
		if(!PlayerPrefs.HasKey("nextStage")) {
			PlayerPrefs.SetInt("nextStage", 0);
			nextStage = 0;
			PlayerPrefs.Save();
			for(int i=0; i<maxStage; i++) {
				PlayerPrefs.SetInt("scoreInStage" + i.ToString(), 0);
				PlayerPrefs.SetFloat("timeScoreInStage" + i.ToString(), 0);
				PlayerPrefs.Save();
			}

			//トータルスコア
			PlayerPrefs.SetFloat("totalTimeScore", 0);
		}

		// The total is saved as a float and shown ×100 truncated, e.g. 12.345 becomes 1234.
		int totalScore = (int)(PlayerPrefs.GetFloat("totalTimeScore") * 100);
		m_totalScore.text = totalScore.ToString();

		// Replaces the global physics gravity with 100 units downward for every rigidbody.
		Physics.gravity = new Vector3 (0, -gravity, 0);
		m_guiControl.OnGameStart = OnGameStart;
		// The lambda calls OnGameOver with backOnlyFlag left at true.
		m_checkClear.OnGameOver = () => OnGameOver();
		
		//カメラの高さを設定
		m_cameraControl.SetHomeY(m_cameraControl.initPosition.y + flameHeight * Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage")/4f), 10));
		
		//炎を移動
		m_flame.transform.position = flameInitPosition + new Vector3(0, flameHeight * Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage")/4f), 10), 0);

		//ライティング
		if(PlayerPrefs.GetInt("SelectMapTutorial") == 1) {
			// Replays the stage lighting at launch only after the map-select tutorial is done;
			// before that, OnGameStart lights the stages once the tutorial ends.
			m_stageClearEffect.StartCoroutine(m_stageClearEffect.LightingNextStage());
		}

		//エフェクト関連の設定
		blinkEffect.transform.position = GameObject.Find("UICamera").camera.ScreenToWorldPoint(new Vector3(Screen.width*0.9f, Screen.height*0.95f, 10));
	}
	
	/// <summary>
	/// Waits for the camera to reach home and restores the wall, flame and runway materials. On the
	/// first visit it blocks on the map-select tutorial input and saves its flag; otherwise it
	/// starts map input and sets mapFlag.
	/// </summary>
	IEnumerator OnGameStart()
	{
		yield return m_cameraControl.StartCoroutine ("MoveToHome",1f);
		m_status = GameStatus.STAT_HOME;

		//壁を元に戻す演出	
		m_stageClearEffect.StartCoroutine(m_stageClearEffect.ChangeWallMaterial());
		
		m_stageClearEffect.StartCoroutine(m_stageClearEffect.ChangeFlameMaterial());
		
		m_stageClearEffect.StartCoroutine(m_stageClearEffect.ChangeOtherRunwayMaterial());
		
		//はじめてのマップ選択時にチュートリアルを出す
		if(PlayerPrefs.GetInt("SelectMapTutorial") == 0) {
			// SendMessage calls the named method on components of the GameObject holding the
			// finger component.
			m_finger.SendMessage("SelectMap");

			yield return m_inputControl.StartCoroutine("OnSelectMapTutorial");

			m_finger.SendMessage("StopSelectMap");

			PlayerPrefs.SetInt("SelectMapTutorial", 1);
			PlayerPrefs.Save();

			//ライティング
			m_stageClearEffect.StartCoroutine(m_stageClearEffect.LightingNextStage());
		}
		else {
			m_inputControl.StartCoroutine ("OnStartMapInput");
			m_guiControl.mapFlag = true;
		}
	}
	/// <summary>
	/// Stage entry, in order: disable and fade the buttons, create glass, stop map input, move the
	/// camera to the start, build the rotate and goal targets, start scoring, run the tutorial if
	/// needed, then start rotation input.
	/// </summary>
	IEnumerator OnStageStart()
	{
		// ButtonMakeAble at the end of this coroutine turns the buttons back on, so they stay off
		// through the camera move and the tutorial.
		ButtonMakeUnAble();

		buttonCanvasFade.StartCoroutine("FadeOut", 2f);

		m_status = GameStatus.STAT_GAME;
		CreateGlass();

		//stop map input
		m_inputControl.StopCoroutine("OnStartMapInput");
		m_guiControl.mapFlag = false;

		SoundManager.Instance.FadeIn("BGMRhythm");

		// isMoving is true only for the duration of the camera move below.
		isMoving = true;

		yield return m_cameraControl.StartCoroutine (m_cameraControl.MoveTo(m_mapControl.StartPosition(),m_mapControl.StartCameraRotation(),2f));

		isMoving = false;
		//start the stage
		m_guiControl.stageFlag = true;

		//create rotate target
		CreateRotateTarget();
		// Hands the new rotate target by name to every component on this GameObject that has
		// SetRotateTarget.
		SendMessage("SetRotateTarget",rotateTarget);

		//create goal
		m_checkClear.Reset();
		// CheckClear is reset first, and its clear rotation then orients the first goal.
		CreateGoalTarget (m_checkClear.GetClearRotation());

		// Started by name so that OnStageClear and OnGameOver can stop it with
		// StopCoroutine("MoveFor").
		m_cameraControl.StartCoroutine("MoveFor",m_mapControl.StartRotation()*new Vector3(0,0,1f));
		Camera.main.fieldOfView = STAGE_FIELD_OF_VIEW;

		// Registered after the goal exists, because OnTargetClear uses goalTarget.
		m_checkClear.OnTargetClear = OnTargetClear;

		if(m_buttonCanvas != null) {
			m_buttonCanvas.SetActive(false);
		}

		int stage = m_mapControl.GetStage();

		m_scoreControl.StartStage(stage);
		m_scoreControl.StartCoroutine("KeepScore");
		
		// Runs only while RotateTutorial is 0; each step shows a finger hint and waits until its
		// input coroutine finishes.
		if(PlayerPrefs.GetInt("RotateTutorial") == 0) {
			isTutorial = true;

		//ゴールターゲットを点滅させる
		yield return StartCoroutine("SignalGoalTargets");
		
		//チュートリアルで指をだす
		m_finger.SendMessage("RotateUp");

		//カメラの上げ下げができたらチュートリアル終了
		yield return m_inputControl.StartCoroutine("OnRotateUpTutorial");

		//指を片づける
		m_finger.SendMessage("StopRotateUp");

		// Half-second pause between the vertical and horizontal rotation steps.
		yield return new WaitForSeconds(0.5f);

		m_finger.SendMessage("RotateRight");
		
		//カメラを横向きに回転できたらチュートリアル終了
		yield return m_inputControl.StartCoroutine("OnRotateRightTutorial");

		m_finger.SendMessage("StopRotateRight");

		// Waits one frame.
		yield return null;

		//ターゲットを点滅させる
		yield return StartCoroutine("SignalTargets");
		
		//新しいアイコンをだす
		m_finger.SendMessage("SpeedUp");

		yield return m_inputControl.StartCoroutine("OnSpeedUpTutorial");
		
		m_finger.SendMessage("StopSpeedUp");

		PlayerPrefs.SetInt("RotateTutorial", 1);

		yield return null;

		isTutorial = false;
		}
		
		//rotation input start
		m_inputControl.StartCoroutine("OnStartRotationInput");

		ButtonMakeAble();
	}

	/// <summary>
	/// Stops scoring, input and camera follow, moves the camera to the end and then home, and plays
	/// the score effect. It then saves scores, unlocks the next stage, grants achievements, may
	/// raise the object and flame, and restores map input.
	/// </summary>
	IEnumerator OnStageClear()
	{
		m_status = GameStatus.STAT_HOME;
		m_guiControl.stageFlag = false;

		// KeepScore is stopped before EndStage so the score stops changing before it is read
		// below.
		m_scoreControl.StopCoroutine("KeepScore");
		m_scoreControl.EndStage();

		m_inputControl.StopCoroutine("OnStartRotationInput");
		m_cameraControl.StopCoroutine("MoveFor");
		Camera.main.fieldOfView = 60;

		//end stage
		SoundManager.Instance.FadeOut("BGMRhythm");
		yield return m_cameraControl.StartCoroutine (m_cameraControl.MoveTo(m_mapControl.EndPosition(),transform.rotation,1f));

		// The map is reset between the two camera moves.
		m_mapControl.Reset();
		yield return m_cameraControl.StartCoroutine (m_cameraControl.MoveToHome (2f));

		Destroy (rotateTarget);
		DestroyGlass();

		//スコア描画演出
		yield return m_stageClearEffect.StartCoroutine(m_stageClearEffect.StartEffect(m_scoreControl.GetScore(), m_mapControl.GetWalls()));

		//save score
		int stage = m_mapControl.GetStage();
		float timeScore = m_scoreControl.GetTimeScore();
		// Only a better time score is stored, e.g. stored 3.2 and new 2.8 keep 3.2, while new 4.0
		// replaces it; the total is then summed again over all maxStage stages.
		float lastTimeScore = PlayerPrefs.GetFloat("timeScoreInStage" + stage.ToString()); 

		//その都度計算する
		if(timeScore > lastTimeScore) {
			PlayerPrefs.SetFloat("timeScoreInStage" + stage.ToString(), timeScore);

			//トータルスコアを計算する
			float totalTimeScore = 0;
			for(int i=0; i<maxStage; i++) {
				totalTimeScore += PlayerPrefs.GetFloat("timeScoreInStage" + i.ToString());
			}

			PlayerPrefs.SetFloat("totalTimeScore", totalTimeScore);
		}

		// The plain score is overwritten on every clear, better or not.
		PlayerPrefs.SetInt("scoreInStage" + stage.ToString(), m_scoreControl.GetScore());
		PlayerPrefs.Save();
		
		int totalScore = (int)(PlayerPrefs.GetFloat("totalTimeScore") * 100);
		m_totalScore.text = totalScore.ToString();

		//add coins
		m_coinControl.AddCoin(m_scoreControl.GetScore());

		//check next stage is open
		showNext = false;
		//プレイヤープレファレンスを保存
		//わかりやすくするために、次に選択できるステージをさす
		if (PlayerPrefs.GetInt ("nextStage") < (stage + 1) && PlayerPrefs.GetInt ("nextStage") < maxStage) {
			// Unlocks only when the furthest stage is cleared, e.g. nextStage 5 and stage 5 give
			// 6, while replaying stage 2 leaves 5. The unlock stops once nextStage reaches
			// maxStage.
			PlayerPrefs.SetInt ("nextStage", stage + 1);
			showNext = true;
			nextStage = stage+1;
			PlayerPrefs.Save();

			//stage clearの表示エフェクト
			yield return m_stageClearEffect.StartCoroutine(m_stageClearEffect.ShowNextStage());
		}

		//ここでアチーブメントの処理
		if(stage == 3)
			SocialPlayManager.Instance.Achievement(1);
		else if(stage == 7)
			SocialPlayManager.Instance.Achievement(2);
		else if(stage == 11)
			SocialPlayManager.Instance.Achievement(3);
		else if(stage == 15)
			SocialPlayManager.Instance.Achievement(4);
		else if(stage == 19)
			SocialPlayManager.Instance.Achievement(5);
		else if(stage == 23)
			SocialPlayManager.Instance.Achievement(6);
		else if(stage == 27)
			SocialPlayManager.Instance.Achievement(7);
		else if(stage == 31)
			SocialPlayManager.Instance.Achievement(8);
		else if(stage == 35)
			SocialPlayManager.Instance.Achievement(9);
		else if(stage == 39)
			SocialPlayManager.Instance.Achievement(10);
		else if(stage == 43)
			SocialPlayManager.Instance.Achievement(11);
		else if(stage == 46)
			SocialPlayManager.Instance.Achievement(12);

		//ここで点灯判定を行い、アニメーションを入れる
		m_stageClearEffect.StartCoroutine(m_stageClearEffect.LightingNextStage());

		//かまどの上昇とライティング
		if (PlayerPrefs.GetInt("nextStage") % 4 == 0 && transform.position.y < m_cameraControl.initPosition.y + flameHeight * Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage")/4f), 10) - 5) {
			//セーブしたデータを残す　とりあえず
			PlayerPrefs.Save();
			
			//かまど上昇アチーブ解放の処理
			int id = (int)Mathf.Floor(PlayerPrefs.GetInt("nextStage") / 4f);
			// Reached when nextStage is a multiple of 4 and this object sits more than 5 units
			// below base + 300×min(floor(nextStage/4),10). For example, clearing stage 7 sets
			// nextStage to 8, so the target is two steps up and id is 2.
			SocialPlayManager.Instance.Achievement(id);
			// id indexes FlurryEvent, whose slot 0 is empty and whose entries 1 to 12 are event
			// names.
			FlurryManager.logEvent(FlurryEvent[id]);
			
			//かまどが上昇するときにサウンドを鳴らす
			SoundManager.Instance.Play("rotate");
			
			//かまどを上昇させる
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + flameHeight, "space", "World", "time", 1f, "delay", 0.05f));
			
			// The flame rises by the same flameHeight as this object, so the two stay aligned.
			iTween.MoveTo(m_flame, iTween.Hash("y", m_flame.transform.position.y + flameHeight, "space", "World", "easeType", "easeInOutBack", "time", 1f, "delay", 0.05f));
			
			// The tween has only just started, so the new home Y is computed from the current
			// position plus flameHeight.
			m_cameraControl.SetHomeY(transform.position.y + flameHeight);
			
			// 1.2 seconds covers the 1-second tween and its 0.05-second delay.
			yield return new WaitForSeconds(1.2f);
			
			//点滅フラグを立てる
			PlayerPrefs.SetInt("BlinkFlag", 1);
			PlayerPrefs.Save();
		}
		//最後のステージならば完走アチーブ
		else if (PlayerPrefs.GetInt("nextStage") == maxStage) {
			// Reached when nextStage equals maxStage and the rise branch was not taken.
			SocialPlayManager.Instance.Achievement(12);
			FlurryManager.logEvent(FlurryEvent[12]);
			
			//点滅フラグを立てる
			PlayerPrefs.SetInt("BlinkFlag", 1);
			PlayerPrefs.Save();
		}

		//map input start
		m_inputControl.StartCoroutine ("OnStartMapInput");
		m_guiControl.mapFlag = true;
		// The score is reset only after it has been saved and turned into coins above.
		m_scoreControl.Reset();

		if(m_buttonCanvas != null) {
			m_buttonCanvas.SetActive(true);

			buttonCanvasFade.StartCoroutine("FadeIn", 2f);
		}
	}
	void CreateRotateTarget()
	{
		// Instantiates the goal prefab at the origin at 0.6 scale. The rigidbody has gravity off
		// and every axis frozen, and the sphere collider has radius 4. The camera then targets
		// this object.
		rotateTarget = Instantiate (m_mapControl.GetGoalPrefab (), Vector3.zero, Quaternion.identity)as GameObject;
		rotateTarget.transform.localScale = new Vector3 (0.6f,0.6f,0.6f);
		rotateTarget.AddComponent<Rigidbody> ();
		rotateTarget.rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		rotateTarget.rigidbody.useGravity = false;
		rotateTarget.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		rotateTarget.AddComponent<SphereCollider> ();
		rotateTarget.GetComponent<SphereCollider> ().radius = 4;

		rotateTarget.AddComponent<RotationObject> ();
		rotateTarget.SendMessage ("MoveChildrenToCenter");

		m_cameraControl.target = rotateTarget;
	}
	void CreateGoalTarget(Vector3 rotation)
	{
		//ゴール
		goalTarget = Instantiate (m_mapControl.GetGoalPrefab (), Vector3.zero, Quaternion.identity)as GameObject;
		goalTarget.AddComponent<ClearEffect> ();
		goalTarget.AddComponent<RotationObject> ();
		goalTarget.SendMessage ("MoveChildrenToCenter");
		// The rotation is set before parenting, so it is kept as a world rotation when the parent
		// changes.
		goalTarget.transform.eulerAngles = rotation;

		// Parents to runway{stage+1}/GoalTargetBox{index+1}, e.g. stage 0 and index 0 give
		// runway1/GoalTargetBox1; the local offset and scale below then apply relative to that
		// box.
		goalTarget.transform.parent = GameObject.Find ("runway" + (m_mapControl.GetStage () + 1).ToString ()).transform.FindChild ("GoalTargetBox" + (m_mapControl.GetTaretIndex () + 1).ToString ());
		goalTarget.transform.localPosition = new Vector3 (0, 8, -20);
		goalTarget.transform.localScale = new Vector3 (3, 3, 3);

		// The box's BreakTarget calls CheckClear.Check through this callback.
		goalTarget.transform.parent.GetComponent<BreakTarget> ().CheckClear = ()=>{m_checkClear.Check();};
		goalTarget.transform.parent.GetComponent<BreakTarget> ().Reset ();
	}

	void CreateGlass() {
		for(int i=0; i<5; i++) {
			GameObject go = Instantiate(glassPrefab, Vector3.zero, Quaternion.identity)as GameObject;
			// Each glass goes under GoalTargetBox1 to GoalTargetBox5 of the current runway,
			// centred with zero local rotation.
			go.transform.parent = GameObject.Find("runway" + (m_mapControl.GetStage()+1).ToString()).transform.FindChild("GoalTargetBox" + (i+1).ToString());
			go.transform.localPosition = Vector3.zero;
			go.transform.localEulerAngles = new Vector3(0, 0, 0);
			go.transform.localScale = new Vector3(2, 2.1f, 83.3334f);

			glasses.Add(go);
		}
	}

	void DestroyGlass() {
		for(int i=0; i<glasses.Count; i++) {
			Destroy(glasses[i]);
		}
	}

	void OnTargetClear()
	{
		// The index advances before CreateGoalTarget runs, so the next goal parents under the next
		// box.
		m_mapControl.IncrementTargetIndex ();
		goalTarget.SendMessage ("StartEffect");
		goalTarget.transform.parent.gameObject.GetComponent<BreakTarget> ().BreakIt ();

		if (m_checkClear.IsStageClear ()) {
			StartCoroutine (OnStageClear ());
		} else {
			CreateGoalTarget (m_checkClear.GetClearRotation());
		}

		m_cameraControl.SetNormalSpeed();
	}

	/// <summary>
	/// With backOnlyFlag false the fail effect and hit sound are skipped. The camera returns
	/// through the start position to home before the targets and glass are destroyed.
	/// </summary>
	public IEnumerator OnGameOver (bool backOnlyFlag = true)
	{
		m_status = GameStatus.STAT_HOME;
		m_guiControl.stageFlag = false;

		m_scoreControl.StopCoroutine("KeepScore");
		m_cameraControl.SetNormalSpeed();

		//ブロックを出す演出
		if(backOnlyFlag) {
		goalTarget.transform.parent.gameObject.GetComponent<BreakTarget>().FailEffect();
		
		SoundManager.Instance.Play ("hit");
		}
		
		// rotateTarget is used here, so a stage must have been started before this runs.
		rotateTarget.SendMessage("ChangeLayerToDefault");
		
		m_mapControl.Reset();
		m_checkClear.Reset();
		m_inputControl.StopCoroutine ("OnStartRotationInput");
		m_cameraControl.StopCoroutine("MoveFor");
		Camera.main.fieldOfView = 60;
		
		//end stage
		SoundManager.Instance.FadeOut("BGMRhythm");

		m_scoreControl.Reset();
		
		yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(),m_mapControl.StartRotation(),1f));
		
		yield return m_cameraControl.StartCoroutine (m_cameraControl.MoveToHome (1f));
		
		//map input start
		m_inputControl.StartCoroutine ("OnStartMapInput");
		m_guiControl.mapFlag = true;
		
		Destroy(goalTarget);
		Destroy (rotateTarget);
		DestroyGlass();

		if(m_buttonCanvas != null) {
			m_buttonCanvas.SetActive(true);

			buttonCanvasFade.StartCoroutine("FadeIn", 2f);
		}
	}

	/// <summary>
	/// Triggers the finger blink and yields one frame, so the yield in OnStageStart returns on the
	/// next frame.
	/// </summary>
	IEnumerator SignalTargets() {
		m_finger.SendMessage("BlinkTarget");

		yield return null;
	}

	IEnumerator SignalGoalTargets() {
		m_finger.SendMessage("BlinkGoalTarget");

		yield return null;
	}

	void ToggleRotateTargets() {
		// Flips each child's renderer; every child must have a renderer.
		for(int i=0; i<rotateTarget.transform.childCount; i++) {
			rotateTarget.transform.GetChild(i).renderer.enabled = !rotateTarget.transform.GetChild(i).renderer.enabled;
		}
	}
	void ToggleGoalTargets() {
		for(int i=0; i<goalTarget.transform.childCount; i++) {
			goalTarget.transform.GetChild(i).renderer.enabled = !goalTarget.transform.GetChild(i).renderer.enabled;
		}
	}
	
	public int GetNextStage() {
		return nextStage;
	}
	
	public GameStatus Status {
		get {
			return m_status;
		}
	}

	/// <summary>
	/// Both blink methods activate blinkEffect first, so the message reaches an active object.
	/// </summary>
	public void StopBlink() {
		blinkEffect.SetActive(true);

		blinkEffect.SendMessage("StopBlink");
	}
	public void StartBlink() {
		blinkEffect.SetActive(true);

		blinkEffect.SendMessage("StartBlink");
	}
	
	//ここから下はテスト用
	public void OpenAllStageForDebug() {
		StartCoroutine(OpenAllStageCoroutine());
	}

	/// <summary>
	/// Counts nextStage up from 1 regardless of its stored value and plays the unlock effect each
	/// time until it reaches maxStage. It then marks the rotation tutorial as done.
	/// </summary>
	public IEnumerator OpenAllStageCoroutine() {
		int i = 0;

		//check next stage is open
		showNext = false;
		//プレイヤープレファレンスを保存
		//わかりやすくするために、次に選択できるステージをさす
		while (PlayerPrefs.GetInt ("nextStage") < maxStage) {
			PlayerPrefs.SetInt ("nextStage", i + 1);
			showNext = true;
			nextStage = i+1;
			PlayerPrefs.Save();

			i++;

			//stage clearの表示エフェクト
			yield return m_stageClearEffect.StartCoroutine(m_stageClearEffect.ShowNextStage());
		}

		PlayerPrefs.SetInt("RotateTutorial", 1);

		PlayerPrefs.Save();
	}

	//ボタン押せる押せない
	public Button[] upperButtons;
	/// <summary>
	/// The buttons in upperButtons are enabled here and disabled by ButtonMakeUnAble while a stage
	/// is entered.
	/// </summary>
	public void ButtonMakeAble() {
		foreach(Button b in upperButtons) {
			b.enabled = true;
		}
	}

	public void ButtonMakeUnAble() {
		foreach(Button b in upperButtons) {
			b.enabled = false;
		}
	}

	//FlurryAnalyticsのイベントを発火させるための配列
	public string[] FlurryEvent = new string[] {"", 
		"Clasic_Aries",
		"Clasic_Turus",
		"Clasic_Gemini",
		"Clasic_Cancer",
		"Clasic_Leo",
		"Clasic_Virgo",
		"Clasic_Libra",
		"Clasic_Scorpius",
		"Clasic_Sagitarius",
		"Clasic_Capricornus",
		"Clasic_Aquarius",
		"Clasic_Pisces"
	};
}
}
