/*
 * The blink beside the constellation button (GameControl.blinkEffect). While a new constellation
 * has not been looked at yet (PlayerPrefs BlinkFlag is 1), StartBlink makes its renderer blink on
 * the map; StopBlink hides it. GUIControl calls StopBlink on every GUI event and StartBlink while
 * the map is shown, so the last call of a frame decides.
 */
using UnityEngine;

namespace Classic {
	public class BlinkEffect : MonoBehaviour {
		public float interval = 0.5f;

		private bool m_blink = false;

		public void StartBlink() {
			m_blink = PlayerPrefs.GetInt("BlinkFlag") == 1;
		}

		public void StopBlink() {
			m_blink = false;
		}

		void Update() {
			renderer.enabled = m_blink && (int)(Time.time / interval) % 2 == 0;
		}
	}
}
