// Stand-in for the Unity engine's Animator (UnityEngine Animator, AnimatorStateInfo, RuntimeAnimatorController): keeps parameters and the current state, whose time runs with the frame loop.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public struct AnimatorStateInfo
	{
		internal int m_FullPath, m_ShortName;
		internal float m_NormalizedTime, m_Length;

		public float normalizedTime { get { return m_NormalizedTime; } }
		public float length { get { return m_Length; } }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == m_FullPath || h == m_ShortName; }
	}

	// There is no state graph here: a state is entered only by Play/CrossFade (at once, without a transition), and triggers stay
	// set until ResetTrigger. A state lasts as long as the controller's clip of the same name, else Animator.DefaultStateLength.
	// normalizedTime keeps growing past 1, as Unity's does (its whole part counts the loops).
	public class Animator : Behaviour
	{
		public const float DefaultStateLength = 1f;

		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1f;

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
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { m_Params[id] = value ? 1f : 0f; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return GetFloat(id) != 0f; }
		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { m_Params[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return m_Params.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { m_Params[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return (int)GetFloat(id); }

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

		float StateLength()
		{
			if (runtimeAnimatorController != null)
				foreach (AnimationClip c in runtimeAnimatorController.animationClips)
					if (c != null && c.name == m_State && c.length > 0f) return c.length;
			return DefaultStateLength;
		}

		void Update() { m_StateTime += Time.deltaTime * speed; }
	}
}
