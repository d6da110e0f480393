// Stand-in for the Unity engine's navigation (UnityEngine NavMeshAgent, NavMeshPath, NavMeshPathStatus, OffMeshLink): the whole world is walkable and every path is a straight line.
namespace UnityEngine
{
	public enum NavMeshPathStatus { PathComplete = 0, PathInvalid = 2 }

	public sealed class NavMeshPath
	{
		internal Vector3[] m_Corners = new Vector3[0];
		public Vector3[] corners { get { return (Vector3[])m_Corners.Clone(); } }
		public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
	}

	// Each frame (its Update) an agent with a path that is not stopped moves its transform straight towards the destination at
	// `speed`, halting just within stoppingDistance of it (so that remainingDistance <= stoppingDistance, as Unity's braking
	// agent ends); if updateRotation it turns at once to face where it goes. Paths are computed at once (pathPending is
	// false); an agent walking a path is on an OffMeshLink while it crosses one.
	public sealed class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool updateRotation = true;
		public bool autoTraverseOffMeshLink = true;
		public Vector3 velocity;

		Vector3 m_Destination;
		bool m_HasPath;
		public bool isStopped { get; set; }

		public bool hasPath { get { return m_HasPath; } }
		public bool pathPending { get { return false; } }
		public bool isOnOffMeshLink { get { return m_HasPath && !isStopped && OffMeshLink.Crossed(transform.position); } }

		// Where it is going; without a path, where it stands.
		public Vector3 destination
		{
			get { return m_HasPath ? m_Destination : transform.position; }
			set { SetDestination(value); }
		}

		// Straight-line distance left to the destination (0 without a path).
		public float remainingDistance { get { return m_HasPath ? (m_Destination - transform.position).magnitude : 0f; } }

		public NavMeshPath path
		{
			get { NavMeshPath p = new NavMeshPath(); if (m_HasPath) CalculatePath(m_Destination, p); return p; }
			set
			{
				if (value == null || value.m_Corners.Length == 0) { ResetPath(); return; }
				SetDestination(value.m_Corners[value.m_Corners.Length - 1]);
			}
		}

		// A new destination sets a stopped agent walking again: the monsters' AI states stop the agent on exit and move it
		// only by SetDestination.
		public bool SetDestination(Vector3 target) { m_Destination = target; m_HasPath = true; isStopped = false; return true; }

		public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
		{
			path.m_Corners = new Vector3[] { transform.position, targetPosition };
			path.status = NavMeshPathStatus.PathComplete;
			return true;
		}

		public void ResetPath() { m_HasPath = false; velocity = Vector3.zero; }
		public void Stop() { isStopped = true; velocity = Vector3.zero; }
		public void Stop(bool stopUpdates) { Stop(); }
		public void Resume() { isStopped = false; }

		// Moves the agent there at once; its path is dropped.
		public bool Warp(Vector3 newPosition)
		{
			transform.position = newPosition;
			ResetPath();
			return true;
		}

		void Update()
		{
			if (!m_HasPath || isStopped) { velocity = Vector3.zero; return; }
			float dt = Time.deltaTime;
			Vector3 to = m_Destination - transform.position;
			float left = to.magnitude - stoppingDistance * 0.999f;
			if (left <= 0f || dt <= 0f) { velocity = Vector3.zero; return; }
			Vector3 dir = to / to.magnitude;
			float step = Mathf.Min(speed * dt, left);
			transform.position += dir * step;
			velocity = dir * (step / dt);
			Vector3 flat = new Vector3(dir.x, 0f, dir.z);
			if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
		}
	}

	// A link between two points of the walkable world (a jump, a bridge): an agent is on it while it stands within Width of the
	// segment from startTransform to endTransform.
	public sealed class OffMeshLink : Behaviour
	{
		public const float Width = 1f;

		public Transform startTransform;
		public Transform endTransform;

		internal static bool Crossed(Vector3 position)
		{
			foreach (OffMeshLink link in FindObjectsOfType<OffMeshLink>())
			{
				Vector3 start = link.startTransform.position, along = link.endTransform.position - start;
				float t = Mathf.Clamp01(Vector3.Dot(position - start, along) / Mathf.Max(along.sqrMagnitude, 1e-6f));
				if ((start + along * t - position).magnitude <= Width) return true;
			}
			return false;
		}
	}
}
