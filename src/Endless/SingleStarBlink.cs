/*
 * Makes a sprite blink forever by fading its alpha below 0.1 and back up to 1, each leg changing
 * alpha by 1 per blinkPitch seconds.
 */
using UnityEngine;
using System.Collections;

namespace Endless {
	public class SingleStarBlink : MonoBehaviour {

		private SpriteRenderer starImage;
		public float blinkPitch;

		void Awake () {
			starImage = gameObject.GetComponent<SpriteRenderer>();
		}

		void OnEnable() {
			// Alpha starts at 0.99 so FadeOut's loop condition holds; with blinkPitch 2 it takes
			// about 1.8 s to drop below 0.1.
			starImage.color = new Color(1, 1, 1, 0.99f);
			StartCoroutine(FadeOutIn());
		}

		public IEnumerator FadeIn(float time) {
			Color tmp = starImage.color;
			while (starImage.color.a < 1) {
				tmp.a += Time.deltaTime / time;
				starImage.color = tmp;
				yield return null;
			}
		}

		public IEnumerator FadeOut(float time) {
			Color tmp = starImage.color;
			while (starImage.color.a > 0.1f) {
				tmp.a -= Time.deltaTime / time;
				starImage.color = tmp;
				yield return null;
			}
		}

		public IEnumerator FadeOutIn() {
			while (true) {
				yield return StartCoroutine(FadeOut(blinkPitch));
				yield return StartCoroutine(FadeIn(blinkPitch));
			}
		}

	}
}
