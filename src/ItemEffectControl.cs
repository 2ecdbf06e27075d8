/*
 * Base for item effects; the default effect only deactivates its object.
 */
using UnityEngine;
using System.Collections;

public class ItemEffectControl :MonoBehaviour
{
     public virtual IEnumerator OnEffectStart()
     {
        this.gameObject.SetActive(false);

        return null;
     }
}
