/*
 * Keeps the current and best score for one stage. StartStage finds the score texts under the
 * GameFront canvas, loads the best score from PlayerPrefs and clears the counters. AddScore adds
 * points, doubled while the double-score item is on, and updates a "+n" running total. EndStage
 * saves the score as the new best when it beats the stored one. StartStage must run before
 * AddScore, since the text fields are found there.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Endless {
	public class ScoreControl : MonoBehaviour {

		public int TARGET_SCORE_BASE = 500;
		public int TARGET_SCORE_LEVEL =100;
		public int SPEED_SCORE = 8;

		public float FEVER_BASESCORE_TIMES = 2.0f;
		public float FEVER_MOVESCORE_TIMES = 5.0f;

		private int m_score;
		private	int m_bestScore;
		private	Text m_scoreText;	//スコア
		private Text m_hiScoreText;	//ハイスコアーテキスト
		private bool m_newRecord;	//ベストスコア更新フラグ

		
		private Text m_scoreCountText;	//得点加算表示
		private int m_scoreCount;		//加算スコア

		private bool m_scoreInShot;

		private Vector3 m_scoreCountTextOldPos;

		
		private bool m_itemDoubleScore;

		public int m_GetCoinPoint;

		// Use this for initialization
		public void StartStage() {

			CanvasGroupFade gameFrontGroup = GameObject.FindWithTag("GameFront").GetComponent<CanvasGroupFade>();
			m_scoreText = gameFrontGroup.transform.Find("ScoreText").GetComponent<Text>();
			m_hiScoreText = gameFrontGroup.transform.Find("BestScoreText").GetComponent<Text>();

			m_score = 0;
			// A missing key reads as 0, so the first game shows a best of 0.
			m_bestScore = PlayerPrefs.GetInt("EndlessBestScore", 0);
			m_hiScoreText.text = m_bestScore.ToString();

			m_scoreText.text = m_score.ToString();
			m_newRecord = false;

			m_scoreCount = 0;
			m_scoreCountText = gameFrontGroup.transform.Find("ScoreCountText").GetComponent<Text>();
			m_scoreCountText.text = string.Empty;
			m_scoreInShot = false;
			m_scoreCountTextOldPos = m_scoreCountText.transform.position;

			//ダブルスコアアイテム初期化
			m_itemDoubleScore = false;
		}

		public void EndStage() {

			int oldBestScore = PlayerPrefs.GetInt("EndlessBestScore");

			if (m_score > oldBestScore) {
				PlayerPrefs.SetInt("EndlessBestScore", m_score);
				m_bestScore = m_score;
				m_newRecord = true;
			}
		}
	
		public void AddScore(int score) {
			
			if (m_itemDoubleScore) {
				m_score += score * 2;
			} else { 
				m_score += score;
			}

			
			// The running total adds what the score gained; with the item on, AddScore(10) raises
			// both by 20.
			if (!m_scoreInShot) {
				m_scoreCount += m_itemDoubleScore ? score * 2 : score;
				m_scoreCountText.text = "+" + m_scoreCount.ToString();
			}
		}

		public int Score {
			get { return m_score; }
		}
		public int HiScore {
			get { return m_bestScore; }
		}

		public void Reset() {
			m_score = 0;
		}

		public bool ItemDoubleScore {
			set { m_itemDoubleScore = value; }
		}

		public bool NewRecord {
			get { return m_newRecord; }
		}

	}
}
