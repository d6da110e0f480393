// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events): listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners are kept in a list; Invoke walks a copy, so a listener may add listeners while it runs.
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) m_Listeners.Add(call); }
		internal Delegate[] Snapshot() { return m_Listeners.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}
}
