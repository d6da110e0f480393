/*
 * Asks the camera game manager for an incremental score each time the target object enters this
 * object's trigger collider.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

public class TriggerLap : MonoBehaviour {

	public GameObject target;
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.Equals(target))
		{
			OnLapTriggered();
		}
	}
	
	void OnLapTriggered(){
		CameraGame.CameraGameManager.Instance.DispatchTriggerIncrementalScore();
	}
}
