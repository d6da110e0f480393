// Stand-in for the Unity engine's Renderer, MeshRenderer, SkinnedMeshRenderer, MeshFilter, LineRenderer and Gizmos (UnityEngine): headless, keeps their state and draws nothing.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		[NonSerialized] bool[] m_Owned = new bool[0]; // true where the slot holds this renderer's own copy

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { if (m_Materials.Length == 0) sharedMaterials = new[] { value }; else { m_Materials[0] = value; if (m_Owned.Length > 0) m_Owned[0] = false; } }
		}
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; m_Owned = new bool[m_Materials.Length]; }
		}

		// As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
		// A renderer without any material (blank art) gets a blank one.
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0) { m_Materials = new Material[1]; m_Owned = new bool[1]; }
				return Own(0);
			}
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				for (int i = 0; i < m_Materials.Length; i++) Own(i);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			if (m_Owned.Length != m_Materials.Length) Array.Resize(ref m_Owned, m_Materials.Length); // a clone starts owning nothing
			if (!m_Owned[i])
			{
				m_Materials[i] = m_Materials[i] != null ? new Material(m_Materials[i]) : new Material(Shader.Find("Standard"));
				m_Owned[i] = true;
			}
			return m_Materials[i];
		}

		// World-space box of what is drawn: the mesh's bounds when there is one, else a unit cube (Unity's primitive size) scaled by the transform.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				var b = new Bounds(transform.TransformPoint(local.center), Vector3.zero);
				Vector3 e = local.extents;
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(local.center + new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z)));
				return b;
			}
		}

		internal virtual Mesh DrawnMesh()
		{
			MeshFilter filter = GetComponent<MeshFilter>();
			return filter != null ? filter.sharedMesh : null;
		}

		Bounds LocalBounds()
		{
			Mesh mesh = DrawnMesh();
			return mesh != null ? mesh.bounds : new Bounds(Vector3.zero, Vector3.one);
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;

		internal override Mesh DrawnMesh() => sharedMesh;

		// Headless: no skinning runs, so the baked mesh is the bind-pose mesh.
		public void BakeMesh(Mesh mesh)
		{
			if (sharedMesh == null) { mesh.Clear(); return; }
			mesh.vertices = sharedMesh.vertices;
			mesh.triangles = sharedMesh.triangles;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		// Unity hands out an instance of the shared mesh the first time mesh is read.
		[NonSerialized] bool m_Owned;
		public Mesh mesh
		{
			get
			{
				if (!m_Owned)
				{
					Mesh copy = new Mesh();
					if (sharedMesh != null) { copy.vertices = sharedMesh.vertices; copy.triangles = sharedMesh.triangles; }
					sharedMesh = copy;
					m_Owned = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; m_Owned = true; }
		}
	}

	public class LineRenderer : Renderer { }

	// Editor drawing: nothing to draw headless.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
