/*
 * Turns single-finger drags into quarter-turn rotations of a target object, turns taps into a
 * speed-up request, and runs tutorial coroutines that each wait for one gesture. SetRotateTarget
 * must run before OnStartRotationInput, which snapshots the target's angles at once and then loops
 * every frame without end. During a drag the target is reset to that snapshot each frame and
 * turned by a preview angle. Past a threshold, an iTween tween completes the turn and the angles
 * are snapped to multiples of 90. The world axis used depends on the main camera's rotation.
 */
using UnityEngine;
using System.Collections;

namespace Multiplayer
{
	public class InputControl : MonoBehaviour
	{
		
		/// <summary>
		/// Seconds for a full committed turn; the actual tween time shrinks by the share of the
		/// turn already shown as preview.
		/// </summary>
		public float rotateTime = 0.3f;
		private bool dirty;
		/// <summary>
		/// Tolerance in degrees when matching the camera's Euler angles to 0, 90, 180 or 270. Unity
		/// reports these between 0 and 360, so a camera at -1 degree reads 359 and matches no case.
		/// </summary>
		private const float minDiff = 5.0f;
		private const float delay = 0.0f;
		private const float moveTime = 0.7f;
		private const string easeType = "easeOutQuad";
		private const string flameEaseType = "easeOutQuad";
		private const string space = "World";
		/// <summary>
		/// This is an iTween RotateBy amount, which counts in full turns, so 0.25 is 90 degrees.
		/// </summary>
		private const float rotationRange = .25f;
		/// <summary>
		/// World units that this object and the Flame object move per tutorial swipe.
		/// </summary>
		private const float flameHeight = 300.0f;
		private GameObject rotateTarget;
		private Vector2 flickStartPosition;
		/// <summary>
		/// Fraction of screen width a drag must exceed on either axis to commit a turn; vertical
		/// distance is divided by width too.
		/// </summary>
		public float maxFlickWidth = 0.2f;
		private float flickStartTime;
		private const float maxFlickTime = 1.0f;
		private Vector2 tapStartPosition;
		private float tapStartTime;
		/// <summary>
		/// Used as the tap time window, the snap-back duration, the divisor in GetRotateAngleRatio
		/// and the swipe threshold in OnRotateRightTutorial.
		/// </summary>
		private const float maxTapTime = 0.2f;
		/// <summary>
		/// Drags below this fraction of screen width get no preview, so the target stays at its
		/// snapshot.
		/// </summary>
		private const float minFlickWidth = 0.05f;
		private bool m_ignoreUp = false;
		private GameObject m_soundManager;
		private GameControl m_gameControl;
		private CameraControl m_cameraControl;
		private MapControl m_mapControl;
		private CheckClear m_checkClear;
	
		/// <summary>
		/// All components come from this same object, so it must also carry MapControl,
		/// GameControl, CameraControl and CheckClear.
		/// </summary>
		private void Awake ()
		{
			m_soundManager = GameObject.Find ("SoundManager");
			m_mapControl = GetComponent<MapControl> ();
			m_gameControl = GetComponent<GameControl> ();
			m_cameraControl = GetComponent<CameraControl> ();
			m_checkClear = GetComponent<CheckClear> ();
		}
		public void SetRotateTarget (GameObject target)
		{
			rotateTarget = target;
		}
		
		/// <summary>
		/// Holding the Home key quits the application.
		/// </summary>
		private void Update ()
		{
			if (Input.GetKey (KeyCode.Home)) {
				Application.Quit ();
			}
		}

		private IEnumerator OnStartRotationInput ()
		{
			dirty = true;
			bool touch;
			bool down = false;
			bool hold = false;
			bool move = false;
			bool up = false;	
			bool flickTapReadyFlag = true;
			// Each frame's preview is applied on top of this snapshot, so it must be refreshed on
			// every new touch and after every committed turn.
			Vector3 rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;

			while (true) {
				touch = Input.touchCount > 0;
				if (touch) {
					// Only the first touch is read. Its phase sets at most one of these flags, and
					// they keep stale values while no finger is down, though nothing reads them
					// then.
					down = Input.GetTouch (0).phase == TouchPhase.Began;
					hold = Input.GetTouch (0).phase == TouchPhase.Stationary;
					move = Input.GetTouch (0).phase == TouchPhase.Moved;
					up = Input.GetTouch (0).phase == TouchPhase.Ended;
					Vector2 position = Input.GetTouch (0).position;
				
					// Input is ignored while time is paused and for touches in the top fifth of
					// the screen, because screen y counts up from the bottom.
					if (Time.timeScale > 0f && position.y / Screen.height < 0.8f) {
						if (down) {
							//最初のタッチ座標保存
							tapStartPosition = new Vector2 (position.x, position.y);
							tapStartTime = Time.time;
							flickStartPosition = new Vector2 (position.x, position.y);
							rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;
							// The armed flag lets this touch be handled as a tap or flick until a
							// release, a cancel or a snap-back clears it.
							flickTapReadyFlag = true;
						} else if (flickTapReadyFlag) {
							//アイテム使用後の回転防止
							if (up && m_ignoreUp) {
								// Clearing up stops this release from acting as a tap or
								// snap-back. Since the phase is Ended, the else branch below also
								// leaves the flag false.
								flickTapReadyFlag = false;
								m_ignoreUp = false;
								up = false;
							}
						
							//スピードアップ
							if (up
								&& Time.time - tapStartTime < maxTapTime
								&& Mathf.Abs (tapStartPosition.x - position.x) / Screen.width < 0.03f
								&& Mathf.Abs (tapStartPosition.y - position.y) / Screen.height < 0.015f) {
								// A tap is a release within 0.2 seconds that moved under 3% of the
								// width and 1.5% of the height. The same release still reaches the
								// rotation block and passes through its rate checks.
								SingletonMonoBehaviour<SoundManager>.Instance.Play ("speedUp");
								m_cameraControl.SetHighSpeed ();
							}
						
							//回転
							if (up || move || hold) {
								// Both rates divide by screen width, so one pixel threshold
								// applies to horizontal and vertical drags alike.
								float flickRateX = Mathf.Abs (flickStartPosition.x - position.x) / Screen.width;
								float flickRateY = Mathf.Abs (flickStartPosition.y - position.y) / Screen.width;
								float camRotX = Camera.main.transform.rotation.eulerAngles.x;
								float camRotY = Camera.main.transform.rotation.eulerAngles.y;
								// Undo last frame's preview before choosing what to apply now;
								// without this, preview rotations would pile up every frame.
								rotateTarget.transform.eulerAngles = rotateTargetEulerAngle;
								// Commit a turn. Worked example: a horizontal drag of 0.25 widths
								// gives a ratio of 0.625, so 56.25 degrees is applied at once.
								// RotateBy then adds 0.25 × 0.375 turns, which is 33.75 degrees,
								// over 0.375 of rotateTime, for 90 in total.
								if (flickRateX > maxFlickWidth || flickRateY > maxFlickWidth) {
									SingletonMonoBehaviour<SoundManager>.Instance.Play ("rotate");
									float newRotationRange;
									float newRotateTime;
									// The larger displacement picks the drag axis; ties count as
									// vertical.
									if (Mathf.Abs (flickStartPosition.x - position.x) > Mathf.Abs (flickStartPosition.y - position.y)) {
										float rotateRatio = GetRotateAngleRatio (flickStartPosition.x - position.x);
										newRotationRange = rotationRange * (1.0f - Mathf.Abs (rotateRatio));
										newRotateTime = rotateTime * (1.0f - Mathf.Abs (rotateRatio));
										// At a ratio of 1 or more, a drag of 0.4 widths or longer,
										// the range is not positive and no turn is applied here,
										// leaving the target at its snapshot before the snapping
										// below.
										if (newRotationRange > 0.0f) {
											// Horizontal drags turn about world Y when the
											// camera's x is near 0, and about world X or Z when x
											// is near 270 with y near 90 or 0. Any other camera
											// angle turns nothing.
											if (Mathf.Abs (camRotX) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (0, rotateRatio * 90.0f, 0), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("y", Mathf.Sign (flickStartPosition.x - position.x) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											} else if (Mathf.Abs (camRotX - 270.0f) < minDiff && Mathf.Abs (camRotY - 90.0f) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (-rotateRatio * 90.0f, 0, 0), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("x", -Mathf.Sign (flickStartPosition.x - position.x) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											} else if (Mathf.Abs (camRotX - 270.0f) < minDiff && Mathf.Abs (camRotY) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (0, 0, -rotateRatio * 90.0f), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("z", -Mathf.Sign (flickStartPosition.x - position.x) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											}
										}
									} else {
										float rotateRatioY = GetRotateAngleRatio (flickStartPosition.y - position.y);
										newRotationRange = rotationRange * (1.0f - Mathf.Abs (rotateRatioY));
										newRotateTime = rotateTime * (1.0f - Mathf.Abs (rotateRatioY));
										if (newRotationRange > 0.0f) {
											// Vertical drags pick world X or Z by whether the
											// camera's y is near 0, 90, 180 or 270, with the sign
											// flipped between opposite sides.
											if (Mathf.Abs (camRotY) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (-rotateRatioY * 90.0f, 0, 0), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("x", -Mathf.Sign (flickStartPosition.y - position.y) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											} else if (Mathf.Abs (camRotY - 90.0f) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (0, 0, rotateRatioY * 90.0f), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("z", Mathf.Sign (flickStartPosition.y - position.y) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											} else if (Mathf.Abs (camRotY - 180.0f) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (rotateRatioY * 90.0f, 0, 0), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("x", Mathf.Sign (flickStartPosition.y - position.y) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											} else if (Mathf.Abs (camRotY - 270.0f) < minDiff) {
												rotateTarget.transform.Rotate (new Vector3 (0, 0, -rotateRatioY * 90.0f), Space.World);
												iTween.RotateBy (rotateTarget, iTween.Hash ("z", -Mathf.Sign (flickStartPosition.y - position.y) * newRotationRange, 
													"space", InputControl.space, 
													"easeType", InputControl.easeType, 
													"time", newRotateTime, 
													"delay", InputControl.delay));
											}
										}
									}
								
									// WaitForSeconds counts scaled time; the extra frame gives the
									// tween one more update before the angles are read.
									yield return new WaitForSeconds (newRotateTime);
									yield return null;
									// position still holds the touch from before the wait, so a
									// continuing drag is measured from where the last turn was
									// committed and can commit another.
									flickStartPosition = new Vector2 (position.x, position.y);
									flickTapReadyFlag = true;
									rotateTargetEulerAngle = rotateTarget.transform.eulerAngles;
									// Snapping to multiples of 90 removes drift left by the tween,
									// so 89.8 becomes 90, and the snapped angles become the new
									// snapshot.
									rotateTargetEulerAngle.x = Mathf.Round (rotateTargetEulerAngle.x / 90.0f) * 90.0f;
									rotateTargetEulerAngle.y = Mathf.Round (rotateTargetEulerAngle.y / 90.0f) * 90.0f;
									rotateTargetEulerAngle.z = Mathf.Round (rotateTargetEulerAngle.z / 90.0f) * 90.0f;
									rotateTarget.transform.eulerAngles = rotateTargetEulerAngle;
								} else if (flickRateX > minFlickWidth || flickRateY > minFlickWidth) {
									if (up) {
										iTween.RotateTo (rotateTarget, iTween.Hash ("rotation", rotateTargetEulerAngle, 
											"space", InputControl.space, 
											"easeType", InputControl.easeType, 
											"time", InputControl.maxTapTime, 
											"delay", InputControl.delay));
										yield return new WaitForSeconds (InputControl.maxTapTime);
										flickTapReadyFlag = false;
									} else if (Mathf.Abs (flickStartPosition.x - position.x) > Mathf.Abs (flickStartPosition.y - position.y)) {
										// The preview angle is the ratio × 90: a 0.1-width drag
										// gives 0.25 and a 22.5-degree turn, using the same axis
										// rules as the commit branch.
										float rotateRatioX = GetRotateAngleRatio (flickStartPosition.x - position.x);
										if (Mathf.Abs (camRotX) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (0, rotateRatioX * 90.0f, 0), Space.World);
										} else if (Mathf.Abs (camRotX - 270.0f) < minDiff && Mathf.Abs (camRotY - 90.0f) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (-rotateRatioX * 90.0f, 0, 0), Space.World);
										} else if (Mathf.Abs (camRotX - 270.0f) < minDiff && Mathf.Abs (camRotY) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (0, 0, -rotateRatioX * 90.0f), Space.World);
										}
									} else {
										float rotateRatioY = GetRotateAngleRatio (flickStartPosition.y - position.y);
										if (Mathf.Abs (camRotY) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (-rotateRatioY * 90.0f, 0, 0), Space.World);
										} else if (Mathf.Abs (camRotY - 90.0f) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (0, 0, rotateRatioY * 90.0f), Space.World);
										} else if (Mathf.Abs (camRotY - 180.0f) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (rotateRatioY * 90.0f, 0, 0), Space.World);
										} else if (Mathf.Abs (camRotY - 270.0f) < minDiff) {
											rotateTarget.transform.Rotate (new Vector3 (0, 0, -rotateRatioY * 90.0f), Space.World);
										}
									}
								}						
							} else {
								// Any other phase, such as Canceled, disarms the touch until the
								// next Began.
								flickTapReadyFlag = false;
							}
						}
					}
				}			
				yield return null;		
			}
		}
	
		private float GetRotateAngleRatio (float range)
		{
			// With the 0.2 divisor this equals 2.5 × range / Screen.width: a drag of 0.4 widths
			// returns 1, a full 90 degrees, and the sign follows range.
			return 0.5f * range / Screen.width / InputControl.maxTapTime;
		}
		
		private void RefixTargetEulerAngles ()
		{
			// Snaps each local angle to the nearest multiple of 90, so 134 becomes 90 and 136
			// becomes 180.
			Vector3 tmp = rotateTarget.transform.localEulerAngles;
			tmp.x = Mathf.Round (tmp.x / 90f) * 90f;
			tmp.y = Mathf.Round (tmp.y / 90f) * 90f;
			tmp.z = Mathf.Round (tmp.z / 90f) * 90f;
			rotateTarget.transform.localEulerAngles = tmp;
		}
		
		/// <summary>
		/// When set true, the next release seen by OnStartRotationInput is discarded instead of
		/// acting as a tap or snap-back, and the flag then clears itself.
		/// </summary>
		public bool IgnoreUp {
			get {
				return m_ignoreUp;
			}
			set {
				m_ignoreUp = value;
			}
		}
		public IEnumerator OnUpCubeTutorial ()
		{
			// Waits for a mouse swipe that moves down by more than 10% of the screen height within
			// one second and is mostly vertical. It then raises this object and Flame by
			// flameHeight and ends.
			while (true) {
				if (Input.GetMouseButtonDown (0)) {
					flickStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					flickStartTime = Time.time;
				}
			
				if (Input.GetMouseButtonUp (0) && Time.time - flickStartTime < maxFlickTime) {
					// The flickStartTime check rejects a release while that field still holds its
					// initial zero.
					if (Mathf.Abs (flickStartPosition.y - Input.mousePosition.y) / Screen.height > 0.1f && flickStartTime != 0) {
						if (Mathf.Abs (flickStartPosition.y - Input.mousePosition.y) > Mathf.Abs (flickStartPosition.x - Input.mousePosition.x)) {
							if (flickStartPosition.y > Input.mousePosition.y) {
								// The ceiling grows by 300 units for every four stages of
								// nextStage, up to ten steps. For nextStage 9, floor(2.25) = 2, so
								// the object must be below initPosition.y + 595; a missing key
								// reads as 0.
								if (gameObject.transform.position.y < m_cameraControl.initPosition.y + flameHeight * Mathf.Min (Mathf.Floor (PlayerPrefs.GetInt ("nextStage") / 4.0f), 10) - 5f) {
									SingletonMonoBehaviour<SoundManager>.Instance.Play ("rotate");
									iTween.MoveTo (gameObject, iTween.Hash ("y", gameObject.transform.position.y + flameHeight, "space", InputControl.space, "time", InputControl.moveTime, "delay", InputControl.delay));
									iTween.MoveTo (GameObject.Find ("Flame"), iTween.Hash ("y", GameObject.Find ("Flame").transform.position.y + flameHeight, "space", InputControl.space, "easeType", InputControl.flameEaseType, "time", InputControl.moveTime, "delay", InputControl.delay));
									// HomeY is computed before the tween has moved anything, so it
									// holds the destination height.
									m_cameraControl.HomeY = gameObject.transform.position.y + flameHeight;
									yield return new WaitForSeconds (InputControl.moveTime);	
									yield break;
								}
							}
						}
					}
				}
				yield return null;
			}
		}
	
		public IEnumerator OnDownCubeTutorial ()
		{
			while (true) {
				if (Input.GetMouseButtonDown (0)) {
					flickStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);	
					flickStartTime = Time.time;
				}
			
				if (Input.GetMouseButtonUp (0) && Time.time - flickStartTime < maxFlickTime) {
					if (Mathf.Abs (flickStartPosition.y - Input.mousePosition.y) / Screen.height > 0.1f && flickStartTime != 0) {
						if (Mathf.Abs (flickStartPosition.y - Input.mousePosition.y) > Mathf.Abs (flickStartPosition.x - Input.mousePosition.x)) {
							if (flickStartPosition.y < Input.mousePosition.y) {
								// Lowering is allowed only while Flame is more than 160 units from
								// y = 0 in either direction.
								if (Mathf.Abs (GameObject.Find ("Flame").transform.position.y) > 160f) {
									SingletonMonoBehaviour<SoundManager>.Instance.Play ("rotate");
									iTween.MoveTo (gameObject, iTween.Hash ("y", gameObject.transform.position.y - flameHeight, "space", InputControl.space, "time", InputControl.moveTime, "delay", InputControl.delay));
									iTween.MoveTo (GameObject.Find ("Flame"), iTween.Hash ("y", GameObject.Find ("Flame").transform.position.y - flameHeight, "space", InputControl.space, "easeType", InputControl.flameEaseType, "time", InputControl.moveTime, "delay", InputControl.delay));
									m_cameraControl.HomeY = gameObject.transform.position.y - flameHeight;
									yield return new WaitForSeconds (InputControl.moveTime);	
									yield break;
								}
							}
						}
					}
				}
				yield return null;
			}
		}
	
		public IEnumerator OnRotateRightTutorial ()
		{
			// Time stays frozen until the gesture succeeds, so timing uses realtimeSinceStartup
			// instead of Time.time.
			Time.timeScale = 0f;
		
			while (true) {
				if (Input.GetMouseButtonDown (0)) {
					flickStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					flickStartTime = Time.realtimeSinceStartup;	
				}
			
				if (Input.GetMouseButtonUp (0) && Time.realtimeSinceStartup - flickStartTime < maxFlickTime) {
					// The finger must move right by more than 0.2 widths, which makes the
					// displacement negative, so RotateBy turns -0.25, or -90 degrees, about y. The
					// sound plays even if the camera check below fails and the loop keeps waiting.
					if (-(flickStartPosition.x - Input.mousePosition.x) / Screen.width > maxTapTime) {
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("rotate");
						if (Mathf.Abs (flickStartPosition.x - Input.mousePosition.x) > Mathf.Abs (flickStartPosition.y - Input.mousePosition.y)) {
							if (Mathf.Abs (Camera.main.transform.rotation.eulerAngles.x) < minDiff) {
								// Time must be resumed before the WaitForSeconds below, which
								// counts scaled time and would never finish at scale 0.
								Time.timeScale = 1f;
								iTween.RotateBy (rotateTarget, iTween.Hash ("y", Mathf.Sign (flickStartPosition.x - Input.mousePosition.x) * InputControl.rotationRange, 
									"space", InputControl.space, 
									"easeType", InputControl.easeType, 
									"time", rotateTime, 
									"delay", InputControl.delay));
								yield return new WaitForSeconds (rotateTime);
								yield break;
							}
						}
					}
				}

				yield return null;
			}
		}
		private IEnumerator OnRotateUpTutorial ()
		{
			Time.timeScale = 0f;
		
			while (true) {
				if (Input.GetMouseButtonDown (0)) {
					flickStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					flickStartTime = Time.realtimeSinceStartup;	
				}
			
				if (Input.GetMouseButtonUp (0) && Time.realtimeSinceStartup - flickStartTime < maxFlickTime) {
					// Passes when the release is more than 10% of the screen height below the
					// press; that positive displacement makes the x turn -90 degrees.
					if ((flickStartPosition.y - Input.mousePosition.y) / Screen.height > .1f) {
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("rotate");
						if (Mathf.Abs (flickStartPosition.x - Input.mousePosition.x) < Mathf.Abs (flickStartPosition.y - Input.mousePosition.y)) {
							if (Mathf.Abs (Camera.main.transform.rotation.eulerAngles.y) < minDiff) {
								Time.timeScale = 1f;
								iTween.RotateBy (rotateTarget, iTween.Hash ("x", -Mathf.Sign (flickStartPosition.y - Input.mousePosition.y) * InputControl.rotationRange, 
									"space", InputControl.space, 
									"easeType", InputControl.easeType, 
									"time", rotateTime, 
									"delay", InputControl.delay));
								yield return new WaitForSeconds (rotateTime);	
								yield break;
							}
						}
					}
				}
				yield return null;
			}
		}

		private IEnumerator OnSpeedUpTutorial ()
		{
			Time.timeScale = 0f;
			while (true) {
				if (Input.GetMouseButtonDown (0)) {
					flickStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
					flickStartTime = Time.realtimeSinceStartup;	
				}
			
				// Uses the same tap limits as OnStartRotationInput, measured in real time because
				// time is frozen.
				if (Input.GetMouseButtonUp (0) && Time.realtimeSinceStartup - flickStartTime < InputControl.maxTapTime) {
					if (Mathf.Abs (flickStartPosition.x - Input.mousePosition.x) / Screen.width < 0.03f) {
						if (Mathf.Abs (flickStartPosition.y - Input.mousePosition.y) / Screen.height < 0.015f) {
							Time.timeScale = 1f;
							SingletonMonoBehaviour<SoundManager>.Instance.Play ("speedUp");
							m_cameraControl.SetHighSpeed ();
							yield return new WaitForSeconds (1.12f);
							yield break;
						}
					}
				}
				yield return null;
			}
		}
	}
}
