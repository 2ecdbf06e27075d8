/*
 * Keeps the player's coin count, loads it from and saves it to PlayerPrefs under "EndlessCoin",
 * and shows it as six digits in the home screen's coin text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Multiplayer
{
public class CoinControl : MonoBehaviour {
    private ScoreControl m_scoreControl;
	public int m_coin = 0;
    private Text m_coinText;

	
	void Awake()
	{
		m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl>();
		// Starts at 100 when nothing has been saved yet.
		m_coin = PlayerPrefs.GetInt( "EndlessCoin", 100 );
	}
	
	void Start()
	{
        // The Coin setter needs this text, so Coin must not be assigned before Start runs.
        m_coinText = GameObject.FindWithTag("HomeFront").transform.Find("BlinkGroup").Find("CoinText").gameObject.GetComponent<Text>();
		UpdateCoinText();
	}
	
	public int Coin
	{
		get { return m_coin; } 
		set{ m_coin = value; UpdateCoinText(); }
	}
	
	/// <summary>
	/// Only AddCoin saves right away. The debug methods change the count without saving.
	/// </summary>
	public int AddCoin( int coin )
	{
        Coin = m_coin + coin;
		SaveCoin();
		return m_coin;
	}
	
	public void SaveCoin()
	{
		PlayerPrefs.SetInt( "EndlessCoin", Coin);
	}
	
	private void UpdateCoinText()
	{
		// D6 pads with zeros, so 42 shows as 000042.
		m_coinText.text = m_coin.ToString( "D6" );
	}
	
	public void DebugGetCoin( int g_coin )
	{
		Coin += g_coin;
		GameObject.FindWithTag("HomeFront").transform.parent.GetComponent<ItemControl>().RefreshItemButtons();
	}
	
	public void DebugLostCoin( int g_coin )
	{
		Coin -= g_coin;
		GameObject.FindWithTag("HomeFront").transform.parent.GetComponent<ItemControl>().RefreshItemButtons();
	}
}
}
