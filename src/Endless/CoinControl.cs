/*
 * Keeps the player's coin count, loaded from PlayerPrefs, in step with an on-screen text found
 * under the object tagged HomeFront, and writes the count back when coins are added.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Endless {
    public class CoinControl : MonoBehaviour {

        void Awake() {
            m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
            // 100 is used when nothing is stored under the key yet.
            m_coin = PlayerPrefs.GetInt("EndlessCoin", 100);
        }

        void Start() {
            m_coinText = GameObject.FindWithTag("HomeFront").transform.Find("BlinkGroup").Find("CoinText").gameObject.GetComponent<Text>();
            UpdateCoinText();
        }

        /// <summary>
        /// The setter refreshes the text, which exists only after Start, but does not save; AddCoin
        /// and SaveCoin persist the value.
        /// </summary>
        public int Coin {
            get { return m_coin; }
            set
            {
                m_coin = value;
                UpdateCoinText();
            }
        }

        public int AddCoin(int coin) {
            Coin += coin;
            SaveCoin();
            return m_coin;
        }


        public void SaveCoin() {
            PlayerPrefs.SetInt("EndlessCoin", Coin);
        }

        private void UpdateCoinText () {
            // D6 pads to six digits, so 42 shows as 000042.
            m_coinText.text = m_coin.ToString("D6");
        }

        ScoreControl m_scoreControl;
        int m_coin;
        Text m_coinText;

        public void DebugGetCoin (int g_coin) {
            Coin = Coin + g_coin;
            GameObject.FindWithTag("HomeFront").transform.parent.GetComponent<ItemControl>().RefreshItemButtons();
        }
    }
}
