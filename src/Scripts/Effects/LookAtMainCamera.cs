/*
 * Each frame, turns this object to face lookAtCamera when specifyCamera is set and the camera is
 * assigned. Otherwise it faces Camera.main, and it does nothing if neither exists.
 */
using UnityEngine;

public class LookAtMainCamera : MonoBehaviour {
	
	public bool specifyCamera;
	public Camera lookAtCamera;
	
	// Update is called once per frame
	void Update () {
		if (specifyCamera && lookAtCamera != null){
			transform.LookAt(lookAtCamera.transform.position);
		}
		else if (Camera.main != null){
			transform.LookAt(Camera.main.transform.position);	
		}
	}
}
