using UnityEngine;

public class DebugNavMeshPathRenderer : MonoBehaviour {
	
	private LineRenderer line;
	private NavMeshAgent agent;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{	
		
	}
	
	void DrawPath(NavMeshPath path)
	{
		
	}
}
