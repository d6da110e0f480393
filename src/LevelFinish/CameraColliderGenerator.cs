/*
 * Builds a vertical wall mesh along one closed path of a PolygonCollider2D and gives it to the
 * MeshCollider, each time generateCollider is ticked in the Inspector. GenTrackPoints moves the 2D
 * path onto the XZ plane and repeats the first point to close the loop. OnValidate lays out a
 * bottom ring and a top ring of vertices, the top one raised by height, and joins each edge with
 * quads facing both ways.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]

public class CameraColliderGenerator : MonoBehaviour 
{
	public PolygonCollider2D collider2d;
	public float height = 1f;
	public int pathId;
	private int n;
	private Vector3[] points;
	private Vector3[] vs;
	private int[] tris;

	public bool generateCollider;

	void OnValidate()
	{
		if (generateCollider)
		{
			GenTrackPoints();

			MeshFilter filter = GetComponent<MeshFilter>();
			Mesh mesh = new Mesh();
			filter.mesh = mesh;

			// n is the number of edges: a 4-point path gives 5 stored points, so n = 4, 10
			// vertices and 48 triangle indices.
			n = points.Length - 1;

			vs = new Vector3[4 + (n - 1) * 2];
			int vi = 0;
			float expand = 0f;
			float heightInc = 0f;
			for (int level = 0; level < 2; ++level)
			{
				switch (level)
				{
					//Bottom Square
					case 0: expand = 0f; heightInc = 0f; break;
					//Top Square
					case 1: expand = 0f; heightInc = height; break;
					default:break;
				}

				Vector3 forward = Vector3.forward;
				Vector3 left = Vector3.left;
				for (int i = 0; i <= n; ++i)
				{
					if (i != n)
					{
						forward = points[i + 1] - points[i];
						forward.y = 0;
						forward.Normalize();
						left = Vector3.Cross(Vector3.up, forward);
					}
					// Vertex i of ring level is stored at index level*(n+1)+i, which is the layout
					// the triangle loop indexes into.
					vs[vi++] = points[i] + (left * expand) + (Vector3.up * heightInc);
				}
			} // end level
			mesh.vertices = vs;

			tris = new int[(n * 4) * 3];

			vi = 0;

			//Both faces of each wall segment
			for (int square = 0; square < 2; ++square)
			{
				for (int edge = 0; edge < n; ++edge)
				{
					tris[vi] = (square * (n + 1)) + edge;
					tris[vi + 1] = (square * (n + 1)) + edge + 1;
					// (square + 1) % 2 selects the other ring, so pass 0 winds each quad from
					// bottom to top and pass 1 repeats it with reversed winding, making the wall
					// visible from both sides.
					tris[vi + 2] = (((square + 1) % 2) * (n + 1)) + edge;

					tris[vi + 3] = (square * (n + 1)) + edge + 1;
					tris[vi + 4] = (((square + 1) % 2) * (n + 1)) + edge + 1;
					tris[vi + 5] = (((square + 1) % 2) * (n + 1)) + edge;

					//Iterate to the next point
					vi += 6;
				}
			}

			mesh.triangles = tris;
			mesh.RecalculateNormals();

			// assign the generated mesh to the collider
			MeshCollider col = GetComponent<MeshCollider>();
			col.sharedMesh = mesh;
		}

		// The toggle is cleared whether or not generation ran, so each tick regenerates once.
		generateCollider = false;
	}

	void GenTrackPoints()
	{
		//The +1 is necessary in order to close the shape creating the final edge
		points = new Vector3[collider2d.GetPath(pathId).Length + 1];
		for (int i = 0; i < points.Length - 1; ++i)
		{
			points[i] = new Vector3(collider2d.GetPath(pathId)[i].x, 0f, collider2d.GetPath(pathId)[i].y);
		}
		// The closing slot copies path point 0; GetPath is called again on every access here.
		points[collider2d.GetPath(pathId).Length] = new Vector3(collider2d.GetPath(pathId)[0].x, 0f, collider2d.GetPath(pathId)[0].y);
	}
}
