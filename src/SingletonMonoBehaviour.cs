/*
 * Gives MonoBehaviour type T a static Instance, found in the scene once and then cached.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T instance;
	public static T Instance
	{
		get
		{
			if (instance == null)
			{

				instance = (T)FindObjectOfType(typeof(T));
			}

			return instance;
		}
	}

}
