/*
 * Groups the child objects named Star1 to Star5 by their number. ShowComboStars turns on the
 * StarEffect of every star whose number is at or below the combo count and turns the rest off.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Multiplayer
{
public class ComboBackControl : MonoBehaviour {
	private Dictionary<int, List<GameObject>> m_starDic;
	
	void Awake() {
		//スターを格納するディクショナリを初期化
		m_starDic = new Dictionary<int, List<GameObject>>();
		// Children with other names are skipped. Several children with the same name share one
		// list.
		foreach(Transform star in transform)
		{
			int type = 0;
			switch(star.name)
			{
			case "Star1": type=1; break;
			case "Star2": type=2; break;
			case "Star3": type=3; break;
			case "Star4": type=4; break;
			case "Star5": type=5; break;
			}
			if (type > 0) {
				if (m_starDic.ContainsKey(type)) {
					List<GameObject> starList = m_starDic[type];
					starList.Add(star.gameObject);
					m_starDic[type] = starList;
				}
				else {
					List<GameObject> starList = new List<GameObject>();
					starList.Add(star.gameObject);
					m_starDic.Add(type, starList);
				}
			}
		}
	}
	
	/// <summary>
	/// Every Star1 to Star5 child must exist, because the lookup has no fallback. With activeCount
	/// 3, stars 1–3 turn on and stars 4–5 turn off; 0 or less turns all of them off.
	/// </summary>
	public void ShowComboStars(int activeCount)
	{
		for(int i=1; i<=5; ++i)
		{
			List<GameObject> starList = m_starDic[i];
			foreach(GameObject star in starList)
			{
				StarEffect starEffect=star.GetComponent<StarEffect>();
				if (starEffect != null) { 
					starEffect.Active = i<=activeCount;
				}
			}
		}
	}
}
}
