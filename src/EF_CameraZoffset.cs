/*
 * Just before each render, the object is pushed camOffset units toward the main camera, and its
 * saved position is restored right after. Only where it is drawn changes, not where it sits.
 */
using UnityEngine;

[AddComponentMenu("Sunrise/Effect/EF_CameraZoffset")]
public class EF_CameraZoffset : MonoBehaviour {

	public float camOffset;
	private GameObject setCamera;
	
	private Vector3 oldPos;

	// Use this for initialization
	void Start () {
		setCamera = GameObject.FindGameObjectWithTag("MainCamera");
	}

    void OnWillRenderObject(){
        oldPos = transform.position;
        Vector3 camOffsetVec = Vector3.Normalize(setCamera.transform.position-transform.position);
        transform.position += (camOffsetVec*camOffset);
    }
    void OnRenderObject(){
        transform.position = oldPos;
    }
	
}
