/*
 * Turns mouse and touch input into gameplay actions: a tap marker on the UI camera, turning a
 * target object in 90-degree steps by dragging or flicking, moving the camera and a "Flame" object
 * between floors 300 units apart, picking a stage by tapping, and tutorial steps that each wait
 * for one gesture. Each gesture loop is a coroutine that reads input once per frame and yields
 * null. Awake starts only the tap-effect loop; the others run only when other code starts them. A
 * tap is a press released within 0.2 seconds that moved less than 3% of screen width and 1.5% of
 * screen height. The map and tutorial coroutines share the flickStartPosition and flickStartTime
 * fields, so two of them running at once would overwrite each other's press.
 */
using UnityEngine;
using System.Collections;

namespace Classic
{
    public class InputControl : MonoBehaviour {

    /// <summary>
    /// Tolerance in degrees when matching the main camera's Euler angles to 0, 90, 180 or 270 to
    /// pick the world axis a drag turns the target about.
    /// </summary>
    private const float minDiff =5.0f;
    /// <summary>
    /// Start delay passed to the iTween calls; zero starts each tween at once.
    /// </summary>
    private const float delay = 0;
    /// <summary>
    /// Seconds for a one-floor camera move; the map and cube-tutorial loops also wait this long
    /// before reading input again.
    /// </summary>
    private const float moveTime =0.7f;
    /// <summary>
    /// Seconds for a full flick rotation tween; the rotation loop shortens it by the share of the
    /// turn already applied directly.
    /// </summary>
    private const float rotateTime=0.3f;
    /// <summary>
    /// iTween ease name used for the rotation tweens.
    /// </summary>
    private const string easeType="easeOutQuad";
    /// <summary>
    /// iTween ease name for the "Flame" moves; the camera moves pass no ease type.
    /// </summary>
    private const string flameEaseType="easeOutQuad";
    /// <summary>
    /// Passed to iTween as the "space" option so the rotations and moves use world axes.
    /// </summary>
    private const string space="World";
    /// <summary>
    /// iTween RotateBy counts in whole turns, so 0.25 is a quarter turn of 90 degrees.
    /// </summary>
    private const float rotationRange=0.25f;
    /// <summary>
    /// Vertical distance in world units between map floors; each accepted flick moves the camera
    /// and "Flame" by one step.
    /// </summary>
    private const float flameHeight=300.0f;
    /// <summary>
    /// Longest press in seconds still counted as a flick on the map and in the tutorials.
    /// </summary>
    private const float maxFlickTime=1.0f;

    //タップエフェクト用変数
    private const float maxTapTime=0.2f;
    /// <summary>
    /// Flick threshold as a fraction of screen width in the rotation loop; the map and tutorials
    /// use half of it, 0.1, as a fraction of screen height for vertical flicks.
    /// </summary>
    private const float maxFlickWidth=0.2f;
    /// <summary>
    /// A drag below this fraction of screen width leaves the target at its snapshot angle.
    /// </summary>
    private const float minFlickWidth=0.05f;
    /// <summary>
    /// Spawned at each detected tap and destroyed one second later.
    /// </summary>
    public GameObject tapEffectPrefab;


    /// <summary>
    /// Object the rotation coroutines turn; it must be set through SetRotateTarget before
    /// OnStartRotationInput starts, because that coroutine reads its transform on its first step.
    /// </summary>
    private GameObject rotateTarget;
    /// <summary>
    /// Screen position of the last press; written by the rotation, map and tutorial coroutines, and
    /// moved forward after each completed flick in the rotation loop.
    /// </summary>
    private Vector2 flickStartPosition;
    /// <summary>
    /// Time of the last press: Time.time in most loops, Time.realtimeSinceStartup in the paused
    /// tutorials. Stays 0 until a press is seen, which the map flick check tests.
    /// </summary>
    private float flickStartTime;
    /// <summary>
    /// Touch start used only for the speed-up tap test in the rotation loop.
    /// </summary>
    private Vector2 tapStartPosition;
    private float tapStartTime;

	/// <summary>
	/// The coroutine is started by name, so the string must match the method name.
	/// </summary>
	void Awake() {
		StartCoroutine("tapEffectStart");
	}

    public void SetRotateTarget(GameObject target){
        rotateTarget=target;
    }

	/// <summary>
	/// Only the lifetime is fixed here; the caller supplies the world position.
	/// </summary>
	void createTapEffect(Vector3 position){
		Destroy(Instantiate(tapEffectPrefab, position, Quaternion.identity), 1.0f);
	}

	/// <summary>
	/// Runs for the component's lifetime whichever gesture loop is active, and keeps its own press
	/// time and position so it never touches the shared fields.
	/// </summary>
	IEnumerator tapEffectStart(){
		// Found once by object name; the loop needs this camera to convert screen points to world
		// points.
		Camera UICamera = GameObject.Find("UICamera").camera;
		// These locals shadow the fields of the same names.
		float flickStartTime=0.0f;
		Vector2 flickStartPosition= new Vector2(0.0f, 0.0f);
		while(true){
			if (Input.GetMouseButtonDown(0)){
					flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
					flickStartTime= Time.time;
			}
			
			// A release under maxTapTime after the press, with the small-movement checks below,
			// counts as a tap.
			if(Input.GetMouseButtonUp(0) && Time.time - flickStartTime < maxTapTime){
				if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)/Screen.width < 0.03f){
					if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height < 0.015f){
						// Adding (0, 0, -z + 500) replaces the mouse position's z with 500, so the
						// marker lands 500 units in front of the UI camera. Example: mouse (120,
						// 300, 0) becomes (120, 300, 500) before ScreenToWorldPoint.
						createTapEffect(UICamera.ScreenToWorldPoint(Input.mousePosition+new Vector3(0, 0, -Input.mousePosition.z+500)));
					}
				}
			}
			yield return null;
		}
	}

    /// <summary>
    /// Drives target rotation from the first touch only. Each frame it restores the Euler angles
    /// saved at touch start and then applies a rotation from the whole drag, so a drag turns the
    /// target from the press position rather than adding up frame by frame. A drag past 20% of
    /// screen width becomes a flick that completes a quarter turn with a tween and snaps each axis
    /// to a multiple of 90.
    /// </summary>
    IEnumerator OnStartRotationInput(){
        // Starts at normal speed; a tap during this loop switches to high speed.
        GetComponent<CameraControl>().SetNormalSpeed();


        // User touch flag
        bool touch = false;
        // User input flags
        bool down = false;
        bool hold = false;
        bool move = false;
        bool up = false;
        // When false, the rest of the current touch is ignored; it is set again on a Began touch
        // and after each completed flick.
        bool flickTapReadyFlag=true;
        // Snapshot restored every frame before a drag rotation is applied.
        Vector3 rotateTargetEulerAngle=rotateTarget.transform.eulerAngles;

        GUIControl g = GetComponent<GUIControl>();

        // One pass per frame; the loop never ends by itself.
        while(true){
            
            // If someone is's touching the screen
            touch = (Input.touchCount > 0);
            // Detecting informations 1 by 1
            if (touch){
                // At most one of these flags is true; a Canceled phase leaves all four false and
                // reaches the else branch that clears the ready flag.
                down = (Input.GetTouch(0).phase == TouchPhase.Began);
                hold = (Input.GetTouch(0).phase == TouchPhase.Stationary);
                move = (Input.GetTouch(0).phase == TouchPhase.Moved);
                up = (Input.GetTouch(0).phase == TouchPhase.Ended);

                Vector2 touchPos= Input.GetTouch(0).position;

                // Input is ignored while GUIControl.Pose() returns true, and for touches in the
                // top 20% of the screen height, since screen y grows upward.
                if(!GetComponent<GUIControl>().Pose() && touchPos.y/Screen.height < 0.8f){
                // A new touch resets every start value and takes a fresh snapshot of the target's
                // angles.
                if (down){
                    tapStartPosition= new Vector2(touchPos.x, touchPos.y);
                    tapStartTime= Time.time;

                    flickStartPosition= new Vector2(touchPos.x, touchPos.y);
                    flickTapReadyFlag=true;
                    rotateTargetEulerAngle=rotateTarget.transform.eulerAngles;
                    g.debugString="down";
                }
                else{
                    if(flickTapReadyFlag){
                        //speedUP
                        if(up && Time.time - tapStartTime < maxTapTime){
                            // Same tap limits as the other loops: under 3% of width horizontally
                            // and 1.5% of height vertically.
                            if(Mathf.Abs(tapStartPosition.x - touchPos.x)/Screen.width < 0.03f){
                                if(Mathf.Abs(tapStartPosition.y - touchPos.y)/Screen.height < 0.015f){
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("speedUp", false, false, 1.0f);
                                    GetComponent<CameraControl>().SetHighSpeed();
                                    g.debugString="up";
                                }
                            }
                        }

                        // Not an else-if, so a tap release also runs the drag handling below in
                        // the same frame.
                        if(up || move || hold){    
                            g.debugString="up or move";
                            // Undoes the last frame's drag rotation before the new one; a drag
                            // under 5% of width applies nothing more, leaving the target at the
                            // snapshot.
                            rotateTarget.transform.eulerAngles=rotateTargetEulerAngle;
                            // Both axes are divided by Screen.width here. Example: on a
                            // 1000-pixel-wide screen a 201-pixel drag in either direction is a
                            // flick.
                            if(Mathf.Abs(flickStartPosition.x - touchPos.x)/Screen.width > maxFlickWidth  || Mathf.Abs(flickStartPosition.y - touchPos.y)/Screen.width > maxFlickWidth){
                                SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                                //勢いをつける
                                float newRotationRange;
                                float newRotateTime;
                                // The larger of the horizontal and vertical drag decides which
                                // kind of turn is made.
                                if(Mathf.Abs(flickStartPosition.x - touchPos.x) > Mathf.Abs(flickStartPosition.y - touchPos.y)){
                            
                                    // Example: a 210-pixel drag on a 1000-pixel screen gives ratio
                                    // 0.525, so the target turns 47.25 degrees at once, then
                                    // tweens the remaining 0.11875 turn (42.75 degrees) over
                                    // 0.1425 seconds, 90 degrees in total.
                                    newRotationRange=rotationRange*(1.0f - Mathf.Abs(GetRotateAngleRatio(flickStartPosition.x - touchPos.x)));
                                    newRotateTime=rotateTime*(1.0f - Mathf.Abs(GetRotateAngleRatio(flickStartPosition.x - touchPos.x)));
                                    // A ratio of 1 or more, a jump of 40% of width within one
                                    // frame, leaves nothing to tween and no turn is made, though
                                    // the sound has played and the wait and snapping below still
                                    // run.
                                    if(newRotationRange>0){
                                        // Horizontal drag: camera pitch near 0 turns about world
                                        // Y; pitch near 270 with yaw near 90 or near 0 turns about
                                        // X or Z. Any other camera pose turns nothing.
                                        if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90, 0), Space.World);   
                                            // The tween uses the sign of start minus end, like the
                                            // immediate Rotate, so both parts turn the same way.
                                            iTween.RotateBy(rotateTarget, iTween.Hash("y", Mathf.Sign(flickStartPosition.x - touchPos.x)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - 270) < minDiff && Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 90) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(-GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90, 0, 0), Space.World); 
                                            iTween.RotateBy(rotateTarget, iTween.Hash("x", -Mathf.Sign(flickStartPosition.x - touchPos.x)*newRotationRange, "space", space
                                            , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - 270) < minDiff && Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, 0, -GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90), Space.World);    
                                            iTween.RotateBy(rotateTarget, iTween.Hash("z", -Mathf.Sign(flickStartPosition.x - touchPos.x)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                    }
                                }
                                else{
                                    // Vertical drag uses the same ratio on the y difference.
                                    newRotationRange=rotationRange*(1.0f - Mathf.Abs(GetRotateAngleRatio(flickStartPosition.y - touchPos.y)));
                                    newRotateTime=rotateTime*(1.0f - Mathf.Abs(GetRotateAngleRatio(flickStartPosition.y - touchPos.y)));
                                    if(newRotationRange>0){
                                        // Camera yaw near 0, 90, 180 or 270 picks the world axis
                                        // and sign: -X, +Z, +X or -Z.
                                        if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(-GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90, 0, 0), Space.World);    
                                            iTween.RotateBy(rotateTarget, iTween.Hash("x", -Mathf.Sign(flickStartPosition.y - touchPos.y)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 90) < minDiff){
                                             rotateTarget.transform.Rotate(new Vector3(0, 0, GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90), Space.World);    
                                            iTween.RotateBy(rotateTarget, iTween.Hash("z", Mathf.Sign(flickStartPosition.y - touchPos.y)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 180) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90, 0, 0), Space.World);    
                                            iTween.RotateBy(rotateTarget, iTween.Hash("x", Mathf.Sign(flickStartPosition.y - touchPos.y)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 270) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, 0, -GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90), Space.World);    
                                            iTween.RotateBy(rotateTarget, iTween.Hash("z", -Mathf.Sign(flickStartPosition.y - touchPos.y)*newRotationRange, "space", space
                                              , "easeType", easeType, "time", newRotateTime ,"delay", delay));
                                        }
                                    }
                                }
                                // Waits out the tween plus one frame before handling more input.
                                yield return new WaitForSeconds(newRotateTime);
                                yield return null;
                                // touchPos was read before the wait, so the next flick is measured
                                // from where the finger was when this one triggered; continuing
                                // the drag another 20% of width triggers a new flick.
                                flickStartPosition= new Vector2(touchPos.x, touchPos.y);
                                flickTapReadyFlag=true;
                                rotateTargetEulerAngle=rotateTarget.transform.eulerAngles;
                                // Snapping clears tween drift. Example: 89.6 / 90 rounds to 1,
                                // giving 90; 44 / 90 rounds to 0.
                                rotateTargetEulerAngle.x=Mathf.Round(rotateTargetEulerAngle.x/90)*90;
                                rotateTargetEulerAngle.y=Mathf.Round(rotateTargetEulerAngle.y/90)*90;
                                rotateTargetEulerAngle.z=Mathf.Round(rotateTargetEulerAngle.z/90)*90;
                                rotateTarget.transform.eulerAngles=rotateTargetEulerAngle;
                            }
                            else if(Mathf.Abs(flickStartPosition.x - touchPos.x)/Screen.width > minFlickWidth || Mathf.Abs(flickStartPosition.y - touchPos.y)/Screen.width > minFlickWidth){
                                //タップ時はもとの角度へ
                                if(up){
                                    // A release between 5% and 20% of width tweens the target back
                                    // to the snapshot over maxTapTime.
                                    iTween.RotateTo(rotateTarget, iTween.Hash("rotation", rotateTargetEulerAngle, "space", space
                                                ,"easeType", easeType, "time", maxTapTime ,"delay", 0));
                                    yield return new WaitForSeconds(maxTapTime);
                                    // The released touch is spent; nothing more is handled until
                                    // the next Began.
                                    flickTapReadyFlag=false;
                                }
                                //勢いをつけない回転
                                else{
                                    // Slow drag: turns by ratio times 90 degrees with no tween,
                                    // using the same camera-based axis choice as the flick branch.
                                    // Example: 100 pixels on a 1000-pixel screen gives ratio 0.25,
                                    // a 22.5-degree tilt.
                                    if(Mathf.Abs(flickStartPosition.x - touchPos.x) > Mathf.Abs(flickStartPosition.y - touchPos.y)){
                                        if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90, 0), Space.World); 
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - 270) < minDiff && Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 90) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(-GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90, 0, 0), Space.World); 
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x - 270) < minDiff && Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, 0, -GetRotateAngleRatio(flickStartPosition.x - touchPos.x)*90), Space.World);    
                                        }
                                    }
                                    else{
                                        if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(-GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90, 0, 0), Space.World);    
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 90) < minDiff){
                                             rotateTarget.transform.Rotate(new Vector3(0, 0, GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90), Space.World);    
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 180) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90, 0, 0), Space.World);      
                                        }
                                        else if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y - 270) < minDiff){
                                            rotateTarget.transform.Rotate(new Vector3(0, 0, -GetRotateAngleRatio(flickStartPosition.y - touchPos.y)*90), Space.World);    
                                        }
                                    }
                                }
                            }
                        }
                        else{
                            // Only a Canceled phase reaches here; it drops the rest of the touch.
                            g.debugString="delete";
                            flickTapReadyFlag=false;
                        }
                    }
                }
                }
            }
            yield return null;
        }

    }

    /// <summary>
    /// Converts a signed pixel drag to 0.5 × range / width / 0.2, so the flick threshold maps to
    /// 0.5 and twice it to 1. Example: -300 pixels on a 1200-pixel screen gives -0.625.
    /// </summary>
    private float GetRotateAngleRatio(float range){
        return 0.5f*range/Screen.width /maxFlickWidth;
    }

        /// <summary>
        /// Map loop on the mouse API: a tap picks a stage, a mostly vertical flick moves the camera
        /// up or down one floor. It never ends by itself.
        /// </summary>
        public IEnumerator OnStartMapInput(){

            while(true){
                // Writes the shared press fields; another loop writing them at the same time would
                // interfere.
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.time;
                }
                
                if(Input.GetMouseButtonUp(0) ){
                    // タップ
                    if(Time.time - flickStartTime < maxTapTime){
                        if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)/Screen.width < 0.03f){
                            if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height < 0.015f){
                                RaycastHit hit;
                                // Casts a ray from the main camera through the pointer, up to
                                // 10000 units.
                                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10000f)){
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("button", false, false, 1.0f);
                                    // The stage is looked up from the position of the hit
                                    // collider's grandparent, so any collider hit must have a
                                    // parent and a grandparent.
                                    GetComponent<MapControl>().SetStage(GetComponent<MapControl>().GetStageFromPosition(hit.collider.gameObject.transform.parent.parent.position));
                                    // OnStageStart is started by name on GameControl; this loop
                                    // keeps running afterwards.
                                    GetComponent<GameControl>().StartCoroutine("OnStageStart");
                                }
                                // Any tap, hit or miss, skips the flick checks this frame.
                                yield return null;
                                continue;
                            }
                        }
                    }

                    // Flick: released within 1 second, moved more than 10% of screen height
                    // vertically, and a press has been recorded.
                    if(Time.time - flickStartTime < maxFlickTime && Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height > maxFlickWidth/2 && flickStartTime !=0){    
                        // Flicks that are mostly horizontal are ignored.
                        if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) > Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)){
                            

                            //フリックスピードアップ
                            //上フリックしたとき
                            if(flickStartPosition.y > Input.mousePosition.y){
                                // Start above end means the pointer moved down the screen; this
                                // raises the camera. The ceiling grows by one floor per four
                                // stages stored under "nextStage", capped at 10 floors. Example:
                                // nextStage 9 gives floor(2.25) = 2, so the camera rises only
                                // while below its initial y + 595. With the key absent GetInt
                                // returns 0 and the ceiling is the initial y - 5.
                                if(transform.position.y < GetComponent<CameraControl>().initPosition.y + flameHeight*Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage")/4f), 10) - 5){
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                                    // Camera and "Flame" move together by one floor over moveTime.
                                    iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + flameHeight
                                     , "space", space, "time", moveTime ,"delay", delay));
                                    iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y + flameHeight
                                    , "space", space, "easeType", flameEaseType, "time", moveTime ,"delay", delay));
                                    // Home height is the move's target, computed from the position
                                    // before the tween starts.
                                    GetComponent<CameraControl>().SetHomeY(transform.position.y + flameHeight);
                                    // Blocks input for the move plus one frame; continue skips the
                                    // downward check.
                                    yield return new WaitForSeconds(moveTime);
                                    yield return null;
                                    continue;
                                }
                            }
                            //下フリックしたとき
                            if(flickStartPosition.y < Input.mousePosition.y){
                                // A downward move is allowed only while Flame's absolute y exceeds
                                // 160.
                                if(Mathf.Abs(GameObject.Find("Flame").transform.position.y) > 160f){
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                                    iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - flameHeight 
                                     ,"space", space , "time", moveTime ,"delay", delay));
                                    iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y - flameHeight
                                      , "space", space, "easeType", flameEaseType, "time", moveTime ,"delay", delay));
                                    GetComponent<CameraControl>().SetHomeY(transform.position.y - flameHeight);
                                    yield return new WaitForSeconds(moveTime);
                                }
                            }
                        }
                    }
                }
                yield return null;
            }
        }

        /// <summary>
        /// Tutorial step that waits for a tap hitting a collider, starts the stage and ends; taps
        /// that miss and flicks are ignored.
        /// </summary>
        public IEnumerator OnSelectMapTutorial(){
            while(true){
                //マウス入力を取得
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.time;
                }
                if(Input.GetMouseButtonUp(0) && Time.time - flickStartTime < maxTapTime){
                    if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)/Screen.width < 0.03f){
                        //crick判定
                        RaycastHit hit;
                        // Check touch or click
                        if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height < 0.015f){
                            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 10000f)){
                                SingletonMonoBehaviour<SoundManager>.Instance.Play("button", false, false, 1.0f);
                                GetComponent<MapControl>().SetStage(GetComponent<MapControl>().GetStageFromPosition(hit.collider.gameObject.transform.parent.parent.position));
                                GetComponent<GameControl>().StartCoroutine("OnStageStart");
                                // break ends this coroutine right after OnStageStart is started.
                                break;
                            }
                        }
                    }
                }
                yield return null;
            }
        }
        
        /// <summary>
        /// Waits for one mostly vertical flick that ends lower on screen than it started and passes
        /// the map loop's floor ceiling, raises the camera one floor, and ends after moveTime.
        /// </summary>
        public IEnumerator OnUpCubeTutorial(){
            
            while(true){
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.time;
                }
                if(Input.GetMouseButtonUp(0) && Time.time - flickStartTime < maxFlickTime){
                    if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height > maxFlickWidth/2 && flickStartTime !=0){    
                        if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) > Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)){
                            if(flickStartPosition.y > Input.mousePosition.y){
                                if(transform.position.y < GetComponent<CameraControl>().initPosition.y + flameHeight*Mathf.Min(Mathf.Floor(PlayerPrefs.GetInt("nextStage")/4f), 10) - 5){

                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                                    iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y + flameHeight
                                      , "space", space, "time", moveTime ,"delay", delay));
                                    iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y + flameHeight
                                     , "space", space, "easeType", flameEaseType, "time", moveTime ,"delay", delay));
                                    GetComponent<CameraControl>().SetHomeY(transform.position.y + flameHeight);
                                    yield return new WaitForSeconds(moveTime);
                                    // A flick refused by the ceiling keeps the loop waiting.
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
        /// Mirror of the up step: waits for a flick that ends higher on screen, taken only while
        /// Flame's absolute y is over 160, and lowers the camera one floor.
        /// </summary>
        public IEnumerator OnDownCubeTutorial(){
            while(true){
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.time;
                }
                if(Input.GetMouseButtonUp(0) && Time.time - flickStartTime < maxFlickTime){
                    if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height > maxFlickWidth/2 && flickStartTime !=0){    
                        if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) > Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)){
                            if(flickStartPosition.y < Input.mousePosition.y){
                                if(Mathf.Abs(GameObject.Find("Flame").transform.position.y) > 160f){
                                    SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                                    iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y - flameHeight 
                                    , "space", space, "time", moveTime ,"delay", delay));
                                    iTween.MoveTo(GameObject.Find("Flame"), iTween.Hash("y", GameObject.Find("Flame").transform.position.y - flameHeight
                                     , "space", space, "easeType", flameEaseType, "time", moveTime ,"delay", delay));
                                    GetComponent<CameraControl>().SetHomeY(transform.position.y - flameHeight);
                                    yield return new WaitForSeconds(moveTime);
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
        /// Pauses the game and waits for a rightward flick of more than 20% of screen width
        /// released within one second of real time.
        /// </summary>
        public IEnumerator OnRotateRightTutorial(){
            // Time.time stops advancing at time scale 0, so press timing here uses
            // Time.realtimeSinceStartup.
            Time.timeScale=0;
            while(true){
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.realtimeSinceStartup;
                }
                if(Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup - flickStartTime < maxFlickTime){
                        
                    // The negated difference is positive only when the pointer moved right.
                    if(-(flickStartPosition.x - Input.mousePosition.x)/Screen.width > maxFlickWidth){
                        // The sound plays once the distance passes, before the direction and
                        // camera checks; a flick failing those still plays it and the loop keeps
                        // waiting.
                        SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                        if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) > Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)){
                            if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.x) < minDiff){
                                    // Time scale is restored before WaitForSeconds, which counts
                                    // scaled time and would not finish at scale 0.
                                    Time.timeScale=1;
                                    // Start minus end is negative here, so the target turns -0.25
                                    // turn about world Y.
                                    iTween.RotateBy(rotateTarget, iTween.Hash("y", Mathf.Sign(flickStartPosition.x - Input.mousePosition.x)*rotationRange
                                    , "space", space , "easeType", easeType, "time", rotateTime ,"delay", delay));
                                    yield return new WaitForSeconds(rotateTime);
                                    break;
                            }
                        }          
                    }
                }
                yield return null;
            }
        }
        
        /// <summary>
        /// Same pattern for a mostly vertical flick ending more than 10% of screen height lower
        /// than it started, with camera yaw near 0; the sign is positive, so the target turns -0.25
        /// turn about world X.
        /// </summary>
        IEnumerator OnRotateUpTutorial(){
            Time.timeScale=0;
            while(true){
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.realtimeSinceStartup;
                }
                if(Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup - flickStartTime < maxFlickTime){  
                    if((flickStartPosition.y - Input.mousePosition.y)/Screen.height > maxFlickWidth/2){
                        SingletonMonoBehaviour<SoundManager>.Instance.Play("rotate", false, false, 1.0f);
                        if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) < Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)){
                            if(Mathf.Abs(Camera.main.transform.rotation.eulerAngles.y) < minDiff){
                                    Time.timeScale=1;
                                    iTween.RotateBy(rotateTarget, iTween.Hash("x", -Mathf.Sign(flickStartPosition.y - Input.mousePosition.y)*rotationRange
                                    , "space", space , "easeType", easeType, "time", rotateTime ,"delay", delay));
                                    yield return new WaitForSeconds(rotateTime);
                                    break;
                            }
                        }
                    }
                }
                yield return null;
            }
        }
        
        /// <summary>
        /// Pauses, waits for a tap timed in real time, resumes, switches the camera to high speed
        /// and ends after 1.12 seconds of scaled time.
        /// </summary>
        IEnumerator OnSpeedUpTutorial(){
            Time.timeScale=0;
            while(true){
                if (Input.GetMouseButtonDown(0)){
                    flickStartPosition= new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    flickStartTime= Time.realtimeSinceStartup;
                }
               if(Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup - flickStartTime < maxTapTime){    
                    if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x)/Screen.width < 0.03f){
                        if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y)/Screen.height < 0.015f){
                            Time.timeScale=1;
                            SingletonMonoBehaviour<SoundManager>.Instance.Play("speedUp", false, false, 1.0f);
                            GetComponent<CameraControl>().SetHighSpeed();
                            yield return new WaitForSeconds(1.12f);
                            break;
                        }
                    }
                }
                yield return null;
            }
        }
    }
}
