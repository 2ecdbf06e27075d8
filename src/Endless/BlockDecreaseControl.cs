/*
 * Item effect that removes two blocks from the current target cube. Run as a coroutine, it sets
 * the camera control's isStopItem flag, spawns shootingNum effect objects at offsets around the
 * target and tweens them into its centre over 0.6 seconds. It then shows a brief effect in front
 * of the camera, asks the game control to remove two blocks, waits 0.2 seconds, clears isStopItem
 * and deactivates itself. Awake reads both controls from the main camera, so that camera must
 * carry them.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
    public class BlockDecreaseControl : ItemEffectControl
    {
        // ========================================
        // public変数
        // ========================================
        public GameObject m_shootingEffect;
        public GameObject m_oneShotEffect;
        public int shootingNum;
        public Vector3[] shootingPos;

        // ========================================
        // キャッシュしておくコンポーネントとか
        // ========================================
        private GameControl m_gameControl;
        private CameraControl m_cameraControl;


        // ========================================
        // public methods
        // ========================================
        void Awake()
        {
            m_gameControl = Camera.main.GetComponent<GameControl>();
            m_cameraControl = Camera.main.GetComponent<CameraControl>();
        }

        // ========================================
        // 効果発動コルーチン
        // ========================================
        public override IEnumerator OnEffectStart()
        {
            // キューブがない時は抜ける
            if (m_gameControl.RotateTarget.gameObject == null)
            {
                // Leaving here happens before isStopItem is set, so the flag is left as it was and
                // the object stays active.
                yield break;
            }

            // 他のアイテムと重複しないようにする
            m_cameraControl.isStopItem = true;

            // ボール射出エフェクト
            SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessShooting", false);
            Transform cameraTrans = Camera.main.transform;
            Transform targetTrans = m_gameControl.RotateTarget.gameObject.transform; 
               for ( int i = 0; i < shootingNum; i++ )
               {
                   // shootingPos must hold at least shootingNum entries. Each offset is added in
                   // world space to the target's position, e.g. offset (0,3,0) starts an effect
                   // three units above it.
                   Vector3 initPos = targetTrans.position + shootingPos[i]; 
                 Quaternion initRot = Quaternion.identity;
                  GameObject shootingEff = (GameObject)Instantiate ( m_shootingEffect, initPos, initRot );
                shootingEff.name = "itemShootingEffect" + i.ToString(); 
                shootingEff.transform.parent = targetTrans;
                iTween.MoveTo (shootingEff, iTween.Hash ("position", Vector3.zero, 
                                        "time", 0.6f, "islocal", true, "easetype", iTween.EaseType.linear,
                                        "ignoretimescale", true));
               }
               // This wait is in scaled time, while the 0.6-second tweens above ignore the time
               // scale.
               yield return new WaitForSeconds(0.6f);

            // 画面の隅から飛んでくるエフェクト
            Vector3 pos = Camera.main.transform.position + new Vector3(0f,-1.5f,8f);
            GameObject oneShotGO = (GameObject)(UnityEngine.Object.Instantiate(m_oneShotEffect, pos, Quaternion.identity));
            UnityEngine.Object.Destroy(oneShotGO,0.5f);

            // ブロック2つ消しゴム
            m_gameControl.DecreaseBlock(2);

          yield return new WaitForSeconds(0.2f);
            m_cameraControl.isStopItem = false;

            // このオブジェクト自体削除
            this.gameObject.SetActive(false);
        }
    }
}
