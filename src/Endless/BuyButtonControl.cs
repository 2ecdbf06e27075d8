/*
 * Shows one shop entry's star sprite and price from the StarImagees and Price arrays, which share
 * indexes. It also sets the star image's alpha. Awake must find the ImageStar and BuyText children
 * before SetImage is called.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Endless {
    public class BuyButtonControl : MonoBehaviour {
		public Sprite[] ZodiacImages;
		public Sprite[] StarImagees;
		public int[] Price;

        Image m_zodiacImage;
        Image m_starImage;

        Text m_buyText;

        void Awake() {
            m_starImage = transform.FindChild("ImageStar").GetComponent<Image>();
            m_buyText = transform.FindChild("BuyText").GetComponent<Text>();
        }

        /// <summary>
        /// num must be a valid index in both StarImagees and Price.
        /// </summary>
        public void SetImage(int num) {
            m_starImage.sprite = StarImagees[num];
            m_buyText.text = Price[num].ToString();
        }

        public void SetAlpha(float alpha){
            Color col = m_starImage.color;
            col.a = alpha;
            m_starImage.color = col;
        }
	}
}
