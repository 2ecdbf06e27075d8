/*
 * Times up to five player slots and turns each finish or failure into a ranked results board,
 * bonus coins and stored records. Each slot's StopWatch coroutine adds frame time until its pause
 * flag is raised. It then saves the slot's formatted time and calls a GoalResult or FailedResult
 * method, which writes the player's name and time into one of five rank slots in PlayerPrefs.
 * FinalScore copies those slots into the board rows every frame, and ScoreList hides the rows
 * beyond the player count. Only slot 1's stopwatch pays out coins, updates the stored point total
 * and best time, and reports both to leaderboards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Multiplayer
{
	/// <summary>
	/// The class is driven through its public fields, and nothing here assigns Rank, ClearedCount,
	/// FailedCount, ClearFlag2-5 or FailedFlag2-5. Whoever sets them must do so before raising the
	/// matching pause flag, because a result method reads them when it runs. For example, it reads
	/// Rank to pick the coin award, and ClearedCount or FailedCount to pick the board row.
	/// </summary>
	public class ScoreControl : MonoBehaviour
	{
		/// <summary>
		/// Backing values for the Score and HiScore getters at the end of the class; Reset zeroes
		/// only m_score.
		/// </summary>
		private int m_score;
		private int m_bestScore;

		private Text m_scoreText;
		private Text m_hiScoreText;
		private bool m_newRecord;

		private Text m_scoreCountText;
		private int m_scoreCount;
		private bool m_scoreInShot;
		private Vector3 m_scoreCountTextOldPos;

		/// <summary>
		/// These public values are serialized, so a value set in the Inspector replaces these
		/// initializers at load time.
		/// </summary>
		public int TARGET_SCORE_BASE = 500;
		public int TARGET_SCORE_LEVEL = 100;
		public int SPEED_SCORE = 8;
		public float FEVER_BASESCORE_TIMES = 2.0f;
		public float FEVER_MOVESCORE_TIMES = 5.0f;
		private bool m_itemDoubleScore;

		/// <summary>
		/// Collaborators resolved once in Awake; every result and stopwatch method dereferences
		/// m_gameControl and m_gameNetHandle without checking for null.
		/// </summary>
		private GameControl	m_gameControl;
		private GameNetHandle m_gameNetHandle;
		private CoinControl m_coinControl;

		private GameEndFrontCanvasControl m_GameEndFrontCanvasControl;
		private GameEndFrontCanvasControl m_gameEndFrontControl;
		private HomeFrontCanvasControl m_homeFrontControl;
		private GameFrontCanvasControl m_gameFrontControl;

		#region StopWatch
		/// <summary>
		/// Timer holds the elapsed seconds of the on-screen race clock. StopWatch advances it and
		/// Start sets it to zero.
		/// </summary>
		[Header("Timer")]
		[Space(10)]

		private float Timer;
		/// <summary>
		/// Label for the running race clock, found by name in Awake and rewritten by StopWatch
		/// every unpaused frame.
		/// </summary>
		private Text NowTime;
		public int m_NowTime;
		/// <summary>
		/// Per-slot elapsed seconds. Slot 1 pairs with playerName0 and PlayerTimeKey, and slot N
		/// pairs with playerName(N-1) and PlayerTimeKeyN. They start at zero and are not reset
		/// anywhere in this class.
		/// </summary>
		private float Timer1;
		private float Timer2;
		private float Timer3;
		private float Timer4;
		private float Timer5;

		/// <summary>
		/// TimerPaused is shared: it freezes both the main clock and slot 1's timer, and raising it
		/// is what makes StopWatch1 settle slot 1's result. TimerPaused2 to TimerPaused5 each
		/// control one slot only.
		/// </summary>
		public bool TimerPaused;
		public bool TimerPaused2;
		public bool TimerPaused3;
		public bool TimerPaused4;
		public bool TimerPaused5;

		/// <summary>
		/// Running totals of players who have failed or finished. A result method uses the value
		/// current at its call as this player's position, counted from the bottom of the board for
		/// failures and from the top for finishers.
		/// </summary>
		public int FailedCount;
		public int ClearedCount;

		/// <summary>
		/// Loop conditions for StopWatch1-5. Each must be true when its coroutine starts, or the
		/// loop exits at once. The coroutine sets it to false after recording its result, so the
		/// result is recorded once per start.
		/// </summary>
		public bool StopCheck1;
		public bool StopCheck2;
		public bool StopCheck3;
		public bool StopCheck4;
		public bool StopCheck5;

		/// <summary>
		/// Set when a slot's failure has been written to a rank slot, so a repeated FailedResult
		/// call cannot write a second row. FailedCheck1 also switches FinalScore from copying rows
		/// to showing the failure panel.
		/// </summary>
		public bool FailedCheck1;
		public bool FailedCheck2;
		public bool FailedCheck3;
		public bool FailedCheck4;
		public bool FailedCheck5;

		/// <summary>
		/// The same once-only guard for finishers, checked and set by the GoalResult methods.
		/// </summary>
		public bool ClearCheck1;
		public bool ClearCheck2;
		public bool ClearCheck3;
		public bool ClearCheck4;
		public bool ClearCheck5;

		public bool GameEnd;
		#endregion

		#region Rank
		/// <summary>
		/// Best clear time in seconds. The 6000 default applies only when nothing is stored under
		/// m_BestTimeKey, because Start replaces it with the stored value. StopWatch1 compares slot
		/// 1's time against it, so with no stored record any clear under 6000 seconds is a new
		/// best.
		/// </summary>
		public float m_BestTime = 6000f;
		/// <summary>
		/// Two separate PlayerPrefs entries. BestTimeKey is read as a ready-made display string for
		/// the BestTime label. m_BestTimeKey holds the best time as a float in seconds and is the
		/// only one of the two written here.
		/// </summary>
		private string BestTimeKey = "BestTimeKey";
		private string m_BestTimeKey = "m_BestTimeKey";

		private string PlayerNameKey0 = "PlayerNameKey0";
		private string PlayerNameKey1 = "PlayerNameKey1";
		private string PlayerNameKey2 = "PlayerNameKey2";
		private string PlayerNameKey3 = "PlayerNameKey3";
		private string PlayerNameKey4 = "PlayerNameKey4";

		/// <summary>
		/// Each slot's own time as mm:ss,cc, written by its stopwatch just before its GoalResult
		/// copies it into a rank slot.
		/// </summary>
		private string PlayerTimeKey = "PlayerTimeKey";
		private string PlayerTimeKey2 = "PlayerTimeKey2";
		private string PlayerTimeKey3 = "PlayerTimeKey3";
		private string PlayerTimeKey4 = "PlayerTimeKey4";
		private string PlayerTimeKey5 = "PlayerTimeKey5";
		
		/// <summary>
		/// Board rows 1 to 5, top to bottom, stored as name and time string pairs. Start fills
		/// every pair with the placeholder. Finishers take rows from the top in finish order, and
		/// failures take rows from the bottom.
		/// </summary>
		private string RankNameKey = "RankNameKey";
		private string RankNameKey2 = "RankNameKey2";
		private string RankNameKey3 = "RankNameKey3";
		private string RankNameKey4 = "RankNameKey4";
		private string RankNameKey5 = "RankNameKey5";
		
		private string RankTimeKey = "RankTimeKey";
		private string RankTimeKey2 = "RankTimeKey2";
		private string RankTimeKey3 = "RankTimeKey3";
		private string RankTimeKey4 = "RankTimeKey4";
		private string RankTimeKey5 = "RankTimeKey5";

		/// <summary>
		/// Stored running point total. StopWatch1 reads it with the GPPOINT field as fallback and
		/// writes it back with the award added.
		/// </summary>
		private string GPPOINTKey = "GPPOINTKey";
		
		/// <summary>
		/// Rank is the current player's place. The GoalResult methods read it to choose the coin
		/// award. A value outside 1 to Players+1 leaves the award and BonusCoin label as they were.
		/// </summary>
		[Header("Rank")]
		[Space(10)]
		public int Rank;
		/// <summary>
		/// Board row objects. ScoreList deactivates the ones beyond the player count, and
		/// FinalScore writes the Text components of the g_PlayerName and g_PlayerTime objects.
		/// </summary>
		public GameObject No1, No2, No3, No4, No5;
		public GameObject g_PlayerName1, g_PlayerName2, g_PlayerName3, g_PlayerName4, g_PlayerName5;
		public Text PlayerName1, PlayerName2, PlayerName3, PlayerName4, PlayerName5;
		public GameObject g_PlayerTime1, g_PlayerTime2, g_PlayerTime3, g_PlayerTime4, g_PlayerTime5;
		public Text PlayerTime1, PlayerTime2, PlayerTime3, PlayerTime4, PlayerTime5;

		[Header("NewTime,BestTime")]
		[Space(10)]
		public GameObject NewRECORDImage;
		public Text NewTime;
		public GameObject BestTimeImage;
		public Text BestTime;
		/// <summary>
		/// Slot 1's formatted time after a clear, or the placeholder after a failure; set by
		/// StopWatch1 only.
		/// </summary>
		public string m_ClearTime;

		#endregion

		#region BonusCoin
		[Space(10)]
		[Header("BonusCoin")]
		public int m_GetCoinPoint;
		public Text BonusCoin;
		public int GPPOINT;

		/// <summary>
		/// Failed is shown and RECORD hidden by FinalFailed every frame once slot 1's failure is
		/// recorded.
		/// </summary>
		public GameObject Failed;
		public GameObject RECORD;
		#endregion

		[Header("Flag")]
		[Space(10)]
		public bool ClearFlag;
		public bool ClearFlag2;
		public bool ClearFlag3;
		public bool ClearFlag4;
		public bool ClearFlag5;
		public bool FailedFlag;
		public bool FailedFlag2;
		public bool FailedFlag3;
		public bool FailedFlag4;
		public bool FailedFlag5;

		/// <summary>
		/// Stays 0 until slot 1 first sets a best time. PlayerPrefs.GetInt returns 0 for a missing
		/// key, so on a fresh device the BestTime label shows the placeholder.
		/// </summary>
		private string m_FirstGameKey = "m_FirstGameKey";



		/// <summary>
		/// Resolves collaborators once. Camera.main needs a camera tagged MainCamera. The string
		/// form of GetComponent with the as cast gives null when the component is absent.
		/// GameObject.Find only sees active objects, so each named canvas and the NowTime label
		/// must be active here or the chained GetComponent throws.
		/// </summary>
		public void Awake ()
		{
			m_gameControl = Camera.main.gameObject.GetComponent ("GameControl") as GameControl;
			m_gameNetHandle = Camera.main.gameObject.GetComponent ("GameNetHandle") as GameNetHandle;
			m_gameNetHandle = Camera.main.gameObject.GetComponent ("GameNetHandle") as GameNetHandle;
			m_coinControl = Camera.main.gameObject.GetComponent ("CoinControl") as CoinControl;

			m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
			m_gameFrontControl = GameObject.Find("GameFrontCanvas").GetComponent<GameFrontCanvasControl>();
			m_gameEndFrontControl = GameObject.Find("GameEndFrontCanvas").GetComponent<GameEndFrontCanvasControl>();

			NowTime = GameObject.Find("NowTime").GetComponent<Text>();
		}
				
		// Use this for initialization
		public void Start ()
		{
			// Resets the clock, loads the stored best time, and blanks all five rank pairs so that
			// the board never shows a previous race. This runs before FinalScore starts copying
			// the pairs into the rows.
			Timer = 0f;
			
			// The current field value is the default, so 6000 stays when no best time is stored.
			m_BestTime = PlayerPrefs.GetFloat(m_BestTimeKey, m_BestTime);

			PlayerPrefs.SetString(RankNameKey, "--:--,--");
			PlayerPrefs.SetString(RankTimeKey, "--:--,--");
			
			PlayerPrefs.SetString(RankNameKey2, "--:--,--");
			PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
			
			PlayerPrefs.SetString(RankNameKey3, "--:--,--");
			PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
			
			PlayerPrefs.SetString(RankNameKey4, "--:--,--");
			PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
			
			PlayerPrefs.SetString(RankNameKey5, "--:--,--");
			PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
			
			// Started by name, so renaming FinalScore requires changing this string. It runs for
			// the component's whole life. The StopWatch coroutines are not started in this class.
			StartCoroutine("FinalScore");
		}

		/// <summary>
		/// Each frame it either shows the failure panel or mirrors the rank pairs into the board
		/// rows. Once FailedCheck1 is true the rows are no longer refreshed by this loop and keep
		/// the last values copied. A Players value outside 0 to 4 copies nothing.
		/// </summary>
		public IEnumerator FinalScore()
		{
			while(true)
			{
				if(FailedCheck1)
				{
					FinalFailed();
				}
				else
				{
					// Case N copies rows 1 to N+1. For example, Players 2 fills three rows from
					// RankNameKey to RankNameKey3 and RankTimeKey to RankTimeKey3.
					switch(m_gameControl.Players)
					{
					case 0:
						g_PlayerName1.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey);
						g_PlayerTime1.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey);
						break;
					case 1:
						g_PlayerName1.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey);
						g_PlayerTime1.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey);
						g_PlayerName2.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey2);
						g_PlayerTime2.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey2);
						break;
					case 2:
						g_PlayerName1.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey);
						g_PlayerTime1.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey);
						g_PlayerName2.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey2);
						g_PlayerTime2.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey2);
						g_PlayerName3.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey3);
						g_PlayerTime3.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey3);
						break;
					case 3:
						g_PlayerName1.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey);
						g_PlayerTime1.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey);
						g_PlayerName2.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey2);
						g_PlayerTime2.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey2);
						g_PlayerName3.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey3);
						g_PlayerTime3.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey3);
						g_PlayerName4.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey4);
						g_PlayerTime4.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey4);
						break;
					case 4:
						g_PlayerName1.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey);
						g_PlayerTime1.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey);
						g_PlayerName2.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey2);
						g_PlayerTime2.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey2);
						g_PlayerName3.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey3);
						g_PlayerTime3.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey3);
						g_PlayerName4.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey4);
						g_PlayerTime4.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey4);
						g_PlayerName5.GetComponent<Text>().text = PlayerPrefs.GetString(RankNameKey5);
						g_PlayerTime5.GetComponent<Text>().text = PlayerPrefs.GetString(RankTimeKey5);
						break;
					}
				}
				// Waits one frame, so the board lags a rank-pair write by at most one frame.
				yield return null;
			}
		}

		/// <summary>
		/// Swaps the record banner for the failure panel. FinalScore calls it every frame while
		/// FailedCheck1 is set, re-applying the same active states.
		/// </summary>
		public void FinalFailed()
		{
			Failed.SetActive(true);
			RECORD.SetActive(false);
		}

		/// <summary>
		/// Drives the on-screen clock and calls ScoreList every frame, paused or not, and never
		/// exits on its own. Time.deltaTime is scaled, so the clock stops while Time.timeScale is
		/// 0. Format example: 83.456 s gives floor(83.456/60)=1, floor(83.456%60)=23 and 45.6
		/// hundredths, which the 00 format rounds, so the label reads 01:23,46.
		/// </summary>
		public IEnumerator StopWatch()
		{
			while(true)
			{
				if(!TimerPaused)
				{
					Timer += Time.deltaTime;
					NowTime.text = string.Format("{0:00}:{1:00},{2:00}", 
					                             System.Math.Floor(Timer / 60),
					                             System.Math.Floor(Timer % 60),
					                             (Timer % 1*100));
				}
				ScoreList();
				yield return null;
			}
		}

		/// <summary>
		/// Times slot 1 and settles the whole payout: rank pair, point total, coin credit, count-up
		/// animation, best time and both leaderboard reports. The clear branch needs TimerPaused
		/// and isGameClear together. TimerPaused alone takes the failure branch, so isGameClear
		/// must already be true in the frame the pause is seen for a clear. Both branches clear
		/// StopCheck1 and end the coroutine.
		/// </summary>
		public IEnumerator StopWatch1()
		{
			while(StopCheck1)
			{
				if(!TimerPaused)
				{
					Timer1 += Time.deltaTime;
				}
				// The pause is handled in the same frame it is first seen, since the timer
				// increment above is skipped when paused.
				if(TimerPaused && m_gameControl.isGameClear == true)
				{
					string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
	        	                            System.Math.Floor(Timer1 / 60), 
	       		                        	System.Math.Floor(Timer1 % 60),
	            	                        	(Timer1 % 1*100));
					// Saved before GoalResult because GoalResult copies the PlayerTimeKey string
					// into the rank pair; doing it afterwards would put the previous race's string
					// on the board.
					PlayerPrefs.SetString(PlayerTimeKey, playerTime);
					PlayerPrefs.Save();
					m_ClearTime = string.Format("{0:00}:{1:00},{2:00}",
					                        	System.Math.Floor(Timer1 / 60), 
						                        System.Math.Floor(Timer1 % 60),
						                        (Timer1 % 1*100));
					// Until a first record exists the BestTime label shows the placeholder.
					if(PlayerPrefs.GetInt(m_FirstGameKey) == 0)
					{
						GameObject.Find("BestTime").GetComponent<Text>().text = "--:--,--";
					}
					else
					{
						string bestTime = string.Format("{0:00}:{1:00},{2:00}", 
			         	                     System.Math.Floor(m_BestTime / 60), 
			         	                     System.Math.Floor(m_BestTime % 60),
			         	                     (m_BestTime % 1*100));

						// A string stored under BestTimeKey takes priority. The formatted
						// m_BestTime is used only when that key is absent.
						GameObject.Find("BestTime").GetComponent<Text>().text = PlayerPrefs.GetString(BestTimeKey,bestTime);
					}
					// Must run before the point total is updated, since it sets m_GetCoinPoint and
					// the BonusCoin label read below.
					GoalResult();
					// The label shows the total before the award, while the stored value and
					// leaderboard get the new total; the count-up closes the gap on screen.
					// Example: a stored total of 120 with an award of 50 shows 120, saves 170 and
					// reports 170.
					int gpPoint = PlayerPrefs.GetInt(GPPOINTKey,GPPOINT);
					GameObject.Find("GPPOINT").GetComponent<Text>().text = gpPoint.ToString();
					PlayerPrefs.SetInt(GPPOINTKey,gpPoint + m_GetCoinPoint);
					PlayerPrefs.Save();
					SocialPlayManager.Instance.ReportScore(2, gpPoint + m_GetCoinPoint, null);

					// Both labels are read back as integers, so they must hold plain digits here,
					// because int.Parse throws otherwise. BonusCoin holds whatever the last result
					// method wrote, which matches m_GetCoinPoint whenever that method set both.
					int NowGPPOINT = int.Parse(GameObject.Find("GPPOINT").GetComponent<Text>().text);
					int NowBonusCoin = int.Parse(GameObject.Find("BonusCoin").GetComponent<Text>().text);
					// The full award is credited before the animation, so the on-screen count-up
					// is display only.
					m_coinControl.AddCoin(NowBonusCoin);
					// A zero or positive award waits 0.8 s first. The loop then moves one coin
					// from BonusCoin to GPPOINT every 0.05 s, so an award of 50 takes 2.5 s after
					// the wait. WaitForSeconds uses scaled time.
					if(NowBonusCoin >= 0) yield return new WaitForSeconds(0.8f);
					while(NowBonusCoin > 0)
					{
						NowGPPOINT++;
						NowBonusCoin--;

						GameObject.Find("BonusCoin").GetComponent<Text>().text = NowBonusCoin.ToString();
						GameObject.Find("GPPOINT").GetComponent<Text>().text = NowGPPOINT.ToString();
						yield return new WaitForSeconds(0.05f);
					}
					// Compared against the value loaded in Start. Only the clear branch reaches
					// this point, so a failure never sets a record.
					if(m_BestTime > Timer1)
					{
						PlayerPrefs.SetFloat(m_BestTimeKey, Timer1);
						PlayerPrefs.SetInt(m_FirstGameKey, 1);
						PlayerPrefs.Save();

						NewRECORDImage.SetActive(true);
						BestTimeImage.SetActive(false);
						string newTime = string.Format("{0:00}:{1:00},{2:00}", 
						                             System.Math.Floor(Timer1 / 60), 
						                             System.Math.Floor(Timer1 % 60),
						                             (Timer1 % 1*100));
						// PlayerTimeKey was saved above in this branch, so the stored string is
						// what shows; newTime is only the fallback.
						GameObject.Find("NewTime").GetComponent<Text>().text = PlayerPrefs.GetString(PlayerTimeKey,newTime);
					}
					// Time in whole milliseconds, floored: 83.4567 s reports 83456.
					int m = Mathf.FloorToInt(Timer1 * 1000);
					SocialPlayManager.Instance.ReportScore(1, m, null);
					
					// Clearing the flag means a restarted StopWatch1 exits immediately until the
					// flag is set true again.
					StopCheck1 = false;
					yield break;
				}
				else if(TimerPaused)
				{
					// Failure branch. It does the same time save and point bookkeeping as a clear,
					// but FailedResult picks the row and award and the clear time becomes the
					// placeholder. There is no best-time check or time report.
					string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
					                            System.Math.Floor(Timer1 / 60), 
					                            System.Math.Floor(Timer1 % 60),
					                            (Timer1 % 1*100));
					PlayerPrefs.SetString(PlayerTimeKey, playerTime);
					PlayerPrefs.Save();
					m_ClearTime = "--:--,--";
					if(PlayerPrefs.GetInt(m_FirstGameKey) == 0)
					{
						GameObject.Find("BestTime").GetComponent<Text>().text = "--:--,--";
					}
					else
					{
						string bestTime = string.Format("{0:00}:{1:00},{2:00}", 
				         	                     System.Math.Floor(m_BestTime / 60), 
				         	                     System.Math.Floor(m_BestTime % 60),
				         	                     (m_BestTime % 1*100));
						GameObject.Find("BestTime").GetComponent<Text>().text = PlayerPrefs.GetString(BestTimeKey,bestTime);
					}

					// FailedResult sets m_GetCoinPoint and the BonusCoin label to 1, so the
					// count-up below runs a single step.
					FailedResult();
					int gpPoint = PlayerPrefs.GetInt(GPPOINTKey,GPPOINT);

					GameObject.Find("GPPOINT").GetComponent<Text>().text = gpPoint.ToString();
					PlayerPrefs.SetInt(GPPOINTKey,gpPoint + m_GetCoinPoint);
					PlayerPrefs.Save();
					SocialPlayManager.Instance.ReportScore(2, gpPoint + m_GetCoinPoint, null);

					// Same read-back as in the clear branch: both labels must hold integers, and
					// AddCoin receives the label value.
					int NowGPPOINT = int.Parse(GameObject.Find("GPPOINT").GetComponent<Text>().text);
					int NowBonusCoin = int.Parse(GameObject.Find("BonusCoin").GetComponent<Text>().text);
					m_coinControl.AddCoin(NowBonusCoin);
					if(NowBonusCoin >= 0) yield return new WaitForSeconds(0.8f);
					while(NowBonusCoin > 0)
					{
						NowGPPOINT++;
						NowBonusCoin--;

						GameObject.Find("BonusCoin").GetComponent<Text>().text = NowBonusCoin.ToString();
						GameObject.Find("GPPOINT").GetComponent<Text>().text = NowGPPOINT.ToString();
						yield return new WaitForSeconds(0.05f);
					}
					StopCheck1 = false;
					yield break;
				}
				// Reached only while TimerPaused is false, so timing continues one frame at a
				// time.
				yield return null;
			}
		}

		/// <summary>
		/// Times slot 2 and records its outcome once TimerPaused2 is set. If neither ClearFlag2 nor
		/// FailedFlag2 is set yet, the loop keeps waiting with the timer frozen, so the flag may
		/// arrive after the pause. No coins, totals or leaderboard reports happen here, but the
		/// result methods still overwrite the shared m_GetCoinPoint.
		/// </summary>
		public IEnumerator StopWatch2()
		{
			while(StopCheck2)
			{
				if(!TimerPaused2)
				{
					Timer2 += Time.deltaTime;
				}
				else if(TimerPaused2)
				{
					// ClearFlag2 is tested first, so with both flags set the slot counts as a
					// clear.
					if(ClearFlag2)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer2 / 60), 
						                            System.Math.Floor(Timer2 % 60),
						                            (Timer2 % 1*100));
						// Saved before GoalResult2 copies PlayerTimeKey2 into the rank pair.
						PlayerPrefs.SetString(PlayerTimeKey2, playerTime);
						PlayerPrefs.Save();
						GoalResult2();
						StopCheck2 = false;
						yield break;
					}
					else if(FailedFlag2)
					{
						// A failed slot still stores its elapsed time under PlayerTimeKey2, but
						// FailedResult2 puts the placeholder on the board instead.
						string playerTime = string.Format("{0:00}:{1:00},{2:00}",
						                            System.Math.Floor(Timer2 / 60),
						                            System.Math.Floor(Timer2 % 60),
						                            (Timer2 % 1*100));
						PlayerPrefs.SetString(PlayerTimeKey2, playerTime);
						PlayerPrefs.Save();
						FailedResult2();
						StopCheck2 = false;
						yield break;
					}
				}
				yield return null;
			}
		}

		/// <summary>
		/// Same as StopWatch2 for slot 3: TimerPaused3, ClearFlag3 then FailedFlag3,
		/// PlayerTimeKey3, and GoalResult3 or FailedResult3.
		/// </summary>
		public IEnumerator StopWatch3()
		{
			while(StopCheck3)
			{
				if(!TimerPaused3)
				{
					Timer3 += Time.deltaTime;
				}
				else if(TimerPaused3)
				{
					if(ClearFlag3)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}",
						                            System.Math.Floor(Timer3 / 60),
						                            System.Math.Floor(Timer3 % 60),
						                            (Timer3 % 1*100));
						// Saved before GoalResult3 reads it back into the rank pair.
						PlayerPrefs.SetString(PlayerTimeKey3, playerTime);
						PlayerPrefs.Save();
						GoalResult3();
						StopCheck3 = false;
						yield break;
					}
					else if(FailedFlag3)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer3 / 60),
						                            System.Math.Floor(Timer3 % 60),
						                            (Timer3 % 1*100));
						PlayerPrefs.SetString(PlayerTimeKey3, playerTime);
						PlayerPrefs.Save();
						FailedResult3();
						StopCheck3 = false;
						yield break;
					}
				}
				yield return null;
			}
		}
		/// <summary>
		/// Same as StopWatch2 for slot 4: TimerPaused4, ClearFlag4 then FailedFlag4,
		/// PlayerTimeKey4, and GoalResult4 or FailedResult4.
		/// </summary>
		public IEnumerator StopWatch4()
		{
			while(StopCheck4)
			{
				if(!TimerPaused4)
				{
					Timer4 += Time.deltaTime;
				}
				else if(TimerPaused4)
				{
					if(ClearFlag4)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer4 / 60), 
						                            System.Math.Floor(Timer4 % 60),
						                            (Timer4 % 1*100));
						// Saved before GoalResult4 reads it back into the rank pair.
						PlayerPrefs.SetString(PlayerTimeKey4, playerTime);
						PlayerPrefs.Save();
						GoalResult4();
						StopCheck4 = false;
						yield break;
					}
					else if(FailedFlag4)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer4 / 60),
						                            System.Math.Floor(Timer4 % 60),
						                            (Timer4 % 1*100));
						PlayerPrefs.SetString(PlayerTimeKey4, playerTime);
						PlayerPrefs.Save();
						FailedResult4();
						StopCheck4 = false;
						yield break;
					}
				}
				yield return null;
			}
		}
		/// <summary>
		/// Same as StopWatch2 for slot 5: TimerPaused5, ClearFlag5 then FailedFlag5,
		/// PlayerTimeKey5, and GoalResult5 or FailedResult5.
		/// </summary>
		public IEnumerator StopWatch5()
		{
			while(StopCheck5)
			{
				if(!TimerPaused5)
				{
					Timer5 += Time.deltaTime;
				}
				else if(TimerPaused5)
				{
					if(ClearFlag5)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer5 / 60), 
						                            System.Math.Floor(Timer5 % 60),
						                            (Timer5 % 1*100));
						// Saved before GoalResult5 reads it back into the rank pair.
						PlayerPrefs.SetString(PlayerTimeKey5, playerTime);
						PlayerPrefs.Save();
						GoalResult5();
						StopCheck5 = false;
						yield break;
					}
					else if(FailedFlag5)
					{
						string playerTime = string.Format("{0:00}:{1:00},{2:00}", 
						                            System.Math.Floor(Timer5 / 60),
						                            System.Math.Floor(Timer5 % 60),
						                            (Timer5 % 1*100));
						PlayerPrefs.SetString(PlayerTimeKey5, playerTime);
						PlayerPrefs.Save();
						FailedResult5();
						StopCheck5 = false;
						yield break;
					}
				}
				yield return null;
			}
		}

		#region Failed
		/// <summary>
		/// Places slot 1's failure from the bottom up. With Players+1 rows, the Nth failure takes
		/// row Players+2-N and gets playerName0 and a placeholder time. Example with Players 3
		/// (four rows): the first failure takes RankNameKey4, and the fourth takes RankNameKey. A
		/// FailedCount outside 1 to Players+1 writes no row, but the award is still set to 1 coin.
		/// </summary>
		public void FailedResult()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				// The FailedCheck1 guard keeps a repeated call from writing a second row, and
				// setting it switches FinalScore to the failure panel from the next frame.
				if(FailedCount == 1 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				// Only slot 1's FailedResult writes the BonusCoin label, which StopWatch1 reads
				// back as the amount to animate and credit.
				GameObject.Find("BonusCoin").GetComponent<Text>().text = "1";
				m_GetCoinPoint = 1;
				break;
			// Two rows: the first failure takes the bottom row 2, and a second failure takes row
			// 1.
			case 1:
				if(FailedCount == 1 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				GameObject.Find("BonusCoin").GetComponent<Text>().text = "1";
				m_GetCoinPoint = 1;
				break;
			case 2:
				// Three rows: failures 1, 2 and 3 take rows 3, 2 and 1.
				if(FailedCount == 1 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2 , "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey , "--:--,--");
					PlayerPrefs.Save();
				}
				GameObject.Find("BonusCoin").GetComponent<Text>().text = "1";
				m_GetCoinPoint = 1;
				break;
			case 3:
				if(FailedCount == 1 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey4 , "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3 , "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2 , "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey , "--:--,--");
					PlayerPrefs.Save();
				}
				GameObject.Find("BonusCoin").GetComponent<Text>().text = "1";
				m_GetCoinPoint = 1;
				break;
			// Five rows: failures 1 to 5 take rows 5 down to 1.
			case 4:
				if(FailedCount == 1 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 5 && FailedCheck1 == false)
				{
					FailedCheck1 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				GameObject.Find("BonusCoin").GetComponent<Text>().text = "1";
				m_GetCoinPoint = 1;
				break;
			}
		}
		/// <summary>
		/// Applies the same bottom-up placement to slot 2 with playerName1, guarded by
		/// FailedCheck2. It sets m_GetCoinPoint to 1 but leaves the BonusCoin label unchanged.
		/// </summary>
		public void FailedResult2()
		{
			 switch(m_gameControl.Players)
			{
			case 0:
				if(FailedCount == 1 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 1:
				if(FailedCount == 1 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2 ,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 2:
				if(FailedCount == 1 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 3:
				if(FailedCount == 1 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			// Five rows: FailedCount 1 puts playerName1 in row 5, and FailedCount 5 puts it in row
			// 1.
			case 4:
				if(FailedCount == 1 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 5 && FailedCheck2 == false)
				{
					FailedCheck2 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			}
		}
		
		/// <summary>
		/// Applies the same bottom-up placement to slot 3 with playerName2, guarded by
		/// FailedCheck3. The award is 1 coin in m_GetCoinPoint only.
		/// </summary>
		public void FailedResult3()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(FailedCount == 1 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 1:
				if(FailedCount == 1 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2 ,m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 2:
				if(FailedCount == 1 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 3:
				if(FailedCount == 1 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 4:
				if(FailedCount == 1 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 5 && FailedCheck3 == false)
				{
					FailedCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			}
		}

		/// <summary>
		/// Applies the same bottom-up placement to slot 4 with playerName3, guarded by
		/// FailedCheck4. The award is 1 coin in m_GetCoinPoint only.
		/// </summary>
		public void FailedResult4()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(FailedCount == 1 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 1:
				if(FailedCount == 1 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2 ,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 2:
				if(FailedCount == 1 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 3:
				if(FailedCount == 1 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 4:
				if(FailedCount == 1 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 5 && FailedCheck4 == false)
				{
					FailedCheck4 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			}
		}

		/// <summary>
		/// Applies the same bottom-up placement to slot 5 with playerName4, guarded by
		/// FailedCheck5. The award is 1 coin in m_GetCoinPoint only.
		/// </summary>
		public void FailedResult5()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(FailedCount == 1 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 1:
				if(FailedCount == 1 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2 ,m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 2:
				if(FailedCount == 1 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 3:
				if(FailedCount == 1 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey,m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			case 4:
				if(FailedCount == 1 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey5, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 2 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey4, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 3 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 4 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, "--:--,--");
					PlayerPrefs.Save();
				}
				else if(FailedCount == 5 && FailedCheck5 == false)
				{
					FailedCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, "--:--,--");
					PlayerPrefs.Save();
				}
				m_GetCoinPoint = 1;
				break;
			}
		}
		#endregion\

		#region Clear

		/// <summary>
		/// Places slot 1's finish from the top: the Nth finisher by ClearedCount takes row N with
		/// playerName0 and the PlayerTimeKey string. It then picks the award from Players and Rank,
		/// setting both the BonusCoin label and m_GetCoinPoint. For one player first place gets 5.
		/// For two: 10, 3. For three: 50, 20, 5. For four: 80, 50, 30, 10. For five: 100, 70, 50,
		/// 30, 20.
		/// </summary>
		public void GoalResult()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(ClearedCount == 1 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				// With one player only first place pays; any other Rank leaves the previous award
				// in place.
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 1:
				if(ClearedCount == 1 && ClearCheck1 == false)
				{
					ClearCheck1 = true ;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				// Two players: first gets 10, second gets 3.
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "3";
					m_GetCoinPoint = 3;
				}
				break;
			case 2:
				if(ClearedCount == 1 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				// Three players: 50, 20 and 5 coins for places 1 to 3.
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 3:
				if(ClearedCount == 1 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				// Four players: 80, 50, 30 and 10 coins for places 1 to 4.
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "80";
					m_GetCoinPoint = 80;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				break;
			case 4:
				if(ClearedCount == 1 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey ,m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 5 && ClearCheck1 == false)
				{
					ClearCheck1 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName0);
					PlayerPrefs.SetString(RankTimeKey5, PlayerPrefs.GetString(PlayerTimeKey));
					PlayerPrefs.Save();
				}
				// Five players: first place gets 100 and fifth gets 20, so with a stored total of
				// 200 a fifth place saves 220.
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "100";
					m_GetCoinPoint = 100;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "70";
					m_GetCoinPoint = 70;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 5)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				break;

			}
		}

		/// <summary>
		/// Applies the same top-down placement and coin table to slot 2, using playerName1 and
		/// PlayerTimeKey2 and guarded by ClearCheck2. The BonusCoin label and m_GetCoinPoint are
		/// shared with slot 1, so the last result method to run decides what StopWatch1 reads.
		/// </summary>
		public void GoalResult2()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(ClearedCount == 1 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 1:
				if(ClearedCount == 1 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "3";
					m_GetCoinPoint = 3;
				}
				break;
			case 2:
				if(ClearedCount == 1 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 3:
				if(ClearedCount == 1 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey ,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "80";
					 m_GetCoinPoint = 80;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				break;
			case 4:
				// Five rows: ClearedCount 1 puts playerName1 and the PlayerTimeKey2 string in the
				// top row, and ClearedCount 5 puts them in the bottom row.
				if(ClearedCount == 1 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey ,m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 5 && ClearCheck2 == false)
				{
					ClearCheck2 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName1);
					PlayerPrefs.SetString(RankTimeKey5, PlayerPrefs.GetString(PlayerTimeKey2));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "100";
					m_GetCoinPoint = 100;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "70";
					m_GetCoinPoint = 70;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 5)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				break;
			}
		}
		
		/// <summary>
		/// Applies the same top-down placement and coin table to slot 3, using playerName2 and
		/// PlayerTimeKey3 and guarded by ClearCheck3.
		/// </summary>
		public void GoalResult3()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(ClearedCount == 1 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 1:
				if(ClearedCount == 1 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "3";
					m_GetCoinPoint = 3;
				}
				break;
			case 2:
				if(ClearedCount == 1 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 3:
				if(ClearedCount == 1 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "80";
					m_GetCoinPoint = 80;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				break;
			case 4:
				if(ClearedCount == 1 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 5 && ClearCheck3 == false)
				{
					ClearCheck3 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName2);
					PlayerPrefs.SetString(RankTimeKey5, PlayerPrefs.GetString(PlayerTimeKey3));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "100";
					m_GetCoinPoint = 100;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "70";
					m_GetCoinPoint = 70;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 5)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				break;
			}
		}
		
		/// <summary>
		/// Applies the same top-down placement and coin table to slot 4, using playerName3 and
		/// PlayerTimeKey4 and guarded by ClearCheck4.
		/// </summary>
		public void GoalResult4()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(ClearedCount == 1 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 1:
				if(ClearedCount == 1 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "3";
					m_GetCoinPoint = 3;
				}
				break;
			case 2:
				if(ClearedCount == 1 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 3:
				if(ClearedCount == 1 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey ,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "80";
					m_GetCoinPoint = 80;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				break;
			case 4:
				if(ClearedCount == 1 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey ,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 5 && ClearCheck4 == false)
				{
					ClearCheck4 = true;
					PlayerPrefs.SetString(RankNameKey5,m_gameNetHandle.playerName3);
					PlayerPrefs.SetString(RankTimeKey5,PlayerPrefs.GetString(PlayerTimeKey4));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "100";
					m_GetCoinPoint = 100;
				}
				else if(Rank == 2)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "70";
					m_GetCoinPoint = 70;
				}
				else if(Rank == 3)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 5)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				break;
			}
		}
		
		/// <summary>
		/// Applies the same top-down placement and coin table to slot 5, using playerName4 and
		/// PlayerTimeKey5 and guarded by ClearCheck5.
		/// </summary>
		public void GoalResult5()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				if(ClearedCount == 1 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 1:
				if(ClearedCount == 1 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4) ;
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				if(Rank == 1) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				else if(Rank == 2) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "3";
					m_GetCoinPoint = 3;
				}
				break;
			case 2:
				if(ClearedCount == 1 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				if(Rank == 1) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 2) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				else if(Rank == 3)			
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "5";
					m_GetCoinPoint = 5;
				}
				break;
			case 3:
				if(ClearedCount == 1 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				if(Rank == 1)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "80";
					m_GetCoinPoint = 80;
				}
				else if(Rank == 2) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 3) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 4)
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "10";
					m_GetCoinPoint = 10;
				}
				break;
			case 4:
				if(ClearedCount == 1 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 2 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey2, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey2, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 3 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey3, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey3, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 4 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey4, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey4, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				else if(ClearedCount == 5 && ClearCheck5 == false)
				{
					ClearCheck5 = true;
					PlayerPrefs.SetString(RankNameKey5, m_gameNetHandle.playerName4);
					PlayerPrefs.SetString(RankTimeKey5, PlayerPrefs.GetString(PlayerTimeKey5));
					PlayerPrefs.Save();
				}
				if (Rank == 1) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "100";
					m_GetCoinPoint = 100;
				}
				else if(Rank == 2) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "70";
					m_GetCoinPoint = 70;
				}
				else if(Rank == 3) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "50";
					m_GetCoinPoint = 50;
				}
				else if(Rank == 4) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "30";
					m_GetCoinPoint = 30;
				}
				else if(Rank == 5) 
				{
					GameObject.Find("BonusCoin").GetComponent<Text>().text = "20";
					m_GetCoinPoint = 20;
				}
				break;
			}
		}
		#endregion Clear
		
		#region ScoreList
		/// <summary>
		/// Deactivates the rows beyond Players+1: Players 0 leaves only row 1, Players 3 hides only
		/// row 5, and Players 4 hides none. It only ever deactivates, so rows shown depend on their
		/// state in the scene plus the hides here. StopWatch calls it every frame.
		/// </summary>
		public void ScoreList()
		{
			switch(m_gameControl.Players)
			{
			case 0:
				No2.SetActive(false);
				No3.SetActive(false);
				No4.SetActive(false);
				No5.SetActive(false);
				
				g_PlayerName2.SetActive(false);
				g_PlayerName3.SetActive(false);
				g_PlayerName4.SetActive(false);
				g_PlayerName5.SetActive(false);
				
				g_PlayerTime2.SetActive(false);
				g_PlayerTime3.SetActive(false);
				g_PlayerTime4.SetActive(false);
				g_PlayerTime5.SetActive(false);
				break;
			case 1:
				No3.SetActive(false);
				No4.SetActive(false);
				No5.SetActive(false);
				
				g_PlayerName3.SetActive(false);
				g_PlayerName4.SetActive(false);
				g_PlayerName5.SetActive(false);
				
				g_PlayerTime3.SetActive(false);
				g_PlayerTime4.SetActive(false);
				g_PlayerTime5.SetActive(false);
				break;
			case 2:
				No4.SetActive(false);
				No5.SetActive(false);
				
				g_PlayerName4.SetActive(false);
				g_PlayerName5.SetActive(false);
				
				g_PlayerTime4.SetActive(false);
				g_PlayerTime5.SetActive(false);
				break;
			case 3:
				No5.SetActive(false);
				
				g_PlayerName5.SetActive(false);
				
				g_PlayerTime5.SetActive(false);
				break;
			case 4:
				
				break;
			}
		}
		#endregion ScoreList

		#region UpdateClassList
		// Getters
		public int Score { get { return m_score; } }
		/// <summary>
		/// Reads m_bestScore, which Reset does not touch.
		/// </summary>
		public int HiScore { get { return m_bestScore; } }

		// Methods
		public void Reset()
		{
			// Unity also calls a public Reset in the editor when the component is added or reset
			// from the Inspector, so this runs in edit mode too.
			m_score = 0;
		}

		// Properties
		public bool ItemDoubleScore
		{
			// Write-only: callers can set the flag but not read it back through this property.
			set { m_itemDoubleScore = value; }
		}
		
		public bool NewRecord { get { return m_newRecord; } }
		#endregion UpdateClassList
	}
}
