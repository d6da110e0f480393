using UnityEngine;

public class SpawnObject : MonoBehaviour {
	public GameObject objectToSpawn;
	
	
	// Update is called once per frame
	void Update () {
		
		//hold down a to create actors in a fixed direction
		if (Input.GetKey(KeyCode.A)){
			// Holding A spawns one copy every frame; S spawns one per press. Both use this
			// transform's pose.
			Instantiate (objectToSpawn, transform.position, transform.rotation);	
		}
		
		// simply hit S to create an actor in a fixed direction
		if (Input.GetKeyDown(KeyCode.S)){
			Instantiate (objectToSpawn, transform.position, transform.rotation);	
		}
	}
}
