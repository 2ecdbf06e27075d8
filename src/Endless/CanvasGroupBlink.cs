/*
 * Fades a UI group in over the first seconds after it wakes, then makes it pulse for as long as
 * isBlink stays true. A coroutine sets the CanvasGroup alpha every frame from the time elapsed
 * since Awake.
 */
using Title;
using UnityEngine;
using System.Collections;

namespace Endless
{
	public class CanvasGroupBlink: MonoBehaviour
	{
		public float FADE_IN_TIME1 = 4;
		public float FADE_IN_TIME2 = 5;
		public float BLINK_ALPHA = 0.25f;
		private float m_time;
		
		private CanvasGroup m_canvasGroup;
		
		public bool isBlink = false;
		
		private void Awake()
		{
			m_time = Time.time;
			m_canvasGroup = GetComponent<CanvasGroup>();
		}
		
		private void Start()
		{
			m_canvasGroup.alpha = 0;
			isBlink = true;
			StartCoroutine("Blink");
		}
		
		private void Update()
		{
		}
		
		private IEnumerator Blink()
		{
			while(isBlink)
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
			// With the defaults, alpha climbs slowly to about 0.30 at 4 s (4 / 13.3), then rises
			// from 0.3 towards 1.1 by 5 s.
			if (Time.time - m_time < FADE_IN_TIME2)
				return (Time.time - m_time - FADE_IN_TIME1) * 0.8f + 0.3f;
			// After that, alpha swings between 0.5 and 1.0 (0.75 ± 0.25) with a period of about
			// 2.1 s (2π / 3).
			return Mathf.Sin((Time.time - m_time - 4.6f) * 3.0f) * BLINK_ALPHA + (1 - BLINK_ALPHA);
		}
	}
}
