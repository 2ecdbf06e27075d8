/*
 * Drives the in-game multiplayer overlay: a rank badge, progress markers for each player's cube,
 * the item boxes and the pause and home buttons. Awake caches components from the main camera and
 * the HomeFrontCanvas and finds the SetBox slots, so it must run before any other method here. The
 * UIUpdate coroutine, once started, ranks the local cube from the z positions held by
 * GameNetHandle. When CubeUICheck and GameControl.SynkCheck are both set, it also slides the
 * colored markers along a bar. Item use flows from an OnItemUse button through UseBoxItem, which
 * starts the item's effect and the NoUseItem cooldown, and then the item is sent to the network;
 * buttons are disabled on use and re-enabled by SetBoxItems or after the cooldown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Multiplayer
{

	public class GameFrontCanvasControl : MonoBehaviour
	{
		private GameObject m_soundManager = null;
		private GameControl m_gameControl = null;
		private InputControl m_inputControl = null;
		private MapControl m_mapControl = null;
		private GameNetHandle m_gameNetHandle = null; 
		private ScoreControl m_scoreControl = null;
		private HomeFrontCanvasControl m_homeFrontControl = null;
		private GameObject m_pauseGO = null;
		private ItemControl m_itemControl = null;
		/// <summary>
		/// One slot per item set, SetBox0 up to SetBox(ITEM_SET_MAX-1), found under the object
		/// tagged GameFront; a box holds its instantiated item prefab as a child.
		/// </summary>
		private GameObject[] m_boxGO = null;
		private GameObject m_feverStartGO = null;

		/// <summary>
		/// Stage span along z and bar span in UI units; the MoveX_Pos methods divide their
		/// differences to get the scale. With these defaults that is 581 over 6.5, about 89.4 world
		/// units per UI unit.
		/// </summary>
		public float StageStart = -125;
		public float StageEnd = 456;
		private float Bar_Left = -5;
		private float Bar_Right = 1.5f;
		/// <summary>
		/// When true, UIUpdate also moves the colored markers, but only on frames where
		/// GameControl.SynkCheck holds.
		/// </summary>
		public bool CubeUICheck;
		/// <summary>
		/// Rank badges; Rank1 to Rank5 keep exactly one of these five active.
		/// </summary>
		public GameObject first;
		public GameObject Second;
		public GameObject third;
		public GameObject fourth;
		public GameObject fifth;

		// Use this for initialization
		public void Awake ()
		{
			// Transform.Find searches only this canvas's children, while GameObject.Find searches
			// the scene by name. A missing PauseGroup, FeverStart, HomeFrontCanvas,
			// GameFront-tagged object or SetBox child makes the access after the lookup throw.
			m_pauseGO = transform.Find("PauseGroup").gameObject;
			m_feverStartGO = transform.Find("FeverStart").gameObject;
			m_soundManager = GameObject.Find("SoundManager");
			m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
			m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
			m_inputControl = Camera.main.gameObject.GetComponent<InputControl>();
			m_gameNetHandle = Camera.main.gameObject.GetComponent<GameNetHandle>();
			m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
			m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
			GameObject obj = GameObject.Find("HomeFrontCanvas");
			m_itemControl = obj.GetComponent<ItemControl>();
			GameObject gObj = GameObject.FindGameObjectWithTag("GameFront");
			// The array length follows ItemControl.ITEM_SET_MAX, so a SetBox child must exist for
			// every index in that range.
			m_boxGO = new GameObject[ItemControl.ITEM_SET_MAX];
			for(int i = 0; i < ItemControl.ITEM_SET_MAX; ++i){
				m_boxGO[i] = gObj.transform.Find("SetBox"+i).gameObject;
			}
		}
		

		public void Start ()
		{
		}

		public void Update ()
		{
		}

		/// <summary>
		/// Loops until the coroutine is stopped. When CubeUICheck is false both yields run, so Rank
		/// updates every second frame; otherwise it updates every frame.
		/// </summary>
		public IEnumerator UIUpdate()
		{
			while (true){
				Rank ();
				if(!CubeUICheck)	{
					yield return null;
				}else if(CubeUICheck && m_gameControl.SynkCheck)	{
					MoveCubeUI ();
				}
				yield return null;
			}
		}

		/// <summary>
		/// Ranks the local cube (cubePos) by its z among all cubes, where Players holds the player
		/// count minus one (0 means solo). The sorted array is ascending, so the largest z is first
		/// place. Example with three players at z 40 (local), 90 and 10: sorted 10, 40, 90, the
		/// local z matches index 1, so the badge is Rank2 and Rank is 2. On a tie the lower index
		/// matches first, so the local cube takes the worse place. A Players value outside 0 to 4
		/// changes nothing.
		/// </summary>
		public void Rank ()
		{
			switch (m_gameControl.GetComponent<GameControl> ().Players)
			{
				case 0:
					Rank1();
					m_scoreControl.Rank = 1;
			break;
				case 1:
					float[] temp2p = new float[2] {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z};
					System.Array.Sort (temp2p);					
					if (m_gameNetHandle.cubePos.z == temp2p[0])
					{
						Rank2 ();
						m_scoreControl.Rank = 2;
					}else if (m_gameNetHandle.cubePos.z == temp2p[1])
					{
						Rank1 ();
						m_scoreControl.Rank = 1;
					}
			break;
				case 2:
					float[] temp3p = new float[3] {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z};
					System.Array.Sort (temp3p);					
					if (m_gameNetHandle.cubePos.z == temp3p[0])
					{
						Rank3 ();
						m_scoreControl.Rank = 3;
					}else if (m_gameNetHandle.cubePos.z == temp3p[1])
					{
						Rank2 ();
						m_scoreControl.Rank = 2;
					}else if (m_gameNetHandle.cubePos.z == temp3p[2])
					{
						Rank1 ();
						m_scoreControl.Rank = 1;
					}
			break;
				case 3:
					float[] temp4p = new float[4] {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z, m_gameNetHandle.cubePos3.z};
					System.Array.Sort (temp4p);					
					if (m_gameNetHandle.cubePos.z == temp4p[0])
					{
						Rank4 ();
						m_scoreControl.Rank = 4;
					}else if (m_gameNetHandle.cubePos.z == temp4p[1])
					{
						Rank3 ();
						m_scoreControl.Rank = 3;
					}else if (m_gameNetHandle.cubePos.z == temp4p[2])
					{
						Rank2 ();
						m_scoreControl.Rank = 2;
					}else if (m_gameNetHandle.cubePos.z == temp4p[3])
					{
						Rank1 ();
						m_scoreControl.Rank = 1;
					}
			break;
				case 4:
					float[] temp5p = new float[5] {m_gameNetHandle.cubePos.z, m_gameNetHandle.cubePos1.z, m_gameNetHandle.cubePos2.z, m_gameNetHandle.cubePos3.z, m_gameNetHandle.cubePos4.z};
					System.Array.Sort (temp5p);					
					if (m_gameNetHandle.cubePos.z == temp5p[0])
					{
						Rank5 ();
						m_scoreControl.Rank = 5;
					}else if (m_gameNetHandle.cubePos.z == temp5p[1])
					{
						Rank4 ();
						m_scoreControl.Rank = 4;
					}else if (m_gameNetHandle.cubePos.z == temp5p[2])
					{
						Rank3 ();
						m_scoreControl.Rank = 3;
					}else if (m_gameNetHandle.cubePos.z == temp5p[3])
					{
						Rank2 ();
						m_scoreControl.Rank = 2;
					}else if (m_gameNetHandle.cubePos.z == temp5p[4])
					{
						Rank1 ();
						m_scoreControl.Rank = 1;
					}
			break;
			}
		}
		/// <summary>
		/// Each RankN method turns on only the Nth badge among first through fifth and turns the
		/// rest off.
		/// </summary>
		public void Rank1 ()
		{
			first.SetActive(true);
			Second.SetActive(false);
			third.SetActive(false);
			fourth.SetActive(false);
			fifth.SetActive(false);
		}

		public void Rank2 ()
		{
			first.SetActive(false);
			Second.SetActive(true);
			third.SetActive(false);
			fourth.SetActive(false);
			fifth.SetActive(false);			
		}

		public void Rank3 ()
		{
			first.SetActive(false);
			Second.SetActive(false);
			third.SetActive(true);
			fourth.SetActive(false);
			fifth.SetActive(false);			
		}

		public void Rank4 ()
		{
			first.SetActive(false);
			Second.SetActive(false);
			third.SetActive(false);
			fourth.SetActive(true);
			fifth.SetActive(false);			
		}

		public void Rank5 ()
		{
			first.SetActive(false);
			Second.SetActive(false);
			third.SetActive(false);
			fourth.SetActive(false);
			fifth.SetActive(true);			
		}
		
		/// <summary>
		/// The local player's color marker uses cubePos. The other colors take cubePos1, cubePos2
		/// and so on in the fixed order White, Yellow, Red, Blue, Green, skipping the local color.
		/// Example with three players and local Red: Red from cubePos, White from cubePos1, Yellow
		/// from cubePos2. If playerColor0 is a color not listed for that player count, no marker
		/// moves.
		/// </summary>
		public void MoveCubeUI()
		{
		switch (m_gameControl.GetComponent<GameControl> ().Players) {
			case 0:
			if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
			{
					MoveWhite_Pos();
			}
				break;
			case 1:
			if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
			{
					MoveYellow_Pos();
					MoveWhite_Pos1();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
			{
					MoveWhite_Pos();
					MoveYellow_Pos1();
			}
			break;
			case 2:
			if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
			{
					MoveRed_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
			{
					MoveYellow_Pos();
					MoveWhite_Pos1();
					MoveRed_Pos2();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
			{
					MoveWhite_Pos();
					MoveYellow_Pos1();
					MoveRed_Pos2();
			}
			break;
			case 3:
			if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
			{
					MoveBlue_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
					MoveRed_Pos3();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
			{
					MoveRed_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
					MoveBlue_Pos3();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
			{
					MoveYellow_Pos();
					MoveWhite_Pos1();
					MoveRed_Pos2();
					MoveBlue_Pos3();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
			{
					MoveWhite_Pos();
					MoveYellow_Pos1();
					MoveRed_Pos2();
					MoveBlue_Pos3();
			}
			break;
			case 4:
			if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
			{
					MoveGreen_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
					MoveRed_Pos3();
					MoveBlue_Pos4();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
			{
					MoveBlue_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
					MoveRed_Pos3();
					MoveGreen_Pos4();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
			{
					MoveRed_Pos();
					MoveWhite_Pos1();
					MoveYellow_Pos2();
					MoveBlue_Pos3();
					MoveGreen_Pos4();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
			{
					MoveYellow_Pos();
					MoveWhite_Pos1();
					MoveRed_Pos2();
					MoveBlue_Pos3();
					MoveGreen_Pos4();
			}else if(m_gameNetHandle.GetComponent<GameNetHandle> ().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
			{
					MoveWhite_Pos();
					MoveYellow_Pos1();
					MoveRed_Pos2();
					MoveBlue_Pos3();
					MoveGreen_Pos4();
			}
			break;
		}
	}

	/// <summary>
	/// Maps a z position to the bar's x by dividing by the stage span over the bar span, with y and
	/// z fixed at 2.5 and 105. There is no offset, so z 0 lands at x 0; with the default fields z
	/// 456 gives 456 / 89.38, about 5.1. Each MoveX_PosN method repeats this and differs only in
	/// the marker it finds by name and in the cubePos it reads. The marker is looked up with
	/// GameObject.Find on every call.
	/// </summary>
	public void MoveWhite_Pos ()
		{
			RectTransform White = GameObject.Find("MoveWhite").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			White.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos.z/cube, 2.5f, 105);
		}

	/// <summary>
	/// Same White marker as MoveWhite_Pos but driven by the second cube's position, used when White
	/// is not the local color.
	/// </summary>
	public void MoveWhite_Pos1 ()
		{
			RectTransform White1 = GameObject.Find("MoveWhite").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			White1.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos1.z/cube, 2.5f, 105);
		}

		public void MoveYellow_Pos ()
		{
			RectTransform Yellow = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Yellow.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos.z/cube, 2.5f, 105);
		}

		public void MoveYellow_Pos1 ()
		{
			RectTransform Yellow1 = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Yellow1.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos1.z/cube, 2.5f, 105);
		}

		public void MoveYellow_Pos2 ()
		{
			RectTransform Yellow2 = GameObject.Find("MoveYellow").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Yellow2.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos2.z/cube, 2.5f, 105);
		}

		public void MoveRed_Pos ()
		{
			RectTransform Red = GameObject.Find("MoveRed").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Red.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos.z/cube, 2.5f, 105);
		}

		public void MoveRed_Pos2 ()
		{
			RectTransform Red2 = GameObject.Find("MoveRed").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Red2.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos2.z/cube, 2.5f, 105);
		}

		public void MoveRed_Pos3 ()
		{
			RectTransform Red3 = GameObject.Find("MoveRed").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Red3.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos3.z/cube, 2.5f, 105);
		}

		public void MoveBlue_Pos ()
		{
			RectTransform Blue = GameObject.Find("MoveBlue").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Blue.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos.z/cube, 2.5f, 105);
		}
		
		public void MoveBlue_Pos3 ()
		{
			RectTransform Blue3 = GameObject.Find("MoveBlue").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Blue3.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos3.z/cube, 2.5f, 105);
		}
		
		public void MoveBlue_Pos4 ()
		{
			RectTransform Blue4 = GameObject.Find("MoveBlue").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Blue4.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos4.z/cube, 2.5f, 105);
		}
		
		public void MoveGreen_Pos ()
		{
			RectTransform Green = GameObject.Find("MoveGreen").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Green.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos.z/cube, 2.5f, 105);
		}

		public void MoveGreen_Pos4 ()
		{
			RectTransform Green4 = GameObject.Find("MoveGreen").GetComponent<RectTransform>();
			float stage = StageEnd - StageStart;
			float bar = Bar_Right - Bar_Left;
			float cube = stage/bar;
			Green4.anchoredPosition3D = new Vector3 (0 + m_gameNetHandle.cubePos4.z/cube, 2.5f, 105);
		}

		/// <summary>
		/// Unity calls this with true when the app goes to the background and false when it
		/// returns. Returning during STAT_GAME calls OnBackButton, which starts game over and
		/// counts a failure, so leaving the app mid-game ends the round.
		/// </summary>
		private void OnApplicationPause(bool g_pauseStatus)
		{
			if (g_pauseStatus)
			{
				SingletonMonoBehaviour<FadeManager>.Instance.Paused = true;
			}
			else
			{
				if(m_gameControl.Status == GameControl.GameStatus.STAT_GAME ) 
				{
					OnBackButton();
				}
			}
		}

		/// <summary>
		/// Rebuilds every box from ItemControl. Old children are destroyed, a positive id gets a
		/// fresh prefab instance parented to the box, and the box's FadeGroup image gets full
		/// alpha, or 0.2 when empty. All item buttons are then made interactable, including those
		/// over empty boxes.
		/// </summary>
		public void SetBoxItems()
		{
			for(int box_id = 0; box_id < ItemControl.ITEM_SET_MAX; ++box_id)
			{
				DestroyBoxItem(box_id);
				
				Transform tObj = m_boxGO[box_id].transform;
				int box_item_id = m_itemControl.GetBoxItemId(box_id);
				if(box_item_id > 0){
					GameObject IObj = Instantiate(m_itemControl.GetItemPrefab(box_item_id)) as GameObject;
					IObj.transform.position = tObj.position;
					// Position is set before SetParent, which by default keeps the world position,
					// so the instance stays on the box.
					IObj.transform.SetParent(tObj);
					NoItemBoxAlpha(box_id, 1f);
				}
				else{
					NoItemBoxAlpha(box_id, 0.2f);
				}
			}
			SetActiveButton(true);
		}

		private void DestroyBoxItem(int boxId)
		{
			// Destroy takes effect at the end of the frame, so these children can still be found
			// by name for the rest of this frame.
			foreach(Transform child in m_boxGO[boxId].transform){
				Destroy(child.gameObject);
			}
		}

		/// <summary>
		/// Fades only the FadeGroup/SetBoxN image that marks whether the box has an item; the item
		/// instance itself is not touched.
		/// </summary>
		private void NoItemBoxAlpha(int id, float alpha)
		{
			Transform fade = transform.Find("FadeGroup").Find ("SetBox" + id);
			Image image = fade.GetComponent<Image>();
			Color objColor = image.color;
			objColor.a = alpha;
			image.color = objColor;
		}

		/// <summary>
		/// Ids of 0 or less mean an empty box and do nothing. Otherwise the effect starts, IgnoreUp
		/// is set on InputControl and the cooldown coroutine begins. The box is emptied in both the
		/// scene and ItemControl, an analytics event is logged for ids 1 to 3, and every item
		/// button is disabled until NoUseItem re-enables them.
		/// </summary>
		private void UseBoxItem(int boxId){
			int playerItemId = m_itemControl.GetBoxItemId(boxId);

			if(playerItemId > 0)
			{
				m_itemControl.StartEffect(playerItemId);
				m_inputControl.IgnoreUp = true;

				// Started by name, so NoUseItem must keep this exact name and its single int
				// parameter.
				StartCoroutine("NoUseItem", playerItemId);
				DestroyBoxItem(boxId);
				m_itemControl.ClearBoxItemId(boxId);
				if(playerItemId == 1)
				{
					FlurryManager.logEvent("Multi_Use_Skip");
				}
				else if(playerItemId == 2)
				{
					FlurryManager.logEvent("Multi_Use_Decrease");
				}
				else if(playerItemId == 3)
				{
					FlurryManager.logEvent( "Multi_Use_Meteor");
				}
				SetActiveButton(false);
			}
		}

		/// <summary>
		/// Logs one purchase event per box whose id is 1, 2 or 3; other ids log nothing.
		/// </summary>
		public void FlurryCheckBoxItem(){
			
			for(int i = 0; i < ItemControl.ITEM_SET_MAX; i++)
			{
				int box_item_id = m_itemControl.GetBoxItemId(i); 
				if(box_item_id == 1){
					FlurryManager.logEvent("Multi_Buy_Skip");
				}
				else if(box_item_id == 2){
					FlurryManager.logEvent("Multi_Buy_Decrease");
				}
				else if(box_item_id == 3){
					FlurryManager.logEvent("Multi_Buy_Meteor");
				}
			}
		}

		/// <summary>
		/// Cooldown after an item use: all boxes dim to 0.2, then alpha returns to 1 and the
		/// buttons reopen. The wait depends on the id: 0.9 s for 3, 2.7 s for 4 and 6, none
		/// otherwise. WaitForSeconds uses scaled time, so a timeScale of 0 holds the cooldown until
		/// time resumes.
		/// </summary>
		public IEnumerator NoUseItem(int id)
		{
			UseItemAlpha(0.2f);
			float sleepTime = 0.0f;
			switch(id)
			{
			case 0:
				sleepTime = 0f;
				break;
			case 1:
				sleepTime = 0.0f;
				break;
			case 2:
				sleepTime = 0.0f;
				break;
			case 3:
				sleepTime = 0.9f;
				break;
			case 4:
				sleepTime = 2.7f;
				break;
			case 6:
				sleepTime = 2.7f;
				break;
			default:
				sleepTime = 0f;
				break;
			}
			yield return new WaitForSeconds(sleepTime);			
			UseItemAlpha(1f);
			UseItemButtn();

		}
		/// <summary>
		/// Sets the alpha of each box's FadeGroup image and of the Image on its first child, if
		/// any. When there is no such child Image, the box image is forced to 0.2 whatever alpha
		/// was asked for, so those boxes stay dim after the cooldown.
		/// </summary>
		private void UseItemAlpha(float alpha)
		{
			for(int id = 0; id < ItemControl.ITEM_SET_MAX ; ++id)
			{
				Transform fade = transform.Find("FadeGroup").Find ("SetBox" + id);
				Image image = fade.GetComponent<Image>();
				Color objColor = image.color;
				objColor.a = alpha;
				image.color = objColor;
				Image bgImage = null;
				// Only the first child is inspected; the loop breaks after it.
				foreach(Transform child in fade){
					bgImage = child.gameObject.GetComponent<Image>();
					break;
				}
				if(bgImage != null)
				{
					Color bgColor = bgImage.color;
					bgColor.a = alpha;
					bgImage.color = bgColor;
				}
				else
				{
					Color bgColor = image.color;
					bgColor.a = 0.2f;
					image.color = bgColor;
				}
			}
		}

		/// <summary>
		/// Re-enables only the buttons whose FadeGroup box has a first child with an Image. Other
		/// buttons keep the disabled state set by UseBoxItem.
		/// </summary>
		private void UseItemButtn()
		{
			for(int id = 0; id < ItemControl.ITEM_SET_MAX ; ++id)
			{
				Transform fade = transform.Find("FadeGroup").Find ("SetBox" + id);
				Image bgImage = null;
				foreach(Transform child in fade){
					bgImage = child.gameObject.GetComponent<Image>();
					break;
				}
				if(bgImage != null)
				{
					SetActiveButtonById(id);
				}
			}
		}

		/// <summary>
		/// Ignored outside STAT_GAME. UseBoxItem destroys the box item first, but since Destroy
		/// takes effect at frame end the clone is still found below. Its prefab name, ItemImageM1,
		/// M2 or M3 plus the (Clone) suffix that Instantiate adds, picks the item sent to the
		/// network. An empty box sends nothing.
		/// </summary>
		public void OnItemUse0()
		{
			if(m_gameControl.Status != GameControl.GameStatus.STAT_GAME) return;
			
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap", false, false, 1.0f);
			UseBoxItem(0);
			if(GameObject.Find("SetBox0/ItemImageM1(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);
			} else if(GameObject.Find("SetBox0/ItemImageM2(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);
			} else if(GameObject.Find("SetBox0/ItemImageM3(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);
			}
		}
		/// <summary>
		/// Same as OnItemUse0, for box 1.
		/// </summary>
		public void OnItemUse1()
		{
			if(m_gameControl.Status != GameControl.GameStatus.STAT_GAME) return;
			
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap", false, false, 1.0f);
			UseBoxItem(1);
			if(GameObject.Find("SetBox1/ItemImageM1(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);
			} else if(GameObject.Find("SetBox1/ItemImageM2(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);
			} else if(GameObject.Find("SetBox1/ItemImageM3(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);
			}
		}
		/// <summary>
		/// Same as OnItemUse0, for box 2.
		/// </summary>
		public void OnItemUse2()
		{
			if(m_gameControl.Status != GameControl.GameStatus.STAT_GAME) return;
			
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap", false, false, 1.0f);
			UseBoxItem(2);
			if(GameObject.Find("SetBox2/ItemImageM1(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SKIP);
			} else if(GameObject.Find("SetBox2/ItemImageM2(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_SHOOTINGSTAR);
			} else if(GameObject.Find("SetBox2/ItemImageM3(Clone)")) {
				SingleInstance<GameNetHandle>.Instance.G2N_PlayerUseItem (GameNetHandle.MULTIPLAYER_ITEM.ITEM_METEOR);
			}
		}

		public void OnStopButton()
		{
		}
		
		/// <summary>
		/// Resets timeScale first, since it carries across scene loads and a pause would otherwise
		/// stay in force. It then stops both background tracks and fades to the Title scene.
		/// </summary>
		public void OnHomeButton()
		{
			Time.timeScale = 1.0f;
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button", false, false, 1.0f);
			SingletonMonoBehaviour<SoundManager>.Instance.Stop ("endlessBGM", true);
			SingletonMonoBehaviour<SoundManager>.Instance.Stop ("endlessBGMRhythm", true);
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.4f, 0f);
		}
		
		/// <summary>
		/// Resumes from the pause screen by hiding it and restoring normal time.
		/// </summary>
		public void OnPlayButton()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap", false, false, 1.0f);
			
			m_pauseGO.SetActive(false);
			Time.timeScale = 1.0f;
		}

		/// <summary>
		/// Closes the pause screen, restores time, starts GameControl's OnGameOver coroutine by
		/// name and adds one to ScoreControl.FailedCount. OnApplicationPause also reaches this when
		/// the app resumes mid-game.
		/// </summary>
		public void OnBackButton()
		{
			m_pauseGO.SetActive(false);
			Time.timeScale = 1.0f;
			m_gameControl.StartCoroutine ("OnGameOver");
			m_scoreControl.FailedCount += 1;
		}

		/// <param name="flg">If set to <c>true</c> flg.</param>
		private void SetActiveButton(bool flg)
		{
			// Sets interactable on every ItemSetButtonN under FadeGroup at once: true after
			// SetBoxItems, false after an item is used.
			for(int id = 0; id<ItemControl.ITEM_SET_MAX; ++id)
			{
				Button button = transform.Find("FadeGroup").Find("ItemSetButton" + id).GetComponent<Button>();
				button.interactable = flg;
			}
		}
		/// <summary>
		/// Opens a single item button; used by UseItemButtn after the cooldown.
		/// </summary>
		private void SetActiveButtonById(int id)
		{
			Button button = transform.Find("FadeGroup").Find("ItemSetButton" + id).GetComponent<Button>();
			button.interactable = true;
		}
	}
}
