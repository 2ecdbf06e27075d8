/*
 * Tracks the distance score, the best score saved in PlayerPrefs under "EndlessBestScore", and a
 * bonus count. StartStage must run first: it finds the score UI under the object tagged GameFront
 * and resets the counters. AddScore counts silently, and ShootScore then shows the count and
 * raises the best. For bonuses, AddBonus arms a flag and TargetBonusStart records the camera
 * position. ShowBonus awards a bonus only if the camera has since moved at least BONUS_RATE × 48
 * units.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
namespace Endless {
    public class ArrivalControl : MonoBehaviour {

		int m_arrival;
		int m_bonus;
		int m_bestArrival;

		Vector3 m_targetStartPos;

		Text m_scoreText;
		Text m_hiScoreText;

		bool m_newRecord;

		bool m_bonusflg = false;

		public const float BONUS_RATE = 0.4f;

		Animator m_animText;
		Animator m_animBonus;

		public void StartStage(){
			CanvasGroupFade canvasGroupFadeGP = GameObject.FindWithTag("GameFront").GetComponent<CanvasGroupFade>();
			m_scoreText = canvasGroupFadeGP.transform.Find("ScoreText").GetComponent<Text>();
			m_hiScoreText = canvasGroupFadeGP.transform.Find("BestScoreText").GetComponent<Text>();
			m_animText = canvasGroupFadeGP.transform.Find("ScoreText").GetComponent<Animator>();
			m_animBonus = canvasGroupFadeGP.transform.Find("BounusImage").GetComponent<Animator>();

			m_arrival = 0;
			m_bonus = 0;

			m_bestArrival = PlayerPrefs.GetInt("EndlessBestScore", 0);
			m_hiScoreText.text = m_bestArrival.ToString ();

			m_scoreText.text = m_arrival.ToString();
			m_newRecord = false;

			m_bonusflg = false;
		}

		public void EndStage(){
			// With no saved key this reads 0, so any positive score is saved.
			int best = PlayerPrefs.GetInt("EndlessBestScore");
			if(m_arrival > best){
				PlayerPrefs.SetInt("EndlessBestScore", m_arrival);
			}
		}

		public void AddScore(){
			m_arrival ++;
			m_animText.SetTrigger("onScale");
		}

		/// <summary>
		/// The body runs only when it is started as a coroutine; calling it directly leaves the
		/// text unchanged.
		/// </summary>
		public IEnumerator ShootScore(){
			m_scoreText.text = m_arrival.ToString();
			if(m_arrival > m_bestArrival){
				if(!m_newRecord){
					m_newRecord = true;
				}
				m_bestArrival = m_arrival;
				m_hiScoreText.text = m_bestArrival.ToString ();
			}
			yield return new WaitForSeconds(0.1f);
		}

		public void AddBonus(){
			if(!m_bonusflg){
				m_bonusflg = true;
			}
		}

		public void TargetBonusStart(){
			m_targetStartPos = Camera.main.transform.position;
		}

		public void ShowBonus(){
			float nowDist = Vector3.Distance(Camera.main.transform.position, m_targetStartPos);
			// Example: a move of 15 units gives 0.3125, which is below 0.4, so no bonus is given
			// and the flag is cleared.
			float rate = nowDist / 48f;

			if(rate < BONUS_RATE){
				m_bonusflg = false;
			}

			if(m_bonusflg){
				m_animBonus.SetTrigger("onBonus");
				m_bonus ++;
				m_bonusflg = false;
			}
		}

		public void SetBestScore(int best){
			int base_best = PlayerPrefs.GetInt("EndlessBestScore");
			if(best > base_best){
				PlayerPrefs.SetInt("EndlessBestScore", best);
			}
		}

		public int Score {
			get{
				return m_arrival;
			}
		}

		public int HiScore {
			get {
				return m_bestArrival;
			}
		}

		public int Bonus {
			get {
				return m_bonus;
			}
		}

		/// <summary>
		/// Clears only the score; the bonus and record flags stay as they are.
		/// </summary>
		public void Reset(){
			m_arrival = 0;
		}

		public bool NewRecord {
			get {
				return m_newRecord;
			}
		}
	}
}
