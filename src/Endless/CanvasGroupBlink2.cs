/*
 * Gives the same fade-in-then-pulse effect as CanvasGroupBlink, with a faster curve. Update
 * recomputes the alpha every frame from the time since Awake.
 */
using Title;
using UnityEngine;
using System.Collections;

namespace Endless {

	public class CanvasGroupBlink2: MonoBehaviour
	{
		public float FADE_IN_TIME1 = 4;
		public float FADE_IN_TIME2 = 5;
		public float BLINK_ALPHA = 0.25f;
		private float m_time;

		private CanvasGroup m_canvasGroup;

		private void Awake()
		{
			m_time = Time.time;
			m_canvasGroup = GetComponent<CanvasGroup>();
		}

		private void Start()
		{
			m_canvasGroup.alpha = 0;
		}
	
		private void Update()
		{
			m_canvasGroup.alpha = BlinkAlpha();
		}

		private IEnumerator Blink()
		{
			while(true)
			{
				m_canvasGroup.alpha = BlinkAlpha();
				yield return null;
			}
		}

		private float BlinkAlpha()
		{
			// フェードイン
			if (Time.time - m_time < FADE_IN_TIME1)
				return (Time.time - m_time) / 13.3f;
			// With the defaults, alpha reaches about 0.30 by 4 s, restarts at 0.5 and rises by 1.2
			// per second until 5 s. It then pulses between 0.5 and 1.0 with a period of about 1.26
			// s (2π / 5).
			if (Time.time - m_time < FADE_IN_TIME2)
				return (Time.time - m_time - FADE_IN_TIME1) * 1.2f + 0.5f;
			return Mathf.Sin((Time.time - m_time - 4.9f) * 5.0f) * BLINK_ALPHA + (1 - BLINK_ALPHA);
		}
	}
}
