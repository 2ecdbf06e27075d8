/*
 * Moves the camera along the endless course and animates it between poses. Speed is m_moveSpeed,
 * the normal, high or fever base from GameControl, plus m_moveAddSpeed, the accumulated increases.
 * The MoveFor coroutine moves the camera and its target every frame, and arms the bonus while the
 * speed is above normal. SlowDownAndBackToNorm runs a named iTween that brings both parts back up.
 * Each Set…Speed method cancels that tween and restores the stored added speed. Target must be set
 * before MoveFor runs, and HomeY before MoveToHome.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Endless {
    public class CameraControl : MonoBehaviour {
		
		public readonly Vector3 initPosition = new Vector3(-460.0f, 620.0f, -500.0f);
		public readonly Vector3 initRotation = new Vector3(30.0f, 50.0f, 0.0f);
		public readonly Vector3 guiRotation = new Vector3(-150.0f, 50.0f, 0.0f);
		/// <summary>
		/// Offset of the target object from the camera, measured in the map's start-rotation frame.
		/// </summary>
		private readonly Vector3 targetPosition = new Vector3(0.0f, -1.3f, 8.9f);

		public GameObject m_speedUpEffectGO;

		public float rotateTimeToPictures = 2.0f;

		private GameObject m_targetGO;

		private float m_homeY;
		private float m_mapSpeed;
    	private float m_moveSpeed;
		private float m_moveAddSpeed;
		private bool m_isStopItem = false;

		public float slowDownRatio = 0.2f;
		public float slowDownPeriod = 2.2f;

		private bool m_isSlowDown = false;
		private float m_slowDownOldAddedSpeed = 0f;

		private MapControl m_mapControl;
		private GameControl m_gameControl;
		private ScoreControl m_scoreControl;
		private ArrivalControl m_arrivalControl;
		private ComboControl m_comboControl;

		public Text debugSpeedLabel;

		void Awake() {
			m_arrivalControl = GetComponent<ArrivalControl>();
			m_comboControl = GetComponent<ComboControl>();
			m_gameControl = GetComponent<GameControl>();
			m_mapControl = GetComponent<MapControl>();
			
			m_moveSpeed = m_gameControl.NORMAL_SPEED;
			m_moveAddSpeed = 0;
			m_isStopItem = false;
			m_isSlowDown = false;
		}
		
		IEnumerator MoveFor(Vector3 forPosition) {
			while(true) {
				debugSpeedLabel.text = (m_moveSpeed + m_moveAddSpeed).ToString("F2");
				// A stop item halts movement unless the base speed is above normal; the bonus
				// below is armed either way.
				if(!m_isStopItem || m_moveSpeed > m_gameControl.NORMAL_SPEED){
					transform.position += forPosition * Time.deltaTime * (m_moveSpeed + m_moveAddSpeed);
					m_targetGO.transform.position = transform.position + m_mapControl.StartRotation() * targetPosition;
				}
				if (m_moveSpeed > m_gameControl.NORMAL_SPEED){
					m_arrivalControl.AddBonus();
				}
				yield return null;
			}
		}

		public IEnumerator MoveTo(Vector3 endPosition, Quaternion endRotation, float time) {
			// Every move ends one unit lower and 0.2° pitched up from the requested pose.
			endPosition += new Vector3(0 , -1, 0);
			endRotation = Quaternion.Euler(endRotation.eulerAngles + new Vector3(-0.2f, 0, 0));
			
			//t / 2*tまで
			float startTime = Time.time;
			Vector3 startPosition = transform.position;
			Quaternion startRotation = transform.rotation;
			while(Time.time - startTime < time) {
				
				transform.position = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / time);
				// Position moves linearly while rotation follows the cube of progress. Example:
				// halfway through, the rotation is only 12.5% of the way.
				transform.rotation = Quaternion.Lerp(startRotation, endRotation, Mathf.Pow((Time.time - startTime) / time, 3));
				yield return null;
			}
			// The loop stops before progress reaches 1, so the end pose is snapped in exactly.
			transform.position = endPosition;			
			transform.rotation = endRotation;
		}

		public IEnumerator MoveToHome(float time) {
			yield return StartCoroutine(MoveTo(new Vector3(initPosition.x, m_homeY, initPosition.z), Quaternion.Euler(initRotation), time));
		}

		public float HomeY {
			set {
				m_homeY = value;
			}
		}

		public GameObject Target {
			set {
				m_targetGO = value;
			}
		}

		public bool isStopItem {
			get {
				return m_isStopItem;
			}
			set {
				m_isStopItem = value;
			}
		}

		public Vector3 GetHomePosition() {
			return new Vector3(initPosition.x, m_homeY, initPosition.z);
		}

		public void SetHighSpeed() {
			// Cancelling a running slow-down restores the reduced added speed it saved, so the
			// tween cannot overwrite the new speed later.
			if (m_isSlowDown) {
				m_isSlowDown = false;
				m_moveAddSpeed = m_slowDownOldAddedSpeed;
				iTween.StopByName(this.gameObject, "itweenSlowDownAndBackToNorm");
			}
			m_speedUpEffectGO.SetActive(true);
			m_moveSpeed = m_gameControl.HIGH_SPEED;
		}

		public void SetFeverSpeed() {
			if (m_isSlowDown) {
				m_isSlowDown = false;
				m_moveAddSpeed = m_slowDownOldAddedSpeed;
				iTween.StopByName(this.gameObject, "itweenSlowDownAndBackToNorm");
			}
			m_speedUpEffectGO.SetActive(true);
			m_moveSpeed = m_gameControl.FEVER_SPEED;
		}

		public void SetNormalSpeed() {
			if (m_isSlowDown) {
				m_isSlowDown = false;
				m_moveAddSpeed = m_slowDownOldAddedSpeed;
				iTween.StopByName(this.gameObject, "itweenSlowDownAndBackToNorm");
			}
			m_speedUpEffectGO.SetActive(false);
			m_moveSpeed = m_gameControl.NORMAL_SPEED;
		}

		public void SlowDownAndBackToNorm() {
			m_speedUpEffectGO.SetActive(false);
			m_isSlowDown = true;
			m_moveSpeed = m_gameControl.NORMAL_SPEED * slowDownRatio;
			// The saved added speed drops by 4 and never goes below 0. Example: 6 becomes 2 and 3
			// becomes 0.
			m_slowDownOldAddedSpeed = m_moveAddSpeed - 4.0f < 0 ? 0 : m_moveAddSpeed - 4.0f;
			// Tweens a factor from slowDownRatio to 1 over slowDownPeriod with easeInCubic. The
			// name lets the Set…Speed methods stop it, and the callbacks are found by their string
			// names.
			iTween.ValueTo(this.gameObject, iTween.Hash(
				"name", "itweenSlowDownAndBackToNorm",
				"from", slowDownRatio,
				"to", 1f,
				"time", slowDownPeriod,
				"easetype", iTween.EaseType.easeInCubic,
				"onupdatetarget", this.gameObject,
				"onupdate", "SlowDownAndBackToNormUpdate",
				"oncompletetarget", this.gameObject,
				"oncomplete", "SlowDownAndBackToNormComplete"
			));
		}

		/// <summary>
		/// Called by iTween by name, so renaming it breaks the slow-down. Example: if NORMAL_SPEED
		/// were 10, with ratio 0.2 and a saved added speed of 2, the first update gives a base of 2
		/// plus 0.4.
		/// </summary>
		void SlowDownAndBackToNormUpdate(float g_value) {
			m_moveSpeed = g_value * m_gameControl.NORMAL_SPEED;
			m_moveAddSpeed = g_value * m_slowDownOldAddedSpeed;
		}

		/// <summary>
		/// Sets the exact final values, because the last update may stop just short of factor 1.
		/// </summary>
		void SlowDownAndBackToNormComplete() {
			m_isSlowDown = false;
			m_moveSpeed = m_gameControl.NORMAL_SPEED;
			m_moveAddSpeed = m_slowDownOldAddedSpeed;
		}

		public void InitSpeed() {
			if (m_isSlowDown) {
				m_isSlowDown = false;
				iTween.StopByName(this.gameObject, "itweenSlowDownAndBackToNorm");
			}
			m_speedUpEffectGO.SetActive(false);
			m_moveSpeed = m_gameControl.NORMAL_SPEED;
			m_moveAddSpeed = 0;
		}

		/// <summary>
		/// No limit is applied; InitSpeed returns it to 0. While a slow-down runs, each tween
		/// update overwrites this value.
		/// </summary>
		public void IncleaseSpeed(float add){
			m_moveAddSpeed += add;
		}
		
		/// <summary>
		/// Keeps the current position, but MoveTo still lowers the camera one unit on each call.
		/// </summary>
		public void RotateToGUI() {
			StartCoroutine(MoveTo(this.transform.position, Quaternion.Euler(guiRotation), rotateTimeToPictures));
		}

		public void RotateToInit() {
			StartCoroutine(MoveTo(this.transform.position, Quaternion.Euler(initRotation), rotateTimeToPictures));
		}
	}	
}
