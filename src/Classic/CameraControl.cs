/*
 * Moves the Classic camera: home above the map at the height of the level shown, into a runway
 * and along it with the player's block held in front, and between the map and the constellation
 * view. Along a runway it runs at the normal speed, or at the high speed after a tap until the
 * next goal box. The target must be set before MoveFor runs, and the home height before MoveToHome.
 */
using System.Collections;
using UnityEngine;

namespace Classic {
	public class CameraControl : MonoBehaviour {

		public readonly Vector3 initPosition = new Vector3(-460.0f, 620.0f, -500.0f);
		public readonly Vector3 initRotation = new Vector3(30.0f, 50.0f, 0.0f);
		public readonly Vector3 guiRotation = new Vector3(-150.0f, 50.0f, 0.0f);
		//ブロックの位置(マップの向きで見たカメラからのずれ)
		private readonly Vector3 targetPosition = new Vector3(0.0f, -1.3f, 8.9f);

		public float rotateTimeToPictures = 2.0f;
		public float normalSpeed = 4.0f;
		public float highSpeed = 40.0f;

		public GameObject target;

		private float m_homeY;
		private float m_moveSpeed;

		private MapControl m_mapControl;

		void Awake() {
			m_mapControl = GetComponent<MapControl>();
			m_moveSpeed = normalSpeed;
		}

		IEnumerator MoveFor(Vector3 forPosition) {
			while(true) {
				transform.position += forPosition * Time.deltaTime * m_moveSpeed;
				target.transform.position = transform.position + m_mapControl.StartRotation() * targetPosition;
				yield return null;
			}
		}

		public IEnumerator MoveTo(Vector3 endPosition, Quaternion endRotation, float time) {
			float startTime = Time.time;
			Vector3 startPosition = transform.position;
			Quaternion startRotation = transform.rotation;
			while(Time.time - startTime < time) {
				//位置は等速、回転は3乗で遅れてついてくる
				transform.position = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / time);
				transform.rotation = Quaternion.Lerp(startRotation, endRotation, Mathf.Pow((Time.time - startTime) / time, 3));
				yield return null;
			}
			transform.position = endPosition;
			transform.rotation = endRotation;
		}

		public IEnumerator MoveToHome(float time) {
			yield return StartCoroutine(MoveTo(GetHomePosition(), Quaternion.Euler(initRotation), time));
		}

		public void SetHomeY(float y) {
			m_homeY = y;
		}

		public Vector3 GetHomePosition() {
			return new Vector3(initPosition.x, m_homeY, initPosition.z);
		}

		public void SetHighSpeed() {
			m_moveSpeed = highSpeed;
		}

		public void SetNormalSpeed() {
			m_moveSpeed = normalSpeed;
		}

		public void RotateToGUI() {
			StartCoroutine(MoveTo(this.transform.position, Quaternion.Euler(guiRotation), rotateTimeToPictures));
		}

		public void RotateToInit() {
			StartCoroutine(MoveTo(this.transform.position, Quaternion.Euler(initRotation), rotateTimeToPictures));
		}
	}
}
