/*
 * An item effect coroutine that sets ScoreControl.ItemDoubleScore for doublePtDuration seconds and
 * shows a guide effect during that time. When the time is up it clears the flag, destroys the
 * effect and deactivates its own object. ShowTargetSucessEffect separately spawns a short-lived
 * success effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Multiplayer{
public class DoublePointsControl : ItemEffectControl
{
	public float	doublePtDuration;		// 効果時間

	public GameObject doublePtEffectPrefab;
	public GameObject doublePtEffectSuccessPrefab;
	public float destroyTime = 0.4f;
	
	public override IEnumerator OnEffectStart()
	{
		ScoreControl scoreCtrl = Camera.main.gameObject.GetComponent<ScoreControl>();
		GameControl gameCtrl = Camera.main.gameObject.GetComponent<GameControl>();
		
		SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessBakuhatsu", false, false, 1.0f);

		scoreCtrl.ItemDoubleScore = true;

		// 案内エフェクト
		GameObject dbPtEff = GameObject.Instantiate(doublePtEffectPrefab, gameCtrl.RotateTarget.transform.position, gameCtrl.RotateTarget.transform.rotation) as GameObject;
		// Parenting keeps the guide effect following RotateTarget until it is destroyed below.
		dbPtEff.transform.parent = gameCtrl.RotateTarget.transform;

		yield return new WaitForSeconds(doublePtDuration);

		scoreCtrl.ItemDoubleScore = false;

		// 案内エフェクト削除
		GameObject.Destroy(dbPtEff);

		gameObject.SetActive (false);
	}

	public void ShowTargetSucessEffect(Transform g_trans)
	{
		// Spawned one unit below the given transform and destroyed after destroyTime seconds, 0.4
		// by default.
		GameObject go= GameObject.Instantiate(doublePtEffectSuccessPrefab, g_trans.position+new Vector3(0f,-1f,0f), g_trans.rotation) as GameObject;
		GameObject.Destroy(go, destroyTime);
	}
}

}
