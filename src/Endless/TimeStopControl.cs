/*
 * An item effect that plays a clock sound, sets the camera's isStopItem flag for m_stopTime
 * seconds, then clears the flag and deactivates its own GameObject.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
	public class TimeStopControl : ItemEffectControl
	{
		public float	m_stopTime;
		private CameraControl m_cameraControl;

		private void Awake()
		{
			m_cameraControl = Camera.main.GetComponent<CameraControl>();
		}

		override public IEnumerator OnEffectStart()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessClock", false, false, 1f );

			m_cameraControl.isStopItem = true;

			yield return new WaitForSeconds(m_stopTime);

			m_cameraControl.isStopItem = false;
			
			gameObject.SetActive(false);

		}
	}
}
