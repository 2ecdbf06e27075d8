/*
 * Runs the in-game overlay. Awake caches the pause group, the fever banner, the postcard widgets,
 * the scene controllers and one SetBox slot per item box. SetBoxItems then fills each slot with
 * the prefab of the item stored in ItemControl. Tapping a box uses its item, greys the boxes and
 * disables every item button, and a coroutine restores them after a delay that depends on the
 * item; the fever banner does the same for its own duration. The pause, resume, home and give-up
 * buttons steer Time.timeScale and GameControl's flags and coroutines. The postcard methods toggle
 * the postcard buttons, name and canvas, and share the chosen card number between calls.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Endless
{
	public class GameFrontCanvasControl : MonoBehaviour
	{
		//------------------- 参照体
		private GameObject m_pauseGO;
		private GameObject m_feverStartGO;
		private GameObject m_postCardButton;
		private GameObject m_postCardShareButton;
		private GameObject m_postCardName;
		private PostCardNameControl m_postCardNameControl;
		private GameObject m_postCardCanvas;
		private PostCardCanvasControl m_postCardControl;
		private GameObject m_soundManager;
		private GameControl m_gameControl;
		private InputControl m_inputControl;
		private MapControl m_mapControl;
		private ItemControl m_itemControl;
		private ComboControl m_comboControl;
		/// <summary>
		/// One SetBox child of the GameFront-tagged object per slot, indexed 0 to ITEM_SET_MAX - 1;
		/// item prefabs are parented under these.
		/// </summary>
		private GameObject[] m_boxGO;
		
		/// <summary>
		/// Written by OnPostCardName and read by OnPostCardCanvas, so the name must be shown before
		/// the canvas opens; OffPostCardName resets it to 0.
		/// </summary>
		private int postCardNum;
		/// <summary>
		/// Set by OnPostCardCanvas and cleared by OffPostCardCanvas.
		/// </summary>
		public bool isPostCardShowing;

		private FadeGroupBackControl m_fadeGroupBackControl;

		void Awake()
		{
			m_pauseGO = transform.Find ("PauseGroup").gameObject;
			m_feverStartGO = transform.Find ("FeverStart").gameObject;
			m_postCardButton = transform.Find ("PostCardButton").gameObject;
			m_postCardShareButton = transform.Find ("PostCardShareButton").gameObject;
			m_postCardName = transform.Find ("PostCardName").gameObject;
			m_postCardNameControl = m_postCardName.GetComponent<PostCardNameControl> ();
			m_postCardCanvas = transform.Find ("PostCardCanvas").gameObject;
			m_postCardControl = m_postCardCanvas.GetComponent<PostCardCanvasControl> ();

			m_soundManager = GameObject.Find ("SoundManager");
			m_mapControl = Camera.main.GetComponent<MapControl>();
			m_gameControl = Camera.main.GetComponent<GameControl>();
			m_inputControl = Camera.main.GetComponent<InputControl>();
			m_comboControl = Camera.main.GetComponent<ComboControl>();
			m_fadeGroupBackControl = FindObjectOfType<FadeGroupBackControl>().GetComponent<FadeGroupBackControl>();

			GameObject homeFrontCanvasGO = GameObject.Find("HomeFrontCanvas");
			m_itemControl = homeFrontCanvasGO.GetComponent<ItemControl>();

			GameObject gameFrontGO = GameObject.FindGameObjectWithTag("GameFront");
			// Needs children named SetBox0 through SetBox(ITEM_SET_MAX-1) under the GameFront
			// object; a missing one makes Awake throw here.
			m_boxGO = new GameObject[ItemControl.ITEM_SET_MAX];
			for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++) {
				m_boxGO[i] = gameFrontGO.transform.Find("SetBox"+i).gameObject;
			}
		}

		/// <summary>
		/// Pausing the app only flags the FadeManager. Coming back mid-run (STAT_GAME) opens the
		/// pause menu through OnStopButton, so play resumes paused rather than running.
		/// </summary>
		void OnApplicationPause(bool g_pauseStatus) {
			if (g_pauseStatus == true)
			{
				// 一時停止
				SingletonMonoBehaviour<FadeManager>.Instance.Paused = true;
			}
			else {
				if (m_gameControl.Status == GameControl.GameStatus.STAT_GAME) {
					OnStopButton ();
				}
			}
			
		}

		/// <summary>
		/// For each slot, it first clears what the previous call placed. It then instantiates the
		/// stored item's prefab at the slot, or dims the slot's FadeGroup image to 0.2 alpha when
		/// the id is 0 or below. At the end, every item button is made interactable.
		/// </summary>
		public void SetBoxItems() {
			for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++) {

				//------- 前回にボックスにセットしたアイテムが残っている場合は削除
				DestroyBoxItem(i);

				Transform tmpBoxTrans = m_boxGO[i].transform;

				int itemId = m_itemControl.GetBoxItemId (i);

				if (itemId > 0) {
					//------- アイテムセット
					GameObject itemGO = Instantiate(m_itemControl.GetItemPrefab(itemId)) as GameObject;
					itemGO.transform.position = tmpBoxTrans.position;
					itemGO.transform.SetParent (tmpBoxTrans);
					NoItemBoxAlpha(i,1.0f);
				} else {
					//------- アイテム無し
					NoItemBoxAlpha(i,0.2f);
				}
			}
			SetActiveButton (true);
		}

		/// <summary>
		/// Destroy is deferred to the end of the frame, so the children are still present, and
		/// still visited by a foreach, until then.
		/// </summary>
		private void DestroyBoxItem(int boxId) {
			foreach (Transform n in m_boxGO[boxId].transform){
				Destroy(n.gameObject);
			}
		}

		/// <summary>
		/// Works on FadeGroup/SetBoxN under this canvas, not on the m_boxGO slot that holds the
		/// item prefab.
		/// </summary>
		private void NoItemBoxAlpha(int id, float alpha) {
            Transform tmpGO = transform.Find("FadeGroup").Find("SetBox" + id.ToString());
			Image tmpImg = tmpGO.GetComponent <Image>();
			Color tmpColor = tmpImg.color;
			tmpColor.a = alpha;
			tmpImg.color = tmpColor;
		}

		/// <summary>
		/// Empties the slot both visually and in ItemControl right after starting the effect. An
		/// empty slot (id 0 or below) skips the effect but still runs NoUseItem with its id, which
		/// maps to no wait.
		/// </summary>
		private void UseBoxItem(int boxId) {
			
			int itemId = m_itemControl.GetBoxItemId (boxId);
			if (itemId > 0) {

				m_itemControl.StartEffect(itemId);
				
				//------- 誤タップ防止
				m_inputControl.IgnoreUp = true;
				StartCoroutine("NoUseItem",itemId);
				
				DestroyBoxItem(boxId);
				m_itemControl.ClearBoxItemId(boxId);

				// Ids 1 to 4 each log their own analytics event; other ids log nothing.
				if (itemId == 1) {
					FlurryManager.logEvent ("Plus_Use_Skip");
				}
				else if (itemId == 2) {
					FlurryManager.logEvent ("Plus_Use_Stop");
				}
				else if (itemId == 3) {
					FlurryManager.logEvent ("Plus_Use_Decrease");
				}
				else if (itemId == 4) {
					FlurryManager.logEvent ("Plus_Use_Meteor");
				}

			} else {
				StartCoroutine("NoUseItem",itemId);
			}
		}

		/// <summary>
		/// Logs one purchase event per filled slot, using the same id-to-event mapping as
		/// UseBoxItem.
		/// </summary>
		public void FlurryCheckBoxItem() {
			for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++) {
				int itemId = m_itemControl.GetBoxItemId (i);

				if (itemId == 1) {
					FlurryManager.logEvent ("Plus_Buy_Skip");
				}
				else if (itemId == 2) {
					FlurryManager.logEvent ("Plus_Buy_Stop");
				}
				else if (itemId == 3) {
					FlurryManager.logEvent ("Plus_Buy_Decrease");
				}
				else if (itemId == 4) {
					FlurryManager.logEvent ("Plus_Buy_Meteor");
				}
			}
		}
		
		/// <summary>
		/// The dimming runs at once inside StartCoroutine, then a per-item wait follows: 0.2 s for
		/// id 1, 5 s for 2, 1.2 s for 3, 2.7 s for 4, and none otherwise. WaitForSeconds yields at
		/// least one frame even at 0, so the re-enable always lands after the caller's
		/// SetActiveButton(false). Because the wait uses scaled time, it also stops while the game
		/// is paused.
		/// </summary>
		public IEnumerator NoUseItem(int id) {
			
			UseItemAlpha (0.2f);
			
			float sleepTime = 0.0f;
			switch (id) {
			case 0:
				sleepTime = 0.0f;
				break;
			case 1:
				sleepTime = 0.2f;
				break;
			case 2:
				sleepTime = 5.0f;
				break;
			case 3:
				sleepTime = 1.2f;
				break;
			case 4:
				sleepTime = 2.7f;
				break;
			default:
				sleepTime = 0.0f;
				break;
			}
			yield return new WaitForSeconds (sleepTime);
			
			UseItemAlpha (1.0f);
			UseItemButtn();
		}
		
		/// <summary>
		/// Keeps the boxes greyed for 12.5 s, or 13.3 s while the FeverTutorial pref is 0, which is
		/// also what GetInt returns when the key was never saved. The later UseItemAlpha(1.0f)
		/// still yields 0.2 if fever is active at that moment.
		/// </summary>
		public IEnumerator FeverStartEffect() {

			m_feverStartGO.SetActive(true);

			UseItemAlpha (0.2f);
			if (PlayerPrefs.GetInt ("FeverTutorial") == 0) {
				yield return new WaitForSeconds (0.8f);
			}
			yield return new WaitForSeconds (12.5f);

			m_feverStartGO.SetActive(false);
			UseItemAlpha (1.0f);
			
			UseItemButtn();
		}

		/// <summary>
		/// During fever, every requested alpha becomes 0.2. For each box, the box image and its
		/// first child's Image take the alpha. When the box has no child, or the first child has no
		/// Image, the box image is held at 0.2 instead, so an empty box stays dim even on a restore
		/// to 1.0.
		/// </summary>
		private void UseItemAlpha(float alpha) {
			if(m_comboControl.IsFever ()){
				alpha = 0.2f;
			}

			for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++) {
                Transform tmpGO = transform.Find("FadeGroup").Find("SetBox" + i.ToString());
                Image tmpImg = tmpGO.GetComponent<Image>();
				Color tmpColor = tmpImg.color;
				tmpColor.a = alpha;
				tmpImg.color = tmpColor;

				Image tmpImg2 = null;
				foreach (Transform n in tmpGO){
					tmpImg2 = n.GetComponent<Image>();
					break;
				}
				if(tmpImg2 != null){
					Color tmpColor2 = tmpImg2.color;
					tmpColor2.a = alpha;
					tmpImg2.color = tmpColor2;
				}else {
					Color tmpColor2 = tmpImg.color;
					tmpColor2.a = 0.2f;
					tmpImg.color = tmpColor2;
				}

			}
		}
		
		/// <summary>
		/// Re-enables only the boxes whose first child carries an Image, so empty boxes stay
		/// non-interactable after SetActiveButton(false).
		/// </summary>
		private void UseItemButtn() {
			for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++) {
                Transform tmpGO = transform.Find("FadeGroup").Find("SetBox" + i.ToString());

				Image tmpImg2 = null;
				foreach (Transform n in tmpGO){
					tmpImg2 = n.GetComponent<Image>();
					break;
				}
				if(tmpImg2 != null){
					SetActiveButtonById(i);
				}

			}
		}
		
		//------------------- ボタン
		
		public void OnItemUse0() {
			// Ignored while the fever banner is visible or outside STAT_GAME; the three OnItemUse
			// handlers differ only in the slot index they pass.
			if (m_feverStartGO.activeSelf == true || m_gameControl.Status != GameControl.GameStatus.STAT_GAME) {
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			UseBoxItem (0);
			SetActiveButton (false);
		}
		
		public void OnItemUse1() {
			if (m_feverStartGO.activeSelf == true || m_gameControl.Status != GameControl.GameStatus.STAT_GAME) {
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			UseBoxItem (1);
			SetActiveButton (false);
		}
		
		public void OnItemUse2() {
			if (m_feverStartGO.activeSelf == true || m_gameControl.Status != GameControl.GameStatus.STAT_GAME) {
				return;
			}
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			UseBoxItem (2);
			SetActiveButton (false);
		}
		
		
		//------------------- ポーズボタン
		
		public void OnStopButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_pauseGO.SetActive (true);
			m_gameControl.isPose = true;
			// A timeScale of 0 also freezes scaled waits, so the item and fever coroutines pause
			// along with the game.
			Time.timeScale = 0.0f;
		}
		
		public void OnHomeButton() {
			// timeScale is global and survives a scene load, so it is reset to 1 before leaving;
			// otherwise the title scene would start frozen when this is reached from the pause
			// menu.
			Time.timeScale = 1.0f;
			SingletonMonoBehaviour<SoundManager>.Instance.Play("button");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGM");
			SingletonMonoBehaviour<SoundManager>.Instance.Stop("endlessBGMRhythm");
			SingletonMonoBehaviour<FadeManager>.Instance.LoadLevel("Title",0.4f);
		}
		
		public void OnPlayButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_pauseGO.SetActive (false);
			Time.timeScale = 1.0f;
			m_gameControl.isPose = false;
		}
		
		public void OnBackButton() {
			// Gives up the run from the pause menu. It unpauses and ends fever before starting
			// OnGameOver, so that coroutine is not started under a timeScale of 0.
			m_gameControl.isPushBackButton = true;
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_pauseGO.SetActive (false);
			m_gameControl.isPose = false;
			Time.timeScale = 1.0f;

			if (m_comboControl.IsFever()) {
				StopFever ();
			}
			
			m_gameControl.StartCoroutine("OnGameOver");
		}

		private void StopFever() {
			m_gameControl.StopFever ();
			// GameObject.Find only returns active objects, so the null check covers a banner that
			// is already hidden.
			GameObject feverStartGO = GameObject.Find("FeverStart");
			if (feverStartGO != null) {
				feverStartGO.SetActive (false);
			}
		}

		public void OnPostCardBackButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_gameControl.StartCoroutine("OnPostCardViewEnd");
			m_fadeGroupBackControl.isPostCardScene = false;
		}

		public void OnPostCardButton(bool flg) {
			m_postCardButton.SetActive (flg);
		}

		public void OnPostCardShareButton(bool flg) {
			m_postCardShareButton.SetActive (flg);
		}



		public void OnPostCardName(int num) {
			postCardNum = num;
			m_postCardName.SetActive (true);
			m_postCardNameControl.ShowName (num);
		}
		public void OffPostCardName() {
			postCardNum = 0;
			m_postCardName.SetActive (false);
			m_postCardNameControl.HideName ();
		}

		/// <summary>
		/// Hides both postcard buttons while the canvas is open, and OffPostCardCanvas shows them
		/// again. The image shown is picked by postCardNum.
		/// </summary>
		public void OnPostCardCanvas() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_postCardButton.SetActive (false);
			m_postCardShareButton.SetActive (false);
			m_postCardCanvas.SetActive (true);
			m_postCardControl.SetPostCardImage(postCardNum);
			isPostCardShowing = true;
		}
		public void OffPostCardCanvas() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_postCardButton.SetActive (true);
			m_postCardShareButton.SetActive (true);
			m_postCardCanvas.SetActive (false);
			isPostCardShowing = false;
		}

		//------------------- 共通
		private void SetActiveButton(bool flg) {
            for (int i = 0; i < ItemControl.ITEM_SET_MAX; i++)
            {
                transform.Find("FadeGroup").Find("ItemSetButton"+i.ToString()).GetComponent<Button>().interactable = flg;
            }
		}
		
		private void SetActiveButtonById(int id) {
            transform.Find("FadeGroup").Find("ItemSetButton"+id.ToString()).GetComponent<Button>().interactable = true;
		}
		
		public void OnFButton() {
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap");
			m_gameControl.StartCoroutine ("OnDebugRotation");
		}
	}
}
