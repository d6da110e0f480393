// Stand-in for the Unity engine's Transform (UnityEngine): the hierarchy and position/rotation/scale with real math.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps a parent link, a child list and local position, rotation and scale, and gets world
	/// values by walking up the parents: position through TransformPoint, rotation as a product of
	/// rotations, scale as a componentwise product. SetParent reads the world pose before it
	/// relinks and writes it back afterwards.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		protected internal Transform() { }

		// ---- hierarchy ----
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if ((object)parent == m_Parent) return;
			if ((object)parent != null && parent.IsChildOf(this))
			{
				Debug.LogError("Cannot make a transform a child of itself or of its own children.");
				return;
			}
			bool wasActive = m_GameObject.activeInHierarchy;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			if (worldPositionStays)
			{
				rotation = wr;
				position = wp;
				SetLossyScale(ws);
			}
			bool active = m_GameObject.activeInHierarchy;
			if (wasActive != active && !m_GameObject.m_Destroyed) StandIn.ActiveChanged(m_GameObject, active);
		}

		public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		// A path of child names separated by '/'; inactive children are found too.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform c in t.m_Children) if (c.m_GameObject.m_Name == part) { next = c; break; }
				if ((object)next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return new List<Transform>(m_Children).GetEnumerator(); }

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; (object)t != null; t = t.m_Parent) if (t == parent) return true;
			return false;
		}

		public void SetAsFirstSibling()
		{
			// A root transform is left where it is in this stub, whereas Unity moves it first
			// among the scene's root objects.
			if ((object)m_Parent == null) return;
			m_Parent.m_Children.Remove(this);
			m_Parent.m_Children.Insert(0, this);
		}

		// ---- local values ----
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		// ---- world values ----
		public Vector3 position
		{
			get { return (object)m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = (object)m_Parent != null ? m_Parent.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return (object)m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation; }
			set { m_LocalRotation = (object)m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		// The product of the scales up the hierarchy (rotation skew ignored, as Unity's lossyScale approximates too).
		public Vector3 lossyScale { get { return (object)m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale; } }

		internal void SetLossyScale(Vector3 world)
		{
			Vector3 p = (object)m_Parent != null ? m_Parent.lossyScale : Vector3.one;
			m_LocalScale = new Vector3(Div(world.x, p.x), Div(world.y, p.y), Div(world.z, p.z));
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		// ---- space conversion ----
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
			return (object)m_Parent != null ? m_Parent.TransformPoint(q) : q;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (object)m_Parent != null ? m_Parent.InverseTransformPoint(p) : p;
			q = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
			return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		// ---- movement ----
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion r = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * r;
			else rotation = r * rotation;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion r = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) m_LocalRotation = m_LocalRotation * r;
			else rotation = r * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}

	public class UnityException : System.Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
