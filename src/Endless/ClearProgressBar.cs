/*
 * Carries an Inspector-set array of progress sprites and an image field, alongside a SetProgress
 * entry point that takes an integer.
 */
using UnityEngine;

namespace Endless {
	public class ClearProgressBar : MonoBehaviour {

		public Sprite[] progressSprites;
		private UnityEngine.UI.Image m_image;
		
		// Use this for initialization
		void Awake () {
		}
		
		public void SetProgress(int g_value) {
		}
		
	}
}
