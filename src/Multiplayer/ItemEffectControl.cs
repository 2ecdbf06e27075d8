/*
 * Base item effect; by default it only deactivates its object at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Multiplayer{
public class ItemEffectControl : MonoBehaviour
{
	public virtual IEnumerator OnEffectStart()
	{
		gameObject.SetActive(false);
		return null;
	}
}

}
