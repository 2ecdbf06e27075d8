/*
 * One star of a combo row. Active shows or hides its image.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarEffect : MonoBehaviour
{
	private bool m_active;

	public bool Active
	{
		get { return m_active; }
		set
		{
			m_active = value;
			Image image = GetComponent<Image>();
			if (image != null)
			{
				image.enabled = value;
			}
		}
	}
}
