/*
 * Runs the title's settings overlay and tracks which page is open. Opening settings hides every
 * child of the UICamera object and both title canvases, and shows the settings group; pressing the
 * same button again restores them. From settings the user can open the credits scroll view, open
 * the premium store or privacy policy page in the browser, or sign out. The logout button is shown
 * only while the user is signed in.
 */
using UnityEngine;

namespace Title
{
	public class SettingCanvasContorol : MonoBehaviour
	{
		[System.Serializable]
		public enum GameStatus
		{
			STAT_NULL,
			STAT_SETTING,
			STAT_CREDIT,
		};
		
		public SettingCanvasContorol.GameStatus m_status;
		
		private GameObject m_canvasGroup;
		private Canvas	m_titleBackCanvas;
		private Canvas 	m_titleFrontCanvas;
		private GameObject	m_uiCamera;
		private GameObject	m_scrollView;
		private bool showflg;
		
		private void Awake()
		{
			showflg = false;
			// The GameObject.Find lookups below only see active objects. TitleFrontCanvas,
			// TitleBackCanvas, UICamera and PremiumButton must therefore be active when Awake
			// runs, or the chained calls throw.
			m_canvasGroup = transform.Find("CanvasGroup").gameObject;
			m_titleBackCanvas 	= GameObject.Find("TitleBackCanvas").GetComponent<Canvas>();
			m_titleFrontCanvas 	= GameObject.Find("TitleFrontCanvas").GetComponent<Canvas>();
			m_uiCamera				= GameObject.Find("UICamera").gameObject;
			m_scrollView		= transform.Find("ScrollView").gameObject;
			GameObject.Find("PremiumButton").SetActive(false);
		}

		public void Start()
		{
			if(SocialPlayManager.Instance.IsGPSLogin) {
				GameObject.Find("Logout").SetActive(true);
			} else {
				GameObject.Find("Logout").SetActive(false);
			}
			this.m_canvasGroup.SetActive(false);
			this.m_status = SettingCanvasContorol.GameStatus.STAT_NULL;
		}
	
		public void OnSetting()
		{
			// SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
			
			int childrenCount = m_uiCamera.transform.childCount;
			Transform child;
			if(showflg) {
				this.m_status = SettingCanvasContorol.GameStatus.STAT_NULL;
				showflg = false;
				for(int i=0; i < childrenCount; i++) {
					child = m_uiCamera.transform.GetChild(i);
					child.gameObject.SetActive(true);
				}
				m_titleBackCanvas.enabled = true;
				m_titleFrontCanvas.enabled = true;
				m_canvasGroup.SetActive(false);
				this.m_scrollView.SetActive(false);
			} else {
				// 解析用
				FlurryManager.logEvent("Top_Setting_Tap");

				this.m_status = SettingCanvasContorol.GameStatus.STAT_SETTING;
				showflg = true;
				// The loop covers every direct child of the UICamera object, so anything parented
				// there stays hidden while settings are open.
				for(int i=0; i < childrenCount; i++) {
					child = m_uiCamera.transform.GetChild(i);
					child.gameObject.SetActive(false);
				}
				m_titleBackCanvas.enabled = false;
				m_titleFrontCanvas.enabled = false;
				m_canvasGroup.SetActive(true);
				this.m_scrollView.SetActive(false);
			}
		}
		
		public void OnStorePopup()
		{
			// 解析用
			FlurryManager.logEvent("Premium_Clasic");

			//SE PLAY	
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
			// ストアページへ飛ばすためのURLを決定
			string url = SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL;
			Application.OpenURL(url);
		}
		
		public void OnCredit()
		{
			this.m_status = SettingCanvasContorol.GameStatus.STAT_CREDIT;
			//SE PLAY	
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
			
			// Clearing showflg makes the next settings press take the opening branch. That press
			// hides the credits and shows the settings group again, while the title canvases and
			// UICamera children stay hidden.
			showflg = false;
			m_canvasGroup.SetActive(false);
			this.m_scrollView.SetActive(true);
		}
		
		public void OnCommercialCode()
		{
			//SE PLAY	
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
		}
		
		public void OnPrivacyPolicy()
		{
			//SE PLAY	
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
			
			// プライバシーポリシーのURLを決定
			string url = SingletonMonoBehaviour<Util>.Instance.PRIVACY_POLICY_URL;
			Application.OpenURL(url);
		}
	
		public void OnLogout()
		{
			//SE PLAY	
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
			
			SocialPlayManager.Instance.SignOut();
			// Hides the logout button right after sign-out, matching the login check made in
			// Start.
			GameObject.Find("Logout").SetActive(false);
		}
		
		public SettingCanvasContorol.GameStatus Status {
			get {
				return this.m_status;
			}
		}
	}
}
