/*
 * Counts consecutive combo hits, judged by how far the main camera moves between a start call and
 * a check call. TargetComboStart or ForceComboStart records a start position and arms the check;
 * TargetComboCheck then adds a hit or zeroes the count, disarms, and refreshes the stars on the
 * Combo0 child. Fever starts when the count reaches five.
 */
using UnityEngine;

namespace Multiplayer
{
    public class ComboControl :MonoBehaviour {

        public const float FEVER_TIME = 12.0f;

        public const int FEVER_COMBO_COUNT = 5;

        public const float COMBO_RATE = 0.4f;

        private int m_comboCount;
        private bool m_comboActive;
        private bool m_isFeverRotate;

        private Vector3 m_targetStartPos;
        private ComboBackControl m_comboBackControl;

        // Use this for initialization
        public void Awake()
        {
            Transform back = transform.Find("Combo0");
            m_comboBackControl = back.GetComponent<ComboBackControl>();
        }

        public void StartStage()
        {
            m_comboBackControl.gameObject.SetActive(true);
            this.Reset();
        }

        public void EndStage()
        {
            m_comboBackControl.gameObject.SetActive(false);
        }

        public bool TargetComboCheck()
        {
            // Checking without an armed start always breaks the streak.
            if (m_comboActive == false)
            {
                m_comboCount = 0;
                m_comboBackControl.ShowComboStars(m_comboCount);
                return false;
            }
            float length = Vector3.Distance(Camera.main.transform.position, m_targetStartPos);
            // Distance is scaled by 48: moving 24 units gives 0.5 and scores, 12 units gives 0.25
            // and resets.
            float ratio = length / 48.0f;
            bool isComboTrue = (ratio >= COMBO_RATE);
            if (isComboTrue == true)
            {
                m_comboCount++;
            }
            else
            {
                m_comboCount = 0;
            }
            m_isFeverRotate = false;
            // Disarming means each hit needs its own start call.
            m_comboActive = false;
            m_comboBackControl.ShowComboStars(m_comboCount);
            return isComboTrue;
        }

        public void TargetComboStart()
        {
            m_targetStartPos = Camera.main.transform.position;
            m_comboActive = true;
            m_isFeverRotate = false;
        }

        public void ForceComboStart()
        {
            // If the camera stays put, the check sees a distance of 48, ratio 1.0, so the hit
            // scores.
            m_targetStartPos = Camera.main.transform.position + new Vector3(0.0f, 0.0f, 48.0f);
            m_comboActive = true;
            m_isFeverRotate = false;
        }

        public void Reset()
        {
            m_comboCount = 0;
            m_comboActive = false;
            m_isFeverRotate = false;
            m_comboBackControl.ShowComboStars(m_comboCount);
        }

        public bool IsStartFever()
        {
            // True only on the exact fifth hit; IsFever stays true beyond it.
            return (m_comboCount == FEVER_COMBO_COUNT);
        }

        public bool IsFever()
        {
            return (m_comboCount >= FEVER_COMBO_COUNT);
        }

        public bool IsFeverRotate
        {
            set { m_isFeverRotate = value; }
            get { return m_isFeverRotate; }
        }
    }
}
