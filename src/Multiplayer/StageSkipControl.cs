/*
 * An item effect that plays a sound, forces a combo start, skips the current target through
 * CheckClear and deactivates itself. All of this happens at once, with no waiting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Multiplayer{
public class StageSkipControl : ItemEffectControl
{
	CheckClear m_checkClear;
	ComboControl m_comboControl;

	void Awake()
	{
		m_checkClear = Camera.main.GetComponent<CheckClear>();
		m_comboControl = Camera.main.GetComponent<ComboControl>();
	}
	
	public override IEnumerator OnEffectStart()
	{		
		SingletonMonoBehaviour<SoundManager>.Instance.Play ("endlessSkip", false, false, 1.0f);
		m_comboControl.ForceComboStart();
		m_checkClear.TargetSkip();
		
		gameObject.SetActive(false);
		
		return null;
	}
}

}
