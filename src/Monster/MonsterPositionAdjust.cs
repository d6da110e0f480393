using UnityEngine;

public class MonsterPositionAdjust : MonoBehaviour 
{
	public Transform parent;
	private readonly float MIN_HIGH_FROM_TERRAIN = 0.1f;

	void Start () 
	{
	
	}
	
	// Keeps the parent just above the ground below this object
	void LateUpdate () 
	{
		RaycastHit hit;
		// If nothing is below, the parent keeps its height. A hit changes only Y.
		if(Physics.Raycast(transform.position, -Vector3.up, out hit))
		{
			parent.transform.position = new Vector3(parent.transform.position.x, hit.point.y + MIN_HIGH_FROM_TERRAIN, parent.transform.position.z);
		}
	}
}
