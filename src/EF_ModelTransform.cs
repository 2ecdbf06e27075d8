/*
 * Animates a spawned effect for its lifetime. It either faces the camera or spins by rotSpeed
 * degrees per second, optionally reversed at random or aimed along its travel. It grows by
 * scaleSpeed and, without a rigidbody, drifts along initDirection with optional accelerating
 * gravity. It also computes a fade-in, hold, fade-out alpha in subColor. Start reads the hidden
 * public fields, so they must be set before it runs.
 */
using UnityEngine;

public class EF_ModelTransform : MonoBehaviour {

	[HideInInspector]public bool useBillboard		= false;		
	[HideInInspector]public bool useGravity			= false;	

	[HideInInspector]public float gravity			= 0.0f;			
	private Vector3 fadeTimeSaver;
	private Vector3 fadePercent;
	
	[HideInInspector]public Vector3 rotSpeed		= new Vector3(0.0f, 0.0f, 0.0f);	
	[HideInInspector]public Vector3 scaleSpeed		= new Vector3(0.0f, 0.0f, 0.0f);	
	[HideInInspector]public Vector3 rotDump			= new Vector3(0.0f, 0.0f, 0.0f);	
	[HideInInspector]public Vector3 scaleDump		= new Vector3(0.0f, 0.0f, 0.0f);	
	[HideInInspector]public Vector3 life;
	[HideInInspector]public Vector2 uvSpeed;


	[HideInInspector]public float intensity;

	private float lifeTimer;
	private float startTime;
	private float lifeNum;
	
	private GameObject mainCamera;
	private Vector3 initRot;
	
	[HideInInspector]public bool isRotRandomInverse	= false;		
	[HideInInspector]public bool isMoveDirection	= false;		
	private bool isRotRandom;
	[HideInInspector]public Vector3 initDirection;
	[HideInInspector]public Color defaultColor;
	[HideInInspector]public bool renderable = true;
	private Color subColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	
	private Vector3 oldPos;
	[HideInInspector]public float moveSpeed;
	private Renderer checkRend;
	private Quaternion primDirection;
	
	private Color originColor;

	// Use this for initialization
	void Start () {		
		startTime = Time.time;
		// The life components are fade-in, hold and fade-out durations, and fadeTimeSaver keeps
		// each phase's absolute end time. Life (0.5,1,0.5) spawned at t=10 gives 10.5, 11.5 and
		// 12, and the object is destroyed after 12.
		lifeNum = life.x + life.y + life.z;
		lifeTimer = life.x + life.y + life.z +Time.time;
		fadeTimeSaver.x = life.x + Time.time;
		fadeTimeSaver.y = life.x + life.y + Time.time;
		fadeTimeSaver.z = life.x + life.y + life.z + Time.time;
		
		// Seeded slightly behind the object so the first travel direction is not a zero vector.
		oldPos = transform.position + transform.forward* -0.1f;
		
		checkRend = GetComponent<Renderer>();
		if(checkRend && renderable)renderer.enabled = true;
		
		mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		initRot = transform.localRotation.eulerAngles;
		if(useBillboard){
			transform.rotation = Quaternion.LookRotation(mainCamera.transform.position - transform.position) * Quaternion.Euler(initRot.x, initRot.y, initRot.z);
		}
		
		if(isRotRandomInverse){
			if(Random.value > 0.5f){
				isRotRandom = true;
			}else{
				isRotRandom = false;
			}
		}
		
		primDirection = transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
		
		// A hold of -1 turns the timed destroy off.
		if(lifeTimer < Time.time && life.y != -1f){
			Destroy(gameObject);
		}
		
		// ビルボード
		if(!useBillboard){
			//回転方向取得
			if(isMoveDirection){
				primDirection = Quaternion.LookRotation(transform.position - oldPos); 
			}else{
				primDirection = transform.rotation;
			}
			oldPos = transform.position;
			
			transform.rotation = primDirection ;
			
			//回転処理
			if(isRotRandom == false){
				// Each frame rotates by speed × deltaTime about the current up, right and forward
				// axes, starting from primDirection.
				transform.localRotation = Quaternion.AngleAxis(rotSpeed.y * Time.deltaTime, transform.up) *
					Quaternion.AngleAxis(rotSpeed.x * Time.deltaTime, transform.right) *
						Quaternion.AngleAxis(rotSpeed.z * Time.deltaTime, transform.forward) * primDirection;
			}else{
				transform.localRotation = Quaternion.AngleAxis(-rotSpeed.y * Time.deltaTime, transform.up) *
					Quaternion.AngleAxis(-rotSpeed.x * Time.deltaTime, transform.right) *
						Quaternion.AngleAxis(-rotSpeed.z * Time.deltaTime, transform.forward) * primDirection;
			}
			
		}else{
			transform.rotation = Quaternion.LookRotation(mainCamera.transform.position - transform.position) * Quaternion.Euler(initRot.x, initRot.y, initRot.z);
		}
		
		//スケール変換
		transform.localScale += new Vector3(scaleSpeed.x * Time.deltaTime,
											scaleSpeed.y * Time.deltaTime,
											scaleSpeed.z * Time.deltaTime);
		
		
		//位置情報変更
		if(!transform.rigidbody){
			transform.position += initDirection * moveSpeed * Time.deltaTime;
			
			if(useGravity){//重力演算
				// The pull is multiplied by time since spawn, so the fall speed grows linearly
				// rather than staying constant.
				transform.position += new Vector3(0, -1, 0) * gravity * (Time.time - startTime) * Time.deltaTime;	
			}
		}
		
		//フェードインアウト計測
		if(fadeTimeSaver.y == -1){
			fadeTimeSaver.y = Time.time + 0.1f;
			fadeTimeSaver.z += 0.1f;
		}
		//フェードインアウト計測
		if(Time.time < fadeTimeSaver.x){
			// Alpha rises 0→1 over life.x, holds at 1, then falls to 0 over life.z. With life.z of
			// 0.5, 0.25 s before the end it is 0.5.
			subColor.a = Mathf.Clamp01((Time.time-startTime)/life.x);
		}else{
			if(Time.time >= fadeTimeSaver.x && Time.time < fadeTimeSaver.y){
				subColor.a = 1.0f;
			}else{
				if(Time.time <= fadeTimeSaver.z){
					subColor.a = Mathf.Clamp01((fadeTimeSaver.z-Time.time)/life.z);
				}
			}
		}
	}
	
}
