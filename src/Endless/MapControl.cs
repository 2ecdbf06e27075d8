/*
 * Builds the runway from Resources prefabs and answers position and rotation queries from a fixed
 * table of runway placements, one Position/Rotation pair per stage index. CreateMap builds one
 * runway from table entry 0, with GameControl.GLASS_MAX wall and goal-box pairs spaced
 * WALL_DISTANCE apart, and names it "runway1". Stage picks the table entry used by the start, end,
 * camera and target queries. It also forms the name "runway" + (Stage + 1), which CreateMapOneMore
 * and GetWalls look up, so CreateMap must run first and Stage must match a runway that exists.
 * SetGoalPrefabWithNumber picks a random goal prefab by level, and GetGoalPrefab prefers that
 * choice over the fixed array.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Endless
{
	public class MapControl : MonoBehaviour
	{
		/// <summary>
		/// Spacing along local z between successive wall/goal pairs. Example: pair 0 has its wall
		/// at z -96 and its goal at -72, and pair 1 has them at -48 and -24, so each goal sits half
		/// a spacing ahead of its wall.
		/// </summary>
		public const float WALL_DISTANCE = 48.0f;

		/// <summary>
		/// A pitch of 0.2 degrees that StartCameraRotation adds to the stage rotation.
		/// </summary>
		private Vector3 cameraRotation = new Vector3(0.2f, 0.0f, 0.0f);
		private int		m_stage = 1;

		/// <summary>
		/// Each entry maps "Position" to a world position and "Rotation" to Euler angles in
		/// degrees. The 47 entries give valid stage indices 0 to 46.
		/// </summary>
		private Dictionary<string, Vector3>[] m_stageDic;
		private GameObject[] m_goalPrefabs;
		/// <summary>
		/// When set, this overrides m_goalPrefabs in GetGoalPrefab.
		/// </summary>
		private GameObject m_randGoalPrefab;

		public GameObject m_feverTailEffectPrefab;

		//Targetを作成した量を保持する変数
		private int m_targetIndex = 0;

		void Awake()
		{
			m_stageDic = new Dictionary<string, Vector3>[]
				{
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,0,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,0,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,0,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,150,-150)}, {"Rotation", new Vector3(270,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,300,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,300,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,300,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,450,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,600,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,600,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,600,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,750,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,900,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,900,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,900,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,1050,-150)}, {"Rotation", new Vector3(270,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,1200,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,1200,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,1200,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,1350,-150)}, {"Rotation", new Vector3(270,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,1500,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,1500,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,1500,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,1650,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,1800,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,1800,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,1800,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,1950,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,2100,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,2100,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,2100,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,2250,-150)}, {"Rotation", new Vector3(270,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,2400,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,2400,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,2400,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,2550,-150)}, {"Rotation", new Vector3(270,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,2700,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,2700,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,2700,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,2850,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,3000,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,3000,-150)}, {"Rotation", new Vector3(0,270,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,3000,0)}, {"Rotation", new Vector3(0,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(0,3150,150)}, {"Rotation", new Vector3(270,0,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,3300,150)}, {"Rotation", new Vector3(0,90,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(300,3300,0)}, {"Rotation", new Vector3(0,180,0)}},
					new Dictionary<string, Vector3>(){ {"Position", new Vector3(150,3300,-150)}, {"Rotation", new Vector3(0,270,0)}},

				};

			m_goalPrefabs = new GameObject[1];

			//goalPrefabs prefabを格納。 
			//勝手に格納数を増やしてもだめ直接数を指定してる
			for(var i = 0; i < 1; i++)
			{
				// With one slot, this loads only "Object0".
				m_goalPrefabs[i] = (GameObject)Resources.Load("Prefabs/GoalTargets/Object" + i);
			}
		}

		public void CreateMap()
		{
			//runwayを作るprefab
			GameObject runwayPrefab = (GameObject)Resources.Load("Prefabs/Map/runwayEndress");
			GameObject wallPrefab = (GameObject)Resources.Load("Prefabs/Map/Wall");
			//Goalを作るprefab
			GameObject goalPrefab = (GameObject)Resources.Load("Prefabs/Map/GoalTargetBox1");

			// The loop runs once, so only table entry 0 gets a runway.
			for (int i = 0; i < 1; i++)
			{
				GameObject runwayGO = Instantiate( runwayPrefab ) as GameObject;
				//ゴールの数分だけ作成
				for(int j = 0; j < GameControl.GLASS_MAX; j++)
				{
					//wallを作る
					GameObject wallGO = Instantiate( wallPrefab ) as GameObject;
					wallGO.transform.position = new Vector3(0, 0, -96.0f + WALL_DISTANCE * j);
					wallGO.transform.SetParent( runwayGO.transform );
					wallGO.name = "Wall"+(j+1);

					//GoalBoxの作成
					GameObject goalGO = Instantiate( goalPrefab )as GameObject;
					goalGO.transform.position = new Vector3(0, 0, -72.0f + WALL_DISTANCE * j);
					goalGO.transform.SetParent( runwayGO.transform );
					goalGO.name = "GoalTargetBox"+(j+1);
				}
				//位置調整
				runwayGO.transform.position = m_stageDic[i]["Position"];
				runwayGO.transform.rotation = Quaternion.Euler(m_stageDic[i]["Rotation"]);
				runwayGO.name = "runway" + (i + 1);

				// PlayerPrefs.GetInt returns 0 for a missing key, so with i = 0 the colliders are
				// skipped only if "nextStage" is stored as a negative value.
				if(i > PlayerPrefs.GetInt("nextStage")){
					continue;
				}
				// Children are classified by name: goal boxes enable their own collider, and walls
				// enable the four named side children.
				foreach( Transform t in runwayGO.transform ) {
					if(t.gameObject.name.Contains("GoalTargetBox")) {
						t.collider.enabled = true;
					}else if (t.gameObject.name.Contains("Wall")) {
						t.FindChild("Leftwall").collider.enabled = true;
						t.FindChild("Rightwall").collider.enabled = true;
						t.FindChild("Underwall").collider.enabled = true;
						t.FindChild("Upperwall").collider.enabled = true;
					}
				}
			}
		}
		//ゴールポストを対応した数だけ追加作成する関数
		public Transform CreateMapOneMore(int g_index){
			// GameObject.Find returns null if no runway has this name, and then the SetParent
			// calls below throw. After CreateMap, only Stage 0 matches "runway1".
			GameObject TargetMapGo = GameObject.Find("runway" + (Stage + 1));

			GameObject wallPrefab = (GameObject)Resources.Load("Prefabs/Map/Wall");
			//Goalを作るprefab
			GameObject goalPrefab = (GameObject)Resources.Load("Prefabs/Map/GoalTargetBox1");

			//wallを作る
			GameObject wallGO = Instantiate( wallPrefab ) as GameObject;
			// Uses the same formulas as CreateMap, so passing g_index = GLASS_MAX appends a pair
			// one spacing past the last one built.
			wallGO.transform.position = new Vector3(0, 0, -96.0f + WALL_DISTANCE * g_index);
			wallGO.transform.SetParent( TargetMapGo.transform );
			wallGO.name = "Wall"+(g_index+1);

			//GoalBoxの作成
			GameObject goalGO = Instantiate( goalPrefab )as GameObject;
			goalGO.transform.position = new Vector3(0, 0, -72.0f + WALL_DISTANCE * g_index);
			goalGO.transform.SetParent( TargetMapGo.transform );
			goalGO.name = "GoalTargetBox"+(g_index+1);

			return goalGO.gameObject.transform;
		}

		public void SetGoalPrefabWithNumber(int level)
		{
			if (m_randGoalPrefab != null)
			{
				m_randGoalPrefab = null;
			}

			//Levelが0の場合はHomeシーンで使用されるgoalを設定する
			if( level == 0 ){
				m_randGoalPrefab = (GameObject)Resources.Load("Prefabs/GoalTargets/Object00");
			}else if(level < 10)
			{
				//１〜９までのlevelを受け取った場合
				//ゴールポストの数が切り替わるタイミング
				int g_num = 1;
				// Random.Range(int, int) excludes its maximum, so each case picks from the ranges
				// in the notes. A negative level matches no case and keeps g_num = 1.
				switch(level)
				{
				case 1:
					g_num = UnityEngine.Random.Range(2,4);//2-3
					break;
				case 2:
					g_num = UnityEngine.Random.Range(5,8);//5-7
					break;
				case 3:
					g_num = UnityEngine.Random.Range(9,11);//9-10
					break;
				case 4:
					g_num = UnityEngine.Random.Range(13,16);//13-15
					break;
				case 5:
					g_num = UnityEngine.Random.Range(17,24);//17-23
					break;
				case 6:
					g_num = UnityEngine.Random.Range(25,27);//25-26
					break;
				case 7:
					// Picks from 28–31, 33–36 and 38–39 for levels 7 to 9. Values between the
					// ranges, such as 4, 11 or 27, are never chosen.
					g_num = UnityEngine.Random.Range(28,32);
					break;
				case 8:
					g_num = UnityEngine.Random.Range(33,37);
					break;
				case 9:
					g_num = UnityEngine.Random.Range(38,40);
					break;
				}
				//ランダムで算出した数字をもとにゴールポスト（ｑ）を取り出す
				m_randGoalPrefab = (GameObject)Resources.Load("Prefabs/GoalTargets/Object" + g_num);
			}else{
				// Levels 10 and above pick from 40 to 46.
				int g_num = UnityEngine.Random.Range(40,47);
				m_randGoalPrefab = (GameObject)Resources.Load("Prefabs/GoalTargets/Object" + g_num);
			}
		}

		public GameObject GetGoalPrefab()
		{
			if (m_randGoalPrefab != null)
			{
				return m_randGoalPrefab;
			}
			else
			{
				// The fallback indexes the one-slot array by m_stage.
				return m_goalPrefabs[m_stage];
			}
		}

		public GameObject FeverTailEffectPrefab
		{
			get { return m_feverTailEffectPrefab; }
		}

		public int GetStageFromPosition(Vector3 position)
		{
			// Only table entry 0 is checked, with a 10-unit tolerance. Both the match and the
			// fallback return 0.
			for (int i = 0; i < 1; i++)
			{
				if (Vector3.Distance(m_stageDic[i]["Position"], position) < 10.0f)
				{
					return i;
				}
			}

			return 0;
		}

		public int Stage
		{
			get { return m_stage; }
			set { m_stage = value; }
		}

		public Vector3 StartPosition()
		{
			// Steps 125 units back along the stage's forward axis. Example: stage 1 has rotation
			// (0,90,0), which turns (0,0,125) into (125,0,0), so the start is (150,0,150) −
			// (125,0,0) = (25,0,150). EndPosition mirrors this with a plus sign.
			return m_stageDic[m_stage]["Position"] - (Quaternion.Euler(m_stageDic[m_stage]["Rotation"]) * new Vector3(0,0,125));
		}

		public Vector3 EndPosition()
		{
			return m_stageDic[m_stage]["Position"] + (Quaternion.Euler(m_stageDic[m_stage]["Rotation"]) * new Vector3(0,0,125));
		}

		public Quaternion StartRotation()
		{
			return Quaternion.Euler(m_stageDic[m_stage]["Rotation"]);
		}

		public Quaternion StartCameraRotation()
		{
			// The offset is rotated only about x, and cameraRotation lies along x, so it comes out
			// unchanged. The result is the stage rotation plus 0.2 degrees of pitch; for example,
			// (270,90,0) becomes Euler (270.2,90,0).
			return Quaternion.Euler(m_stageDic[m_stage]["Rotation"] + (Quaternion.Euler(new Vector3(m_stageDic[m_stage]["Rotation"].x,0,0)) * cameraRotation));
		}

		public Vector3 TargetPosition()
		{
			// Targets lie along local z at −60 + 40 × index. Indices 0, 1 and 2 give −60, −20 and
			// 20, so on stage 0 the first target sits at world (0,0,−60).
			return m_stageDic[m_stage]["Position"] + (StartRotation() * new Vector3(0,0,-60.0f + (m_targetIndex * 40.0f)));
		}

		public void IncrementTargetIndex()
		{
			m_targetIndex++;
		}

		public void ResetTargetIndex()
		{
			m_targetIndex = 0;
		}

		public int TargetIndex
		{
			get { return m_targetIndex; }
		}

		public GameObject[] GetWalls()
		{
			// Expects children Wall1 to Wall5 on the current stage's runway. These exist only if
			// GLASS_MAX is at least 5 or CreateMapOneMore has added the rest. A missing child
			// makes the .gameObject access throw.
			GameObject runway = GameObject.Find("runway" + (m_stage + 1));
			return new GameObject[]
				{
					runway.transform.FindChild("Wall1").gameObject,
					runway.transform.FindChild("Wall2").gameObject,
					runway.transform.FindChild("Wall3").gameObject,
					runway.transform.FindChild("Wall4").gameObject,
					runway.transform.FindChild("Wall5").gameObject
				};
		}
	}
}
