/*
 * Fades a CanvasGroup in or out over a set time. The fade runs on its own at Start according to
 * two Inspector flags, or when another script runs the public coroutines. Alpha reads and writes
 * the group's alpha directly.
 */
using UnityEngine;
using System.Collections;
using Title;

public class CanvasGroupFade : MonoBehaviour {

	public bool m_startWithFadeIn = false;
	public bool m_startWithFadeOut = false;
	public float m_fadeTime = 0;

	private CanvasGroup m_canvasGroup;

	// Use this for initialization
	void Awake () {
		m_canvasGroup = GetComponent<CanvasGroup>();
	}

	// Use this for initialization
	void Start () {
		if (m_startWithFadeIn)
		{
			StartCoroutine("FadeIn", m_fadeTime);
		}
		
		if (m_startWithFadeOut) {
			StartCoroutine("FadeOut", m_fadeTime);
		}
	}

	public float Alpha
	{
		get { return m_canvasGroup.alpha; }
		set { m_canvasGroup.alpha = value; }
	}

	public IEnumerator FadeIn(float time)
	{
		while (m_canvasGroup.alpha < 1.0f) 
		{
			m_canvasGroup.alpha += Time.deltaTime / time;
			yield return null;
		}
	}

	public IEnumerator FadeOut(float time)
	{
		float currentAlpha = m_canvasGroup.alpha;
		while (m_canvasGroup.alpha > 0.0f) 
		{
			// Each step is scaled by the starting alpha, so a fade-out takes about `time` seconds
			// from any start. From 0.5 with a time of 1, alpha drops 0.5 per second. At alpha 0
			// the loop never runs.
			m_canvasGroup.alpha -= currentAlpha * Time.deltaTime / time;
			yield return null;
		}
	}

}
