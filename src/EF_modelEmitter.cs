/*
 * Spawns copies of a mesh prefab for each configured EffectUnit and gives each copy random
 * position, rotation, scale, lifetime and spin and scale speeds, drawn from that unit's ranges.
 * Start turns each unit's start delay into an absolute time and adds up the planned counts. Each
 * frame, Update lets every unit spawn at most one copy, and only once its delay, its count limit
 * and its interval timer all allow it. It then adds the per-copy motion settings to
 * EF_ModelTransform and other components on the copy. The emitter destroys its own GameObject once
 * the spawned total reaches the planned total, unless some unit has loopNum -1. ChangeRotate and
 * ZXYOrder turn local offsets and Euler angles into the emitter's own axes.
 */
using UnityEngine;

/// <summary>
/// Settings for one independent stream of copies, shown as an inspector array element; the hidden
/// fields hold runtime state that Update changes.
/// </summary>
[System.Serializable]
public class EffectUnit
{
	//各エフェクト独立した粒を出せるようにした
	//エフェクト単位での情報
	public bool enable = true;

	/// <summary>
	/// 4.26 メッシュをまとめて書き出し可能になったので
	/// オブジェクトではなくメッシュを適用する
	/// </summary>
	public GameObject meshMod = null;

	public Material meshMaterial = null;

	public Color color = new Vector4(1f, 1f, 1f, 1f);

	//起動ディレイ
	public float startDeray = 0.0f;
	/// <summary>
	/// Absolute Time.time at which this unit may start spawning, set once in Start as Time.time
	/// plus startDeray.
	/// </summary>
	[HideInInspector]
	public float derayCont = 0.0f;

	/// <summary>
	/// 発光を付与したが、添加モードであるべき
	/// </summary>
	public float intensity;

	//1つの塊の中にいくつ出すか（1にしても無意味・乱れを出したい場合は1以上で設定する）
	public int oneLoopNum_Unuse = 1;

	//1回ループごとにいくつ出すか
	public float interval = 0.5f;
	/// <summary>
	/// Total copies this unit spawns, one per interval; -1 means no limit and also keeps the whole
	/// emitter alive. Example: interval 0.5 and loopNum 3 give three copies about 0.5 s apart,
	/// starting on the first frame after the delay.
	/// </summary>
	public int loopNum = 1;

	//カメラへのZ近づき
	public bool useZoff = false;
	/// <summary>
	/// Copied to EF_CameraZoffset.camOffset, and only when useZoff is true.
	/// </summary>
	public float zoffset;

	//ビルボードを使うか
	public bool useBillBoard = false;

	/// <summary>
	/// Copies spawned so far; it is compared with loopNum.
	/// </summary>
	[HideInInspector]
	public int countNum;
	/// <summary>
	/// Earliest Time.time for this unit's next copy; it starts at 0, so the first copy comes as
	/// soon as the delay has passed.
	/// </summary>
	[HideInInspector]
	public float timer;

	/// <summary>
	///  粒の出現位置
	/// </summary>
	public Vector3 emitFieldRange;

	/// <summary>
	/// 粒の進行ベクトルの決定方針
	/// </summary>
	public bool usemoveDirection = false;		//　通常は上方向へ移動
	/// <summary>
	/// Passed on unchanged as EF_ModelTransform.isMoveDirection.
	/// </summary>
	public bool useMoveDirectionAfter = false;	// 後で使うが 上方向の移動は飛び出る方向へ移動
	/// <summary>
	/// Per-axis Euler range in degrees; the sampled angles are applied in the emitter's axes
	/// through ZXYOrder.
	/// </summary>
	public MinMaxVector3 rotRange;
	/// <summary>
	/// Added to the random point before it is rotated, so the offset is measured in the emitter's
	/// local axes.
	/// </summary>
	public Vector3 positionOffset;		//　発生地点のズレ

	/// <summary>
	/// Sent to the copy only when useThisGravity is set.
	/// </summary>
	public float gravity = 9.8f;

	/// <summary>
	/// 移動
	/// </summary>
	public float speed = 1;
	/// <summary>
	/// Adds a Rigidbody with velocity direction * speed; its built-in gravity is switched off
	/// unless useThisGravity is also true.
	/// </summary>
	public bool addRigidBody = false;
	/// <summary>
	/// Also switches on the copy's own gravity value through EF_ModelTransform, whether or not a
	/// Rigidbody is added.
	/// </summary>
	public bool useThisGravity = false;

	/// <summary>
	///  移動方向分
	/// </summary>
	public Vector3 dirBias = new Vector3(0, 0, 0);

	/// <summary>
	/// UV
	/// </summary>
	public Vector2 uvSpeed;

	/// <summary>
	///  回転
	/// </summary>
	public MinMaxVector3 rotSpeedRange;
	/// <summary>
	/// Passed through to each copy as it is; it is not sampled.
	/// </summary>
	public bool isRotRandomInverse = false;
	/// <summary>
	/// Passed on as it is to every copy; it is not randomized like the speed ranges.
	/// </summary>
	public Vector3 rotDump;

	//寿命
	public MinMaxVector3 particleLife = new MinMaxVector3(Vector3.one, Vector3.one);

	/// <summary>
	///  生存スケール
	/// </summary>
	public MinMaxVector3 sclRange = new MinMaxVector3(Vector3.one, Vector3.one);
	/// <summary>
	/// Sampled per axis for each copy, so the axes can grow at different rates.
	/// </summary>
	public MinMaxVector3 scaleSpeedRange;
	public Vector3 scaleDump;

	//テクスチャLo
	public float tile_U = 1, tile_V = 1;
	/// <summary>
	/// Copied only when the prefab already carries an EF_DefineMeshUV.
	/// </summary>
	public float offset_U = 0, offset_V = 0;

	/// <summary>
	/// Random.Range draws each axis on its own between min and max; equal values give a fixed
	/// result.
	/// </summary>
	[System.Serializable]
	public class MinMaxVector3
	{
		public Vector3 min;
		public Vector3 max;

		public MinMaxVector3(Vector3 a, Vector3 b)
		{
			this.min = a;
			this.max = b;
		}
	}

	[System.Serializable]
	public class MinMaxVector2
	{
		public Vector2 min;
		public Vector2 max;

		public MinMaxVector2(Vector2 a, Vector2 b)
		{
			this.min = a;
			this.max = b;
		}
	}
}

[AddComponentMenu("Sunrise/Effect/EF_modelEmitter")]
public class EF_modelEmitter : MonoBehaviour
{
	/// <summary>
	/// Each entry spawns on its own delay, interval and count.
	/// </summary>
	public EffectUnit[] efUnit;
	private int effectNum;
	private int efCount;

	/// <summary>
	/// Rebuilt each frame as the sum of every unit's countNum.
	/// </summary>
	private int allCountNum;
	/// <summary>
	/// Sum of every loopNum, -1 values included; it is only used when no unit has -1.
	/// </summary>
	private int fixedAllNum;
	private bool loopMinusOne = false;

	/// <summary>
	/// Must run before Update so that each unit's delay is anchored to the scene's start time.
	/// </summary>
	private void Start()
	{
		effectNum = efUnit.Length;

		while (efCount < effectNum)
		{
			efUnit[efCount].derayCont = Time.time + efUnit[efCount].startDeray;

			fixedAllNum += efUnit[efCount].loopNum;

			if (efUnit[efCount].loopNum == -1)
			{
				loopMinusOne = true;
			}

			efCount++;
		}

		efCount = 0;
	}


	// Update is called once per frame
	void Update()
	{
		// Uses the total from the previous frame. Example: units with loopNum 3 and 2 give 5, and
		// the frame after the fifth copy destroys the emitter. A unit with enable false never
		// counts up, so a positive loopNum on it keeps the emitter alive.
		if (allCountNum >= fixedAllNum && !loopMinusOne)
		{
			Destroy(gameObject);
		}

		allCountNum = 0;

		efCount = 0;
		while (efCount < effectNum)
		{
			//エフェクトを動かす（エフェクト単位で切る）
			if (efUnit[efCount].derayCont < Time.time)
			{
				if (efUnit[efCount].enable)
				{
					//ループ
					if (efUnit[efCount].countNum < efUnit[efCount].loopNum || efUnit[efCount].loopNum == -1)
					{
						//個別の出る間隔
						if (efUnit[efCount].timer < Time.time)
						{
							//4.26 粒をメッシュにまとめ  ポリゴン粒はマテリアルで行う！！
							//とりあえずのエフェクト位置

							Vector3 dicVec = Vector3.zero;
							// Uniform random point inside the box spanning minus emitFieldRange to
							// plus emitFieldRange on each axis.
							Vector3 basePos = Vector3.zero;

							//		頂点群を基準の位置に移す
							basePos = new Vector3(
									Random.Range(-efUnit[efCount].emitFieldRange.x, efUnit[efCount].emitFieldRange.x),
									Random.Range(-efUnit[efCount].emitFieldRange.y, efUnit[efCount].emitFieldRange.y),
									Random.Range(-efUnit[efCount].emitFieldRange.z, efUnit[efCount].emitFieldRange.z));

							// The point is rotated into the emitter's axes but not yet moved to
							// its position, so the direction below still points out from the
							// emitter centre.
							basePos = ChangeRotate(basePos + efUnit[efCount].positionOffset, transform);						//基準地点　回転
							// The direction runs from the centre to the spawn point, bent by
							// dirBias. Example: with no rotation, point (1,0,0) and bias (0,1,0)
							// give (1,1,0), which normalizes to about (0.707,0.707,0). A zero sum
							// gives a zero vector.
							dicVec = basePos + ChangeRotate(efUnit[efCount].dirBias, transform);
							dicVec = Vector3.Normalize(dicVec);								//法線ベクトル

							basePos += transform.position;

							Vector3 randRot = new Vector3(
								Random.Range(efUnit[efCount].rotRange.min.x, efUnit[efCount].rotRange.max.x),
								Random.Range(efUnit[efCount].rotRange.min.y, efUnit[efCount].rotRange.max.y),
								Random.Range(efUnit[efCount].rotRange.min.z, efUnit[efCount].rotRange.max.z));

							// The random angles are stacked on the emitter's current rotation.
							Quaternion quat = ZXYOrder(transform, randRot);

							Vector3 scl = new Vector3(Random.Range(efUnit[efCount].sclRange.min.x, efUnit[efCount].sclRange.max.x),
								Random.Range(efUnit[efCount].sclRange.min.y, efUnit[efCount].sclRange.max.y),
								Random.Range(efUnit[efCount].sclRange.min.z, efUnit[efCount].sclRange.max.z));

							//エフェクトの進行方向
							Vector3 angVec = dicVec;
							//エフェクトの向きのほうが先に回っちゃうので平行移動の方向で首を回す
							if (efUnit[efCount].usemoveDirection)
							{
								quat *= Quaternion.LookRotation(Quaternion.Inverse(transform.rotation) * angVec);
							}

							//実体化
							GameObject efmod = (GameObject)Instantiate(efUnit[efCount].meshMod, basePos, quat);
							// Each axis is drawn separately, so copies need not stay uniform in
							// scale.
							efmod.transform.localScale = scl;

							//エフェクトタイマー系の動作
							efmod.AddComponent("EF_ModelTransform");
							EF_ModelTransform eft = efmod.GetComponent<EF_ModelTransform>();

							//リジッドボディでのエフェクト。
							if (efUnit[efCount].addRigidBody)
							{
								efmod.AddComponent("Rigidbody");

								//マニュアルでの重力か物理演算での重力か
								if (!efUnit[efCount].useThisGravity)
								{
									efmod.rigidbody.useGravity = false;
								}

								// World-space velocity along the spawn direction.
								efmod.rigidbody.velocity = angVec * efUnit[efCount].speed;
							}

							//カメラのZオフセット
							if (efUnit[efCount].useZoff)
							{
								efmod.AddComponent("EF_CameraZoffset");
								EF_CameraZoffset ecz = efmod.GetComponent<EF_CameraZoffset>();

								ecz.camOffset = efUnit[efCount].zoffset;
							}

							// Records whether the prefab's renderer starts disabled as
							// eft.renderable, then hides the copy's renderer when it spawns.
							Renderer mod = efmod.GetComponent<Renderer>();
							if (mod)
							{
								if (!mod.renderer.enabled)
								{
									eft.renderable = false;
								}

								efmod.renderer.enabled = false;
							}

							//生存期間
							eft.life = new Vector3(Random.Range(efUnit[efCount].particleLife.min.x, efUnit[efCount].particleLife.max.x),
													Random.Range(efUnit[efCount].particleLife.min.y, efUnit[efCount].particleLife.max.y),
													Random.Range(efUnit[efCount].particleLife.min.z, efUnit[efCount].particleLife.max.z));

							//回転系
							eft.isRotRandomInverse = efUnit[efCount].isRotRandomInverse;

							//UV速度
							eft.uvSpeed = efUnit[efCount].uvSpeed;

							//回転
							eft.rotSpeed = new Vector3(Random.Range(efUnit[efCount].rotSpeedRange.min.x, efUnit[efCount].rotSpeedRange.max.x),
													Random.Range(efUnit[efCount].rotSpeedRange.min.y, efUnit[efCount].rotSpeedRange.max.y),
													Random.Range(efUnit[efCount].rotSpeedRange.min.z, efUnit[efCount].rotSpeedRange.max.z));

							eft.scaleSpeed = new Vector3(Random.Range(efUnit[efCount].scaleSpeedRange.min.x, efUnit[efCount].scaleSpeedRange.max.x),
													Random.Range(efUnit[efCount].scaleSpeedRange.min.y, efUnit[efCount].scaleSpeedRange.max.y),
													Random.Range(efUnit[efCount].scaleSpeedRange.min.z, efUnit[efCount].scaleSpeedRange.max.z));

							//回転・スケール減衰
							eft.rotDump = efUnit[efCount].rotDump;
							eft.scaleDump = efUnit[efCount].scaleDump;

							//加光
							eft.intensity = efUnit[efCount].intensity;

							//移動
							eft.initDirection = angVec * efUnit[efCount].speed;
							eft.initDirection = dicVec;

							//ビルボード
							eft.useBillboard = efUnit[efCount].useBillBoard;
							eft.isMoveDirection = efUnit[efCount].useMoveDirectionAfter;
							// Speed is passed separately from the direction set above.
							eft.moveSpeed = efUnit[efCount].speed;

							//テクスチャのシートポニー
							if (efUnit[efCount].meshMaterial != null)
							{
								// Assigning through renderer.material gives this copy its own
								// material instance, so the tint below does not change the shared
								// asset.
								efmod.renderer.material = efUnit[efCount].meshMaterial;

								efmod.renderer.material.color = efUnit[efCount].color;
							}

							EF_DefineMeshUV dmesh = efmod.GetComponent<EF_DefineMeshUV>();
							if (dmesh)
							{
								dmesh.tile_U = efUnit[efCount].tile_U;
								dmesh.tile_V = efUnit[efCount].tile_V;

								dmesh.offset_U = efUnit[efCount].offset_U;
								dmesh.offset_V = efUnit[efCount].offset_V;
							}

							//自己重力
							if (efUnit[efCount].useThisGravity)
							{
								eft.useGravity = true;
								eft.gravity = efUnit[efCount].gravity;
							}

							//次のエフェクトの作成までに時間指定がある
							efUnit[efCount].timer = Time.time + efUnit[efCount].interval;

							efUnit[efCount].countNum++;
						}
					}
				}
			}

			// Added for every unit, even ones still waiting or disabled.
			allCountNum += efUnit[efCount].countNum;

			efCount++;
		}
	}

	/// <summary>
	/// Reads origin as x, y and z along parentMod's right, up and forward axes, ignoring its scale
	/// and position. Example: a transform turned 90° about Y has forward (1,0,0), so (0,0,2)
	/// becomes (2,0,0).
	/// </summary>
	public static Vector3 ChangeRotate(Vector3 origin, Transform parentMod)
	{
		Vector3 calc;

		calc = (parentMod.right * origin.x) + (parentMod.up * origin.y) + (parentMod.forward * origin.z);

		return calc;
	}

	/// <summary>
	/// The rightmost factor acts first, so eulerVal.z turns about forward, then x about right, then
	/// y about up. All three axes are the transform's current world axes, applied on top of its
	/// rotation.
	/// </summary>
	public static Quaternion ZXYOrder(Transform modelTrans, Vector3 eulerVal)
	{
		Quaternion calc = Quaternion.AngleAxis(eulerVal.y, modelTrans.up) *
						Quaternion.AngleAxis(eulerVal.x, modelTrans.right) *
						Quaternion.AngleAxis(eulerVal.z, modelTrans.forward) *
						modelTrans.rotation;

		return calc;
	}
}
