/*
 * Opens a zodiac sign when the player taps its image on the home screen: a tap is cast as a ray
 * from the main camera, and the first image it hits (the one with a ZodiacButton) shows its sign.
 * throwRayCast is off while the sign dialog or a postcard is open.
 */
using UnityEngine;

public class RayCasterForZodiacImages : MonoBehaviour {

	public static bool throwRayCast = true;

	void Update () {
		if (!throwRayCast || !Input.GetMouseButtonUp(0)) {
			return;
		}
		RaycastHit hit;
		if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 2000f)) {
			ZodiacButton zodiac = hit.collider.GetComponent<ZodiacButton>();
			if (zodiac != null) {
				zodiac.showZodiacImage();
			}
		}
	}
}
