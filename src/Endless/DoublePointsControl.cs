/*
 * Item effect that doubles scoring for a fixed time. OnEffectStart sets the double-score flags on
 * the score and game controls found on the main camera and attaches an effect to the rotation
 * target. After doublePtDuration seconds it clears both flags, removes that effect and deactivates
 * the object. ShowTargetSucessEffect separately spawns a brief success effect one unit below a
 * given transform and destroys it after destroyTime.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
    public class DoublePointsControl : ItemEffectControl
    {
        // ========================================
        // public変数
        // ========================================
        public float doublePtDuration;
        public float destroyTime = 0.4f;
        public GameObject doublePtEffectPrefab;
        public GameObject doublePtEffectSuccessPrefab;

        public override IEnumerator OnEffectStart()
        {
            var scoreCtrl = Camera.main.gameObject.GetComponent<Endless.ScoreControl>();
            var gameCtrl = Camera.main.gameObject.GetComponent<Endless.GameControl>();

            // 効果音
            SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessBakuhatsu", false);

            // スコアを2倍にする
            scoreCtrl.ItemDoubleScore = true;
            gameCtrl.ItemDoublePtn = true;

            // エフェクトを生成
            GameObject dbPtEff = (GameObject)Instantiate(
                doublePtEffectPrefab, gameCtrl.RotateTarget.transform.position, gameCtrl.RotateTarget.transform.rotation);
            dbPtEff.transform.parent = gameCtrl.RotateTarget.transform;

            // The wait is in scaled time, so while Time.timeScale is 0 the doubling does not run
            // out.
            yield return new WaitForSeconds(doublePtDuration);

            // アイテム効果時間終了
            // スコア２倍を解除
            scoreCtrl.ItemDoubleScore = false;
            gameCtrl.ItemDoublePtn = false;

            Destroy(dbPtEff);

            this.gameObject.SetActive(false);
            yield break;
        }

        public void ShowTargetSucessEffect(Transform g_trans)
        {
            GameObject obj = (GameObject)Instantiate(
                doublePtEffectSuccessPrefab, g_trans.position + new Vector3(0f, -1f, 0f), g_trans.rotation);
            Destroy(obj, destroyTime);
        }
    }
}
