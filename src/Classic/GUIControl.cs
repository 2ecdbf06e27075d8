/*
 * Draws the immediate-mode GUI for the map and stage screens and routes its buttons to
 * GameControl, InputControl, the main camera and the post card canvas. On its first call OnGUI
 * starts OnGameStart once. After that, each call picks one branch by mapFlag and stageFlag. The
 * map branch draws the cube, the constellation pictures and the share button; the stage branch
 * draws the stop button and the pause overlay; otherwise both buttons fade out. Timestamps written
 * in one branch drive the fades shown in another, and pausing works through Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using Endless;

namespace Classic
{
	public class GUIControl : MonoBehaviour
	{
		public delegate IEnumerator IEAction ();

		public bool mapFlag = true;

		public GUISkin skin;
		public GUISkin mainSkin;
		public IEAction OnGameStart;

		public Texture title;
		public Texture shareButton;
		public Texture stopButton;
		public Texture playButton;
		public Texture backButton;
		public Texture buttonShadow;
		public Texture stopBox;
		public Texture cube;
		public Texture[] pictures;
		public bool stageFlag = false;
		public bool isPostCardShow = false;
		public bool isPostCardScene = false;

		float     time;
		float     showTime;
		float     concealTime;
		float     stopButtonShowTime;
		float     stopButtonConcealTime;
		public bool picturesFlag = false;
		public bool stopFlag = false;
		public bool focusOut = false;
		public float picturesTime;
		bool picturesReady;
		public string debugString = "debug";
		bool gameStartFlag = true;

		int    w;
		int    h;
		Vector2 cubeCenter = new Vector2(0.5f, 0.4f);
		float     cubeLenght = 0.15f;
		float     constellationLength = 0.09f;
		string  suffix = ".png";
		Vector2 buttonPosition = new Vector2(0.85f, 0.001f);
		private GameControl m_gameControl;

		private GameObject    postCardCanvas;
		private PostCardCanvasControl m_postCardControl;

		private void Awake()
		{
			stopFlag = false;
			time = Time.time;
			// Setting this two seconds back puts the upward fly-out in DrawTexture already 8/6
			// screen heights along, so the pictures start out of view.
			picturesTime = Time.time - 2;
			picturesReady = true;
			postCardCanvas = GameObject.Find("PostCardCanvas");
			m_postCardControl = postCardCanvas.GetComponent<PostCardCanvasControl>();
			// The canvas is looked up while still active and only then hidden, since
			// GameObject.Find does not return inactive objects.
			postCardCanvas.SetActive (false);
			m_gameControl = GetComponent<GameControl> ();
		}

		private IEnumerator Start()
		{
			m_gameControl.StopBlink ();
			yield return null;
		}

		private void OnApplicationFocus(bool focusStatus)
		{
			if (!focusStatus)
			{
				focusOut = true;
			}
			else
			{
				focusOut = false;
			}
		}
			
		void OnGUI()
		{
			w = Screen.width;
			h = Screen.height;
			GUI.skin = skin;
			// OnGUI runs several times per frame, so blinking is stopped on every call and
			// restarted only while the map branch runs.
			m_gameControl.StopBlink ();
			if (gameStartFlag)
			{
				gameStartFlag = false;
				StartCoroutine(OnGameStart());
			}

			else if (mapFlag)
			{
				m_gameControl.StartBlink ();
				ShowButton();
				DrawCube();
				for (int i = 0; i < maxPictureNumber(); i++)
				{
					DrawConstellation(i);
				}
				// Picture buttons appear only once rotateTimeToPictures seconds have passed since
				// the last toggle and the next stage is at least 4.
				if (Time.time - picturesTime > GetComponent<CameraControl>().rotateTimeToPictures && m_gameControl.GetNextStage() >= 4)
				{
					if (GUI.Button(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.2f, h * 0.2f), "") && !isPostCardShow)
					{
						OnPushPostCardBlinkButton();
					}
                    if (picturesReady && picturesFlag)
					{
						for (int i = 0; i < maxPictureNumber(); i++)
						{
							if (GUI.Button(new Rect(w * (GetConstellationCenter(i).x - constellationLength), h * (GetConstellationCenter(i).y - constellationLength), w * constellationLength * 1.9f, h * constellationLength * 1.3f), ""))
							{
								SoundManager.Instance.Play("tap", false);
	                        
								ShowPostCard(i);
							}
						}
					}
				}
				// Refreshed every map frame. After leaving the map, the share button fades out
				// over one second, and the stop button appears two seconds later and fades in over
				// one.
				concealTime = Time.time;
				stopButtonShowTime = Time.time + 2;
			}

			else if (stageFlag)
			{
				ShowStopButton();
				if (GUI.Button(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.2f, h * 0.2f), ""))
				{
					OnPushStopButtin();
				}
				if (stopFlag)
				{
					GUI.DrawTexture(new Rect(0, 0, w, h), stopBox, ScaleMode.StretchToFill, true);
					if (GUI.Button(new Rect(w * 0.3f, h * 0.3f, w * 0.4f, h * 0.2f), playButton))
					{
						SoundManager.Instance.Play("tap", false);
						Time.timeScale = 1;
						stopFlag = false;
					}
					if (GUI.Button(new Rect(w * 0.3f, h * 0.5f, w * 0.4f, h * 0.2f), backButton))
					{
						SoundManager.Instance.Play("tap", false);
						Time.timeScale = 1;
						stopFlag = false;
						// Started by name, so the coroutine method on GameControl must keep the
						// name OnGameOver.
						m_gameControl.StartCoroutine("OnGameOver",false);
					}
				}

				// Refreshed every stage frame. Back on the map, the share button stays hidden for
				// two seconds; the stop button stays visible for one second and fades out over the
				// next.
				showTime = Time.time + 2;
				stopButtonConcealTime = Time.time + 1;
			}

			else
			{
				ConcealButton();
				ConcealStopButton();
			}
		}

		public void ResetShowButtonTime()
		{
			showTime = Time.time;
		}
		public bool IsMap()
		{
			return mapFlag;
		}
		void DrawConstellation(int i)
		{
			Color tmp = GUI.color;
			GUI.color = new Color(1, 1, 1, Blink(Mathf.PI * ((30 * i) - 60) / 180));
			DrawTexture(pictures[i], GetConstellationCenter(i), constellationLength, constellationLength);
			GUI.color = tmp;
		}

		Vector2 GetConstellationCenter(int i)
		{
			// The angle is 30i - 60 degrees, and y is scaled by w/h so the ring is round in
			// pixels; picture 2 sits at angle 0, at (0.88, 0.4).
			return cubeCenter + 0.38f * new Vector2(Mathf.Cos(Mathf.PI * ((30 * i) - 60) / 180), Mathf.Sin(Mathf.PI * ((30 * i) - 60) / 180) * w / h);
		}

		void DrawCube()
		{
			DrawTexture(cube, cubeCenter, cubeLenght, cubeLenght);
		}

		void DrawTexture(Texture texture, Vector2 center, float lengthx, float lengthy)
		{
			if (picturesFlag)
			{
				// With t the time since picturesTime, the shown case offsets by min(t -
				// rotateTimeToPictures, 0), starting that many screen heights up and sliding down
				// to rest. The hidden case subtracts t cubed over 6, pulling upward ever faster:
				// one sixth of the screen after one second, 8/6 after two.
				GUI.DrawTexture(new Rect(w * (center.x - lengthx), h * (center.y - lengthy + Mathf.Min(Time.time - picturesTime - GetComponent<CameraControl>().rotateTimeToPictures, 0)), w * lengthx * 2, h * lengthy * 2), texture, ScaleMode.ScaleToFit, true);
			}
			else if (!picturesFlag)
			{
				GUI.DrawTexture(new Rect(w * (center.x - lengthx), h * (center.y - lengthy - Mathf.Pow(Time.time - picturesTime, 3) / 6), w * lengthx * 2, h * lengthy * 2), texture, ScaleMode.ScaleToFit, true);
			}
		}

		float BlinkAlpha()
		{
			if (Time.time - time < 4)
			{
				return (Time.time - time) / 13.3f;
			}

			else if (Time.time - time < 5)
			{
				return (Time.time - time - 4) * 0.8f + 0.3f;
			}
			return (Mathf.Sin((Time.time - time - 4.6f) * 3) + 3) / 4;
		}

		float Blink(float gap)
		{
			// Alpha swings between 0.2 and 1 with a period of pi seconds; each picture's gap
			// shifts its phase by its angle on the ring.
			return (Mathf.Sin((Time.time - time) * 2 - gap) + 1.5f) / 2.5f;
		}

		int maxPictureNumber()
		{
			// Every four stages add a picture, e.g. next stage 10 gives 2, but 47 is forced to 12
			// instead of 11.
			if (Mathf.Floor(m_gameControl.GetNextStage()) == 47f)
			{
				return 12;
			}
			return (int)Mathf.Floor(m_gameControl.GetNextStage() / 4f);
		}

		public bool Pose()
		{
			return stopFlag;
		}

		#region Button
		void ShowButton()
		{
			Color tmp = GUI.color;
			// Adding (target minus current alpha) sets alpha to the fade value while leaving the
			// colour unchanged; GUI.color is restored after drawing.
			GUI.color += new Color(0, 0, 0, (-tmp.a + ShowAlpha()));
			GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), shareButton, ScaleMode.ScaleToFit, true);
			GUI.color = tmp;
		}

		void ConcealButton()
		{
			Color tmp = GUI.color;
			GUI.color += new Color(0, 0, 0, (-tmp.a + ConcealAlpha()));
			GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), shareButton, ScaleMode.ScaleToFit, true);
			GUI.color = tmp;
		}

		float ShowAlpha()
		{
			if (m_gameControl.GetNextStage() >= 4)
			{
				// This is negative before showTime, which keeps the button hidden until then; it
				// reaches full opacity one second later.
				return Mathf.Min(Time.time - showTime, 1);
			}
			return 0;
		}

		float ConcealAlpha()
		{
			if (m_gameControl.GetNextStage() >= 4)
			{
				return 1 - Mathf.Min(Time.time - concealTime, 1);
			}
			return 0;
		}
		
		void ShowStopButton()
		{
			if (!m_gameControl.isTutorial)
			{
				Color tmp = GUI.color;
				GUI.color += new Color(0, 0, 0, (-tmp.a + ShowStopButtonAlpha()));
				GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), buttonShadow, ScaleMode.ScaleToFit, true);
				GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), stopButton, ScaleMode.ScaleToFit, true);
				GUI.color = tmp;
			}
		}

		void ConcealStopButton()
		{
			Color tmp = GUI.color;
			GUI.color += new Color(0, 0, 0, (-tmp.a + ConcealStopButtonAlpha()));
			GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), buttonShadow, ScaleMode.ScaleToFit, true);
			GUI.DrawTexture(new Rect(w * buttonPosition.x, h * buttonPosition.y, w * 0.1f, h * 0.1f), stopButton, ScaleMode.ScaleToFit, true);
			GUI.color = tmp;
		}

		float ShowStopButtonAlpha()
		{
			return Mathf.Min(Time.time - stopButtonShowTime, 1);
		}

		float ConcealStopButtonAlpha()
		{
			return 1 - Mathf.Min(Time.time - stopButtonConcealTime, 1);
		}
		void ShowPostCard(int postCardNum)
		{
			// picturesTime is not reset here, so the large elapsed time throws the pictures out of
			// view at once; HidePostCard brings them back to their resting place for the same
			// reason.
			picturesFlag = false;
			postCardCanvas.SetActive(true);
			m_postCardControl.SetPostCardImage(postCardNum);
			isPostCardShow = true;
		}

		public void HidePostCard()
		{
			SoundManager.Instance.Play("tap", false);
			picturesFlag = true;
			isPostCardShow = false;
			postCardCanvas.SetActive(false);
		}

		public void OnPushPostCardBlinkButton()
		{
			SoundManager.Instance.Play("tap", false);
			picturesFlag = !picturesFlag;
			if (picturesFlag)
			{
				// While the picture view is on, map input is stopped and the camera turns away;
				// toggling off restarts both, and resetting picturesTime replays the slide.
				GetComponent<InputControl>().StopCoroutine("OnStartMapInput");
				Camera.main.SendMessage("RotateToGUI");
				PlayerPrefs.SetInt("BlinkFlag", 0);
				isPostCardScene = true;
			}

			else
			{
				GetComponent<InputControl>().StartCoroutine("OnStartMapInput");
				Camera.main.SendMessage("RotateToInit");
				isPostCardScene = false;
			}

			picturesTime = Time.time;
		}

		public void OnPushStopButtin()
		{
			// A call made while focusOut is set only clears it, so one pause toggle is swallowed
			// after focus is lost.
			if(focusOut)
			{
				focusOut = false;
				return;
			}
			SoundManager.Instance.Play("tap", false);
			stopFlag = !stopFlag;
			if (stopFlag)
			{
				Time.timeScale = 0;
			}
			else
			{
				Time.timeScale = 1;
			}
		}

		void OnApplicationPause(bool g_pauseStatus)
		{
			if (g_pauseStatus)
			{
				FadeManager.Instance.Paused = true;
			}
			else
			{
				// On resume during play, this toggles pause through the same path as the stop
				// button, including the focusOut check.
				if (m_gameControl.Status == GameControl.GameStatus.STAT_GAME)
				{
					OnPushStopButtin();
				}
			}
		}
		#endregion
	}
}
