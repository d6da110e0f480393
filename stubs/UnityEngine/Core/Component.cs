// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (UnityEngine): headless, runs the game's code.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awakened, m_Started, m_EnabledCalled;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
		public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

		public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentInParent<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, null, options); }

		// Unity 4 shortcuts
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		// Turning a behaviour on or off on an active object sends OnEnable / OnDisable.
		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Destroyed || (object)m_GameObject == null || m_GameObject.m_Template || !m_Awakened || !m_GameObject.activeInHierarchy) return;
				if (value) StandIn.Activate(this); else StandIn.Deactivate(this);
			}
		}

		public bool isActiveAndEnabled { get { return m_Enabled && (object)m_GameObject != null && m_GameObject.activeInHierarchy && m_EnabledCalled; } }
	}

	/// <summary>
	/// InvokeRepeating and IsInvoking, which Unity's MonoBehaviour has, are absent in this stub.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) { Debug.Log(message); }

		// ---- coroutines: run at once up to their first yield; stopped when the object is deactivated or destroyed ----
		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = StandIn.FindMethod(GetType(), methodName, value, true);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!CanRun()) return null;
			IEnumerator routine;
			try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); return null; }
			return Start(routine, methodName);
		}

		bool CanRun()
		{
			if (m_Destroyed || (object)m_GameObject == null || m_GameObject.m_Template || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return false;
			}
			return true;
		}

		Coroutine Start(IEnumerator routine, string methodName)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (methodName == null && !CanRun()) return null;
			Coroutine co = new Coroutine(this, routine, methodName);
			StandIn.s_Coroutines.Add(co);
			co.Resume();
			return co;
		}

		public void StopCoroutine(IEnumerator routine) { if (routine != null) StandIn.StopCoroutines(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) StandIn.StopCoroutines(this, routine); }
		// Stops only the coroutines started by name, as in Unity.
		public void StopCoroutine(string methodName) { if (methodName != null) StandIn.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { StandIn.StopCoroutines(this, null); }

		// ---- Invoke: called by name (any access level) after `time` seconds of game time ----
		public void Invoke(string methodName, float time)
		{
			if (m_Destroyed) return;
			StandIn.s_Invokes.Add(new StandIn.Invocation { owner = this, method = methodName, due = Time.time + time });
		}

		public void CancelInvoke() { StandIn.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }
		public void CancelInvoke(string methodName) { StandIn.s_Invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }
	}
}
