// Stand-in for the Unity engine's physics queries (UnityEngine): headless geometry for rays and overlaps of box, sphere and capsule colliders.
using System;

namespace UnityEngine
{
	internal static class PhysicsShapes
	{
		// Distance along a unit direction to the first entry into the shape; false if missed or if the origin is inside.
		internal static bool RayShape(Vector3 origin, Vector3 dir, Collider.Shape s, out float t, out Vector3 normal)
		{
			t = 0f;
			normal = Vector3.zero;
			if (s.isBox)
			{
				Quaternion inv = Quaternion.Inverse(s.rot);
				Vector3 o = inv * (origin - s.a), d = inv * dir;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-9f)
					{
						if (o[i] < -s.half[i] || o[i] > s.half[i]) return false;
						continue;
					}
					float t1 = (-s.half[i] - o[i]) / d[i], t2 = (s.half[i] - o[i]) / d[i];
					if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
					if (t1 > tmin) { tmin = t1; axis = i; }
					if (t2 < tmax) tmax = t2;
					if (tmin > tmax) return false;
				}
				if (axis < 0 || tmin < 0f) return false; // behind, or starting inside
				Vector3 n = Vector3.zero;
				n[axis] = d[axis] > 0f ? -1f : 1f;
				t = tmin;
				normal = s.rot * n;
				return true;
			}
			// Capsule (a sphere when a == b): nearest hit among the two end spheres and the cylinder between them.
			float best = float.PositiveInfinity;
			Vector3 bestNormal = Vector3.zero;
			Vector3 axisV = s.b - s.a;
			float len = axisV.magnitude;
			if (DistSqPointSegment(origin, s.a, s.b) <= s.radius * s.radius) return false;
			RaySphere(origin, dir, s.a, s.radius, ref best, ref bestNormal);
			if (len > 1e-6f)
			{
				RaySphere(origin, dir, s.b, s.radius, ref best, ref bestNormal);
				Vector3 ax = axisV / len;
				Vector3 od = origin - s.a;
				Vector3 dp = dir - ax * Vector3.Dot(dir, ax), op = od - ax * Vector3.Dot(od, ax);
				float A = Vector3.Dot(dp, dp), B = 2f * Vector3.Dot(dp, op), C = Vector3.Dot(op, op) - s.radius * s.radius;
				float disc = B * B - 4f * A * C;
				if (A > 1e-12f && disc >= 0f)
				{
					float tc = (-B - (float)Math.Sqrt(disc)) / (2f * A);
					if (tc >= 0f && tc < best)
					{
						Vector3 p = origin + dir * tc;
						float along = Vector3.Dot(p - s.a, ax);
						if (along >= 0f && along <= len) { best = tc; bestNormal = (p - (s.a + ax * along)).normalized; }
					}
				}
			}
			if (float.IsPositiveInfinity(best)) return false;
			t = best;
			normal = bestNormal;
			return true;
		}

		static void RaySphere(Vector3 o, Vector3 d, Vector3 c, float r, ref float best, ref Vector3 normal)
		{
			Vector3 oc = o - c;
			float b = Vector3.Dot(oc, d), cc = Vector3.Dot(oc, oc) - r * r;
			float disc = b * b - cc;
			if (disc < 0f) return;
			float t = -b - (float)Math.Sqrt(disc);
			if (t >= 0f && t < best) { best = t; normal = (o + d * t - c).normalized; }
		}

		internal static float DistSqPointSegment(Vector3 p, Vector3 a, Vector3 b)
		{
			Vector3 ab = b - a;
			float l = ab.sqrMagnitude;
			float t = l < 1e-12f ? 0f : Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
			return (a + ab * t - p).sqrMagnitude;
		}

		// Squared distance from a point to a shape's core (box, or the segment of a sphere/capsule).
		static float DistSqPointCore(Vector3 p, Collider.Shape s)
		{
			if (!s.isBox) return DistSqPointSegment(p, s.a, s.b);
			Vector3 l = Quaternion.Inverse(s.rot) * (p - s.a);
			Vector3 c = new Vector3(Mathf.Clamp(l.x, -s.half.x, s.half.x), Mathf.Clamp(l.y, -s.half.y, s.half.y), Mathf.Clamp(l.z, -s.half.z, s.half.z));
			return (l - c).sqrMagnitude;
		}

		// Shapes overlap when their cores come within the sum of their radii.
		internal static bool Overlap(Collider.Shape s1, Collider.Shape s2)
		{
			if (s1.isBox && s2.isBox) return BoxesOverlap(s1, s2);
			if (s1.isBox) { Collider.Shape t = s1; s1 = s2; s2 = t; }
			// s1 is a segment core: the distance from a point moving along it to a convex core is convex, so a ternary search finds the minimum.
			float reach = s1.radius + s2.radius;
			float lo = 0f, hi = 1f;
			for (int i = 0; i < 40 && (s1.b - s1.a).sqrMagnitude > 1e-12f; i++)
			{
				float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
				if (DistSqPointCore(Vector3.LerpUnclamped(s1.a, s1.b, m1), s2) < DistSqPointCore(Vector3.LerpUnclamped(s1.a, s1.b, m2), s2)) hi = m2; else lo = m1;
			}
			return DistSqPointCore(Vector3.LerpUnclamped(s1.a, s1.b, (lo + hi) * 0.5f), s2) <= reach * reach;
		}

		// Separating axis test of two oriented boxes.
		static bool BoxesOverlap(Collider.Shape a, Collider.Shape b)
		{
			Vector3[] ax = { a.rot * Vector3.right, a.rot * Vector3.up, a.rot * Vector3.forward };
			Vector3[] bx = { b.rot * Vector3.right, b.rot * Vector3.up, b.rot * Vector3.forward };
			Vector3 d = b.a - a.a;
			var axes = new System.Collections.Generic.List<Vector3>(15);
			axes.AddRange(ax);
			axes.AddRange(bx);
			foreach (Vector3 u in ax) foreach (Vector3 v in bx) { Vector3 c = Vector3.Cross(u, v); if (c.sqrMagnitude > 1e-10f) axes.Add(c.normalized); }
			foreach (Vector3 n in axes)
			{
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++) { ra += a.half[i] * Math.Abs(Vector3.Dot(ax[i], n)); rb += b.half[i] * Math.Abs(Vector3.Dot(bx[i], n)); }
				if (Math.Abs(Vector3.Dot(d, n)) > ra + rb) return false;
			}
			return true;
		}
	}
}
