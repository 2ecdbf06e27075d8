/*
 * Connects the multiplayer network layer to the local game scene in both directions. The N2G_
 * methods are called with network events and turn them into scene effects. These effects are fades
 * on the coloured lobby cubes, a countdown, target objects for each remote player, success, fail
 * and item particles, and flags on ScoreControl. The G2N_ methods forward local game events to the
 * NetworkController singleton. A player's local index picks their lane: 0 is centre, 1 is
 * right/Yellow, 2 is left/Red, 3 is top/Blue and 4 is bottom/Green. The lane offsets are repeated
 * inline in each handler. Awake caches sibling components and scene objects. Start builds the
 * countdown enumerator. Update tracks the tagged targets while ScoreControl's timer runs.
 */
using UnityEngine;
using System.Collections.Generic;
using Multiplayer;
using UnityEngine.UI;

namespace Multiplayer
{
	/// <summary>
	/// Scene-side partner of NetworkController, reached through the SingleInstance base. Its
	/// handlers assume Awake has already found every named and tagged scene object; a missing one
	/// makes Awake throw a NullReferenceException.
	/// </summary>
	public class GameNetHandle : SingleInstance<GameNetHandle>
	{
		/// <summary>
		/// Created once in Start and reused. N2G_StartCountDown and N2G_StopCountDown therefore
		/// start and stop the same enumerator object, which keeps its own progress.
		/// </summary>
		private System.Collections.IEnumerator _countDownCoroutine = null;
		#region FLAGS
		/// <summary>
		/// Set false by N2G_Setup and true only at the end of N2G_InitGameSceneUsingSettings.
		/// N2G_StartPlay reads it to decide whether to report an early start.
		/// </summary>
		private bool _gameSceneReady = false;
		#endregion
		#region SCRIPTS
		private CheckClear 					m_checkClear = null;
		private ScoreControl 				m_scoreControl = null;
		private GameControl 				m_gameControl = null;
		private MapControl 					m_mapControl = null;
		private ComboControl 				m_comboControl = null;
		private CameraControl 				m_cameraControl = null;
		private GameFrontCanvasControl 		m_gameFrontCanvasControl = null;
		private HomeFrontCanvasControl		m_homeFrontControl = null;
		private CanvasGroupFade 			m_homeFrontGroup = null;
		private CanvasGroupFade 			m_gameFrontGroup = null;
		private CanvasGroupFade 			m_gameEndFrontGroup = null;


		#endregion
		#region CHANGABLE_PROPERTIES

		[Space(10)]
		[Header("CountDown")]
	
		public GameObject SearchingPlayer;
		public GameObject CountDownImage;
		public GameObject CountDown;
		public Text Count;
		/// <summary>
		/// Seconds counted by CountDownProcess before play starts. It must be zero or more: zero
		/// skips the waits, and the loop there stops only when its counter reaches exactly zero.
		/// </summary>
		public int CountDownTime = 3;
		/// <summary>
		/// Decremented and shown by SetCount. It is separate from the local counter of the same
		/// name inside CountDownProcess.
		/// </summary>
		public int timeLeft = 0;

		[Space(10)]
		[Header("PlayerScore")]
		public string playerName0;
		public string playerName1;
		public string playerName2;
		public string playerName3;
		public string playerName4;

		/// <summary>
		/// Number of goal targets on the track. GameRailwayDimention uses it to look up the last
		/// box by name, e.g. 12 gives "GoalTargetBox12".
		/// </summary>
		public int TargetCount = 12;

		/// <summary>
		/// Local player's tracked position. It is refreshed by CubeTransform as this object's local
		/// position pushed 50 units forward on z.
		/// </summary>
		public Vector3 cubePos;
		public Vector3 cubePos1;
		public Vector3 cubePos2;
		public Vector3 cubePos3;
		public Vector3 cubePos4;

		/// <summary>
		/// Lane start points for local indices 0 to 4. They match the offsets the handlers below
		/// write inline: x ±11 for indices 1 and 2, y ±13.5 for 3 and 4, and z -72.
		/// </summary>
		public Vector3 Vector3_Player0 = new Vector3 (0f,0f,-72f);
		public Vector3 Vector3_Player1 = new Vector3 (11f,0f,-72f);
		public Vector3 Vector3_Player2 = new Vector3 (-11f,0f,-72f);
		public Vector3 Vector3_Player3 = new Vector3 (0f,13.5f,-72f);
		public Vector3 Vector3_Plyaer4 = new Vector3 (0f,-13.5f,-72f);

		/// <summary>
		/// Colours per player slot, filled in by the GameStart coroutine. Only playerColor0 is read
		/// in this class, in N2G_InitGameSceneUsingSettings.
		/// </summary>
		public NetworkController.NETWORK_PLAYERCOLOR playerColor0;
		public NetworkController.NETWORK_PLAYERCOLOR playerColor1;
		public NetworkController.NETWORK_PLAYERCOLOR playerColor2;
		public NetworkController.NETWORK_PLAYERCOLOR playerColor3;
		public NetworkController.NETWORK_PLAYERCOLOR playerColor4;

		[Space(10)]
		[Header("PlayerScore")]
		public GameObject SuccessPrefab = null;
		public GameObject FailPrefab = null;

		public GameObject Item_Meteor = null;
		public float skipInterval;
		public float particleMoveDistance;

		public GameObject m_shootingEffect;
		public GameObject m_oneShotEffect;

		public int shootingNum;
		public Vector3[] shootingPos;
		public GameObject Item_Skip = null;

		/// <summary>
		/// Numeric form of playerColor0, set in N2G_InitGameSceneUsingSettings: White 0, Yellow 1,
		/// Red 2, Blue 3, Green 4.
		/// </summary>
		public int PlayerColor = 0;

		public GameObject CubeYellow;
		public GameObject CubeRed;
		public GameObject CubeBlue;
		public GameObject CubeGreen;

		public GameObject PlayImage;
		public GameObject PlayImage_Fade;
		public GameObject PlayButton;
		public GameObject PlayButton_Fade;

		#endregion
		/// <summary>
		/// Item kinds sent between players. NUM_STATS equals 3, the count of real items before it,
		/// and UNSIGNED follows as 4. N2G_AnotherPlayerUseItem only reacts to ITEM_SKIP and
		/// ITEM_METEOR.
		/// </summary>
		public enum MULTIPLAYER_ITEM
		{
			ITEM_SKIP = 0,			
			ITEM_SHOOTINGSTAR,		
			ITEM_METEOR,			
			NUM_STATS,				
			UNSIGNED				
		}


		/// <summary>
		/// Reads this object's local position into cubePos, adding 50 to z. For a local position of
		/// (0, 0, -72) the result is (0, 0, -22).
		/// </summary>
		public void CubeTransform()
		{
			this.cubePos = new Vector3(gameObject.transform.GetComponent<Transform> ().localPosition.x,gameObject.transform.GetComponent<Transform> ().localPosition.y,gameObject.transform.GetComponent<Transform> ().localPosition.z+50f);
		}
		public void CubeTransform1()
		{
			// FindWithTag returns one object with the tag, or null when none is active. The tag is
			// set on remote targets by N2G_CreateRotateTargetForPlayer, so this finds the slot 1
			// player's current target. When nothing is found, cubePos1 keeps its last value.
			CubeYellow = GameObject.FindWithTag ("Yellow");
			if(CubeYellow)
			{
				this.cubePos1 = CubeYellow.GetComponent<Transform> ().localPosition;
			}
		}
		public void CubeTransform2()
		{
			CubeRed = GameObject.FindWithTag ("Red");
			if(CubeRed)
			{
				this.cubePos2 = CubeRed.GetComponent<Transform> ().localPosition;
			}
		}
		public void CubeTransform3()
		{
			CubeBlue = GameObject.FindWithTag ("Blue");
			if(CubeBlue)
			{
				this.cubePos3 = CubeBlue.GetComponent<Transform> ().localPosition;
			}
		}
		public void CubeTransform4()
		{
			CubeGreen = GameObject.FindWithTag ("Green");
			if(CubeGreen)
			{
				this.cubePos4 = CubeGreen.GetComponent<Transform> ().localPosition;
			}
		}

		public void Awake()
		{
			// The first six components must sit on this same GameObject. The rest are found across
			// the scene by name or tag, and each lookup throws if the object is absent.
			this.m_checkClear			 	= GetComponent<CheckClear>();
			this.m_scoreControl				= GetComponent<ScoreControl>();
			this.m_gameControl				= GetComponent<GameControl>();
			this.m_mapControl				= GetComponent<MapControl>();
			this.m_comboControl				= GetComponent<ComboControl>();
			this.m_cameraControl			= GetComponent<CameraControl>();
			this.m_homeFrontControl 		= GameObject.Find ("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl> ();
			this.m_gameFrontCanvasControl	= GameObject.Find ("GameFrontCanvas").GetComponent<GameFrontCanvasControl>();
			this.m_homeFrontGroup 			= GameObject.FindWithTag("HomeFront").GetComponent<CanvasGroupFade>();
			this.m_gameFrontGroup 			= GameObject.FindWithTag("GameFront").GetComponent<CanvasGroupFade>();
			this.m_gameEndFrontGroup		= GameObject.FindWithTag("GameEndFront").GetComponent<CanvasGroupFade>();

			// Clears the remote positions, so a slot that never gets a tagged target reads as the
			// origin.
			this.cubePos1 = Vector3.zero;
			this.cubePos2 = Vector3.zero;
			this.cubePos3 = Vector3.zero;
			this.cubePos4 = Vector3.zero;
		}

		public void Start() 
		{
			// Only builds the enumerator here. Nothing runs until N2G_StartCountDown passes it to
			// StartCoroutine.
			_countDownCoroutine = CountDownProcess();
		}

		public void Update()
		{
			// Positions are only refreshed while the local timer runs. Each higher player count
			// adds one more tagged lookup, e.g. Players 2 updates cubePos, cubePos1 and cubePos2.
			// Values outside 0 to 4 update nothing.
			if(m_scoreControl.TimerPaused == false)
			{
				switch (m_gameControl.Players) 
				{
				case 0:
					{
						CubeTransform ();
						break;
					}
				case 1:
					{
						CubeTransform ();
						CubeTransform1 ();
						break;
					}
				case 2:
					{
						CubeTransform ();
						CubeTransform1 ();
						CubeTransform2 ();
						break;
					}
				case 3:
					{
						CubeTransform ();
						CubeTransform1 ();
						CubeTransform2 ();
						CubeTransform3 ();
						break;
					}
				case 4:
					{
						CubeTransform ();
						CubeTransform1 ();
						CubeTransform2 ();
						CubeTransform3 ();
						CubeTransform4 ();
						break;
					}
				}
			}
		}

		/// <summary>
		/// Copies each network player's colour into playerColor0 to playerColor4. It repeats once
		/// per frame, because yield return false just waits a frame, so the loop never ends on its
		/// own.
		/// </summary>
		public System.Collections.IEnumerator GameStart()
		{
			// The count and the array are read once, before the loop. Players who join or leave
			// later are not reflected. A count outside 1 to 5 assigns no colours, and the count
			// must not exceed the array length.
			int playerCount = SingleInstance<NetworkController>.Instance.NetPlayersNum;
			PhotonPlayer[] players = SingleInstance<NetworkController>.Instance.NetPlayers;
			while(true)
			{
				switch (playerCount) 
				{
				case 1:
					{
						playerColor0 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [0]);
						break;
					}
				case 2:
					{
						playerColor0 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [0]);
						playerColor1 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [1]);
						break;
					}
				case 3:
					{
						playerColor0 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [0]);
						playerColor1 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [1]);
						playerColor2 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [2]);
						break;
					}
				case 4:
					{
						playerColor0 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [0]);
						playerColor1 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [1]);
						playerColor2 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [2]);
						playerColor3 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [3]);
						break;
					}
				case 5:
					{
						playerColor0 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [0]);
						playerColor1 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [1]);
						playerColor2 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [2]);
						playerColor3 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [3]);
						playerColor4 = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [4]);
						break;
					}
				}
				yield return false;
			}
		}

		#region PROPERTIES
		public bool GameSceneReady
		{
			get { return _gameSceneReady; }
		}

		/// <summary>
		/// x is the z of MapControl's start position and y is the world z of the last goal box.
		/// Together they give the length of the track along z.
		/// </summary>
		public Vector2 GameRailwayDimention
		{
			get 
			{
				MapControl MC = GetComponent<MapControl>();
				return new Vector2 (MC.StartPosition ().z, GameObject.Find ("GoalTargetBox" + TargetCount.ToString()).gameObject.transform.position.z); 		
			}
		}
		#endregion

		#region CAST FROM NETWORK TO HOME-GAME
		public void N2G_Setup()
		{
			// Marks the scene as not ready until N2G_InitGameSceneUsingSettings runs again.
			_gameSceneReady = false;
		}

		public void N2G_ConnectedToRoom()
		{
			PhotonPlayer[] playerList = SingleInstance<NetworkController>.Instance.NetPlayers;
			// The white cube is always shown. Each extra player in the room reveals one more cube
			// in the order Yellow, Red, Blue, Green, each fading to full alpha over 3 seconds. A
			// room of 1 shows only white.
			iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 1, "time", 3f));

			if (playerList.Length == 2) 
			{
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 1, "time", 3f));
			} 
			else if (playerList.Length == 3) 
			{
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 1, "time", 3f));
			} 
			else if (playerList.Length == 4) 
			{
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 1, "time", 3f));
			}
			else if (playerList.Length == 5) 
			{
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 1, "time", 3f));
				iTween.FadeTo (GameObject.Find ("CubeGreen"), iTween.Hash ("alpha", 1, "time", 3f));
				// With a full room of 5, the local player is marked ready automatically after the
				// 2-second wait in WaitTime.
				StartCoroutine ("WaitTime");
			}
			PlayImage_Fade.SetActive (true);
			PlayButton_Fade.SetActive (true);
			// Started by name, so it can also be stopped by name.
			StartCoroutine ("PlayButton_FadeIn");
		}
		public System.Collections.IEnumerator WaitTime()
		{
			yield return new WaitForSeconds (2);
			G2N_PlayerReadyToPlay ();
		}
		/// <summary>
		/// After 0.9 s, swaps the fading placeholder image and button for the interactive ones.
		/// </summary>
		public System.Collections.IEnumerator PlayButton_FadeIn()
		{
			yield return new WaitForSeconds (0.9f);
			PlayImage_Fade.SetActive (false);
			PlayImage.SetActive (true);
			PlayButton_Fade.SetActive (false);
			PlayButton.SetActive (true);
		}


		public void N2G_DisConnectedFromRoom()
		{

		}

		public void N2G_PlayerJoinRoom(PhotonPlayer g_player)
		{
			// Only local indices 1 to 4 have a cube to reveal. Index 0 and unknown indices do
			// nothing.
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex) 
			{
			case 1: 
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 1, "time", 3f));
				break;
			case 2:
				iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 1, "time", 3f));
				break;
			case 3:
				iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 1, "time", 3f));
				break;
			case 4:
				iTween.FadeTo (GameObject.Find ("CubeGreen"), iTween.Hash ("alpha", 1, "time", 3f));
				break;
			}
		}

		/// <summary>
		/// Fades out the leaving player's own cube. It then also fades out the cube for the slot
		/// that is now unused, chosen by how many players remain: 1 left hides Yellow, 2 hides Red,
		/// 3 hides Blue, 4 hides Green.
		/// </summary>
		public void N2G_PlayerLeftRoom(PhotonPlayer g_player)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex) 
			{
			case 1:
				iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 0, "time", 3f));
				break;
			case 2:
				iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 0, "time", 3f));
				break;
			case 3:
				iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 0, "time", 3f));
				break;
			case 4:
				iTween.FadeTo (GameObject.Find ("CubeGreen"), iTween.Hash ("alpha", 0, "time", 3f));
				break;
			}

			PhotonPlayer[] playerList = SingleInstance<NetworkController>.Instance.NetPlayers;
			if (playerList.Length == 1) 
			{
				GameObject CubeYellow = GameObject.Find ("CubeYellow");
				// The Unity object converts to false when Find returned nothing, so a missing cube
				// is skipped instead of passed to iTween.
				if (CubeYellow) 
				{
					iTween.FadeTo (CubeYellow, iTween.Hash ("alpha", 0, "time", 3f));
				}
			}
			else if (playerList.Length == 2) 
			{
				GameObject CubeRed = GameObject.Find ("CubeRed");
				if (CubeRed) 
				{
					iTween.FadeTo (CubeRed, iTween.Hash ("alpha", 0, "time", 3f));
				}
			}
			else if (playerList.Length == 3) 
			{
				GameObject CubeBlue = GameObject.Find ("CubeBlue");
				if (CubeBlue) 
				{
					iTween.FadeTo (CubeBlue, iTween.Hash ("alpha", 0, "time", 3f));
				}
			}
			else if (playerList.Length == 4) 
			{
				GameObject CubeGreen = GameObject.Find ("CubeGreen");
				if (CubeGreen) 
				{
					iTween.FadeTo (CubeGreen, iTween.Hash ("alpha", 0, "time", 3f));
				}
			}
		}


		/// <summary>
		/// Starts the shared countdown enumerator, which calls G2N_EndCountDownAndStartingPlay when
		/// done. Swaps the searching UI for the countdown UI. Runs SetCount for the displayed
		/// number.
		/// </summary>
		public void N2G_StartCountDown()
		{
			StartCoroutine(_countDownCoroutine);
			SearchingPlayer.SetActive (false);
			CountDownImage.SetActive (true);
			CountDown.SetActive (true);
			StartCoroutine ("SetCount");
		}
		/// <summary>
		/// Decrements before displaying and then waits one second, stopping once the value is zero
		/// or below. From timeLeft 3 it shows 2, 1, 0 and ends after the third wait. The Text is
		/// found by the object name "Count" on every tick.
		/// </summary>
		public System.Collections.IEnumerator SetCount()
		{
			while(true)
			{
				timeLeft -= 1;
				GameObject.Find ("Count").GetComponent<Text> ().text = timeLeft.ToString();
				yield return new WaitForSeconds (1);
				if(timeLeft <= 0)
				{
					break;
				}
			}
		}

		public void N2G_StopCountDown()
		{
			// Stops the shared enumerator. A later N2G_StartCountDown resumes that same object
			// rather than a fresh countdown.
			StopCoroutine (_countDownCoroutine);
		}

		public void N2G_InitGameSceneUsingSettings(int[] g_param)
		{
			int playerCount = SingleInstance<NetworkController>.Instance.NetPlayersNum;
			PhotonPlayer[] players = SingleInstance<NetworkController>.Instance.NetPlayers;
			// Names are read in order, and any exception, such as an index past the array for a
			// smaller room, stops the rest. Slots already read keep the new name and the remaining
			// ones keep their old values.
			try{
				playerName0 = SingleInstance<NetworkController>.Instance.GetPlayerName (players [0]);
				playerName1 = SingleInstance<NetworkController>.Instance.GetPlayerName (players [1]);
				playerName2 = SingleInstance<NetworkController>.Instance.GetPlayerName (players [2]);
				playerName3 = SingleInstance<NetworkController>.Instance.GetPlayerName (players [3]);
				playerName4 = SingleInstance<NetworkController>.Instance.GetPlayerName (players [4]);

			}catch(System.Exception){}


			// g_param is handed to CheckClear unchanged. Its layout is defined there.
			m_checkClear.Reset(g_param);
			for(int i = 0;i < playerCount;i++)
			{
				string name = SingleInstance<NetworkController>.Instance.GetPlayerName(players [i]);
				int record = SingleInstance<NetworkController>.Instance.GetPlayerRecord(players [i]);
				NetworkController.NETWORK_PLAYERCOLOR color = SingleInstance<NetworkController>.Instance.GetPlayerColor(players [i]);
			}

            // GetComponent<GameNetHandle>() is this same component, so playerColor0 is this
            // instance's field, as last written by GameStart. A colour outside the five listed
            // leaves PlayerColor unchanged.
            if (GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_WHITE)
            {
                PlayerColor = 0;
            }
            else if (GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW)
            {
                PlayerColor = 1;
            }
            else if (GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_RED)
            {
                PlayerColor = 2;
            }
            else if (GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_BLUE)
            {
                PlayerColor = 3;
            }
            else if (GetComponent<GameNetHandle>().playerColor0 == NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_GREE)
            {
                PlayerColor = 4;
            }

			double joinRoomTime = SingleInstance<NetworkController>.Instance.JoinRoomTime;

			// Set last, so the scene counts as ready only after every step above has run without
			// throwing.
			_gameSceneReady = true;
		}

		public void N2G_ResetInitGameScene()
		{
		}

		public void N2G_StartPlay()
		{
			// An early start is reported to the network, but the method still carries on and
			// starts local play.
			if (!_gameSceneReady) 
			{
				G2N_StartPlayWhenNotReady();
			}
			double gameStartTime = SingleInstance<NetworkController>.Instance.GameStartTime;

			// Hides the home UI, then fades out the lobby cubes over 2 seconds. Players 0 clears
			// only white, and each higher count clears one more coloured cube.
			m_homeFrontControl.OnPlayGame();
			switch(m_gameControl.Players)
			{
			case 0:
				{
					iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 0, "time", 2f));
					break;
				}
			case 1:
				{
					iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 0, "time", 2f));
					break;
				}
			case 2:
				{
					iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 0, "time", 2f));
					break;
				}
			case 3:
				{
					iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 0, "time", 2f));
					break;
				}
			case 4:
				{
					iTween.FadeTo (GameObject.Find ("CubeWhite"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeYellow"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeRed"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeBlue"), iTween.Hash ("alpha", 0, "time", 2f));
					iTween.FadeTo (GameObject.Find ("CubeGreen"), iTween.Hash ("alpha", 0, "time", 2f));
					break;
				}
			}


		}
		public GameObject N2G_CreateRotateTargetForPlayer(PhotonPlayer g_player,int g_targetObjectId,Vector3 g_pos)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			// Resource names use "00" for id 0 and the plain number otherwise, e.g. 7 gives
			// "Prefabs/GoalTargetsMulti/Object7".
			string targetIndexStr = g_targetObjectId == 0 ? "00" : g_targetObjectId.ToString();
			GameObject targetObject = (GameObject)Resources.Load("Prefabs/GoalTargetsMulti/Object"+targetIndexStr);
			// Starts at (0, -1) with the given z. Indices 1 to 4 move it into their lane, e.g.
			// index 3 gives (0, 11.5, z). Index 0 and unknown indices keep (0, -1, z).
			Vector3 targetPos = new Vector3(0,-1,-50);
			targetPos.z = g_pos.z;

			switch (playerLocalIndex) 
			{
			case 1:
				{
					targetPos.x = 11;
					targetPos.y = -4.3f;
					break;
				}
			case 2:
				{
					targetPos.x = -11;
					targetPos.y = -4.3f;
					break;
				}
			case 3:
				{
					targetPos.x = 0;
					targetPos.y = 11.5f;
					break;
				}
			case 4:
				{
					targetPos.x = 0;
					targetPos.y = -15.5f;
					break;
				}
			default:
				break;	
			}

			// Spawned at the origin and then scaled and placed. RotationObject is added last, so
			// MoveChildrenToCenter sees the final transform.
			GameObject target = (GameObject)MonoBehaviour.Instantiate (targetObject, Vector3.zero, Quaternion.identity);
			target.transform.localScale = new Vector3 (2.4f, 2.4f, 2.4f);
			target.transform.position = targetPos;
			RotationObject rotObj = target.AddComponent<RotationObject>();
			rotObj.MoveChildrenToCenter();

			// These tags are what the CubeTransform1 to CubeTransform4 lookups search for. Index 0
			// keeps the prefab's own tag.
			switch (playerLocalIndex) 
			{
			case 1:
				{
					target.tag = "Yellow";
				break;
				}
			case 2:
				{
					target.tag = "Red";
				break;
				}
			case 3:
				{
					target.tag = "Blue";
				break;
				}
			case 4:
				{
					target.tag = "Green";
				break;
				}
			}

			return target;	
		}

		/// <summary>
		/// Plays the success sound and shows a success effect in the player's lane at the cleared
		/// target's depth, removed after 3 seconds. The z is -72 + WALL_DISTANCE × (g_targetIndex -
		/// 1), so target 1 sits at -72 and target 3 at -72 + 2 × WALL_DISTANCE.
		/// </summary>
		public void N2G_AnotherPlayerClearTarget(PhotonPlayer g_player,int g_targetIndex)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex)
			{
			case 0:
				{
					SingletonMonoBehaviour<SoundManager>.Instance.Play("success", false, false, 1f);
					GameObject _success = Instantiate (SuccessPrefab) as GameObject;
					_success.transform.position = new Vector3 (0, 0, -72 + MapControl.WALL_DISTANCE * (g_targetIndex - 1));
					Destroy (_success, 3f);
				break;
				}
			case 1:
				{	
					SingletonMonoBehaviour<SoundManager>.Instance.Play("success", false, false, 1f);
					GameObject _success = Instantiate (SuccessPrefab) as GameObject;
					_success.transform.position = new Vector3 (11, 0, -72 + MapControl.WALL_DISTANCE * (g_targetIndex - 1));
					Destroy (_success, 3f);
				break;
				}
			case 2:
				{
					SingletonMonoBehaviour<SoundManager>.Instance.Play("success", false, false, 1f);
					GameObject _success = Instantiate(SuccessPrefab) as GameObject;
					_success.transform.position = new Vector3 (-11,0,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_success, 3f);
				break;
				}
			case 3:
				{
					SingletonMonoBehaviour<SoundManager>.Instance.Play("success", false, false, 1f);
					GameObject _success = Instantiate(SuccessPrefab) as GameObject;
					_success.transform.position = new Vector3 (0,13.5f,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_success, 3f);
				break;
				}
			case 4:
				{
					SingletonMonoBehaviour<SoundManager>.Instance.Play("success", false, false, 1f);
					GameObject _success = Instantiate(SuccessPrefab) as GameObject;
					_success.transform.position = new Vector3 (0,-13.5f,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_success, 3f);
				break;
				}
			}
			// Logs the player's progress value, as returned by NetworkController, through
			// NetworkDebug.
			SingleInstance<NetworkDebug>.Instance.Log(SingleInstance<NetworkController>.Instance.GetPlayerProcess(g_player).ToString());
		}
		/// <summary>
		/// Shows a fail effect in the player's lane, using the same depth formula as a clear. For
		/// indices 1 to 4 it also sets that slot's fail flag and paused timer on ScoreControl,
		/// numbered index + 1, e.g. index 2 uses FailedFlag3, and counts one more failure. Index 0
		/// only shows the effect.
		/// </summary>
		public void N2G_AnotherPlayerFailedAtTarget(PhotonPlayer g_player,int g_targetIndex)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex)
			{
			case 0:
				{
					GameObject _fail0 = Instantiate(FailPrefab) as GameObject;
					_fail0.transform.position = new Vector3 (0,0,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_fail0, 3f);
				break;
				}
			case 1:
				{	
					m_scoreControl.FailedFlag2 = true;
					m_scoreControl.TimerPaused2 = true;
					m_scoreControl.FailedCount += 1;
					GameObject _fail1 = Instantiate(FailPrefab) as GameObject;
					_fail1.transform.position = new Vector3 (11,0,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_fail1, 3f);
				break;
				}
			case 2:
				{
					m_scoreControl.FailedFlag3 = true;
					m_scoreControl.TimerPaused3 = true;
					m_scoreControl.FailedCount += 1;
					GameObject _fail2 = Instantiate(FailPrefab) as GameObject;
					_fail2.transform.position = new Vector3 (-11,0,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
					Destroy (_fail2, 3f);
				break;
				}
			case 3:
				{
				m_scoreControl.FailedFlag4 = true;
				m_scoreControl.TimerPaused4 = true;
				m_scoreControl.FailedCount += 1;
				GameObject _fail3 = Instantiate(FailPrefab) as GameObject;
				_fail3.transform.position = new Vector3 (0,13.5f,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
				Destroy (_fail3, 3f);
				break;
				}
			case 4:
				{
				m_scoreControl.FailedFlag5 = true;
				m_scoreControl.TimerPaused5 = true;
				m_scoreControl.FailedCount += 1;
				GameObject _fail4 = Instantiate(FailPrefab) as GameObject;
				_fail4.transform.position = new Vector3 (0,-13.5f,-72+MapControl.WALL_DISTANCE*(g_targetIndex-1));
				Destroy (_fail4, 3f);
				break;
				}
			}
		}

		/// <summary>
		/// Marks a remote player as finished on ScoreControl: the slot's clear flag and paused
		/// timer, numbered index + 1, plus one more cleared player. Index 0 and unknown indices
		/// change nothing.
		/// </summary>
		public void N2G_AnotherPlayerCleardGame(PhotonPlayer g_player)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex)
			{
			case 1:
				{
					m_scoreControl.ClearFlag2 = true;
					m_scoreControl.TimerPaused2 = true;
					m_scoreControl.ClearedCount += 1;
					break;
				}
			case 2:
				{
					m_scoreControl.ClearFlag3 = true;
					m_scoreControl.TimerPaused3 = true;
					m_scoreControl.ClearedCount += 1;
					break;
				}
			case 3:
				{
					m_scoreControl.ClearFlag4 = true;
					m_scoreControl.TimerPaused4 = true;
					m_scoreControl.ClearedCount += 1;
					break;
				}
			case 4:
				{
					m_scoreControl.ClearFlag5 = true;
					m_scoreControl.TimerPaused5 = true;
					m_scoreControl.ClearedCount += 1;
					break;
				}
			}
		}

		/// <summary>
		/// Spawns shootingNum effects around the current rotate target, offset by shootingPos, so
		/// shootingPos needs at least that many entries. Each effect is parented to the target and
		/// tweened to local zero over 0.6 s, ignoring time scale, so all of them converge on the
		/// target's centre.
		/// </summary>
		public void Shooting_Process()
		{
			// Raised only for the length of this call, since it is cleared again at the end before
			// returning.
			m_cameraControl.isStopItem = true;
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessShooting", false, false, 1f);
			Transform playerEye = Camera.main.transform;
			Transform mainTarget = m_gameControl.RotateTarget.gameObject.transform;
			for (int i = 0; i < shootingNum; i++) 
			{
				Vector3 createPos = mainTarget.position + shootingPos [i];
				Quaternion spawnRotation = Quaternion.identity;
				GameObject _itemShootingEffect = Instantiate (m_shootingEffect, createPos, spawnRotation) as GameObject;
				_itemShootingEffect.name = "itemShootingEffect" + i.ToString ();
				_itemShootingEffect.transform.parent = mainTarget;
				iTween.MoveTo (_itemShootingEffect, iTween.Hash ("position", Vector3.zero, "time", 0.6f, "islocal", true, "easetype", iTween.EaseType.linear, "ignoretimescale",true));
			}
			// Shooting OneShot
			Vector3 spawnPosOneShot = Camera.main.transform.position + new Vector3 (0, -1.5f, 8);
			GameObject _oneShotObj = Instantiate (m_oneShotEffect, spawnPosOneShot, Quaternion.identity) as GameObject;
			Destroy (_oneShotObj, 0.5f);

			// Removes 2 blocks from the local target through GameControl.
			m_gameControl.DecreaseBlock(2);
			m_cameraControl.isStopItem = false;
		}
		/// <summary>
		/// Plays another player's item in that player's lane. Index 0 and items other than meteor
		/// and skip are ignored.
		/// </summary>
		public void N2G_AnotherPlayerUseItem(PhotonPlayer g_player,MULTIPLAYER_ITEM g_item)
		{
			int playerLocalIndex = SingleInstance<NetworkController>.Instance.GetPlayerLocalIndex(g_player);
			switch (playerLocalIndex)
			{
			case 1:
				{
					if (g_item == MULTIPLAYER_ITEM.ITEM_METEOR) 
					{
						GameObject parent = Camera.main.gameObject;
						// For index 1 only, the meteor is a child of the main camera, placed at
						// local (11, 2, -72), so its move follows the camera's axes. Indices 2 to
						// 4 place it in world space. It moves particleMoveDistance along its own z
						// over 2 × skipInterval seconds, e.g. 1 second for a skipInterval of 0.5,
						// and is removed after 3 seconds.
						GameObject _meteor = Instantiate (Item_Meteor) as GameObject;
						_meteor.name = "ItemMeteorParticle";
						_meteor.transform.parent = parent.transform;
						_meteor.transform.localPosition =  new Vector3(11,2,-72);
						iTween.MoveBy(_meteor, iTween.Hash("z", particleMoveDistance ,"space" , Space.Self, "time" , 2 * skipInterval , "easetype"	, iTween.EaseType.linear));
						Destroy (_meteor, 3f);
					} 
					else if (g_item == MULTIPLAYER_ITEM.ITEM_SKIP) 
					{
						// The skip effect is placed at the lane start at z -72 and sounds once.
						// This method sets no lifetime for it.
						GameObject _skip = Instantiate (Item_Skip) as GameObject;
						_skip.transform.position = new Vector3 (11, 0, -72);
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessSkip", false, false, 1f);
					}
					break;
				}
			case 2:
				{	
					if (g_item == MULTIPLAYER_ITEM.ITEM_METEOR) 
					{
						GameObject parent = Camera.main.gameObject;
						GameObject _meteor = Instantiate (Item_Meteor) as GameObject;
						_meteor.transform.position =  new Vector3(-11,0,-72);
						iTween.MoveBy(_meteor, iTween.Hash("z", particleMoveDistance ,"space" , Space.Self, "time" , 2 * skipInterval , "easetype"	, iTween.EaseType.linear));
						Destroy (_meteor, 3f);
					} 
					else if (g_item == MULTIPLAYER_ITEM.ITEM_SKIP) 
					{
						GameObject _skip = Instantiate (Item_Skip) as GameObject;
						_skip.transform.position =  new Vector3(-11,0,-72);
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessSkip", false, false, 1f);
					}
					break;
				}
			case 3:
				{
					if (g_item == MULTIPLAYER_ITEM.ITEM_METEOR) 
					{
						GameObject parent = Camera.main.gameObject;
						GameObject _meteor = Instantiate (Item_Meteor) as GameObject;
						_meteor.transform.position =  new Vector3(0,13.5f,-72);
						iTween.MoveBy(_meteor, iTween.Hash("z", particleMoveDistance ,"space" , Space.Self, "time" , 2 * skipInterval , "easetype"	, iTween.EaseType.linear));
						Destroy (_meteor, 3f);
					} 
					else if (g_item == MULTIPLAYER_ITEM.ITEM_SKIP) 
					{
						GameObject _skip = Instantiate (Item_Skip) as GameObject;
						_skip.transform.position =  new Vector3(0,13.5f,-72);
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessSkip", false, false, 1f);
					}
					break;
				}
			case 4:
				{
					if (g_item == MULTIPLAYER_ITEM.ITEM_METEOR) 
					{
						GameObject parent = Camera.main.gameObject;
						GameObject _meteor = Instantiate (Item_Meteor) as GameObject;
						_meteor.transform.position =  new Vector3(0,-13.5f,-72);
						iTween.MoveBy(_meteor, iTween.Hash("z", particleMoveDistance ,"space" , Space.Self, "time" , 2 * skipInterval , "easetype"	, iTween.EaseType.linear));
						Destroy (_meteor, 3f);
					} 
					else if (g_item == MULTIPLAYER_ITEM.ITEM_SKIP) 
					{
						GameObject _skip = Instantiate (Item_Skip) as GameObject;
						_skip.transform.position =  new Vector3(0,-13.5f,-72);
						SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessSkip", false, false, 1f);
					}
					break;
				}
			}
		}

		public float N2G_GetPlayerBestTime()
		{
			// Returns the fixed value 1.0 for every caller.
			return 1.0f;
		}


		public void N2G_DisconnectedFromPhoton()
		{	
		}
		#endregion

		#region CAST FROM HOME-GAME TO NETWORK
		public void G2N_PlayerReadyToPlay()
		{
			//wait for the answer by event  ============== N2G_StartCountDown ===============
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button", false, false, 1f);
			// Sound plays first, then the network is told the local player is ready.
			SingleInstance<NetworkController>.Instance.LocalPlayerReadyToPlay();
		}

		public void G2N_EndCountDownAndStartingPlay()
		{

			// Called by CountDownProcess when it finishes.
			SingleInstance<NetworkController>.Instance.LocalPlayerStartingPlay();
		}

		public void G2N_CreateNewRotateTarget(GameObject g_target)
		{
			SingleInstance<NetworkController>.Instance.CreateNewRotateTarget(g_target);
		}

		public void G2N_DestroyRotateTarget(GameObject g_target)
		{
			SingleInstance<NetworkController>.Instance.DestroyGameObjectOnNet(g_target);
		}

		public void G2N_PlayerTargetClear(int g_targetIndex)
		{
			SingleInstance<NetworkController>.Instance.LocalPlayerClearTarget(g_targetIndex);
		}

		public void G2N_PlayerTargetFailed(int g_targetIndex)
		{
			// A failure is reported first, then the finishing time is stored, so a failed run also
			// ends with a recorded time.
			SingleInstance<NetworkController>.Instance.LocalPlayerFailAtTarget(g_targetIndex);
			SingleInstance<NetworkController>.Instance.LocalPlayerSetClearTime();
			
		}

		public void G2N_PlayerGameCleard()
		{
			// Same order as a failure: report the result, then store the finishing time.
			SingleInstance<NetworkController>.Instance.LocalPLayerCleardGame();
			SingleInstance<NetworkController>.Instance.LocalPlayerSetClearTime();
		}

		public void G2N_PlayerUseItem(MULTIPLAYER_ITEM g_item)
		{
			SingleInstance<NetworkController>.Instance.LocalPLayerUseItem(g_item);
		}

		public void G2N_StartPlayWhenNotReady()
		{
			SingleInstance<NetworkController>.Instance.StartPlayWhenNotReady();
		}
		#endregion
		#region OTHER
		/// <summary>
		/// Uses its own local counter seeded from CountDownTime and independent of the timeLeft
		/// field. CountDownTime 3 gives three one-second waits before play is requested.
		/// </summary>
		private System.Collections.IEnumerator CountDownProcess()
		{
			int timeLeft = CountDownTime;
			while(timeLeft != 0)
			{
				timeLeft--;
				yield return new WaitForSeconds (1f);
			}
			G2N_EndCountDownAndStartingPlay();
		}
		 
		#endregion
	} 
}
