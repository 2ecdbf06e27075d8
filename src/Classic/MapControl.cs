/*
 * The Classic map: the 47 stages (each runway's position and rotation), the stage chosen and how
 * many goal boxes of it the player has passed. CreateMap builds runway1..runway47 from the map
 * prefabs, each with Wall1..5 and GoalTargetBox1..5, opens the runways up to the next stage and
 * shows the star walls of the cleared ones. The poses the camera and the block take on a runway
 * are read from the table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Classic
{
	/// <summary>
	/// Awake fills the stage table, and every later call reads it: CreateMap instantiates and opens
	/// one runway per entry, while SetStage picks the entry that the pose getters (StartPosition,
	/// EndPosition, StartRotation, StartCameraRotation) and GetWalls and GetGoalPrefab read.
	/// m_stage and m_targetIndex are the only state that changes after Awake. Reset clears the goal
	/// count but keeps the stage. GetWalls finds its runway by name in the scene, so CreateMap must
	/// have run first.
	/// </summary>
	public class MapControl : MonoBehaviour
	{
		/// <summary>
		/// Walls sit at local z -96 + 48j, that is -96, -48, 0, 48 and 96, and each goal box sits
		/// 24 further on (-72, -24, 24, 72, 120). All of them fall inside the ±125 span that
		/// StartPosition and EndPosition use.
		/// </summary>
		public const float WALL_DISTANCE = 48.0f;
		/// <summary>
		/// Sets how many walls and goal boxes each runway gets, but GetWalls names Wall1 to Wall5
		/// one by one, so that method has to change along with this value.
		/// </summary>
		public const int GOAL_COUNT = 5;

		/// <summary>
		/// StartCameraRotation adds this Euler offset to the runway's angles.
		/// </summary>
		private Vector3 cameraRotation = new Vector3(0.2f, 0.0f, 0.0f);
		/// <summary>
		/// Zero-based index into m_stageDic. The scene object for it is named runway(m_stage + 1),
		/// and the getters need it between 0 and the table length minus 1.
		/// </summary>
		private int		m_stage = 0;

		/// <summary>
		/// Each entry holds the runway's centre under "Position" and its Euler angles in degrees
		/// under "Rotation".
		/// </summary>
		private Dictionary<string, Vector3>[] m_stageDic;

		//ステージごとのブロック(Object00から順に)
		public GameObject[] goalPrefabs;

		//通過したゴールの数
		private int m_targetIndex = 0;

		void Awake()
		{
			// An x angle of 270 turns the runway's forward axis (0,0,1) straight up, so those
			// entries are the runways that climb 150 to the next level.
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
		}

		public void CreateMap()
		{
			//runwayを作るprefab
			GameObject runwayPrefab = (GameObject)Resources.Load("Prefabs/Map/runway");
			GameObject wallPrefab = (GameObject)Resources.Load("Prefabs/Map/Wall");
			//Goalを作るprefab
			GameObject goalPrefab = (GameObject)Resources.Load("Prefabs/Map/GoalTargetBox1");

			// PlayerPrefs.GetInt gives 0 for a missing key, so a new player has only the first
			// runway opened.
			int nextStage = PlayerPrefs.GetInt("nextStage");
			for (int i = 0; i < m_stageDic.Length; i++)
			{
				GameObject runwayGO = Instantiate( runwayPrefab ) as GameObject;
				for(int j = 0; j < GOAL_COUNT; j++)
				{
					//wallを作る
					GameObject wallGO = Instantiate( wallPrefab ) as GameObject;
					// This sets the position before the runway is moved into place, so moving the
					// runway afterwards carries its walls and boxes with it.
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

				//まだ選べないステージは閉じたまま
				if(i > nextStage){
					// Later runways stay as the prefabs were made, so they show no wireframe and
					// have no working colliders. For example, with nextStage 3, runways 1 to 4 are
					// opened and runways 1 to 3 also show walls.
					continue;
				}
				// This loop covers only the direct children: the runway prefab's own parts plus
				// the Wall and GoalTargetBox objects made above.
				foreach( Transform t in runwayGO.transform ) {
					if(t.gameObject.name.Contains("CubeWireMerge")) {
						t.renderer.enabled = true;
					}else if(t.gameObject.name.Contains("GoalTargetBox")) {
						t.collider.enabled = true;
					}else if (t.gameObject.name.Contains("Wall")) {
						// Each wall gets four colliding sides, one for each edge of the passage.
						t.FindChild("Leftwall").collider.enabled = true;
						t.FindChild("Rightwall").collider.enabled = true;
						t.FindChild("Underwall").collider.enabled = true;
						t.FindChild("Upperwall").collider.enabled = true;
					}
				}
				//クリアしたステージは取った星の数だけ壁を出す
				if(i < nextStage){
					// The stored star count for stage i sets how many walls are shown, starting
					// from the first. For example, a score of 3 shows Wall1, Wall2 and Wall3.
					for(int j = 0; j < PlayerPrefs.GetInt("scoreInStage" + i); j++) {
						foreach( Transform t in runwayGO.transform.FindChild("Wall"+(j+1)) ) {
							t.renderer.enabled = true;
						}
					}
				}
			}
		}

		public GameObject GetGoalPrefab()
		{
			// goalPrefabs needs one entry for each stage, in stage order.
			return goalPrefabs[m_stage];
		}

		public int GetStageFromPosition(Vector3 position)
		{
			for (int i = 0; i < m_stageDic.Length; i++)
			{
				// The first stage whose centre lies within 10 units of the position wins.
				if (Vector3.Distance(m_stageDic[i]["Position"], position) < 10.0f)
				{
					return i;
				}
			}

			// A position that matches no stage gives 0, the same result as the first stage.
			return 0;
		}

		public int GetStage()
		{
			return m_stage;
		}

		public void SetStage(int stage)
		{
			m_stage = stage;
		}

		public Vector3 StartPosition()
		{
			// The start point is the centre moved back 125 along the runway's forward axis. For
			// stage index 1, with centre (150,0,150) and y angle 90, forward is (1,0,0), so it
			// starts at (25,0,150) and EndPosition is (275,0,150).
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
			// cameraRotation lies on the x axis, so turning it about x leaves it unchanged. The
			// result is therefore the runway's angles with 0.2 added to x: (270,90,0) becomes
			// (270.2,90,0).
			return Quaternion.Euler(m_stageDic[m_stage]["Rotation"] + (Quaternion.Euler(new Vector3(m_stageDic[m_stage]["Rotation"].x,0,0)) * cameraRotation));
		}

		public void IncrementTargetIndex()
		{
			// Counts the goal boxes passed on the current runway; Reset sets it back to 0.
			m_targetIndex++;
		}

		public int GetTaretIndex()
		{
			return m_targetIndex;
		}

		//ステージはそのまま、ゴールを最初に戻す
		public void Reset()
		{
			m_targetIndex = 0;
		}

		public GameObject[] GetWalls()
		{
			// GameObject.Find only returns active objects, so the runway CreateMap named for this
			// stage must exist and be active.
			GameObject runway = GameObject.Find("runway" + (m_stage + 1));
			// The walls come in order of rising local z, starting with the one nearest the
			// runway's start.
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
