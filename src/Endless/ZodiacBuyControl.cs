/*
 * Sells the twelve zodiac collectibles for coins, priced from 20 to 2500 as the index rises.
 * CheckCanBuyZodiac compares the coin count with the price for an index. BuyZodiac then deducts
 * the price and saves the coins. It also marks the purchase as "BoughtZodiac" plus the index in
 * PlayerPrefs, unlocks the matching achievement and logs the Flurry event. CheckBoughtZodiac reads
 * that flag back.
 */
using UnityEngine;

namespace Endless {
	public class ZodiacBuyControl : MonoBehaviour
	{

		
		private const int ZODIAC_ARIES		= 20;
		private const int ZODIAC_TAURUS		= 50;
		private const int ZODIAC_GEMINI		= 100;
		private const int ZODIAC_CANCER		= 150;
		private const int ZODIAC_LEO		= 300;
		private const int ZODIAC_VIRGO		= 500;
		private const int ZODIAC_LIBRA		= 800;
		private const int ZODIAC_SCORPIUS	= 1000;
		private const int ZODIAC_SAGITTARIUS= 1300;
		private const int ZODIAC_CAPRICORNUS= 1500;
		private const int ZODIAC_AQUARIUS	= 2000;
		private const int ZODIAC_PISCES		= 2500;
				
		
		private CoinControl m_coinControl;
		


		/// <summary>
		/// Entry n is the analytics event logged when zodiac n is bought, so the order must match
		/// indices 0 to 11.
		/// </summary>
		public string[] FlurryEvent = new string[12]{"Plus_Aries" ,"Plus_Turus" ,"Plus_Gemini" ,"Plus_Cancer" ,"Plus_Leo" ,"Plus_Virgo" ,"Plus_Libra" ,"Plus_Scorpius" ,"Plus_Sagitarius" ,"Plus_Capricornus" ,"Plus_Aquarius" ,"Plus_Pisces" };
		void Awake () {

			m_coinControl = Camera.main.gameObject.GetComponent<CoinControl>();
			
		}
		
		public bool CheckBoughtZodiac (int num) {
			// A missing key reads as 0, so a zodiac never bought returns false.
			int isBought = PlayerPrefs.GetInt("BoughtZodiac" + num.ToString());
			if (isBought == 1) {

				//実績解除
				SocialPlayManager.Instance.Achievement ( SocialPlayAchievementName.Plus_Zodiac + num);


				return true;
			}
			return false;
		}

		public void BuyZodiac (int num) {
			// Example: with 250 coins, index 4 costs 300, so the check fails and nothing is
			// deducted or saved.
			if (CheckCanBuyZodiac(num)) {
				m_coinControl.Coin -= ZodiacPrice(num);
				m_coinControl.SaveCoin();
				PlayerPrefs.SetInt("BoughtZodiac" + num.ToString(), 1);
				PlayerPrefs.Save();
				
				//実績解除
				SocialPlayManager.Instance.Achievement (SocialPlayAchievementName.Plus_Zodiac + num);
				
				FlurryManager.logEvent(FlurryEvent[num]);
				
				
			}
		}
		
		
		public bool CheckCanBuyZodiac (int num) {
			bool tmpBool = false;
			// The number is matched as its decimal string; any value outside 0 to 11 matches no
			// case and returns false.
			switch (num.ToString())
			{
			case "0": if (m_coinControl.Coin >= ZODIAC_ARIES) {tmpBool = true;}break;
			case "1": if (m_coinControl.Coin >= ZODIAC_TAURUS) {tmpBool = true;}break;
			case "2": if (m_coinControl.Coin >= ZODIAC_GEMINI) {tmpBool = true;}break;
			case "3": if (m_coinControl.Coin >= ZODIAC_CANCER) {tmpBool = true;}break;
			case "4": if (m_coinControl.Coin >= ZODIAC_LEO) {tmpBool = true;}break;
			case "5": if (m_coinControl.Coin >= ZODIAC_VIRGO) {tmpBool = true;}break;
			case "6": if (m_coinControl.Coin >= ZODIAC_LIBRA) {tmpBool = true;}break;
			case "7": if (m_coinControl.Coin >= ZODIAC_SCORPIUS) {tmpBool = true;}break;
			case "8": if (m_coinControl.Coin >= ZODIAC_SAGITTARIUS) {tmpBool = true;}break;
			case "9": if (m_coinControl.Coin >= ZODIAC_CAPRICORNUS) {tmpBool = true;}break;
			case "10": if (m_coinControl.Coin >= ZODIAC_AQUARIUS) {tmpBool = true;}break;
			case "11": if (m_coinControl.Coin >= ZODIAC_PISCES) {tmpBool = true;}break;
			}
			return tmpBool;
		}
		
		public int ZodiacPrice(int num) {
			int res = 0;
			// Numbers outside 0 to 11 match no case and return a price of 0.
			switch(num.ToString()) {
				case "0": res = ZODIAC_ARIES; break;
				case "1": res = ZODIAC_TAURUS; break;
				case "2": res = ZODIAC_GEMINI; break;
				case "3": res = ZODIAC_CANCER; break;
				case "4": res = ZODIAC_LEO; break;
				case "5": res = ZODIAC_VIRGO; break;
				case "6": res = ZODIAC_LIBRA; break;
				case "7": res = ZODIAC_SCORPIUS; break;
				case "8": res = ZODIAC_SAGITTARIUS; break;
				case "9": res = ZODIAC_CAPRICORNUS; break;
				case "10": res = ZODIAC_AQUARIUS; break;
				case "11": res = ZODIAC_PISCES; break;
			}
			return res;
		}
	}
}
