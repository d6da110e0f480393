/*
 * Keeps this object 0.1 units in front of the assigned camera every frame.
 */
using UnityEngine;

public class CameraShroudPosition : MonoBehaviour {
	public GameObject m_Camera;
	
	void Update() {
		if(m_Camera != null) {
			transform.position = m_Camera.transform.position + m_Camera.transform.forward * 0.1f;
		}
	}
}
