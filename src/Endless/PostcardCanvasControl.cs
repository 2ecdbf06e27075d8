/*
 * Shows a chosen postcard inside a masked frame and shares it through SocialConnector.
 * SetPostCardImage records which entry of shareImages is selected. The share button plays a tap
 * sound and starts the Share coroutine. Share writes that postcard's sprite from Resources to a
 * PNG under persistentDataPath, then passes the text, store URL and file path to the share sheet.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace Endless
{
	public class PostCardCanvasControl : MonoBehaviour {

		private GameObject m_soundManager;

		public shareImage[] shareImages;
		
		/// <summary>
		/// Index into shareImages set by SetPostCardImage; Share and WritePostCardPNGData both read
		/// it, so SetPostCardImage must run before sharing.
		/// </summary>
		private int selectingPostCardNum;

		// Use this for initialization
		void Awake () {

			m_soundManager = GameObject.Find("SoundManager");

		}

		public void OnShareButton () {

			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);

			OnPushShare();

		}
		
		public void OnPushShare() {
			
			StartCoroutine(Share());
			
		}

		public void SetPostCardImage(int postCardNum) {

			Image plusImage = gameObject.transform.FindChild("Mask").transform.FindChild("Content").GetComponent<Image>();
			plusImage.sprite = shareImages[postCardNum].image;
			// The entry's imageYPosition sets the picture's vertical offset inside the mask.
			plusImage.GetComponent<RectTransform>().localPosition = new Vector2(0,shareImages[postCardNum].imageYPosition);
			selectingPostCardNum = postCardNum;
		}

		IEnumerator Share () {
			
			//メッセージを定義
		string shareText = "Present position : "+shareImages[selectingPostCardNum].taurusName+" #CubicTourPlus ";
			//ストアへのURL
			string url = SingletonMonoBehaviour<Util>.Instance.STORE_URL;
			
			WritePostCardPNGData();
			yield return new WaitForEndOfFrame();
				
			//ファイルのフルパス
			string imagePath = Application.persistentDataPath+"/Post"+selectingPostCardNum.ToString()+".png";
				//シェア画面を呼び出します
			SocialConnector.Share(shareText, url, imagePath);
		}


		void WritePostCardPNGData() {

			// The Resources path "Image/Post" plus the number matches the number in the PNG file
			// name, so sprite n is always written to Post n.png.
			Sprite postCardSprite = Resources.Load<Sprite>("Image/Post"+selectingPostCardNum.ToString());


			// テクスチャオブジェクトの変数texを宣言
			Texture2D tex = postCardSprite.texture;

			//  PNGエンコード
			byte[] postcard_PNGData = tex.EncodeToPNG();
			
			// 書き出し。
			System.IO.File.WriteAllBytes(Application.persistentDataPath+"/Post"+selectingPostCardNum.ToString()+".png", postcard_PNGData);

		}

		[System.Serializable]
		public struct shareImage{
			public Sprite image;
			public float imageYPosition;
			public string taurusName;
		}
	}
}
