using UnityEngine;

public class EF_LookAtCameraoffset : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public Quaternion LookAtCam(Vector3 basePos){
        GameObject setCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Quaternion rotation = Quaternion.LookRotation(setCamera.transform.position - basePos);
        return rotation;
    }
}
