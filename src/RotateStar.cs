/*
 * Spins the object rotateZ degrees about its local Z every frame.
 */
using UnityEngine;

public class RotateStar : MonoBehaviour
{
	public float rotateZ = -0.1f;
	
	void Update()
	{
		transform.Rotate(new Vector3(0, 0, rotateZ));
	}
}
