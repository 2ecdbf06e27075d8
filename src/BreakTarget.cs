/*
 * Sits on each goal box of a runway. The first time the player's block (the object with a Rigidbody)
 * reaches the box after a Reset, it calls CheckClear, which judges the block's pose. BreakIt breaks
 * the box's glass panes (its children named Glass...), FailEffect shows the miss, and DestroyWall
 * knocks down the wall that goes with this box (WallN beside GoalTargetBoxN).
 */
using UnityEngine;

public class BreakTarget : MonoBehaviour
{
	public System.Action CheckClear;
	public GameObject m_breakEffectPrefab;
	public GameObject m_failEffectPrefab;

	private bool m_checked;

	public void Reset()
	{
		m_checked = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (m_checked || CheckClear == null || other.attachedRigidbody == null)
		{
			return;
		}
		m_checked = true;
		CheckClear();
	}

	public void BreakIt()
	{
		foreach (Transform child in transform)
		{
			if (child.name.StartsWith("Glass"))
			{
				child.gameObject.SetActive(false);
			}
		}
		ShowEffect(m_breakEffectPrefab);
	}

	public void FailEffect()
	{
		ShowEffect(m_failEffectPrefab);
	}

	public void DestroyWall()
	{
		Transform wall = transform.parent.Find(name.Replace("GoalTargetBox", "Wall"));
		if (wall != null)
		{
			wall.gameObject.SetActive(false);
		}
	}

	// Multiplayer: each lane has its own coloured panes (Glass<colour>...); the player breaks only theirs.
	public void BreakIt_WHITE() { BreakIt("GlassWhite"); }
	public void BreakIt_YELLOW() { BreakIt("GlassYellow"); }
	public void BreakIt_RED() { BreakIt("GlassRed"); }
	public void BreakIt_BLUE() { BreakIt("GlassBlue"); }
	public void BreakIt_GREEN() { BreakIt("GlassGreen"); }
	public void FailEffect_Multi() { FailEffect(); }

	private void BreakIt(string glass)
	{
		foreach (Transform child in transform)
		{
			if (child.name.StartsWith(glass))
			{
				child.gameObject.SetActive(false);
			}
		}
		ShowEffect(m_breakEffectPrefab);
	}

	private void ShowEffect(GameObject prefab)
	{
		if (prefab != null)
		{
			Destroy(Instantiate(prefab, transform.position, transform.rotation), 2f);
		}
	}
}
