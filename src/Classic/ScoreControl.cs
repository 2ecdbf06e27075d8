/*
 * Drives a time-based score gauge. StartStage stamps the start time and places the high-score
 * marker. The KeepScore coroutine then slides Bar leftward each frame and narrows the score block
 * under it. EndStage stamps the end time that GetScore and GetTimeScore read, so it must be called
 * before them. ScoreTimes holds ascending cumulative time thresholds, and its fifth entry serves
 * as the overall limit. Reset fades the shared material out, then puts every block and both bars
 * back at their start positions.
 */
using UnityEngine;
using System.Collections;

namespace Classic
{
    public class ScoreControl : MonoBehaviour {
        public GameObject[] Scores;
        public float[] ScoreTimes;
        public Material ScoreMaterial;
        public GameObject Bar;
        public GameObject HiScoreBar;

        float[] ScoreInitialX = { -2f, -1f, 0, 1f, 2f };
        float[] ScoreWidth = { 1, 1, 1, 1, 0.9f };
        readonly float scoreWidth = 0.25f;
        readonly float barStartX = 2.6f;

        int m_stage;
        float startTime;
        float endTime;

        /// <summary>
        /// Adding minus the current alpha leaves it at exactly 0, so the gauge starts hidden until
        /// KeepScore runs Show.
        /// </summary>
        void Awake(){
            ScoreMaterial.color += new Color(0, 0, 0, -ScoreMaterial.color.a);
        }

        public void Reset(){
            StartCoroutine("ResetIE");
        }

        public IEnumerator ResetIE(){
            // スコアゲージを透明に
            yield return StartCoroutine("Conceal");
            // Scoresの初期化
            for(int i = 0; i<Scores.Length; i++) {
                // Layout x values are in the parent's unscaled units and are multiplied by its x
                // scale to get world x, as for both bars below.
                Scores[i].transform.position = new Vector3(ScoreInitialX[i]*Scores[i].transform.parent.localScale.x, Scores[i].transform.position.y, Scores[i].transform.position.z);
                Scores[i].transform.localScale = new Vector3(1, Scores[i].transform.localScale.y, Scores[i].transform.localScale.z);
            }
            // スコアゲージバーの初期化
            Bar.transform.position = new Vector3(barStartX*Bar.transform.parent.localScale.x, Bar.transform.position.y, Bar.transform.position.z);	
            // ハイスコアのバー初期化
            if (HiScoreBar != null) {
                // Parked at the left end until StartStage moves it to the stored best time.
                HiScoreBar.transform.position = new Vector3(-barStartX*Bar.transform.parent.localScale.x, Bar.transform.position.y, Bar.transform.position.z);	
            }
        }	

        public void StartStage(int stage){
            m_stage = stage;
            startTime = Time.time;

            // The stored value is read as a remaining-time score like GetTimeScore's, so limit
            // minus it recovers an elapsed time: limit 50, stored 20 gives 30. GetFloat yields 0
            // for an unplayed stage, which puts the marker at the limit's position.
            float hiscoreScoreTime = PlayerPrefs.GetFloat("timeScoreInStage"+stage);
            float hiscoreScoreBarX = getScoreBarX(ScoreTimes[4]-hiscoreScoreTime);
            if (HiScoreBar != null) {
                HiScoreBar.transform.position = new Vector3(hiscoreScoreBarX*Bar.transform.parent.localScale.x, Bar.transform.position.y, Bar.transform.position.z);	
            }
        }

        public void EndStage(){
            endTime = Time.time;
        }

        /// <summary>
        /// Returns 5 minus the index of the first threshold the elapsed time is under: with
        /// thresholds {10,20,30,40,50}, 25 s gives 3. At or past every threshold the result is 1.
        /// </summary>
        public int GetScore(){
            for(int i = 0; i<ScoreTimes.Length; i++){
                if((endTime - startTime) < ScoreTimes[i]) {
                        return 5-i;
                }
            }
            return 1;
        }

        public float GetTimeScore(){
            // Time left under the last threshold, clamped to 0 on overtime.
            float score = ScoreTimes[4]-(endTime - startTime);
            if(score < 0) {
                score = 0;
            }
            return score;
        }

        IEnumerator Show(){
            // Alpha grows by deltaTime each frame, so the fade takes about one second. The line
            // after the loop snaps any overshoot to exactly 1.
            while(ScoreMaterial.color.a < 1) {
                ScoreMaterial.color += new Color(0, 0, 0, Time.deltaTime);
                yield return null;
            }
            ScoreMaterial.color += new Color(0, 0, 0, 1 - ScoreMaterial.color.a);
        }

        IEnumerator Conceal(){
            while(ScoreMaterial.color.a > 0) {
                ScoreMaterial.color -= new Color(0, 0, 0, Time.deltaTime);
                yield return null;
            }
            ScoreMaterial.color += new Color(0, 0, 0, -ScoreMaterial.color.a);
        }

        float ratio(float ScoreInitialX){
            // Gives 0 with the bar at the block's left edge (center minus scoreWidth) and 1 at its
            // right edge: bar at 0.1 over a block centered on 0 gives (0.1+0.25)/0.5 = 0.7.
            return ((Bar.transform.localPosition.x - ScoreInitialX) + scoreWidth) / (2 * scoreWidth);
        }

        // 指定した時間からscorebarのポジションを返す
        public float getScoreBarX(float time){
            // Times at or past every threshold leave the bar at the left end.
            float x = -barStartX;
            for(int i=0;i<Scores.Length;i++){
                // Segment i runs from the previous threshold to ScoreTimes[i], and reverse maps
                // the first segment to the rightmost block, so the bar moves right to left. With a
                // first threshold of 10 and time 5: i 0, reverse 4, x = 2 - 0.3 + 0.9 - 0.9*0.5 =
                // 2.15. At time 0, x is 2.6, equal to barStartX.
                if(time < ScoreTimes[i]){
                    float duration = ScoreTimes[i];
                    float passedTime = time;
                    if(i>0){
                        duration = ScoreTimes[i] - ScoreTimes[i-1];
                        passedTime = time - ScoreTimes[i-1];
                    }
                    int reverse = ScoreInitialX.Length-1-i;
                    x = ScoreInitialX[reverse]-0.3f + ScoreWidth[reverse] - ScoreWidth[reverse] * (passedTime/duration);
                    break;
                }
            }
            return x;
        }

        public IEnumerator KeepScore(){
            StartCoroutine("Show");
            // Ends on the frame the bar reaches -barStartX, which getScoreBarX returns once time
            // passes the last threshold.
            while(Bar.transform.position.x > -barStartX*Bar.transform.parent.localScale.x) {
                float time = Time.time - startTime;

                // ScoreBarの更新
                float barX = getScoreBarX(time);
                Bar.transform.position = new Vector3(barX*Bar.transform.parent.localScale.x, Bar.transform.position.y, Bar.transform.position.z);	

                // Scoresの更新
                for(int i = 0; i<Scores.Length; i++){
                    // Only the block under the bar is reshaped. Its x scale becomes ratio and its
                    // center shifts left by (1 - ratio)*scoreWidth, so at ratio 0.7 a block
                    // centered on 0 moves to -0.075.
                    if((ScoreInitialX[i] - scoreWidth) < Bar.transform.localPosition.x && Bar.transform.localPosition.x < (ScoreInitialX[i] + scoreWidth)) {
                        Scores[i].transform.localPosition = new Vector3(((ratio(ScoreInitialX[i])-1) * scoreWidth + ScoreInitialX[i]) , Scores[i].transform.localPosition.y, Scores[i].transform.localPosition.z);
                        Scores[i].transform.localScale = new Vector3(ratio(ScoreInitialX[i]), Scores[i].transform.localScale.y, Scores[i].transform.localScale.z);
                    }
                }
                yield return null;
            }
        }



        float GetPassedTime(){
            return Time.time - startTime;
        }
    }
}
