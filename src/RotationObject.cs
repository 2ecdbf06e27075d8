/*
 * Makes a block turn about its own centre: MoveChildrenToCenter shifts the child cubes so the middle of
 * their spread sits on this object's pivot, and puts them on the block layer. ChangeLayerToDefault
 * puts the block back on the default layer.
 */
using UnityEngine;

public class RotationObject : MonoBehaviour
{
	public const int BLOCK_LAYER = 8;

	public void MoveChildrenToCenter()
	{
		if (transform.childCount == 0)
		{
			return;
		}
		Vector3 min = transform.GetChild(0).localPosition;
		Vector3 max = min;
		foreach (Transform child in transform)
		{
			Vector3 p = child.localPosition;
			min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
			max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
		}
		Vector3 center = (min + max) * 0.5f;
		foreach (Transform child in transform)
		{
			child.localPosition = child.localPosition - center;
			child.gameObject.layer = BLOCK_LAYER;
		}
	}

	void ChangeLayerToDefault()
	{
		gameObject.layer = 0;
		foreach (Transform child in transform)
		{
			child.gameObject.layer = 0;
		}
	}
}
