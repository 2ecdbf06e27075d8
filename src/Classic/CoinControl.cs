/*
 * Holds the coin balance saved under "EndlessCoin" (100 when absent) and mirrors it into the
 * CoinText label.
 */
using UnityEngine;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using System.Collections;

namespace Classic
{
	public class CoinControl : MonoBehaviour
	{
		private int             m_coin;
		private Text            m_coinText;

		private void Awake()
		{
			m_coin = PlayerPrefs.GetInt ("EndlessCoin", 100);
		}
		private void Start()
		{
			m_coinText = GameObject.Find("ButtonCanvas").transform.Find("CoinText").gameObject.GetComponent<Text>();
			UpdateCoinText();
		}
		public int Coin
		{
			get
			{
				return m_coin;
			}
			set
			{
				m_coin = value;
				UpdateCoinText();
			}
		}

		public int AddCoin(int coin)
		{
			// Goes through the property so the label refreshes, then saves at once; setting Coin
			// directly is not stored until SaveCoin runs.
			Coin = m_coin + coin;
			SaveCoin ();
			return m_coin;
		}
		public void SaveCoin()
		{
			PlayerPrefs.SetInt ("EndlessCoin", Coin);
		}

		private void UpdateCoinText()
		{
			// "D6" pads with zeros, so 42 shows as 000042.
			m_coinText.text = m_coin.ToString ("D6");
		}
	}
}
