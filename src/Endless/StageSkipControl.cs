/*
 * Item effect that skips the current target at once: it plays a sound, forces a combo start, tells
 * CheckClear to skip the target and deactivates itself. All the work happens during the call, and
 * the method returns null rather than an iterator that yields.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
    public class StageSkipControl : ItemEffectControl
    {
        // ========================================
        // キャッシュしておくコンポーネントとか
        // ========================================
        private CheckClear m_checkClear;
        private ComboControl m_comboControl;

        void Awake()
        {
            m_checkClear = Camera.main.GetComponent<CheckClear>();
            m_comboControl = Camera.main.GetComponent<ComboControl>();
        }


        // ========================================
        // 効果発動コルーチン
        // ========================================
        public override IEnumerator OnEffectStart()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("endlessSkip", false);

            m_comboControl.ForceComboStart();
         
            m_checkClear.TargetSkip();
           this.gameObject.SetActive(false);
            return null;    
        }
    }
}
