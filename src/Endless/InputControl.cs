/*
 * Turns screen input into cube rotations and vertical camera moves. OnStartRotationInput loops
 * over the first touch each frame. A short still tap triggers speed-up, and a drag past a
 * threshold snaps the rotation target by 90 degrees about the axis that suits the camera angle. A
 * shorter drag tilts the target as a live preview that springs back on release. Update handles
 * quitting and fever rotation, and each tutorial coroutine, most of them with the game paused,
 * waits for one mouse gesture, performs it once and ends. SetRotateTarget must run before the
 * rotation coroutine starts.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
    // フリック入力を制御するクラス
    public class InputControl : MonoBehaviour
    {
        // ========================================
        // 各種定数
        // ========================================
        private const float minDiff = 5;
        /// <summary>
        /// Tween settings shared by the iTween calls below: no delay, 0.7 seconds for floor moves,
        /// 0.3 seconds for a full rotation, and world space.
        /// </summary>
        private const float delay = 0f;
        private const float moveTime = 0.7f;
        private const float rotateTime = 0.3f;
        private const string easeType = "easeOutQuad";
        private const string flameEaseType = "easeOutQuad";
        private const string space = "World";
        /// <summary>
        /// iTween RotateBy amounts are revolutions, so 0.25 is a quarter turn, 90 degrees. A full
        /// snap splits this between an instant Rotate and the tween.
        /// </summary>
        private const float rotationRange = 0.25f; // default : 0.25f 
        /// <summary>
        /// Vertical distance between floors. Each up or down tutorial move shifts the camera and
        /// the Flame object by this much.
        /// </summary>
        private const float flameHeight = 300;

        /// <summary>
        /// Tutorial drags must end within 1 second of the press. Taps, here and in the main loop,
        /// must end within 0.2 seconds.
        /// </summary>
        private const float maxFlickTime = 1f;
        private const float maxTapTime = 0.2f;

        // 正確に移動角度を取れるように 0.05 ~ 0.2 に設定
        private const float maxFlickWidth = 0.2f;
        /// <summary>
        /// Drag lengths are fractions of screen width on both axes. Past maxFlickWidth a full snap
        /// fires; between the two limits the target only follows the finger.
        /// </summary>
        private const float minFlickWidth = 0.05f;


        // ========================================
        // メンバ変数
        // ========================================
        private bool dirty = false;

        /// <summary>
        /// Object turned by the gestures. It must be set through SetRotateTarget before any
        /// rotation coroutine runs, because they read its transform directly.
        /// </summary>
        private GameObject rotateTarget;
        /// <summary>
        /// Point the current drag is measured from. After each full snap it moves to the finger's
        /// position, so a continued drag can snap again.
        /// </summary>
        private Vector2 flickStartPosition;
        private float flickStartTime;
        /// <summary>
        /// Press point and time of the current touch, used only to recognise a speed-up tap.
        /// </summary>
        private Vector2 tapStartPosition;
        private float tapStartTime;

        /// <summary>
        /// When set, the next release inside the rotation loop is swallowed. It neither counts as a
        /// tap nor triggers the spring-back, and the flag then clears itself.
        /// </summary>
        private bool m_ignoreUp = false;

        // ========================================
        // キャッシュしておくコンポーネントとか
        // ========================================
        private GameControl m_gameControl;
        private CameraControl m_cameraControl;
        private ComboControl m_comboControl;
        private ArrivalControl m_arrivalControl;
        private MapControl m_mapControl;
        private CheckClear m_checkClear;
        private GameObject m_soundManager;


        // ========================================
        // MonoBehaviourで定義されてるやつ
        // ========================================
        void Awake()
        {
            // find objects
            m_soundManager = GameObject.Find("SoundManager");

            // set component
            m_mapControl = GetComponent<MapControl>();
            // All of these components are read from this same object.
            m_gameControl = GetComponent<GameControl>();
            m_cameraControl = GetComponent<CameraControl>();
            m_comboControl = GetComponent<ComboControl>();
            m_arrivalControl = GetComponent<ArrivalControl>();
            m_checkClear = GetComponent<CheckClear>();
        }


        // ========================================
        // public methods
        // ========================================
        public void SetRotateTarget(GameObject target)
        {
            rotateTarget = target;
        }

        void Update()
        {
            // Quits on every frame the Home key is held.
            if (Input.GetKey(KeyCode.Home))
            {
                Application.Quit();
            }

            if (Input.GetKey(KeyCode.Escape))
            {

            }

            // A left-button release during fever starts one fever rotation. IsFeverRotate is set
            // first, so later releases do nothing until it is cleared.
            if (Input.GetMouseButtonUp(0) && m_comboControl.IsFever() && !m_comboControl.IsFeverRotate)
            {
                m_comboControl.IsFeverRotate = true;
                m_gameControl.StartCoroutine("OnFeverRotation");
            }

        }

        // ========================================
        // ローテーション操作用
        // ========================================
        IEnumerator OnStartRotationInput()
        {
            // Runs forever, yielding once per frame and also for the length of each snap tween.
            dirty = true;

            bool touch;
            bool down;
            bool hold;
            bool move;
            bool up;

            // True while the current press may still act. A new touch-down sets it, and so does
            // the end of a full snap. A spring-back, a swallowed release, a cancelled touch or a
            // running fever rotation clear it.
            bool flickTapReadyFlag = true;

            // Orientation the preview is rebuilt from each frame. It is refreshed on each
            // touch-down and after each snap.
            Vector3 rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;
            while (true)
            {

                touch = Input.touchCount > 0;
                if (touch)
                {
                    // Only the first touch is read. A Canceled phase sets none of these flags and
                    // ends the press like a release with no action.
                    down = Input.GetTouch(0).phase == TouchPhase.Began;
                    hold = Input.GetTouch(0).phase == TouchPhase.Stationary;
                    move = Input.GetTouch(0).phase == TouchPhase.Moved;
                    up = Input.GetTouch(0).phase == TouchPhase.Ended;

                    // Touch position in pixels, with the origin at the bottom-left.
                    Vector2 position = Input.GetTouch(0).position;

                    // Input is skipped while paused and in the top fifth of the screen, e.g. y =
                    // 900 on a 1000-pixel-high screen gives 0.9 and is ignored.
                    if ((Time.timeScale > 0) && ((position.y / Screen.height) < 0.8f))
                    {
                        if (down)
                        {
                            tapStartPosition = new Vector2(position.x, position.y);
                            tapStartTime = Time.time;
                            flickStartPosition = new Vector2(position.x, position.y);
                            // Capture the current orientation so previews and snaps start from it.
                            rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;

                            flickTapReadyFlag = true;
                        }
                        else if (flickTapReadyFlag)
                        { 
                            // Swallow this release once because IgnoreUp was set.
                            if (up && m_ignoreUp)
                            {
                                flickTapReadyFlag = false;
                                m_ignoreUp = false;
                                up = false;
                            }

                            // スピードアップ
                            if (up && (Time.time - tapStartTime < maxTapTime)
                                && (Mathf.Abs(tapStartPosition.x - position.x) / Screen.width < 0.03f)
                                && (Mathf.Abs(tapStartPosition.y - position.y) / Screen.height < 0.015f)
                                && !m_comboControl.IsFever())
                            {
                                // Tap outside fever: released within 0.2 seconds after moving
                                // under 3% of width and 1.5% of height. It raises camera speed and
                                // starts the target combo and the arrival bonus.
                                SingletonMonoBehaviour<SoundManager>.Instance.Play("speedUp", false);

                                m_cameraControl.SetHighSpeed();

                                m_comboControl.TargetComboStart();
                                m_arrivalControl.TargetBonusStart();
                            }

                            //指が離されていない場合の処理
                            if (up || move || hold)
                            {
                                // While a fever rotation runs, the press is dropped without moving
                                // the target.
                                if (!m_comboControl.IsFeverRotate)
                                {

                                    // Both distances are divided by screen width, even the
                                    // vertical one, so equal finger travel counts the same on each
                                    // axis.
                                    float flickRateX = Mathf.Abs(flickStartPosition.x - position.x) / Screen.width;
                                    float flickRateY = Mathf.Abs(flickStartPosition.y - position.y) / Screen.width;

                                    // Camera angles choose which world axis a drag maps to. Each
                                    // comparison allows minDiff, 5 degrees, of slack.
                                    float camRotX = Camera.main.transform.rotation.eulerAngles.x;
                                    float camRotY = Camera.main.transform.rotation.eulerAngles.y;

                                    // Reset to the press orientation every frame, so the preview
                                    // below is absolute and does not add up from frame to frame.
                                    rotateTarget.transform.eulerAngles = rotateTargetEulerAngle;

                                    // Full snap: the drag passed 20% of screen width on at least
                                    // one axis.
                                    if (flickRateX > maxFlickWidth || flickRateY > maxFlickWidth)
                                    {
                                        SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false);

                                        float newRotationRange;
                                        float newRotateTime;

                                        // The larger drag component decides whether the horizontal
                                        // or the vertical mapping is used.
                                        if (Mathf.Abs(flickStartPosition.x - position.x) > Mathf.Abs(flickStartPosition.y - position.y))
                                        {
                                            
                                            // Signed ratio; a leftward finger move is positive.
                                            // e.g. on a 1000-pixel-wide screen a 300-pixel
                                            // leftward drag gives 0.5*300/1000/0.2 = 0.75.
                                            float rotateRatio = GetRotateAngleRatio(flickStartPosition.x - position.x);

                                            // The instant Rotate covers ratio*90 degrees and the
                                            // tween covers the rest. With ratio 0.75 that is 67.5
                                            // degrees at once plus 0.0625 revolutions, 22.5
                                            // degrees, over 0.075 seconds, always 90 in total. At
                                            // a ratio of 1 or more, a drag past 40% of width,
                                            // nothing turns.
                                            newRotationRange = rotationRange * (1 - Mathf.Abs(rotateRatio));
                                            newRotateTime = rotateTime * (1 - Mathf.Abs(rotateRatio));

                                            if (newRotationRange > 0)
                                            {
                                                // 普通（横に回す）
                                                if (Mathf.Abs(camRotX) < minDiff)
                                                {
                                                    // Level camera: a sideways drag turns the target
                                                    // about world Y.
                                                    rotateTarget.transform.Rotate(new Vector3(0, rotateRatio * 90, 0), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("y", Mathf.Sign(flickStartPosition.x - position.x) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                                // 天井に乗っている時（縦に回す）
                                                else if (Mathf.Abs(camRotX - 270) < minDiff  && Mathf.Abs(camRotY - 90) < minDiff)
                                                {
                                                    // Camera pitched to 270 and yawed to 90: the same
                                                    // drag turns the target about world X, with the sign
                                                    // flipped.
                                                    rotateTarget.transform.Rotate(new Vector3(-rotateRatio * 90, 0, 0), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("x", -Mathf.Sign(flickStartPosition.x - position.x) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                                // 横の壁に張り付いている時（縦に回す）
                                                else if (Mathf.Abs(camRotX - 270) < minDiff && Mathf.Abs(camRotY - 0f) < minDiff)
                                                {
                                                    // Pitch 270 and yaw 0: the drag turns the target
                                                    // about world Z. At any other camera angle the sound
                                                    // plays and the wait happens, but nothing rotates.
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, -rotateRatio * 90), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("z", -Mathf.Sign(flickStartPosition.x - position.x) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Vertical drags use the same ratio and split on the y
                                            // distance. An upward finger move gives a negative
                                            // ratio.
                                            float rotateRatioY = GetRotateAngleRatio(flickStartPosition.y - position.y);

                                            newRotationRange = rotationRange * (1 - Mathf.Abs(rotateRatioY));
                                            newRotateTime = rotateTime * (1 - Mathf.Abs(rotateRatioY));

                                            if (newRotationRange > 0)
                                            {
                                                // 普通（縦に回す）
                                                if (Mathf.Abs(camRotY) < minDiff)
                                                {
                                                    // Yaw near 0 turns the target about X. The cases for
                                                    // yaw 90, 180 and 270 below map the drag onto Z or
                                                    // X, each with the sign its view needs.
                                                    rotateTarget.transform.Rotate(new Vector3(-rotateRatioY * 90, 0, 0), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("x", -Mathf.Sign(flickStartPosition.y - position.y) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                                // 横の壁に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 90) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, rotateRatioY * 90), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("z", Mathf.Sign(flickStartPosition.y - position.y) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                                // 天井に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 180) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(rotateRatioY * 90, 0, 0), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("x", Mathf.Sign(flickStartPosition.y - position.y) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                                // 横の壁に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 270) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, -rotateRatioY * 90), Space.World);
                                                    iTween.RotateBy(rotateTarget,
                                                    iTween.Hash("z", -Mathf.Sign(flickStartPosition.y - position.y) * newRotationRange,
                                                        "space", space,
                                                        "easeType", easeType,
                                                        "time", newRotateTime,
                                                        "delay", delay));
                                                }
                                            }
                                        }

                                        // Wait out the tween plus one frame before reading the
                                        // final orientation.
                                        yield return new WaitForSeconds(newRotateTime);
                                        yield return null;

                                        // Uses the position sampled before the wait, so the next
                                        // snap from the same drag is measured from where the
                                        // finger was at this snap.
                                        flickStartPosition = new Vector2(position.x, position.y);

                                        // Stay ready, so holding and dragging further can trigger
                                        // another snap.
                                        flickTapReadyFlag = true;

                                        // Round each Euler angle to the nearest multiple of 90 so
                                        // easing and float error do not build up, e.g. 89.7
                                        // becomes 90 and 181.2 becomes 180.
                                        rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;
                                        rotateTargetEulerAngle.x = Mathf.Round(rotateTargetEulerAngle.x / 90) * 90;
                                        rotateTargetEulerAngle.y = Mathf.Round(rotateTargetEulerAngle.y / 90) * 90;
                                        rotateTargetEulerAngle.z = Mathf.Round(rotateTargetEulerAngle.z / 90) * 90;
                                        rotateTarget.transform.eulerAngles = rotateTargetEulerAngle;
                                    }
                                    else if (flickRateX > minFlickWidth || flickRateY > minFlickWidth)
                                    {
                                        // Short drag released: tween back to the press orientation
                                        // over 0.2 seconds.
                                        if (up)
                                        {
                                            iTween.RotateTo(rotateTarget, iTween.Hash("rotation", rotateTargetEulerAngle,
                                                "space", space,
                                                "easeType", easeType,
                                                "time", 0.2f,
                                                "delay", delay));
                                            yield return new WaitForSeconds(0.2f);

                                            // Ends this press; the next movement needs a new
                                            // touch-down.
                                            flickTapReadyFlag = false;
                                        }
                                        else
                                        {
                                            // Still holding: tilt the target live by ratio*90
                                            // degrees, with the same axis mapping as a full snap.
                                            // e.g. a 100-pixel drag on a 1000-pixel-wide screen
                                            // gives ratio 0.25, a 22.5-degree tilt.
                                            if (Mathf.Abs(flickStartPosition.x - position.x) > Mathf.Abs(flickStartPosition.y - position.y))
                                            {
                                                float rotateRatioX = GetRotateAngleRatio(flickStartPosition.x - position.x);

                                                // 普通（横に回す）
                                                if (Mathf.Abs(camRotX) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, rotateRatioX * 90, 0), Space.World);
                                                }
                                                // 天井に乗っている時（縦に回す）
                                                else if (Mathf.Abs(camRotX - 270) < minDiff && Mathf.Abs(camRotY - 90) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(-rotateRatioX * 90, 0, 0), Space.World);
                                                }
                                                // 横の壁に張り付いている時（縦に回す）
                                                else if (Mathf.Abs(camRotX - 270) < minDiff && Mathf.Abs(camRotY) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, -rotateRatioX * 90), Space.World);
                                                }
                                            }
                                            else
                                            {
                                                float rotateRatioY = GetRotateAngleRatio(flickStartPosition.y - position.y);

                                                // 普通（縦に回す）
                                                if (Mathf.Abs(camRotY) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(-rotateRatioY * 90, 0, 0), Space.World);
                                                }
                                                // 横の壁に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 90) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, rotateRatioY * 90), Space.World);
                                                }
                                                // 天井に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 180) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(rotateRatioY * 90, 0, 0), Space.World);
                                                }
                                                // 横の壁に乗っている時（横に回す）
                                                else if (Mathf.Abs(camRotY - 270) < minDiff)
                                                {
                                                    rotateTarget.transform.Rotate(new Vector3(0, 0, -rotateRatioY * 90), Space.World);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    flickTapReadyFlag = false;
                                }
                            }
                            else
                            {
                                // Reached on a cancelled touch or a swallowed release. The press
                                // then stays inert until the next touch-down.
                                flickTapReadyFlag = false;
                            }
                        }
                    }
                }
                // One pass per frame; the loop never exits.
                yield return null;
            }
        }

        /// <summary>
        /// Maps a signed pixel distance to a rotation ratio on which 0.5 equals a drag of
        /// maxFlickWidth, i.e. 20% of screen width.
        /// </summary>
        float GetRotateAngleRatio(float range)
        {
            return 0.5f * range / Screen.width / maxFlickWidth;
        }

        /// <summary>
        /// Lets other code make the rotation loop ignore the next finger release.
        /// </summary>
        public bool IgnoreUp
        {
            get
            {
                return m_ignoreUp;
            }
            set
            {
                m_ignoreUp = value;
            }
        }

        // ========================================
        // 縦移動のコルーチン
        // ========================================
        public IEnumerator OnUpCubeTutorial()
        {
            // Waits for a mostly vertical mouse drag, then raises the camera and the Flame object
            // one floor and ends once the move is done.
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime = Time.time;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    // The release must come within 1 second of the press, in scaled time, and move
                    // more than 10% of screen height.
                    if (Time.time - flickStartTime < maxFlickTime)
                    {
                        if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) / Screen.height > 0.1f
                                && flickStartTime != 0)
                        {
                            if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)
                                 > Mathf.Abs(flickStartPosition.x - Input.mousePosition.x))
                            {
                                // 上
                                if (flickStartPosition.y > Input.mousePosition.y)
                                {
                                    // A downward pointer move triggers the rise. The height limit
                                    // grows one floor per four stages, capped at ten: with
                                    // nextStage 9, floor(9/4) = 2, so the camera may rise while
                                    // below initPosition.y + 600 - 5.
                                    if (transform.position.y < (m_cameraControl.initPosition.y + flameHeight * Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage") / 4f), 10f)) - 5)
                                    {
                                        SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false);
                                        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + flameHeight,
                                            "space", space,
                                            "time", moveTime,
                                            "delay", delay));
                                        // Flame is found by name on each use and must exist in the
                                        // scene.
                                        iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y + flameHeight,
                                            "space", space,
                                            "easeType", easeType,
                                            "time", moveTime,
                                            "delay", delay));
                                        // HomeY takes the target height at once, before the tween
                                        // has finished.
                                        m_cameraControl.HomeY = transform.position.y + flameHeight;
                                        yield return new WaitForSeconds(moveTime);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                yield return null;
            }
        }


        /// <summary>
        /// Mirror of OnUpCubeTutorial: an upward pointer drag lowers the camera and Flame one
        /// floor.
        /// </summary>
        public IEnumerator OnDownCubeTutorial()
        {

            while (true)
            {

                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime = Time.time;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (Time.time - flickStartTime < maxFlickTime)
                    {
                        if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) / Screen.height > 0.1f
                                && flickStartTime != 0)
                        {
                            if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)
                                 > Mathf.Abs(flickStartPosition.x - Input.mousePosition.x))
                            {
                                 //下
                                if (flickStartPosition.y < Input.mousePosition.y)
                                {
                                    // The move down happens only while Flame's y is more than 160
                                    // units from zero.
                                    if (Mathf.Abs (GameObject.Find("Flame").transform.position.y) > 160)
                                    {
                                        SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false);
                                        iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - flameHeight,
                                            "space", space,
                                            "time", moveTime,
                                            "delay", delay));

                                        iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y - flameHeight,
                                            "space", space,
                                            "easeType", easeType,
                                            "time", moveTime,
                                            "delay", delay));
                                        m_cameraControl.HomeY = transform.position.y - flameHeight;
                                        yield return new WaitForSeconds(moveTime);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                yield return null;
            }
        }
        /// <summary>
        /// Pauses the game and waits for a rightward drag over 20% of screen width. It then resumes
        /// time and turns the target a quarter turn about Y once.
        /// </summary>
        public IEnumerator OnRotateRightTutorial()
        {
            Time.timeScale = 0;
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    // Real time is used because Time.time stops advancing while timeScale is 0.
                    flickStartTime = Time.realtimeSinceStartup;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (Time.realtimeSinceStartup - flickStartTime < maxFlickTime)
                    {
                        // Positive only when the pointer moved right, e.g. x from 200 to 500 on a
                        // 1000-pixel-wide screen gives 0.3.
                        if (-(flickStartPosition.x - Input.mousePosition.x) / Screen.width > 0.2f)
                        {
                            // The sound plays before the axis and camera checks, so it can sound
                            // with no rotation following.
                            SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false);
                            if (Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) >
                                        Mathf.Abs(flickStartPosition.y - Input.mousePosition.y))
                            {
                                // If the camera pitch is not near 0, the game stays paused and the
                                // loop keeps waiting.
                                if (Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x) < minDiff)
                                {
                                    // Time resumes first, because the tween and WaitForSeconds
                                    // both run on scaled time and would not advance at timeScale
                                    // 0.
                                    Time.timeScale = 1;
                                    iTween.RotateBy(rotateTarget,
                                    iTween.Hash("y", Mathf.Sign(flickStartPosition.x - Input.mousePosition.x) * rotationRange,
                                        "space", space,
                                        "easeType", easeType,
                                        "time", rotateTime,
                                        "delay", delay));
                                    yield return new WaitForSeconds(rotateTime);
                                    break;
                                }
                            }
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Like the right-rotation tutorial, but it needs the pointer to move down by over 10% of
        /// height, mostly vertically. The target then turns a negative quarter turn about X.
        /// </summary>
        IEnumerator OnRotateUpTutorial()
        {
            Time.timeScale = 0;
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime = Time.realtimeSinceStartup;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (Time.realtimeSinceStartup - flickStartTime < maxFlickTime)
                    {

                        if ((flickStartPosition.y - Input.mousePosition.y) / Screen.height > 0.1f)
                        {
                            SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false);
                            if (Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) <
                                        Mathf.Abs(flickStartPosition.y - Input.mousePosition.y))
                            {
                                // Acts only while the camera yaw is within 5 degrees of 0;
                                // otherwise the game stays paused.
                                if (Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff)
                                {
                                    Time.timeScale = 1;
                                    iTween.RotateBy(rotateTarget,
                                    iTween.Hash("x", -Mathf.Sign(flickStartPosition.y - Input.mousePosition.y) * rotationRange,
                                        "space", space,
                                        "easeType", easeType,
                                        "time", rotateTime,
                                        "delay", delay));
                                    yield return new WaitForSeconds(rotateTime);
                                    break;
                                }
                            }
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Paused until a quick tap: released within 0.2 real seconds after moving under 3% of
        /// width and 1.5% of height. Time then resumes and the camera speeds up.
        /// </summary>
        IEnumerator OnSpeedUpTutorial()
        {
            Time.timeScale = 0;
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime = Time.realtimeSinceStartup;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (Time.realtimeSinceStartup - flickStartTime < maxTapTime)
                    {
                        // ちょっと繊細すぎるから横移動は区別しない
                        if (Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) / Screen.width < 0.03f)
                        {
                            if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) / Screen.height < 0.015f)
                            {
                                Time.timeScale = 1;
                                SingletonMonoBehaviour<SoundManager>.Instance.Play("speedUp", false);

                                m_cameraControl.SetHighSpeed();
                                // Waits 1.12 seconds of game time before ending.
                                yield return new WaitForSeconds(1.12f);
                                break;
                            }
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Same tap test as the speed-up tutorial, but it only resumes time.
        /// </summary>
        IEnumerator OnFeverTutorial()
        {
            Time.timeScale = 0;
            while (true)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime = Time.realtimeSinceStartup;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    if (Time.realtimeSinceStartup - flickStartTime < maxTapTime)
                    {
                        // ちょっと繊細すぎるから横移動は区別しない
                        if (Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) / Screen.width < 0.03f)
                        {
                            if (Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) / Screen.height < 0.015f)
                            {
                                Time.timeScale = 1;
                                break;
                            }
                        }
                    }
                }
                yield return null;
            }
        }
    }
}
