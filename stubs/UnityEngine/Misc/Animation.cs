// Stand-in for the Unity engine's legacy Animation (UnityEngine Animation, AnimationState, AnimationEvent, WrapMode, PlayMode): states whose time runs with the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time;
		public string functionName = "";
	}

	public sealed class AnimationState
	{
		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode;

		// A clip without data (no length) lasts Animation.DefaultClipLength seconds.
		public float length { get { return clip != null && clip.length > 0f ? clip.length : Animation.DefaultClipLength; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	// Playing is instant (CrossFade does not blend) and every state is on one layer. A state that does not exist yet is made
	// when asked for by name (the stand-in has no animation data, so any named animation exists, with the default length).
	// Once: at the end the state stops and rewinds; ClampForever, Loop and PingPong keep playing and their time keeps
	// growing past the length, as in Unity. The clip's AnimationEvents are sent (SendMessage) as the time passes them.
	public sealed class Animation : Behaviour, IEnumerable
	{
		public const float DefaultClipLength = 1f;

		public AnimationClip clip;
		[SerializeField] WrapMode m_WrapMode;
		readonly List<AnimationState> m_States = new List<AnimationState>();
		readonly Queue<string> m_Queued = new Queue<string>();

		// Sets the wrap mode of the animation and of every state it has, as Unity does.
		public WrapMode wrapMode
		{
			get { return m_WrapMode; }
			set { m_WrapMode = value; foreach (AnimationState s in m_States) s.wrapMode = value; }
		}

		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { foreach (AnimationState s in m_States) if (s.enabled) return true; return false; } }
		public IEnumerator GetEnumerator() { return new List<AnimationState>(States()).GetEnumerator(); }

		// The states, the default clip's among them.
		List<AnimationState> States() { if (clip != null) State(clip.name); return m_States; }

		AnimationState Find(string name)
		{
			foreach (AnimationState s in m_States) if (s.name == name) return s;
			return null;
		}

		AnimationState State(string name)
		{
			if (name == null) return null;
			AnimationState s = Find(name);
			if (s != null) return s;
			AnimationClip c = clip != null && clip.name == name ? clip : null;
			if (c == null) { c = new AnimationClip(); c.name = name; }
			s = new AnimationState(name, c) { wrapMode = c.wrapMode };
			m_States.Add(s);
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s != null) m_States.Remove(s);
			m_States.Add(new AnimationState(newName, clip) { wrapMode = clip != null ? clip.wrapMode : WrapMode.Default });
		}

		public AnimationClip GetClip(string name) { AnimationState s = Find(name); return s != null ? s.clip : null; }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }

		// Stops the others; a state already playing goes on from where it is (Unity does not rewind it).
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState s = State(animation);
			if (s == null) return false;
			foreach (AnimationState o in m_States) if (o != s) Halt(o);
			s.enabled = true;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }

		// As Unity's QueueMode.CompleteOthers: starts when nothing else is playing (now, if nothing is).
		public AnimationState PlayQueued(string animation)
		{
			AnimationState s = State(animation);
			if (s == null) return null;
			if (!isPlaying) { s.time = 0f; Play(animation); }
			else m_Queued.Enqueue(animation);
			return s;
		}

		public void Stop() { m_Queued.Clear(); foreach (AnimationState s in m_States) Halt(s); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) Halt(s); }
		public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }

		// Would pose the object at the states' current times; there is no pose data here.
		public void Sample() { }

		static void Halt(AnimationState s) { s.enabled = false; s.time = 0f; }

		void Start() { if (clip != null) Play(); }

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled) continue;
				float from = s.time;
				s.time += dt * s.speed;
				WrapMode w = s.wrapMode == WrapMode.Default ? m_WrapMode : s.wrapMode;
				bool ends = (w == WrapMode.Default || w == WrapMode.Once) && s.time >= s.length;
				SendEvents(s, from, ends ? s.length : s.time, ends, w == WrapMode.Loop || w == WrapMode.PingPong);
				if (ends) Halt(s);
			}
			if (m_Queued.Count > 0 && !isPlaying)
			{
				string next = m_Queued.Dequeue();
				State(next).time = 0f;
				Play(next);
			}
		}

		// Sends each event whose time lies in [from, to) (to included when the clip reached its end); a looping clip's events repeat every length.
		void SendEvents(AnimationState s, float from, float to, bool includeEnd, bool repeats)
		{
			if (s.clip == null || s.clip.events == null || to < from) return;
			float len = s.length;
			foreach (AnimationEvent e in s.clip.events)
			{
				if (e == null || string.IsNullOrEmpty(e.functionName)) continue;
				float t = e.time;
				if (repeats && t < from) t += Mathf.Ceil((from - t) / len) * len;
				for (; t < to || (includeEnd && t <= to); t += len)
				{
					if (t >= from) gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
					if (!repeats) break;
				}
			}
		}
	}
}
