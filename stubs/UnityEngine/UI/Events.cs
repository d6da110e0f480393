// Stand-in for the Unity engine's UnityEvent and UnityAction (UnityEngine.Events): listeners called in order.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners are kept in a list; Invoke walks a copy, so a listener may add or remove listeners (itself too) while it runs.
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> m_Listeners = new List<Delegate>();

		internal void Add(Delegate call) { if (call != null) m_Listeners.Add(call); }
		internal void Remove(Delegate call) { m_Listeners.RemoveAll(d => d.Equals(call)); }
		internal Delegate[] Snapshot() { return m_Listeners.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
	}

	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in Snapshot()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
	}
}
