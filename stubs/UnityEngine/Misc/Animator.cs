// Stand-in for the Unity engine's Animator (UnityEngine Animator, AnimatorStateInfo): keeps parameters and the current state, whose time runs with the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_FullPath, m_ShortName;
		internal float m_NormalizedTime, m_Length;

		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_ShortName; }
	}

	// One exit-time transition of an animator controller: once state `from` has played its length, state `to` plays.
	[System.Serializable]
	public class AnimatorExitTransition { public string from, to; }

	// There is no state graph here: a state is entered by Play/CrossFade (at once, without a transition) or by one of the
	// controller's exit-time transitions, which the host sets as the prefab's controller (art) holds them; triggers stay
	// set until ResetTrigger. There is no clip data: a state lasts Animator.DefaultStateLength.
	// normalizedTime keeps growing past 1, as Unity's does (its whole part counts the loops).
	public class Animator : Behaviour
	{
		public const float DefaultStateLength = 1f;

		public float speed = 1f;
		public List<AnimatorExitTransition> m_ExitTransitions = new List<AnimatorExitTransition>();

		readonly Dictionary<int, float> m_Params = new Dictionary<int, float>();
		string m_State = "";
		float m_StateTime;

		// Unity's hash: the CRC-32 of the name.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
		public void SetTrigger(int id) { m_Params[id] = 1f; }
		public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
		public void ResetTrigger(int id) { m_Params[id] = 0f; }
		// Used only by the tests (a trigger reads as a set bool).
		public bool GetBool(string name) { float v; return m_Params.TryGetValue(StringToHash(name), out v) && v != 0f; }

		// As in Unity, playing the state already playing without a normalizedTime does not restart it.
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (stateName == m_State && float.IsNegativeInfinity(normalizedTime)) return;
			m_State = stateName ?? "";
			m_StateTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime * StateLength();
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, normalizedTime);
		}

		public bool IsInTransition(int layerIndex) { return false; }

		// Ends the recorder's playback mode; nothing is recorded here, so there is never a playback to end.
		public void StopPlayback() { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			float length = StateLength();
			return new AnimatorStateInfo
			{
				m_FullPath = StringToHash("Base Layer." + m_State), m_ShortName = StringToHash(m_State),
				m_NormalizedTime = m_StateTime / length, m_Length = length,
			};
		}

		float StateLength() { return DefaultStateLength; }

		void Update()
		{
			m_StateTime += Time.deltaTime * speed;
			AnimatorExitTransition exit = m_ExitTransitions.Find(t => t.from == m_State);
			if (exit != null && m_StateTime >= StateLength()) Play(exit.to, -1, 0f);
		}
	}
}
