/*
 * Moves the title camera. On wake it initialises the GameManager. Its coroutines glide the camera
 * to a target pose, or back to a home pose built from the fixed start x and z, the stored home
 * height and the fixed start angle.
 */
using UnityEngine;
using System.Collections;

namespace Title
{
	public class CameraControl : MonoBehaviour 
	{
		private float m_homeY;
		public readonly Vector3 initPosition = new Vector3 (-460.0f, 620.0f, -500.0f);
		public readonly Vector3 initRotation = new Vector3 (30.0f, 50.0f, 0.0f);
		
		public float rotateTimeToPictures = 2.0f;

		void Awake()
		{
			// Init GameManager
			GameManager.Instance.Init();
		}
	
		public IEnumerator MoveTo(Vector3 endPosition, Quaternion endRotation, float time) 
		{
			float startTime = Time.time;
			Vector3 startPosition = this.transform.position;
			Quaternion startRotation = this.transform.rotation;
			while(Time.time - startTime < time)
			{
				transform.position = Vector3.Lerp(startPosition, endPosition, (Time.time - startTime) / time);
				// Position moves linearly, but rotation eases with the cube of the time fraction.
				// Halfway through, the camera has travelled 50% of the distance but turned only
				// 12.5% (0.5³).
				transform.rotation = Quaternion.Lerp(startRotation, endRotation, Mathf.Pow((Time.time - startTime) / time, 3.0f));
				yield return null;
			}
			// Snaps to the exact target, because the loop stops short of fraction 1. With a time
			// of zero or less the loop is skipped and the camera jumps at once.
			transform.position = endPosition;
			transform.rotation = endRotation;
		}
		
		public IEnumerator MoveToHome(float time) 
		{
			yield return StartCoroutine(this.MoveTo(new Vector3(initPosition.x, m_homeY, initPosition.z), Quaternion.Euler(initRotation), time));
		}
	}
}
