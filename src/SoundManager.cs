/*
 * Plays the game's sounds by name. The clips are set in the Inspector; each name gets its own
 * AudioSource on this object, so a looping track can later be stopped or faded by the same name.
 * Only one SoundManager survives scene loads, like Util.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : SingletonMonoBehaviour<SoundManager>
{
	public AudioClip[] m_clips;
	public float m_fadeTime = 1.0f;

	private Dictionary<string, AudioSource> m_sources = new Dictionary<string, AudioSource>();

	void Awake()
	{
		if( this != SingletonMonoBehaviour<SoundManager>.Instance )
		{
			Destroy( this );
			Destroy( this.gameObject );
			return;
		}
		DontDestroyOnLoad( this.gameObject );
	}

	private AudioSource GetSource(string name)
	{
		AudioSource source;
		if (!m_sources.TryGetValue(name, out source))
		{
			foreach (AudioClip clip in m_clips)
			{
				if (clip != null && clip.name == name)
				{
					source = gameObject.AddComponent<AudioSource>();
					source.clip = clip;
					m_sources.Add(name, source);
					break;
				}
			}
		}
		return source;
	}

	public void Play(string name, bool loop = false, bool fadeIn = false, float volume = 1.0f)
	{
		AudioSource source = GetSource(name);
		if (source == null)
		{
			print("sound not found: " + name);
			return;
		}
		StopCoroutine("Fade" + name);
		source.loop = loop;
		source.volume = fadeIn ? 0 : volume;
		source.Play();
		if (fadeIn)
		{
			FadeIn(name);
		}
	}

	public void Stop(string name, bool fadeOut = false)
	{
		AudioSource source = GetSource(name);
		if (source == null)
		{
			return;
		}
		if (fadeOut)
		{
			StartCoroutine(Fade(source, 0, true));
		}
		else
		{
			source.Stop();
		}
	}

	public void FadeIn(string name)
	{
		AudioSource source = GetSource(name);
		if (source != null)
		{
			StartCoroutine(Fade(source, 1.0f, false));
		}
	}

	public void FadeOut(string name)
	{
		AudioSource source = GetSource(name);
		if (source != null)
		{
			StartCoroutine(Fade(source, 0, false));
		}
	}

	// Moves the volume to the target over m_fadeTime, then stops the source if asked.
	private IEnumerator Fade(AudioSource source, float target, bool stop)
	{
		print("[sound] fade " + source.clip.name + " to " + target);
		float start = source.volume;
		float startTime = Time.time;
		while (Time.time - startTime < m_fadeTime)
		{
			source.volume = Mathf.Lerp(start, target, (Time.time - startTime) / m_fadeTime);
			yield return null;
		}
		source.volume = target;
		if (stop)
		{
			source.Stop();
		}
	}
}
