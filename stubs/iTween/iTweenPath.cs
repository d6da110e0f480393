// Stand-in for iTweenPath (iTween's path-holder component): a named list of nodes (world positions) that the game
// hands to iTween.PointOnPath / PutOnPath.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	static readonly List<iTweenPath> s_Enabled = new List<iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };

	void OnEnable()
	{
		if (!s_Enabled.Contains(this))
		{
			s_Enabled.Add(this);
		}
	}

	void OnDisable()
	{
		s_Enabled.Remove(this);
	}

	/// <summary>This path's nodes.</summary>
	public Vector3[] GetPath()
	{
		return nodes.ToArray();
	}

	/// <summary>The nodes of the enabled path named so (case-insensitive), or null (with an error) when there is none.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath path in s_Enabled)
		{
			if (path != null && string.Equals(path.pathName, requestedName, StringComparison.OrdinalIgnoreCase))
			{
				return path.GetPath();
			}
		}

		Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
		return null;
	}

	[ModuleInitializer]
	internal static void StandInHook()
	{
		StandIn.OnReset += () => s_Enabled.Clear();
	}
}
