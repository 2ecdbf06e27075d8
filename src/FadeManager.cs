/*
 * Loads a scene behind a fade: the screen fades out over the interval, the scene loads, and the new
 * scene fades in over the same interval. The fade holds while Paused is set, that is while the app
 * is in the background. Only one FadeManager survives scene loads, like Util.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : SingletonMonoBehaviour<FadeManager>
{
	private float m_fadeAlpha = 0;
	private bool m_isFading = false;
	private bool m_paused = false;

	void Awake()
	{
		if( this != SingletonMonoBehaviour<FadeManager>.Instance )
		{
			Destroy( this );
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this.gameObject );
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (!pauseStatus)
		{
			m_paused = false;
		}
	}

	public bool Paused
	{
		get { return m_paused; }
		set { m_paused = value; }
	}

	public float FadeAlpha
	{
		get { return m_fadeAlpha; }
	}

	public void LoadLevel(string scene, float interval, float delay = 0)
	{
		if (m_isFading)
		{
			return;
		}
		StartCoroutine(TransScene(scene, interval, delay));
	}

	private IEnumerator TransScene(string scene, float interval, float delay)
	{
		m_isFading = true;
		yield return new WaitForSeconds(delay);
		print("[fade] out to " + scene);
		yield return StartCoroutine(Fade(0, 1, interval));
		Application.LoadLevel(scene);
		yield return null;
		yield return StartCoroutine(Fade(1, 0, interval));
		m_isFading = false;
	}

	private IEnumerator Fade(float from, float to, float interval)
	{
		float time = 0;
		while (time < interval)
		{
			if (!m_paused)
			{
				time += Time.deltaTime;
			}
			m_fadeAlpha = Mathf.Lerp(from, to, time / interval);
			yield return null;
		}
		m_fadeAlpha = to;
	}
}
