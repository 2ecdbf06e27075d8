/*
 * Handles the multiplayer home screen's buttons: each public handler plays a sound and then
 * forwards the request to a cached controller, the sound or fade manager, the social play manager
 * or a dialog. Awake must run before any handler. It fetches most controllers from the main
 * camera, ItemControl from this object and GameFrontCanvasControl from the object named
 * GameFrontCanvas, then schedules the play button to appear. The premium handlers log one event on
 * opening the dialog and open the store page only when the answer is yes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MiniJSON;

namespace Multiplayer
{
	public class HomeFrontCanvasControl : MonoBehaviour
	{	
		private const string ZONE_KEY="V4VCZone1";
		private const string ZONE_KEY2="V4VCZone2";
		private const string ZONE_KEY3="V4VCZone3";
		private GameControl m_gameControl;
		private MapControl m_mapControl;
		private CoinControl m_coinControl;
		private ItemControl m_itemControl;
		private GameNetHandle m_gameNetHandle;
		private ScoreControl m_scoreControl;
		private GameFrontCanvasControl m_gameFrontCanvasControl;
		private ADCAdManager m_ADCAdManager;
		public GameObject PlayButton;
		public Button [] homeFrontButtons;
		
		public void Awake ()
		{
			m_mapControl = Camera.main.gameObject.GetComponent<MapControl> ();
			m_gameControl = Camera.main.gameObject.GetComponent<GameControl> ();
			m_coinControl = Camera.main.gameObject.GetComponent<CoinControl> ();
			m_itemControl = this.gameObject.GetComponent<ItemControl> ();
			m_gameNetHandle=Camera.main.gameObject.GetComponent<GameNetHandle> ();
			m_scoreControl = Camera.main.gameObject.GetComponent<ScoreControl> ();
			
			// GameObject.Find returns null when no active object has this name, so the chained
			// GetComponent would throw here.
			m_gameFrontCanvasControl = GameObject.Find ("GameFrontCanvas").GetComponent<GameFrontCanvasControl> ();
			
			// The coroutine is started by name, so the string must match the method; the play
			// button appears after one second of scaled time.
			StartCoroutine ("WaitPlayButton");						
		}	
		
		public void OnPlayGame ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button");
			// Stage is reset to 0 before the stage coroutine starts. Because the coroutine runs on
			// GameControl, its lifetime follows that component rather than this canvas.
			m_mapControl.Stage = 0;
			m_gameControl.StartCoroutine ("OnStageStart");
			m_gameFrontCanvasControl.CubeUICheck = true;
		}
		
		public void OnTitleBack ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop ("endlessBGM", true);
			SingletonMonoBehaviour<SoundManager>.Instance.Stop ("endlessBGMRhythm", true);
			// Both BGM tracks are stopped before the 0.4-second fade to the Title scene.
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel ("Title", 0.4f);
		}
	
		public void OnLeaderBoardTime ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button");
			// Leaderboard 1 is opened here and leaderboard 2 by OnLeaderBoardGP.
			SocialPlayManager.Instance.ShowLeaderBoardUI(1);
		}
	
		public void OnLeaderBoardGP ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button");
			SocialPlayManager.Instance.ShowLeaderBoardUI(2);				
		}
		
		public void OnAchievement ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("button");
			SocialPlayManager.Instance.ShowAchievementsUI();			
		}
		
		public IEnumerator WaitPlayButton()
		{
			yield return new WaitForSeconds(1f);
			PlayButton.SetActive(true);			
		}
		
		public void OnItemSet0 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			// The slot handlers pass their own index, 0 to 2, to DeleteItem.
			m_itemControl.DeleteItem (0);
		}

		public void OnItemSet1 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			m_itemControl.DeleteItem (1);
		}
		public void OnItemSet2 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			m_itemControl.DeleteItem (2);
		}
		public void OnItem0 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			// The selection handlers pass one more than their suffix, so OnItem0 selects 1 and
			// OnItem2 selects 3, unlike the 0-based indices given to DeleteItem.
			m_itemControl.SelectItem (1);
		}		

		public void OnItem1 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			m_itemControl.SelectItem (2);
		}		

		public void OnItem2 ()
		{
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			m_itemControl.SelectItem (3);
		}
		
		public void OnPremium1 ()
		{
			FlurryManager.logEvent ("Premium_Multi_Show_Decrease");
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			DialogManager.Instance.SetLabel ("Yes", "No", "OK");
			// The callback receives the dialog result; only a yes logs the second event and opens
			// the store URL.
			DialogManager.Instance.ShowSelectDialog ("Get Premium Version!!", 	delegate (bool result) {

				if(result){
					FlurryManager.logEvent ("Premium_Multi_View_Decrease");
					string url = SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL;
					Application.OpenURL(url);
				}
			});
		}
			
		public void OnPremium2 ()
		{
			FlurryManager.logEvent ("Premium_Multi_Show_Meteor");
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("tap");
			DialogManager.Instance.SetLabel ("Yes", "No", "OK");
			DialogManager.Instance.ShowSelectDialog ("Get Premium Version!!", 	delegate (bool result) {
				
				if(result){
					FlurryManager.logEvent ("Premium_Multi_View_Meteor");
					string url = SingletonMonoBehaviour<Util>.Instance.PREMIUM_STORE_URL;
					Application.OpenURL(url);
				}
			});
		}
		
		public void ButtonsMakeUnable ()
		{
			foreach(Button button in homeFrontButtons) {
				// Disabling the Button component rather than its GameObject keeps each button on
				// screen while it stops handling clicks. ButtonsMakeAble reverses this for the
				// same array.
				button.enabled = false;
			}
		}
			
		public void ButtonsMakeAble ()
		{
			foreach(Button button in homeFrontButtons) {
				button.enabled = true;
			}
		}
	}
}
