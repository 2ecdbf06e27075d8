/*
 * Drives the title's front menu and plays the opening jingle. Each mode button logs a Flurry event
 * and hands a scene name and two music tracks to one shared routine. That routine starts the
 * music, plays a tap sound and loads the scene through a fade, signing in to the social play
 * service first if it is not yet initialised. A quit button opens a Yes/No dialog.
 */
using UnityEngine;
using Endless;

namespace Title
{
	public class FrontCanvasControl : MonoBehaviour
	{
		string m_nextSceneName;
		private AdMobManager m_AdmobManager = null;
		private static bool isFirst = true;

		void CheckFirst() {
			isFirst = false;
		}

		public void Start()
		{
			// 起動音再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play("opening", false, false, 1.0f);

			// Throws if the scene has no AdMobManager, because FindObjectOfType then returns null.
			m_AdmobManager = GameObject.FindObjectOfType<AdMobManager>().GetComponent<AdMobManager>();
			CheckFirst();
		}
	
		private void InitNextScene(string sceneName, string bgmName, string rhythmName)
		{
			HideTitleBanner();
			m_nextSceneName = sceneName;

			SingletonMonoBehaviour<SoundManager>.Instance.Play(bgmName, true, false, 1.0f);
			// The rhythm track starts looping alongside the music at volume 0.
			SingletonMonoBehaviour<SoundManager>.Instance.Play(rhythmName, true, false, 0);
			// 効果音再生(ボタンのタップ音)
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button", false, false, 1.0f);

			// The scene is not loaded until sign-in finishes, because LoadNextScene is passed as
			// the callback. LoadNextScene reads m_nextSceneName, which is why the name is stored
			// first.
			if(!SocialPlayManager.Instance.IsInit) {
				SocialPlayManager.Instance.Authenticate(LoadNextScene);
			} else {
				LoadNextScene();
			}
		}

		public void HideTitleBanner() {
		}

		private void LoadNextScene()
		{
			// 遷移フェード処理
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel(m_nextSceneName, 0.4f, 0);
		}

		public void OnStartClassic()
		{
			// 解析用
			FlurryManager.logEvent("Top_Classic_Tap");

			InitNextScene("MainClassic", "BGM", "BGMRhythm");
		}

		public void OnStartEndress()
		{
			// 解析用
			FlurryManager.logEvent("Top_Plus_Tap");

			InitNextScene("MainEndress", "endlessBGM", "endlessBGMRhythm");
		}

		public void OnStartMultiplayer()
		{
			// 解析用
			FlurryManager.logEvent("Top_Multi_Tap");

			// 通信
			PhotonNetwork.isMessageQueueRunning = false;
			
			InitNextScene("MainMultiplayer", "endlessBGM", "endlessBGMRhythm");
		}

		public void ShowGameEndConfirmDialog()
		{
			DialogManager.Instance.SetLabel("Yes", "No", "OK") ;
			int dialogId = DialogManager.Instance.ShowSelectDialog("Quit game?", (bool result) => {
				// 最終的に選ばれたボタンの判定
				if(result){
					// Yesだった場合の処理
					Application.Quit();
				}
			});
		}
	}
}
