/*
 * Builds a runway of walls, goal boxes and wire-frame lanes from Resources prefabs, and answers
 * pose queries from a fixed table of stage positions and rotations. Awake must run first. It fills
 * the 47-entry pose table, loads the default goal and effect prefabs, and caches the GameControl
 * on the same GameObject; CreateMap reads that component's PlayerCount to decide how many wire
 * lanes each segment gets. Later calls find the built pieces again by hierarchy path and name, so
 * PlayerCorrection*, MapCorrection*, CreateMapOneMore and GetWalls all depend on the naming scheme
 * used in CreateMap. The current stage index and the target counter are the shared state behind
 * StartPosition, TargetPosition and the other pose queries.
 */
using UnityEngine;

using System.Collections.Generic;

using Multiplayer;

namespace Multiplayer
{
    public class MapControl : MonoBehaviour
    {
        /// <summary>
        /// Spacing along the runway's z axis between consecutive segments: segment i's wall sits at
        /// -96 + 48 * i, so the last segment (i = 12) puts its wall at z = 480.
        /// </summary>
        public const float WALL_DISTANCE = 48.0f;
        
        
	    /// <summary>
	    /// One entry per stage, 47 in all, each holding a "Position" and a "Rotation" in Euler
	    /// degrees under those exact string keys; looking up any other key throws
	    /// KeyNotFoundException.
	    /// </summary>
	    private Dictionary<string, Vector3>[] m_stageDic;
        
	    /// <summary>
	    /// Fallback goal prefabs indexed by stage; Awake sizes this to a single element, so only
	    /// index 0 is usable.
	    /// </summary>
	    private GameObject[] m_goalPrefabs;

        /// <summary>
        /// Goal prefab chosen by SetGoalPrefabWithNumber; while it is non-null, GetGoalPrefab
        /// returns it ahead of m_goalPrefabs.
        /// </summary>
        private GameObject m_randGoalPrefab;

        private GameObject m_feverTailEffectPrefab;

        
	    /// <summary>
	    /// Index into m_stageDic for every pose query. It starts at 1, not 0, so lookups by
	    /// "runway" + (m_stage + 1) resolve to "runway2" until Stage is set.
	    /// </summary>
	    private int m_stage = 1;
        /// <summary>
        /// Counts targets along the current stage; TargetPosition moves 40 units further forward
        /// per step.
        /// </summary>
        private int m_targetIndex;
        /// <summary>
        /// Pitch offset in degrees that StartCameraRotation adds to the stage rotation.
        /// </summary>
        private Vector3 cameraRotation = new Vector3(0.2f, 0f, 0f);


        
	    /// <summary>
	    /// Fetched from the same GameObject in Awake; if that component is absent this stays null
	    /// and CreateMap throws when it reads PlayerCount.
	    /// </summary>
	    private GameControl m_gameControl;
        private GameNetHandle m_gameNetHandle;
        
        
        private GameFrontCanvasControl m_gameFrontControl;

        /// <summary>
        /// Unity calls this before CreateMap or any pose query can be used, since all of them read
        /// the table and components set up here.
        /// </summary>
        public void Awake()
	    {
            // The array size is fixed at 47, so adding a stage means changing both the size and
            // the initializer. CreateMap places a runway only on entry 0, the origin with no
            // rotation.
            m_stageDic = new Dictionary<string, Vector3>[47] {
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 0.0f, 0.0f) }, { "Rotation", new Vector3(0.0f, 0.0f, 0.0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150f, 0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 150.0f, -150f) }, { "Rotation", new Vector3( 270f, 90f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 300f, -150.0f) }, { "Rotation", new Vector3( 0f, 270f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 300.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 300.0f, 150f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 450f, 150.0f) }, { "Rotation", new Vector3( 270.0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 600.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 600f, -150.0f) }, { "Rotation", new Vector3( 0f, 270f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 600f, 0.0f) }, { "Rotation", new Vector3( 0f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 750.0f, 150.0f) }, { "Rotation", new Vector3( 270.0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 900.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 900.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150f, 900f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 1050f, -150.0f) }, { "Rotation", new Vector3( 270f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 1200f, 0f) }, { "Rotation", new Vector3( 0f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 1200f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 1200f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 1350f, -150.0f) }, { "Rotation", new Vector3( 270.0f, 90f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150f, 1500f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 1500.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 1500.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 1650.0f, 150.0f) }, { "Rotation", new Vector3( 270.0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 1800.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 1800f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 1800f, 0.0f) }, { "Rotation", new Vector3( 0f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 1950.0f, 150.0f) }, { "Rotation", new Vector3( 270f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 2100.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300f, 2100.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150f, 2100f, -150.0f) }, { "Rotation", new Vector3( 0f, 270f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 2250f, -150.0f) }, { "Rotation", new Vector3( 270.0f, 90f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 2400.0f, 0f) }, { "Rotation", new Vector3( 0f, 0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 2400.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 2400.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 2550.0f, -150.0f) }, { "Rotation", new Vector3( 270.0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 2700.0f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 2700.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 2700.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 2850.0f, 150.0f) }, { "Rotation", new Vector3( 270.0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 3000.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 3000.0f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 3000f, 0.0f) }, { "Rotation", new Vector3( 0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 0.0f, 3150.0f, 150.0f) }, { "Rotation", new Vector3( 270.0f, 0.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 3300.0f, 150.0f) }, { "Rotation", new Vector3( 0f, 90f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 300.0f, 3300.0f, 0.0f) }, { "Rotation", new Vector3( 0f, 180.0f, 0f) }},
			    new Dictionary<string, Vector3>(){{ "Position", new Vector3( 150.0f, 3300.0f, -150.0f) }, { "Rotation", new Vector3( 0f, 270.0f, 0f) }}
		    };
            
            
		    // Only index 0 is loaded, from the path ending "Object0"; Resources.Load returns null
		    // for a missing asset, and the as-cast keeps that null.
		    m_goalPrefabs = new GameObject[1];
            for(int i = 0; i < 1; i++)
            {
                m_goalPrefabs[i] = Resources.Load("Prefabs/GoalTargetsMulti/Object" + i) as GameObject;
            }
		    
            // Exposed unchanged through FeverTailEffectPrefab; stays null if the path does not
            // resolve.
            m_feverTailEffectPrefab = Resources.Load("Prefabs/Effects/kirakira_002_locus/kirakira_002_locus") as GameObject;

            m_gameControl = GetComponent<GameControl>();
            m_gameNetHandle = GetComponent<GameNetHandle>();
	    }

        /// <summary>
        /// Instantiates the whole runway in one pass. Call it once after Awake: a second call adds
        /// more objects with the same names, and GameObject.Find then returns whichever match it
        /// reaches first.
        /// </summary>
        public void CreateMap()
	    {
            GameObject obj = Resources.Load("Prefabs/Map/runwayEndress") as GameObject;
            GameObject wallObj = Resources.Load("Prefabs/Map/Wall") as GameObject;
            GameObject goalBoxObj = Resources.Load("Prefabs/Map/GoalTargetBox1") as GameObject;
            GameObject wireObj = Resources.Load("Prefabs/Map/CubeWireMerge_Re") as GameObject;
            GameObject wireObjL = Resources.Load("Prefabs/Map/CubeWireMerge_Re_long") as GameObject;


            // These five long wire objects stay at the scene root and are never parented to the
            // runway, so they keep these world positions whatever pose the runway gets. Their
            // offsets (0,0), (11,0), (-11,0), (0,13.5) and (0,-13.5) match the five lanes of the
            // PlayerCount 4 layout.
            GameObject perObjL = Instantiate(wireObjL) as GameObject;
            perObjL.transform.position = new Vector3(0, 0, -71.0f);

            perObjL.transform.localScale = new Vector3(100f, 100f, 100f);
            perObjL.name = "CubeWireMerge_Re_long00";


            GameObject perObjL1 = Instantiate(wireObjL) as GameObject;
            perObjL1.transform.position = new Vector3(11.0f, 0, -71.0f);

            perObjL1.transform.localScale = new Vector3(100f, 100f, 100f);
            perObjL1.name = "CubeWireMerge_Re_long10";


            GameObject perObjL2 = Instantiate(wireObjL) as GameObject;
            perObjL2.transform.position = new Vector3(-11.0f, 0, -71.0f);

            perObjL2.transform.localScale = new Vector3(100f, 100f, 100f);
            perObjL2.name = "CubeWireMerge_Re_long20";

            GameObject perObjL3 = Instantiate(wireObjL) as GameObject;
            perObjL3.transform.position = new Vector3(0, 13.5f, -71.0f);

            perObjL3.transform.localScale = new Vector3(100f, 100f, 100f);
            perObjL3.name = "CubeWireMerge_Re_long30";

            GameObject perObjL4 = Instantiate(wireObjL) as GameObject;
            perObjL4.transform.position = new Vector3(0, -13.5f, -71.0f);

            perObjL4.transform.localScale = new Vector3(100f, 100f, 100f);
            perObjL4.name = "CubeWireMerge_Re_long40";


            // The outer loop runs once, so only "runway1" is built, from stage entry 0.
            for ( int j = 0; j < 1; j++)
            {
                GameObject obj1 = Instantiate(obj) as GameObject;

                // Thirteen segments. Segment i (0-based) gets a wall, a goal box 24 units further
                // along, and wires 1 unit past that; for example, i = 1 gives the wall at z = -48,
                // the goal box at z = -24 and the wires at z = -23.
                for ( int i = 0; i < 13; i++)
                {
                    GameObject perObj = Instantiate(wallObj) as GameObject;
                    // Positions are set in world space before parenting. SetParent keeps world
                    // position by default, and the parent is moved to its stage pose only after
                    // the loop, so each segment travels with it.
                    perObj.transform.position = new Vector3(0, 0, -96.0f +  WALL_DISTANCE * i);
                    perObj.transform.SetParent(obj1.transform);
                    // Names are 1-based, so i = 0 becomes "Wall1"; GetWalls and MapCorrection10
                    // look pieces up by these names.
                    perObj.name = "Wall" + (i + 1);

                    GameObject perObj1 = Instantiate(goalBoxObj) as GameObject;
                    perObj1.transform.position = new Vector3(0, 0, -72.0f +  WALL_DISTANCE * i);
                    perObj1.transform.SetParent(obj1.transform);
                    perObj1.name = "GoalTargetBox" + (i + 1);

                    // PlayerCount n produces n + 1 wire lanes per segment, added in this order:
                    // centre, +11 x, -11 x, +13.5 y, -13.5 y. Any value outside 0 to 4 matches no
                    // case, and the segment gets no wires.
                    switch (m_gameControl.PlayerCount) {
                        case 0:
                            GameObject perObj2 = Instantiate(wireObj) as GameObject;
                            perObj2.transform.position = new Vector3(0, 0, -71.0f + WALL_DISTANCE * i);
                            perObj2.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj2.transform.SetParent(obj1.transform);
                            // Wire names are "CubeWireMerge_Re" + case digit + lane digit +
                            // segment number, joined as text. For example, case 4, lane 0, segment
                            // 13 becomes "CubeWireMerge_Re4013".
                            perObj2.name = "CubeWireMerge_Re00" + (i + 1);
                            break;
                        case 1:

                            GameObject perObj3 = Instantiate(wireObj) as GameObject;
                            perObj3.transform.position = new Vector3(0, 0, -71.0f + WALL_DISTANCE * i);
                            perObj3.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj3.transform.SetParent(obj1.transform);
                            perObj3.name = "CubeWireMerge_Re10" + (i + 1);

                            GameObject perObj4 = Instantiate(wireObj) as GameObject;
                            perObj4.transform.position = new Vector3(11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj4.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj4.transform.SetParent(obj1.transform);
                            perObj4.name = "CubeWireMerge_Re11" + (i + 1);
                            break;
                        case 2:

                            GameObject perObj5 = Instantiate(wireObj) as GameObject;
                            perObj5.transform.position = new Vector3(0, 0, -71.0f + WALL_DISTANCE * i);
                            perObj5.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj5.transform.SetParent(obj1.transform);
                            perObj5.name = "CubeWireMerge_Re20" + (i + 1);

                            GameObject perObj6 = Instantiate(wireObj) as GameObject;
                            perObj6.transform.position = new Vector3(11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj6.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj6.transform.SetParent(obj1.transform);
                            perObj6.name = "CubeWireMerge_Re21" + (i + 1);

                            GameObject perObj7 = Instantiate(wireObj) as GameObject;
                            perObj7.transform.position = new Vector3(-11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj7.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj7.transform.SetParent(obj1.transform);
                            perObj7.name = "CubeWireMerge_Re22" + (i + 1);
                            break;
                        case 3:

                            GameObject perObj8 = Instantiate(wireObj) as GameObject;
                            perObj8.transform.position = new Vector3(0, 0, -71.0f + WALL_DISTANCE * i);
                            perObj8.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj8.transform.SetParent(obj1.transform);
                            perObj8.name = "CubeWireMerge_Re30" + (i + 1);

                            GameObject perObj9 = Instantiate(wireObj) as GameObject;
                            perObj9.transform.position = new Vector3(11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj9.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj9.transform.SetParent(obj1.transform);
                            perObj9.name = "CubeWireMerge_Re31" + (i + 1);

                            GameObject perObj10 = Instantiate(wireObj) as GameObject;
                            perObj10.transform.position = new Vector3(-11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj10.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj10.transform.SetParent(obj1.transform);
                            perObj10.name = "CubeWireMerge_Re32" + (i + 1);

                            GameObject perObj11 = Instantiate(wireObj) as GameObject;
                            perObj11.transform.position = new Vector3(0, 13.5f, -71.0f + WALL_DISTANCE * i);
                            perObj11.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj11.transform.SetParent(obj1.transform);
                            perObj11.name = "CubeWireMerge_Re33" + (i + 1);
                            break;
                        case 4:
                            GameObject perObj12 = Instantiate(wireObj) as GameObject;
                            perObj12.transform.position = new Vector3(0, 0, -71.0f + WALL_DISTANCE * i);
                            perObj12.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj12.transform.SetParent(obj1.transform);
                            perObj12.name = "CubeWireMerge_Re40" + (i + 1);

                            GameObject perObj13 = Instantiate(wireObj) as GameObject;
                            perObj13.transform.position = new Vector3(11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj13.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj13.transform.SetParent(obj1.transform);
                            perObj13.name = "CubeWireMerge_Re41" + (i + 1);

                            GameObject perObj14 = Instantiate(wireObj) as GameObject;
                            perObj14.transform.position = new Vector3(-11.0f, 0, -71.0f + WALL_DISTANCE * i);
                            perObj14.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj14.transform.SetParent(obj1.transform);
                            perObj14.name = "CubeWireMerge_Re42" + (i + 1);

                            GameObject perObj15 = Instantiate(wireObj) as GameObject;
                            perObj15.transform.position = new Vector3(0, 13.5f, -71.0f + WALL_DISTANCE * i);
                            perObj15.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj15.transform.SetParent(obj1.transform);
                            perObj15.name = "CubeWireMerge_Re43" + (i + 1);

                            GameObject perObj16 = Instantiate(wireObj) as GameObject;
                            perObj16.transform.position = new Vector3(0, -13.5f, -71.0f + WALL_DISTANCE * i);
                            perObj16.transform.localScale = new Vector3(100f, 100f, 100f);
                            perObj16.transform.SetParent(obj1.transform);
                            perObj16.name = "CubeWireMerge_Re44" + (i + 1);
                            break;
                    }
                }

                // Moving and rotating the parent last carries every child with it; entry 0 is the
                // origin with zero rotation.
                obj1.transform.position = m_stageDic[j]["Position"];
                obj1.transform.rotation = Quaternion.Euler(m_stageDic[j]["Rotation"]);
                obj1.name = "runway" + (j + 1);
            }

           
        }

        /// <summary>
        /// Hides lane 0 of the PlayerCount 4 layout on segments 2 through 12; for example, z = 2
        /// finds "runway1/CubeWireMerge_Re402". Segments 1 and 13 are handled by MapCorrection1 and
        /// MapCorrection10.
        /// </summary>
        public void PlayerCorrection()
        {
            for (int z = 2; z < 13; z++)
            {
                // GameObject.Find returns only active objects and gives null otherwise. So each of
                // these hiding methods works only once per built map, and only after CreateMap ran
                // with PlayerCount 4; a repeat call or any other count ends in a
                // NullReferenceException at SetActive.
                GameObject.Find("runway1/CubeWireMerge_Re40" + z).SetActive(false);
            }
        }

        /// <summary>
        /// Same pattern for lane 1, the wires offset +11 on x.
        /// </summary>
        public void PlayerCorrection1()
        {
            for (int z = 2; z < 13; z++)
            {
                GameObject.Find("runway1/CubeWireMerge_Re41" + z).SetActive(false);
            }
        }

        /// <summary>
        /// Same pattern for lane 2, the wires offset -11 on x.
        /// </summary>
        public void PlayerCorrection2()
        {
            for (int z = 2; z < 13; z++)
            {
                GameObject.Find("runway1/CubeWireMerge_Re42" + z).SetActive(false);
            }
        }

        /// <summary>
        /// Same pattern for lane 3, the wires offset +13.5 on y.
        /// </summary>
        public void PlayerCorrection3()
        {
            for (int z = 2; z < 13; z++)
            {
                GameObject.Find("runway1/CubeWireMerge_Re43" + z).SetActive(false);
            }
        }

        /// <summary>
        /// Same pattern for lane 4, the wires offset -13.5 on y.
        /// </summary>
        public void PlayerCorrection4()
        {
            for (int z = 2; z < 13; z++)
            {
                GameObject.Find("runway1/CubeWireMerge_Re44" + z).SetActive(false);
            }
        }

        /// <summary>
        /// Hides the first segment's wires in all five lanes of the PlayerCount 4 layout, leaving
        /// that segment's wall and goal box in place.
        /// </summary>
        public void MapCorrection1()
        {
            GameObject.Find("runway1/CubeWireMerge_Re401").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re411").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re421").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re431").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re441").SetActive(false);
        }

        /// <summary>
        /// Hides the whole 13th segment (wall, goal box and all five lanes), so the visible runway
        /// ends after segment 12. The names follow the same text joining, "Re40" followed by "13".
        /// </summary>
        public void MapCorrection10()
        {
            GameObject.Find("runway1/Wall13").SetActive(false);
            GameObject.Find("runway1/GoalTargetBox13").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re4013").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re4113").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re4213").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re4313").SetActive(false);
            GameObject.Find("runway1/CubeWireMerge_Re4413").SetActive(false);
        }

        /// <summary>
        /// Adds one more wall and goal box, without wires, at the same spacing CreateMap uses.
        /// g_index is 0-based: g_index 13 places the wall at z = 528 and the goal box at z = 552,
        /// named "Wall14" and "GoalTargetBox14".
        /// </summary>
        public Transform CreateMapOneMore(int g_index)
        {
            // The runway is chosen from Stage, not from g_index; Stage 0 selects "runway1". If no
            // active object has that name, obj is null and reading obj.transform below throws.
            GameObject obj = GameObject.Find("runway" + (Stage + 1));
            GameObject wallObj = Resources.Load("Prefabs/Map/Wall") as GameObject;
            GameObject goalBoxObj = Resources.Load("Prefabs/Map/GoalTargetBox1") as GameObject;

            GameObject perObj = Instantiate(wallObj) as GameObject;
            // These are world coordinates, and the parent is not moved afterwards, so the new
            // pieces are not carried into the runway's stage pose the way CreateMap's pieces are.
            perObj.transform.position = new Vector3(0, 0, -96.0f + WALL_DISTANCE * g_index);
            perObj.transform.SetParent(obj.transform);
            perObj.name = "Wall" + (g_index + 1);

            GameObject perObj1 = Instantiate(goalBoxObj) as GameObject;
            perObj1.transform.position = new Vector3(0, 0, -72.0f + WALL_DISTANCE * g_index);
            perObj1.transform.SetParent(obj.transform);
            perObj1.name = "GoalTargetBox" + (g_index + 1);


            // Returns the new goal box's transform so the caller can position things relative to
            // it.
            return (perObj1.gameObject.transform);
        }

        /// <summary>
        /// Picks a goal prefab for a level. Random.Range with int arguments excludes its upper
        /// bound, so level 1 yields Object2 or Object3, and level 5 yields one of Object17 through
        /// Object23.
        /// </summary>
        public void SetGoalPrefabWithNumber(int level)
        {
            if (m_randGoalPrefab != null)
            {
                m_randGoalPrefab = null;
            }

            if (level == 0)
            {
                int level_num = 0;
                // The joined path ends in "Object00", which differs from the "Object0" path Awake
                // loads.
                m_randGoalPrefab = Resources.Load("Prefabs/GoalTargetsMulti/Object0" + level_num) as GameObject;
            }
            else if (level < 10)
            {
                // Starts at 1, so a negative level, which passes the < 10 test but matches no
                // case, loads "Object1".
                int level_num = 1;

                switch(level)
                {
                    case 1:
                        level_num = UnityEngine.Random.Range(2, 4);
                        break;
                    case 2:
                        level_num = UnityEngine.Random.Range(5, 8);
                        break;
                    case 3:
                        level_num = UnityEngine.Random.Range(9, 11);
                        break;
                    case 4:
                        level_num = UnityEngine.Random.Range(13, 16);
                        break;
                    case 5:
                        level_num = UnityEngine.Random.Range(17, 24);
                        break;
                    case 6:
                        level_num = UnityEngine.Random.Range(25, 27);
                        break;
                    case 7:
                        level_num = UnityEngine.Random.Range(28, 32);
                        break;
                    case 8:
                        level_num = UnityEngine.Random.Range(33, 37);
                        break;
                    case 9:
                        level_num = UnityEngine.Random.Range(38, 40);
                        break;
                }

                // If the path does not resolve, m_randGoalPrefab is null and GetGoalPrefab falls
                // back to m_goalPrefabs.
                m_randGoalPrefab = Resources.Load("Prefabs/GoalTargetsMulti/Object" + level_num) as GameObject;
            }
            else
            {
                // Level 10 and above draws from Object40 through Object46.
                int level_num = UnityEngine.Random.Range(40, 47);

                m_randGoalPrefab = Resources.Load("Prefabs/GoalTargetsMulti/Object" + level_num) as GameObject;
            }
        }

        public GameObject GetGoalPrefab()
        {
            // Unity's bool conversion on UnityEngine.Object is false for both null and destroyed
            // objects, so a destroyed reference also falls through to the array.
            if (m_randGoalPrefab)
            {
                return m_randGoalPrefab;
            }


            // m_stage must be a valid index into m_goalPrefabs, which Awake fills with one
            // element, so only m_stage 0 is in range.
            return m_goalPrefabs[m_stage];
        }

        public GameObject FeverTailEffectPrefab
        {
            get { return m_feverTailEffectPrefab; }
        }

        /// <summary>
        /// Matches a position to a stage whose pose lies within 10 units of it. With the loop bound
        /// at 1, only entry 0 is compared, and both the match and no-match paths return 0.
        /// </summary>
        public int GetStageFromPosition(Vector3 position)
        {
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
            // Start point is 125 units behind and 2 below the stage pose, along the stage's own
            // axes. For stage 1 (yaw 90), (0, 2, 125) rotates to (125, 2, 0), giving (150,0,150) -
            // (125,2,0) = (25, -2, 150).
            return m_stageDic[m_stage]["Position"] - (Quaternion.Euler(m_stageDic[m_stage]["Rotation"]) * (new Vector3(0, 2, 125)));
        }

        public Vector3 EndPosition()
        {
            // End point is 650 units ahead along the stage's forward axis; stage 0 gives (0, 0,
            // 650).
            return m_stageDic[m_stage]["Position"] + (Quaternion.Euler(m_stageDic[m_stage]["Rotation"]) * (new Vector3(0, 0, 650)));
        }

        public Quaternion StartRotation()
        {
            return Quaternion.Euler(m_stageDic[m_stage]["Rotation"]);
        }

        public Quaternion StartCameraRotation()
        {
            // cameraRotation has only an x component, and the inner rotation is about the x axis,
            // which leaves that vector unchanged. The result is the stage's Euler angles with 0.2
            // degrees added to pitch, up to float rounding; stage 3 (270, 90, 0) becomes (270.2,
            // 90, 0).
            return Quaternion.Euler(m_stageDic[m_stage]["Rotation"] + Quaternion.Euler(new Vector3(m_stageDic[m_stage]["Rotation"].x, 0f, 0f)) * cameraRotation); 
            
        }

        public Vector3 TargetPosition()
        {
            // Targets start 60 units behind the stage pose and advance 40 per index: index 0 gives
            // local z = -60 and index 3 gives z = 60, then the offset is rotated into the stage's
            // frame.
            return m_stageDic[m_stage]["Position"] + ( StartRotation() *(new Vector3(0, 0, -60 + m_targetIndex * 40) ) );
        }

        /// <summary>
        /// Nothing here bounds the counter; ResetTargetIndex is the only way back to 0.
        /// </summary>
        public void IncrementTargetIndex()
        {
            ++m_targetIndex;
        }

        public void ResetTargetIndex()
        {
            m_targetIndex = 0;
        }

        public int TargetIndex
        {
            get { return m_targetIndex; }
        }

        /// <summary>
        /// Returns the first five walls of the current stage's runway; m_stage 0 reads "runway1".
        /// FindChild returns null for a missing child and .gameObject then throws, so the runway
        /// needs Wall1 through Wall5; CreateMap creates all thirteen walls, and FindChild also
        /// finds inactive children.
        /// </summary>
        public GameObject[] GetWalls()
        {
            GameObject map = GameObject.Find("runway" + (m_stage + 1));
            return new GameObject[] { 
            map.transform.FindChild("Wall1").gameObject,
            map.transform.FindChild("Wall2").gameObject,
            map.transform.FindChild("Wall3").gameObject,
            map.transform.FindChild("Wall4").gameObject,
            map.transform.FindChild("Wall5").gameObject };
        }
    }
}
