/*
 * Caches the twelve children Name0 to Name11 and shows, hides or reads the postcard name image
 * among them; Awake fails if any child is missing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Endless
{
	public class PostCardNameControl : MonoBehaviour {
		
		private GameObject[] m_postCardName = new GameObject[12];
		
		void Awake(){
			for( int i= 0; i<12; ++i) {

				string name = "Name" + i.ToString();

				Transform child = transform.Find(name);

				m_postCardName[i] = child.gameObject;

			}
		}

		public void ShowName(int num) {
			m_postCardName[num].SetActive(true);
		}

		public void HideName() {
			for( int i= 0; i<12; ++i) {

				m_postCardName[i].SetActive(false);

			}
		}

		public string GetName() {
			string name = string.Empty;

			// If several names are active, the last one in index order wins; if none is active, an
			// empty string is returned.
			for( int i= 0; i<12; ++i) {
				if (m_postCardName[i].activeSelf) {
					name = m_postCardName[i].GetComponent<Image>().sprite.name;
				}
			}

			return name;
		}
	}
}
