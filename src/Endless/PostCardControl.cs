/*
 * Moves from the home screen into the game view for postcards. OnPostCardView fades out the home
 * canvases and waits for the camera to reach the map's start position over two seconds. It then
 * narrows the view, starts forward camera movement, fills the box items and fades the game canvas
 * in. Awake caches the controllers and tagged canvas groups this sequence uses, so those objects
 * and tags must exist when it runs.
 */
using UnityEngine;
using System.Collections;

namespace Endless
{
	public class PostCardControl : MonoBehaviour {

		private CameraControl m_cameraControl;
		private MapControl m_mapControl;
		private HomeFrontCanvasControl m_homeFrontControl;
		private GameFrontCanvasControl m_gameFrontControl;
		private GameEndFrontCanvasControl m_gameEndFrontControl;
		private CanvasGroupFade m_homeFrontGroup;
		private CanvasGroupFade m_homeBackGroup;
		private CanvasGroupFade m_gameFrontGroup;
		private CanvasGroupFade m_gameEndFrontGroup;
		void Awake () {

			m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
			m_cameraControl = Camera.main.gameObject.GetComponent<CameraControl>();
			m_homeFrontControl = GameObject.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>();
			m_gameFrontControl = GameObject.Find("GameFrontCanvas").GetComponent<GameFrontCanvasControl>();
			m_gameEndFrontControl = GameObject.Find("GameEndFrontCanvas").GetComponent<GameEndFrontCanvasControl>();

		m_homeFrontGroup = GameObject.FindWithTag("HomeFront").GetComponent<CanvasGroupFade>();
		m_homeBackGroup = GameObject.FindWithTag("HomeBack").GetComponent<CanvasGroupFade>();
		m_gameFrontGroup = GameObject.FindWithTag("GameFront").GetComponent<CanvasGroupFade>();
		m_gameEndFrontGroup = GameObject.FindWithTag("GameEndFront").GetComponent<CanvasGroupFade>();
		}
	

	
		IEnumerator OnPostCardView() {
			HomeFadeOut();

			// Yielding on the camera's coroutine holds the rest of the sequence until the move
			// finishes.
			yield return m_cameraControl.StartCoroutine(m_cameraControl.MoveTo(m_mapControl.StartPosition(), m_mapControl.StartCameraRotation(), 2.0f));
			Camera.main.fieldOfView = GameControl.STAGE_FIELD_OF_VIEW;

			// The forward vector (0,0,1) rotated by the map's start rotation gives the direction
			// MoveFor receives.
			m_cameraControl.StartCoroutine("MoveFor", m_mapControl.StartRotation() * new Vector3(0, 0, 1));

			m_gameFrontControl.SetBoxItems();
			PostCardFadeIn();
		}

		void HomeFadeOut () {

			m_homeFrontGroup.StartCoroutine("FadeOut", 1);
			m_homeBackGroup.StartCoroutine("FadeOut", 1);

			Transform kira = m_homeBackGroup.transform.FindChild("Cube");
			
			if (kira != null) {
				iTween.FadeTo(kira.gameObject, iTween.Hash("a", 0, "time", 2f));
			}
		}

		void PostCardFadeIn () {

			//画面遷移
			m_homeFrontGroup.gameObject.SetActive(false);
			m_homeBackGroup.gameObject.SetActive(false);
		// Alpha is set to 0 before activation so the group fades in from fully transparent rather
		// than appearing at once.
		m_gameFrontGroup.Alpha = 0;
		m_gameFrontGroup.gameObject.SetActive(true);
		m_gameFrontGroup.StartCoroutine("FadeIn", 1);

		}
	}
}
