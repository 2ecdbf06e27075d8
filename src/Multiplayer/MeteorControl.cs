/*
 * An item effect that forces up to three target clears in a row. Each clear starts a combo and
 * sets the camera to high speed for skipInterval seconds, while a meteor particle attached to the
 * camera flies forward. It stops early if the game is cleared, then destroys the particle and
 * deactivates itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Multiplayer{
public class MeteorControl : ItemEffectControl
{
	public float	skipInterval;			// 各スキップの間隔
	public float	particleMoveDistance;	// 流星の移動距離
	public GameObject meteorParticlePrefab;

	private GameControl m_gameControl;

	void Awake()
	{
		m_gameControl = GameObject.FindObjectOfType<GameControl>().GetComponent<GameControl> ();
	}
	
	public override IEnumerator OnEffectStart()
	{
		SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessMeteor", false, false, 1.0f);
		
		CheckClear checkClear = Camera.main.GetComponent<CheckClear>();
		GameControl gameControl = Camera.main.GetComponent<GameControl>();
		ComboControl comboControl = Camera.main.GetComponent<ComboControl>();
		CameraControl cameraControl = Camera.main.GetComponent<CameraControl> ();
		
		GameObject mainCam = Camera.main.gameObject;

		GameObject meteorParticle = GameObject.Instantiate(meteorParticlePrefab, mainCam.transform.position, mainCam.transform.rotation) as GameObject;
		meteorParticle.name = "ItemMeteorParticle";
		meteorParticle.transform.parent = mainCam.transform;
		// Placed 2 units up and 5 behind in camera-local space, then moved particleMoveDistance
		// along local z over two skip intervals.
		meteorParticle.transform.localPosition = new Vector3 (0f, 2f, -5f);

		iTween.MoveBy(meteorParticle, iTween.Hash(
			"z", particleMoveDistance,
			"space", Space.Self,
			"time", 2f * skipInterval,
			"easetype", iTween.EaseType.linear));

		// スキップ回数
		int numSkips = 3;
		for (int i=0; i<numSkips; i++)
		{
			// Checked before each skip, so clearing the game mid-effect prevents further forced
			// clears.
			if(m_gameControl.isGameClear)
				break;

			comboControl.ForceComboStart();
			checkClear.ForceTargetClear();
			
			cameraControl.SetHighSpeed ();
			
			yield return new WaitForSeconds(skipInterval);

			// After each skip the camera returns to fever speed or normal speed, depending on the
			// current combo state.
			if(comboControl.IsFever() == true)
				cameraControl.SetFeverSpeed ();
			else
				cameraControl.SetNormalSpeed ();
		}

		GameObject.Destroy (meteorParticle);

		gameObject.SetActive (false);
	}
}

}
