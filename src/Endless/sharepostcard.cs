/*
 * Shares a screenshot to social networks. A button press plays a tap sound and starts a coroutine.
 * The coroutine waits for the frame to finish rendering, reads a square from the screen and saves
 * it as a PNG in the app's persistent data folder. It then passes that file, a text and the store
 * link to SocialConnector.Share.
 */
using UnityEngine;
using System.Collections;
using System.IO;

namespace Endless
{
	// ツイッター
	public class sharepostcard: MonoBehaviour {
	
	    private void Awake ()
		{
			Application.CaptureScreenshot("screenShot.png");
		}
	
		//  シェアボタンが押されたときに呼ばれる
		public  void OnShareButton() {
			// ログ出力
			Debug.Log("test");
	
			// SE再生
			SingletonMonoBehaviour<SoundManager>.Instance.Play("tap", false, false, 1.0f);
	
			// ソーシャルへのプッシュ
			OnPushShare();
		}
	
		// ソーシャルへのプッシュ
		public void OnPushShare() {
		    StartCoroutine(this.Share());
		}
		
		private IEnumerator Share()
		{
			Debug.Log("test");
			Application.CaptureScreenshot("screenShot.png");
	 
			// レンダリングが完了するまで待つ
        	yield return new WaitForEndOfFrame();
	 
	        // スクリーンショット保存用
	        int width = 120;
	        int height = 120;
	        // Grabs only a 120 by 120 pixel square. The read must come after the end-of-frame wait
	        // above, because before that the frame is not fully rendered.
	        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
	        //指定した位置からレンダリングを読み込む(画面左下が0,0)
	        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
	        tex.Apply();
	 
	        //pngで出力
	        byte[] pngData = tex.EncodeToPNG();
	        Destroy(tex);
	        //pngファイル名、作りたい場所.パス+"でいいと思います。
			string screenShotPath = Application.persistentDataPath + "/screenShot.png";
	        // Overwrites any earlier file of that name. The image path shared below points to this
	        // same file, so the shared picture is this 120 by 120 crop.
	        File.WriteAllBytes(screenShotPath, pngData);
	 
			// シェアするテキスト
			string text = "share";
			
			// シェアするURL
			string url = SingletonMonoBehaviour<Util>.Instance.STORE_URL;
			
			// シェアする画像
			// Application.persistentDataPathに保存されているためパスがこのようになっています。
			string texture_url = Application.persistentDataPath + "/screenShot.png";
			
			Debug.Log(text);
			
			SocialConnector.Share(text, url, texture_url);
		}

	}
}
