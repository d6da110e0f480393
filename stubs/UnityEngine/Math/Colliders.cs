// Stand-in for the Unity engine's Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider, PolygonCollider2D and Rigidbody (UnityEngine): headless shapes that Physics queries.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		bool m_Enabled = true;
		public bool isTrigger;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// World-space axis-aligned box around the collider.
		public Bounds bounds
		{
			get
			{
				Shape s;
				if (!GetShape(out s)) return new Bounds(transform.position, Vector3.zero);
				var b = new Bounds(s.a, Vector3.zero);
				if (s.isBox)
				{
					for (int i = 0; i < 8; i++)
						b.Encapsulate(s.a + s.rot * new Vector3((i & 1) != 0 ? s.half.x : -s.half.x, (i & 2) != 0 ? s.half.y : -s.half.y, (i & 4) != 0 ? s.half.z : -s.half.z));
				}
				else
				{
					b.Encapsulate(s.b);
					b.Expand(2f * s.radius);
				}
				return b;
			}
		}

		// The collider in world space: a box (centre a, rotation, half extents) or a segment a-b swept by a radius (a sphere has a == b).
		internal struct Shape
		{
			public bool isBox;
			public Vector3 a, b, half;
			public Quaternion rot;
			public float radius;
		}

		internal virtual bool GetShape(out Shape shape) { shape = default(Shape); return false; }

		internal static float MaxAbs(Vector3 v) => Math.Max(Math.Abs(v.x), Math.Max(Math.Abs(v.y), Math.Abs(v.z)));

		// Unity's rule: a ray that starts inside a collider does not hit it.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			Shape s;
			if (!GetShape(out s)) return false;
			float t;
			Vector3 normal;
			if (!PhysicsShapes.RayShape(ray.origin, ray.direction, s, out t, out normal) || t > maxDistance) return false;
			hitInfo = new RaycastHit { m_Collider = this, point = ray.GetPoint(t), normal = normal, distance = t };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override bool GetShape(out Shape shape)
		{
			Vector3 ls = transform.lossyScale;
			shape = new Shape
			{
				isBox = true,
				a = transform.TransformPoint(center),
				rot = transform.rotation,
				half = new Vector3(Math.Abs(size.x * ls.x), Math.Abs(size.y * ls.y), Math.Abs(size.z * ls.z)) * 0.5f,
			};
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override bool GetShape(out Shape shape)
		{
			Vector3 c = transform.TransformPoint(center);
			shape = new Shape { a = c, b = c, rot = Quaternion.identity, radius = Math.Abs(radius) * MaxAbs(transform.lossyScale) };
			return true;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1; // 0 = X, 1 = Y, 2 = Z axis

		internal override bool GetShape(out Shape shape)
		{
			Vector3 ls = transform.lossyScale;
			float axisScale = Math.Abs(ls[direction]);
			float r = Math.Abs(radius) * Math.Max(Math.Abs(ls[(direction + 1) % 3]), Math.Abs(ls[(direction + 2) % 3]));
			float halfLine = Math.Max(0f, height * axisScale * 0.5f - r);
			Vector3 axis = Vector3.zero;
			axis[direction] = 1f;
			Vector3 c = transform.TransformPoint(center);
			Vector3 d = transform.rotation * axis * halfLine;
			shape = new Shape { a = c - d, b = c + d, rot = Quaternion.identity, radius = r };
			return true;
		}
	}

	// Keeps its mesh; Physics queries skip mesh colliders.
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	// Keeps its paths (local 2D points); no 2D physics runs here.
	public class PolygonCollider2D : Behaviour
	{
		List<Vector2[]> m_Paths = new List<Vector2[]> { new Vector2[0] };

		public Vector2[] GetPath(int index) => (Vector2[])m_Paths[index].Clone();
	}

	// src only declares fields of this type; nothing adds one.
	public class Rigidbody : Component { }
}
