/*
 * Handles the home panel shown before a run. It starts a run at stage 0, leaves for the title
 * scene, and opens the leaderboard and achievement UIs. Item taps go to ItemControl: box taps
 * remove the item from a slot, and shop taps select item ids 1 to 4. An extra life can be bought
 * or earned with a rewarded video; either way AddLife raises GameControl's life, hides that offer
 * until ReOnItem4 brings it back, and flashes LifeScaleUp for 0.8 seconds. The listed buttons can
 * be switched off and on as a group.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;
namespace Endless
{
    public class HomeFrontCanvasControl : MonoBehaviour
    {
        //------------------- 参照体
        private GameControl m_gameControl;
        private MapControl m_mapControl;
        private ItemControl m_itemControl;
        private CoinControl m_coinControl;
        GameObject rayCasterForZodiacImage;
        public GameObject LifeScaleUp;
        GameObject ItemImage5;
        GameObject ItemButton4;
        /// <summary>
        /// Buttons toggled by ButtonsMakeUnable and ButtonsMakeAble; assigned in the Inspector.
        /// </summary>
        public Button[] homeFrontButtons;
        public GameObject MoviePlayImage;
        GameObject MoviePlay;

        private ADCAdManager m_ADCAdManager;
        private AdMobManager m_AdMobManager;

        private const string ZONE_KEY = "V4VCZone1";
        private const string ZONE_KEY2 = "V4VCZone2";
        private const string ZONE_KEY3 = "V4VCZone3";


        public void Awake()
        {
            m_mapControl = Camera.main.gameObject.GetComponent<MapControl>();
            m_gameControl = Camera.main.gameObject.GetComponent<GameControl>();
            m_itemControl = this.gameObject.GetComponent<ItemControl>();
            m_coinControl = this.gameObject.GetComponent<CoinControl>();
            rayCasterForZodiacImage = GameObject.Find("RayCasterForZodiacImage");
            m_AdMobManager = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
			// GameObject.Find sees only active objects, so ItemImage5, ItemButton4 and MoviePlay
			// must be active in the scene when Awake runs; MoviePlay is hidden right away.
			ItemImage5 = GameObject.Find ("ItemImage5");
			ItemButton4 = GameObject.Find ("ItemButton4");

            m_ADCAdManager = gameObject.GetComponent<ADCAdManager>();

            IsReady_Life();
			Advertisement.Initialize( SingletonMonoBehaviour<Util>.Instance.UNITYADS_ID, false );
			GameObject.Find ("MoviePlay").SetActive (false);

        }

        //------------------- エンドレスモードスタートに繋げる
        public void OnPlayGame()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            rayCasterForZodiacImage.SetActive(false);
            // Stage is set to 0 before OnStageStart is started on GameControl, so every run begun
            // here starts from stage 0.
            m_mapControl.Stage = 0;
            m_gameControl.StartCoroutine("OnStageStart");
        }

        public void OnTitleBack()
        {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGMRhythm");
            SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title", 0.4f);
        }

        public void OnLeaderBoard()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SocialPlayManager.Instance.ShowLeaderBoardUI(0);
        }
        
        public void OnAchievement()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
            SocialPlayManager.Instance.ShowAchievementsUI();
        }

        //------------------- アイテムセット
        public void OnItemSet0()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            // Slot buttons pass their 0-based slot index, while the shop buttons below pass
            // 1-based item ids, which is why OnItem0 sends 1.
            m_itemControl.Unlimited_DeleteItem(0);
        }

        public void OnItemSet1()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_DeleteItem(1);
        }

        public void OnItemSet2()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_DeleteItem(2);
        }

        //------------------- アイテム購入
        public void OnItem0()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_SelectItem(1);
        }

        public void OnItem1()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_SelectItem(2);
        }

        public void OnItem2()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_SelectItem(3);
        }
        
        public void OnItem3()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
            m_itemControl.Unlimited_SelectItem(4);
        }

        public void OnItem4()
        {
            SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");

            AddLife();
        }

        /// <summary>
        /// Hides the life offer so its shop button cannot be tapped again until ReOnItem4 restores
        /// it. LifeScaleUp is shown now and hidden by LifeScaleUpCoroutine 0.8 s later, on scaled
        /// time.
        /// </summary>
        public void AddLife()
        {
            ItemImage5.SetActive(false);
            ItemButton4.SetActive(false);

            m_gameControl.LifeUp();
            LifeScaleUp.SetActive(true);
            StartCoroutine("LifeScaleUpCoroutine");
            FlurryManager.logEvent("Plus_Buy_Life");
        }

		public void ReOnItem4(){

			ItemImage5.SetActive(true);
			ItemButton4.SetActive(true);
		}


        public IEnumerator LifeScaleUpCoroutine()
        {
            yield return new WaitForSeconds(0.8f);
            LifeScaleUp.SetActive(false);

        }

        public bool IsReady_Life()
        {
            // Checks ZONE_KEY, the same zone Show_Life plays.
            return ADCAdManager.IsVideoAvailableByZoneKey(ZONE_KEY);
        }


        public void Show_Life()
        {
            // The result handler is registered per show, and OnVideoFinished removes it before
            // acting, so handlers do not pile up across shows.
            ADCAdManager.AddOnV4VCResultMethod(OnVideoFinished);
            ADCAdManager.ShowVideoAdByZoneKey(ZONE_KEY, false, false);
        }

        public void OnVideoFinished(bool success, string name, int amount)
        {
            ADCAdManager.RemoveOnV4VCResultMethod(OnVideoFinished);
			SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessBGM",true);

			// Only a successful view grants the life; the BGM restarts either way.
			if (success)
				AddLife();
        }

		/// <summary>
		/// Switches the Button components off rather than setting interactable; ButtonsMakeAble
		/// turns each one back on.
		/// </summary>
		public void ButtonsMakeUnable(){
			foreach (Button button in homeFrontButtons) {
				button.enabled = false;
			}
		}

		public void ButtonsMakeAble(){
			foreach (Button button in homeFrontButtons) {
				button.enabled = true;
			}
		}
        


    }
}
