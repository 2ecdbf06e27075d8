/*
 * Shows a short-lived effect where the player taps. A coroutine started on wake checks the mouse
 * button every frame. When a press is released quickly and close to where it began, it spawns the
 * effect prefab 2500 units in front of the UI camera and destroys it one second later.
 */
using UnityEngine;
using System.Collections;

public class TapEffectControl : MonoBehaviour {

	private const float MAX_TAP_TIME = 0.2f;
	public GameObject tapEffectPrefab;
	private GameObject soundManager;

	void Awake () {
		soundManager = GameObject.Find("SoundManager");
		
		StartCoroutine("tapEffectStart");
		
	}
	
	// タッチエフェクト制御
	private void createTapEffect(Vector3 position)
	{
		Destroy(Instantiate(tapEffectPrefab, position, Quaternion.identity), 1f);
	}
	
	// タッチエフェクト
	private IEnumerator tapEffectStart()
	{
		Camera UICamera = GameObject.Find("UICamera").camera;
		float  flickStartTime = 0.0f;            // タップ開始時間
		Vector2 flickStartPosition = new Vector2(0.0f, 0.0f);
		
		while(true){
			if(Input.GetMouseButtonDown(0)){
				// マウスタップ開始
				flickStartPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);  
				flickStartTime     = Time.time;  
			}
			
			if(Input.GetMouseButtonUp(0) && Time.time - flickStartTime < MAX_TAP_TIME){
				// マウスタップ終了
				if(Mathf.Abs(flickStartPosition.x - Input.mousePosition.x) / Screen.width < 0.03f){
					if(Mathf.Abs(flickStartPosition.y - Input.mousePosition.y) / Screen.height < 0.015f){
						// エフェクト表示
						createTapEffect(UICamera.ScreenToWorldPoint(Input.mousePosition + new Vector3(0.0f, 0.0f, -Input.mousePosition.z + 2500)));
					}
				}
			}
			yield return null;
		}
	}
	
}
