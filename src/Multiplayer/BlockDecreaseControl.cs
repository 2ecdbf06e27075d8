/*
 * Runs a block-removal item effect as a coroutine, with CameraControl.isStopItem held true
 * throughout. It spawns shootingNum shooting effects around the rotate target and tweens them to
 * one shared local point. After 0.3 seconds it shows a short-lived burst in front of the camera,
 * removes two blocks through GameControl and clears the flag. The object then deactivates itself,
 * so it must be reactivated before the effect can run again.
 */
using UnityEngine;
using System.Collections;

namespace Multiplayer
{
	public class BlockDecreaseControl : ItemEffectControl
	{
		public GameObject m_shootingEffect;
		public GameObject m_oneShotEffect;
		//shootingPos.size = shootingNum
		public int shootingNum;
		public Vector3[] shootingPos;
		private GameControl m_gameControl;
		private CameraControl m_cameraControl;

		private void Awake ()
		{
			m_gameControl = Camera.main.GetComponent<GameControl> ();
			m_cameraControl = Camera.main.GetComponent<CameraControl> ();
		}

		public override IEnumerator OnEffectStart ()
		{
			m_cameraControl.isStopItem = true;
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessShooting");

			Transform cameraTrans = Camera.main.transform;
			Transform targetTrans = m_gameControl.RotateTarget.gameObject.transform;
			// shootingPos is read at indices 0 to shootingNum - 1, so an array shorter than
			// shootingNum throws here.
			for (int i = 0; i < shootingNum; i++) {
				Vector3 initPos = targetTrans.position + shootingPos [i];
				Quaternion initRot = Quaternion.identity;
				GameObject shootingEff = Instantiate (m_shootingEffect, initPos, initRot) as GameObject;
				Vector3 tmp = new Vector3 (1.2f, 1.5f, 0f);
				shootingEff.name = "itemShootingEffect" + i.ToString ();
				shootingEff.transform.parent = targetTrans;
				// This tween ignores the time scale, but the WaitForSeconds below counts scaled
				// time, so a slowed game stretches only the wait.
				iTween.MoveTo (shootingEff, iTween.Hash ("position", tmp, "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
			}
			yield return new WaitForSeconds (0.3f);
			// The burst is placed 8 units along world z from the camera and destroyed after 0.5
			// seconds.
			Vector3 pos = Camera.main.transform.position + new Vector3 (0, 0, 8.0f); 
			GameObject oneShotGO = Instantiate (m_oneShotEffect, pos, Quaternion.identity) as GameObject;
			Destroy (oneShotGO, 0.5f);

			m_gameControl.DecreaseBlock (2);
			yield return new WaitForSeconds (0.2f);

			m_cameraControl.isStopItem = false;

			gameObject.SetActive (false);
			yield break;
		}
	}
}
