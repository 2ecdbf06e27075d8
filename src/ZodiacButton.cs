/*
 * Button handler that asks the scene's FadeGroupBackControl to show the zodiac set in zodiacNum.
 */
using UnityEngine;

public class ZodiacButton : MonoBehaviour
{


	public int zodiacNum;

	private Endless.FadeGroupBackControl m_fadeGroupBackControl;

	void Awake() {
		m_fadeGroupBackControl = FindObjectOfType<Endless.FadeGroupBackControl>();
	}


	public void showZodiacImage() {

		m_fadeGroupBackControl.ShowZodiac(zodiacNum);

	}

}
