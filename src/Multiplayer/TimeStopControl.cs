/*
 * An item effect that sets the camera's isStopItem flag for m_stopTime seconds, then clears the
 * flag and deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Multiplayer{
public class TimeStopControl : ItemEffectControl
{
	public float	m_stopTime;		// 停止の合計時間
	private CameraControl	m_cameraControl;

	void Awake()
	{
		// Cached in Awake, so the main camera must already exist when this object wakes.
		m_cameraControl = Camera.main.GetComponent<CameraControl>();
	}

	public override IEnumerator OnEffectStart()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessClock", false, false, 1.0f);

		m_cameraControl.isStopItem = true;

		yield return new WaitForSeconds(m_stopTime);

		m_cameraControl.isStopItem = false;

		gameObject.SetActive(false);
	}
}

}
