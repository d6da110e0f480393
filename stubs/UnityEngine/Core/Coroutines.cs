// Stand-in for the Unity engine's coroutine types (UnityEngine Coroutine, YieldInstruction, WaitForSeconds, AsyncOperation, ResourceRequest).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	/// <summary>
	/// Unlike Unity's AsyncOperation, this stub has no progress, priority, allowSceneActivation or
	/// completed event.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public bool isDone { get { return m_IsDone; } }
	}

	// Resources.LoadAsync: the asset is loaded at once, so the request is done when returned.
	public class ResourceRequest : AsyncOperation
	{
		internal Object m_Asset;
		public Object asset { get { return m_Asset; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_MethodName;
		internal bool m_Done;
		readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		object m_Wait;
		int m_WaitFrame;
		float m_WaitUntil;

		internal Coroutine(MonoBehaviour owner, IEnumerator root, string methodName)
		{
			m_Owner = owner;
			m_Root = root;
			m_MethodName = methodName;
			m_Stack.Push(root);
		}

		// Whether what the coroutine yielded is over: null (and anything unknown) waits one frame, WaitForSeconds game time,
		// a Coroutine its end, an AsyncOperation isDone. Nested IEnumerators are run inside the coroutine itself.
		internal bool Ready()
		{
			if (StandIn.s_FrameIndex <= m_WaitFrame) return false;
			if (m_Wait is WaitForSeconds) return Time.time >= m_WaitUntil;
			if (m_Wait is Coroutine c) return c.m_Done;
			if (m_Wait is AsyncOperation op) return op.isDone;
			return true;
		}

		internal void Resume()
		{
			m_Wait = null;
			while (!m_Done)
			{
				if (m_Stack.Count == 0) { m_Done = true; break; }
				IEnumerator top = m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); m_Done = true; break; }
				if (m_Done) break;
				if (!more) { m_Stack.Pop(); continue; }
				object current = top.Current;
				if (current is IEnumerator nested && nested != top) { m_Stack.Push(nested); continue; }
				m_Wait = current;
				m_WaitFrame = StandIn.s_FrameIndex;
				if (current is WaitForSeconds w) m_WaitUntil = Time.time + w.m_Seconds;
				break;
			}
		}
	}
}
