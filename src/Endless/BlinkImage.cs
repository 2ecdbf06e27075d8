/*
 * Sets this image's alpha each frame from the star-sign state that ZodiacBuyControl on
 * HomeFrontCanvas reports. A bought sign shows fully opaque. A buyable sign toggles between 0.3
 * and 0.1 every interval seconds, and any other sign stays at 0.1.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Endless {
    public class BlinkImage : MonoBehaviour {
        public float interval = 0.2f;       // 速度

		public int ZODIAC_NUMBER;

        ZodiacBuyControl m_zodiacBuyControl;
        Image m_image;       // 参照するImageコンポーネント

        private bool fadeflg = false;

        private float nextTime;
        private float time = 2.4f;


        void Awake() {
            m_zodiacBuyControl = GameObject.Find("HomeFrontCanvas").GetComponent<ZodiacBuyControl>();
            m_image = transform.GetComponent<Image>();
            nextTime = Time.time;
        }


        void Start() {
        }


        void Update() {
			if(m_zodiacBuyControl.CheckBoughtZodiac(ZODIAC_NUMBER)){
				Color col = m_image.color;
				col.a = 1f;
				m_image.color = col;
			}
			else if (m_zodiacBuyControl.CheckCanBuyZodiac(ZODIAC_NUMBER)) {
				Color col = m_image.color;
				if (Time.time > nextTime) {
					// Any alpha other than 0.3, including 1 from the bought state, moves to 0.3
					// first.
					if (col.a != 0.3f) {
						col.a = 0.3f;
						m_image.color = col;
					}
					else {
						col.a = 0.1f;
						m_image.color = col;
					}
					// nextTime is advanced from its own schedule rather than from now. If it has
					// fallen behind, the image toggles every frame until it catches up.
					nextTime += interval;
				}
			}
			else {
				Color col = m_image.color;
				col.a = 0.1f;
				m_image.color = col;
			}
        }
    }
}
