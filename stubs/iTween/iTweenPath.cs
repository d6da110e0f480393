// Stand-in for iTweenPath (iTween's path-holder component): a named list of nodes (world positions) that the game
// hands to iTween.PointOnPath / PutOnPath.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	/// <summary>This path's nodes.</summary>
	public Vector3[] GetPath()
	{
		return nodes.ToArray();
	}
}
