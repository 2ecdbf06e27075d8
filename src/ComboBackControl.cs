/*
 * Groups child objects named Star1 to Star11 by their number once in Awake, then shows a combo
 * count by turning on the StarEffect of every star up to that number and turning off the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboBackControl : MonoBehaviour
{
    private Dictionary<int, List<GameObject>> m_starDic;

    void Awake()
    {
        // Children with any other name keep id 0 and are skipped. Several children with the same
        // name all go into one list, so they switch on and off together.
        m_starDic = new Dictionary<int, List<GameObject>>();
        foreach (Transform child in transform) {
            var id = 0;
            switch (child.name) {
                case "Star1":
                    id = 1;
                    break;
                case "Star2":
                    id = 2;
                    break;
                case "Star3":
                    id = 3;
                    break;
                case "Star4":
                    id = 4;
                    break;
                case "Star5":
                    id = 5;
                    break;
                case "Star6":
                    id = 6;
                    break;
                case "Star7":
                    id = 7;
                    break;
                case "Star8":
                    id = 8;
                    break;
                case "Star9":
                    id = 9;
                    break;
                case "Star10":
                    id = 10;
                    break;
                case "Star11":
                    id = 11;
                    break;
            }

            if (id <= 0)
                continue;

            if (m_starDic.ContainsKey(id)) {
                var starObjects = m_starDic[id];
                starObjects.Add(child.gameObject);
                m_starDic[id] = starObjects;
            }
            else {
                var starObj = new List<GameObject>();
                starObj.Add(child.gameObject);
                m_starDic.Add(id, starObj);
            }
        }
    }

    /// <summary>
    /// Walks ids from 1 up to the dictionary count, so the ids present must run from 1 with no gap,
    /// or the lookup throws KeyNotFoundException. With activeCount 3, stars 1 to 3 turn on and star
    /// 4 onward turns off; zero or less turns every star off. Stars without a StarEffect are left
    /// alone.
    /// </summary>
    public void ShowComboStars(int activeCount) {
        for(int i = 1; i <= m_starDic.Count; i++) {
            var starList = m_starDic[i];
            foreach (var star in starList) {
                var starEffect = star.GetComponent<StarEffect>();
                if(starEffect != null)
                    starEffect.Active = i <= activeCount;
            }
        }
	}
}
