/*
 * On start, fetches the AdMobManager on the same object and clears a static first-launch flag that
 * every instance shares.
 */
using UnityEngine;

public class AdmobTitleCheckFirst : MonoBehaviour {
	private static bool isFirst = true;
	private AdMobManager m_AdmobManager = null;

	// Use this for initialization
	void Start () {
		m_AdmobManager = gameObject.GetComponent<AdMobManager>();
		CheckFirst();
	}

	void CheckFirst() {
		isFirst = false;
	}

	public void HideTitleBanner() {
	}
}
