// Stand-in for the Unity engine's Ray, RaycastHit, Plane, Space and QueryTriggerInteraction (UnityEngine): headless, runs the game's code.
using System;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

	public struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
		public Vector3 GetPoint(float distance) => m_Origin + m_Direction * distance;
		public override string ToString() => "Origin: " + m_Origin + ", Dir: " + m_Direction;
	}

	public struct RaycastHit
	{
		internal Collider m_Collider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider => m_Collider;
		public Transform transform => m_Collider != null ? m_Collider.transform : null;
	}

	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		public Plane(Vector3 inNormal, float d) { m_Normal = inNormal.normalized; m_Distance = d; }
		public Plane(Vector3 inNormal, Vector3 inPoint) { m_Normal = inNormal.normalized; m_Distance = -Vector3.Dot(m_Normal, inPoint); }
		public Plane(Vector3 a, Vector3 b, Vector3 c) { m_Normal = Vector3.Cross(b - a, c - a).normalized; m_Distance = -Vector3.Dot(m_Normal, a); }

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

		// enter is the distance along the ray; false when parallel or the plane is behind the ray.
		public bool Raycast(Ray ray, out float enter)
		{
			float vdot = Vector3.Dot(ray.direction, m_Normal);
			float ndot = -Vector3.Dot(ray.origin, m_Normal) - m_Distance;
			if (Math.Abs(vdot) < 1e-6f) { enter = 0f; return false; }
			enter = ndot / vdot;
			return enter > 0f;
		}
	}
}
