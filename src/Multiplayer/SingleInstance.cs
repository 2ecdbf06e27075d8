using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// SingleInstance クラスです.T は Class を変更して使用します.
	/// </summary>
	public class SingleInstance<T> : MonoBehaviour where T : MonoBehaviour
	{
		/// <summary>
		/// インスタンスを取得します.
		/// </summary>
		/// <value>インスタンス.</value>
		public static T Instance
		{
			get
			{
				if (_instance == null) {
					_instance = (T)FindObjectOfType (typeof(T));
					if (_instance == null) {
						_instance = new GameObject (typeof(T).Name).AddComponent<T> ();
                        _instance.gameObject.transform.position = Vector3.zero;
                        _instance.gameObject.transform.rotation = Quaternion.identity;
                    }
				}
				return _instance;
			}
		}

		private static T _instance;

		/// <summary>
		/// オブジェクトAwark時判定
		/// 
		/// 下記を継承可：
		/// 但しアタッチ場所は変更可能性あり、また使用時
		/// GameObject.Find または GameObject Type で取得すること。（T.Instance は使用不可）
		/// </summary>
		protected virtual void Awake() {
			if (this != Instance) {
				GameObject go = this.gameObject;
				Destroy (this);
				Destroy (go);
				return;
			}
		}

	}
}
