/*
 * Runs the combo counter and the combo background images for an endless stage. Backgrounds are
 * chosen from a shuffled queue of indices 0 to 11, so each one is used once before any repeats.
 * The index chosen also sets how many combos are needed for fever. StartStage and
 * changeComboBackImage activate the next background and reset the count, and AddCombo raises the
 * count and updates the star display. onZodiac shows one background and starts a looping pulse of
 * its two renderers, and offZodiac fades it out, which stops that loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Endless
{
    public class ComboControl : MonoBehaviour
    {
        public const float FEVER_TIME = 12f;
        public const float COMBO_RATE = 0.4f;

        /// <summary>
        /// Combos since the last Reset; IsStartFever and IsFever compare it with m_feverComboCount.
        /// </summary>
        int m_comboCount = 0;
        bool m_comboActive = false;
        bool m_isFeverRotate = false;
        Vector3 m_targetStartPos;

        /// <summary>
        /// Indexed by m_num and by onZodiac's argument; indices come from 0 to 11, so at least
        /// twelve entries are needed.
        /// </summary>
        public ComboBackControl[] m_comboBackControl;
        /// <summary>
        /// Index of the background currently shown, set by StartStage or changeComboBackImage and
        /// used by EndStage, AddCombo and Reset.
        /// </summary>
        int m_num;
        GameObject m_comboBack;

        /// <summary>
        /// Cached by onZodiac; Alpha, FadeIn, FadeOut, FadeInOut and offZodiac read these, so
        /// onZodiac must run before any of them.
        /// </summary>
        MeshRenderer m_backImage;
        MeshRenderer m_backStarImage;

        public bool m_startWithFadeIn = false;
        public bool m_startWithFadeOut = false;
        public float m_fadeTime;

        /// <summary>
        /// Stays 5 until setFeverComboCount first runs.
        /// </summary>
        int m_feverComboCount = 5;

        /// <summary>
        /// Keeps FadeInOut looping; onZodiac sets it and offZodiac clears it to end the pulse.
        /// </summary>
        bool m_fadebreak = false;


        /// <summary>
        /// Queue of shuffled background indices, consumed from the front and refilled only when
        /// empty.
        /// </summary>
        List<int> m_numList = new List<int>();

        void Awake()
        {
            int frontNum = gameObject.transform.childCount;
            shuffleNum();
        }

        public void StartStage()
        {
            // Refill when the current shuffle is used up, so no index repeats within a cycle of
            // twelve.
            if (m_numList.Count == 0)
            {
                shuffleNum();
            }
            m_num = m_numList[0];
            // setFeverComboCount reads m_numList[0], so it must run before RemoveAt to match
            // m_num.
            setFeverComboCount();
            m_numList.RemoveAt(0);
            m_comboBackControl[m_num].gameObject.SetActive(true);
            Reset();
        }

        public void EndStage()
        {
            // Hides the background chosen by the most recent StartStage or changeComboBackImage.
            m_comboBackControl[m_num].gameObject.SetActive(false);
        }

        public void AddCombo()
        {
            m_comboCount++;
            m_isFeverRotate = false;
            // A landed combo ends the pending combo window and the fever rotation.
            m_comboActive = false;
            m_comboBackControl[m_num].ShowComboStars(m_comboCount);
        }

        public void TargetComboStart()
        {
            m_targetStartPos = Camera.main.transform.position;
            m_comboActive = true;
            m_isFeverRotate = false;
        }

        public void ForceComboStart()
        {
            // Same as TargetComboStart, but the start position is 48 units ahead of the camera
            // along z.
            m_targetStartPos = Camera.main.transform.position + new Vector3(0f, 0f, 48f);
            m_comboActive = true;
            m_isFeverRotate = false;
        }

        public void changeComboBackImage()
        {
            // Hides the current background first, then pops the next index as StartStage does.
            m_comboBackControl[m_num].gameObject.SetActive(false);
            if (m_numList.Count == 0)
            {
                shuffleNum();
            }

            m_num = m_numList[0];
            setFeverComboCount();
            m_numList.RemoveAt(0);
            m_comboBackControl[m_num].gameObject.SetActive(true);
            Reset();
        }

        public void Reset()
        {
            m_comboCount = 0;
            m_comboActive = false;
            m_isFeverRotate = false;
            m_comboBackControl[m_num].ShowComboStars(m_comboCount);
        }

        public bool IsStartFever()
        {
            // True only at the exact threshold, so it fires once as the count passes it; IsFever
            // stays true for every higher count.
            return m_comboCount == m_feverComboCount;
        }

        public bool IsFever()
        {
            return m_comboCount >= m_feverComboCount;
        }

        public bool IsFeverRotate
        {
            get { return m_isFeverRotate; }
            set { m_isFeverRotate = value; }
        }

        public void onZodiac(int num)
        {
            // Uses the given index directly, not m_num or the queue.
            m_comboBack = m_comboBackControl[num].gameObject;
            m_comboBack.SetActive(true);
            m_backImage = m_comboBack.transform.Find("BackImage").GetComponent<MeshRenderer>();
            m_backStarImage = m_comboBack.transform.Find("BackStarImage").GetComponent<MeshRenderer>();
            // setActive has an empty body here.
            setActive(false);
            m_fadebreak = true;
            // Started by name with 4 seconds per unit of alpha; it runs until offZodiac clears
            // m_fadebreak.
            StartCoroutine("FadeInOut", 4f);
            // Fades in every object tagged SingleStarRotate over 1 second through its SpriteFade.
            GameObject[] objects = GameObject.FindGameObjectsWithTag("SingleStarRotate");


            foreach (var object_ in objects)
            {
                object_.GetComponent<SpriteFade>().StartCoroutine("FadeIn",1f);
            }
        }

        public IEnumerator offZodiac()
        {
        
            GameObject[] objects = GameObject.FindGameObjectsWithTag("SingleStarRotate");
            foreach (var object_ in objects)
            {
                object_.GetComponent<SpriteFade>().StartCoroutine("FadeOut",1f);
            }
            
            // Clearing the flag ends the FadeInOut loop on its next frame.
            m_fadebreak = false;
            // Waits for FadeOut to finish, then sets both alphas to 0.2 for the next time this
            // background is shown, and hides it.
            yield return StartCoroutine("FadeOut",1f);
            Color col_front=m_backImage.material.color;
            Color col_back=m_backStarImage.material.color;
            col_front.a=0.2f;
            col_back.a=0.2f;
            m_backImage.material.color=col_front;
            m_backStarImage.material.color=col_back;

            setActive(true);
            m_comboBack.SetActive(false);
        }

        public float Alpha
        {
            // Reads only the back image, although the setter writes both renderers.
            get{ return  m_backImage.material.color.a; }
            set
            {
                Color tmp_front=m_backImage.material.color;
                Color tmp_back=m_backStarImage.material.color;
                tmp_front.a=value;
                tmp_back.a=value;
                m_backImage.material.color=tmp_front;
                m_backStarImage.material.color=tmp_back;
            }
        }
        

        /// <summary>
        /// Raises both alphas by deltaTime/time per frame; the loop tests only the back image, so
        /// the star image can pass 1 before it stops.
        /// </summary>
        public IEnumerator FadeIn(float time)  
        {
            Color tmp_front=m_backImage.material.color;
            Color tmp_back=m_backStarImage.material.color;
            while(m_backImage.material.color.a < 1)
            {
                tmp_front.a+=Time.deltaTime/time;
                tmp_back.a+=Time.deltaTime/time;
                m_backImage.material.color=tmp_front;
                m_backStarImage.material.color=tmp_back;
                yield return null; 
            }
        }


        public IEnumerator FadeOut(float time)
        {
            float currentAlpha_front=m_backImage.material.color.a;
            float currentAlpha_back=m_backStarImage.material.color.a;
            Color tmp_front=m_backImage.material.color;
            Color tmp_back=m_backStarImage.material.color;
            while(m_backImage.material.color.a > 0)
            {
                // Each alpha drops by its own starting value times deltaTime/time, so both reach
                // zero together after about time seconds; e.g. start 0.5, time 1: 0.5 per second,
                // 1 second.
                tmp_front.a-=currentAlpha_front*Time.deltaTime/time;
                tmp_back.a-=currentAlpha_back*Time.deltaTime/time;
                m_backImage.material.color=tmp_front;
                m_backStarImage.material.color=tmp_back;
                yield return null;
            }                  
        }


        public IEnumerator FadeInOut(float time)
        {
            bool fadeflgback=true;
            bool fadeflgstar=true;
            Color tmp_front=m_backImage.material.color;
            Color tmp_back=m_backStarImage.material.color;
            // The back image pulses between 0.1 and 0.5 and the star image between 1.0 and 0.2.
            tmp_front.a=0.1f;
            tmp_back.a=1.0f;
            m_backImage.material.color=tmp_front;
            m_backStarImage.material.color=tmp_back;
            while(m_fadebreak)
            {
                // A direction changes only at a bound, so between bounds each alpha keeps its last
                // direction.
                if(tmp_front.a >= 0.5f ) fadeflgback=false;
                else if(tmp_front.a <= 0.1f ) fadeflgback=true;
                if(tmp_back.a >= 1.0f ) fadeflgstar=false;
                else if(tmp_back.a <= 0.2f ) fadeflgstar=true;

                if(fadeflgback)
                {
                    tmp_front.a+=Time.deltaTime/time;
                    m_backImage.material.color=tmp_front;
                }
                else
                {
                    tmp_front.a-=Time.deltaTime/time;
                    m_backImage.material.color=tmp_front;
                }
                if(fadeflgstar)
                {
                    // The star image moves at twice the rate over twice the range. With time 4,
                    // the back image moves 0.25 per second (0.1 to 0.5 in 1.6 s) and the star
                    // image moves 0.5 per second (1.0 to 0.2 in 1.6 s), so both have the same
                    // period.
                    tmp_back.a+=Time.deltaTime/time*2;
                    m_backStarImage.material.color=tmp_back;
                }
                else
                {
                    tmp_back.a-=Time.deltaTime/time*2;
                    m_backStarImage.material.color=tmp_back;
                }
                yield return null;
            }
        }


        void setActive(bool flg)
        {
        }

        void shuffleNum()
        {
            // Appends 0 to 11. This is only called when the list is empty, so the list then holds
            // exactly twelve.
            for (int i = 0; i < 12; i++)
            {
                m_numList.Add(i);
            }
            System.Random r = new System.Random();
            int count = m_numList.Count;
            // Fisher–Yates shuffle: each step swaps the last unshuffled slot with a random slot at
            // or below it.
            while (count > 1)
            {
                count--;
                int n = r.Next(count + 1);
                int value = m_numList[n];
                m_numList[n] = m_numList[count];
                m_numList[count] = value;
            }
        }

        void setFeverComboCount()
        {
            // Maps the next background index to its fever threshold, e.g. index 2 needs 8 combos.
            // Every index from shuffleNum has a case.
            switch (m_numList[0].ToString())
            {
                case "0":
                    m_feverComboCount = 4;
                    break;
                case "1":
                    m_feverComboCount = 6;
                    break;
                case "2":
                    m_feverComboCount = 8;
                    break;
                case "3":
                    m_feverComboCount = 5;
                    break;
                case "4":
                    m_feverComboCount = 9;
                    break;
                case "5":
                    m_feverComboCount = 11;
                    break;
                case "6":
                    m_feverComboCount = 7;
                    break;
                case "7":
                    m_feverComboCount = 10;
                    break;
                case "8":
                    m_feverComboCount = 9;
                    break;
                case "9":
                    m_feverComboCount = 8;
                    break;
                case "10":
                    m_feverComboCount = 10;
                    break;
                case "11":
                    m_feverComboCount = 9;
                    break;

            }
        }
    }
}
