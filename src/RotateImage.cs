/*
 * Spins its object about z by rotateZ degrees each frame, so -0.1 at 60 fps gives 6 degrees a
 * second.
 */
using UnityEngine;

public class RotateImage : MonoBehaviour {

	public float rotateZ = -0.1f;

	void Update () {
		transform.Rotate(new Vector3(0, 0, rotateZ));
	}
}
