/*
 * Fades this object's sprite in or out over the given seconds; started by name on the stars tagged
 * SingleStarRotate when a postcard opens and closes.
 */
using UnityEngine;
using System.Collections;

public class SpriteFade : MonoBehaviour {

	private SpriteRenderer m_sprite;

	void Awake () {
		m_sprite = GetComponent<SpriteRenderer>();
	}

	public IEnumerator FadeIn(float time) {
		Color tmp = m_sprite.color;
		while (tmp.a < 1) {
			tmp.a = Mathf.Min(1, tmp.a + Time.deltaTime / time);
			m_sprite.color = tmp;
			yield return null;
		}
	}

	public IEnumerator FadeOut(float time) {
		Color tmp = m_sprite.color;
		while (tmp.a > 0) {
			tmp.a = Mathf.Max(0, tmp.a - Time.deltaTime / time);
			m_sprite.color = tmp;
			yield return null;
		}
	}
}
