/*
 * Spins the object around its own axes at the given degrees per second; scaling by Time.deltaTime
 * keeps the rate independent of frame rate.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour {
	public float rotationSpeedX;
	public float rotationSpeedY;
	public float rotationSpeedZ;
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(rotationSpeedX * Time.deltaTime, 
			rotationSpeedY * Time.deltaTime, 
			rotationSpeedZ * Time.deltaTime, Space.Self);
	}
}
