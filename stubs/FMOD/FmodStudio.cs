// Stand-in for the FMOD Studio low-level C# wrapper (namespaces FMOD and FMOD.Studio): audio output is a device, so an
// event instance only keeps its playback state, paused flag, volume and parameter values; nothing is heard. No caller reads FMOD's
// result codes, so the calls return nothing; on a freed instance they do nothing.
using System.Collections.Generic;

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT,
		IMMEDIATE,
	}

	public enum PLAYBACK_STATE
	{
		PLAYING,
		STOPPED,
	}

	/// <summary>An event instance: created stopped; start() plays it until stop(); release() frees it once stopped.</summary>
	public class EventInstance
	{
		static readonly List<EventInstance> s_Live = new List<EventInstance>();

		/// <summary>Stand-in only: every instance created and not yet freed (released and stopped), oldest first.</summary>
		public static IReadOnlyList<EventInstance> Live { get { return s_Live; } }

		PLAYBACK_STATE m_State = PLAYBACK_STATE.STOPPED;
		bool m_Paused;
		float m_Volume = 1f;
		bool m_Released;
		bool m_Valid = true;
		readonly Dictionary<string, ParameterInstance> m_Parameters = new Dictionary<string, ParameterInstance>();

		internal EventInstance(string path)
		{
			Path = path;
			s_Live.Add(this);
		}

		/// <summary>Stand-in only: the event's path ("event:/..." or "snapshot:/...").</summary>
		public string Path { get; private set; }

		/// <summary>Stand-in only: how many times the instance has been started (a start while it plays restarts it, as in FMOD).</summary>
		public int Starts { get; private set; }

		public bool isValid()
		{
			return m_Valid;
		}

		public void start()
		{
			if (m_Valid)
			{
				m_State = PLAYBACK_STATE.PLAYING;
				Starts++;
			}
		}

		public void stop(STOP_MODE mode)
		{
			if (!m_Valid)
			{
				return;
			}

			// Both modes end at once: there is no sound whose fade-out could be waited for.
			m_State = PLAYBACK_STATE.STOPPED;
			if (m_Released)
			{
				Free();
			}
		}

		public void release()
		{
			if (!m_Valid)
			{
				return;
			}

			// As FMOD does: a released instance goes on playing and is freed once it has stopped.
			m_Released = true;
			if (m_State == PLAYBACK_STATE.STOPPED)
			{
				Free();
			}
		}

		public void getPlaybackState(out PLAYBACK_STATE state)
		{
			state = m_State;
		}

		public void getPaused(out bool paused)
		{
			paused = m_Paused;
		}

		public void setPaused(bool paused)
		{
			if (m_Valid)
			{
				m_Paused = paused;
			}
		}

		public void getVolume(out float volume)
		{
			volume = m_Volume;
		}

		public void setVolume(float volume)
		{
			if (m_Valid)
			{
				m_Volume = volume;
			}
		}

		/// <summary>The instance's parameter by name, the same one each time (null on a freed instance); the stand-in has no
		/// event description, so any name is accepted.</summary>
		public void getParameter(string name, out ParameterInstance instance)
		{
			instance = null;
			if (m_Valid && !m_Parameters.TryGetValue(name, out instance))
			{
				instance = new ParameterInstance();
				m_Parameters.Add(name, instance);
			}
		}

		void Free()
		{
			m_Valid = false;
			s_Live.Remove(this);
		}

		internal static void ClearLive()
		{
			foreach (EventInstance instance in s_Live)
			{
				instance.m_Valid = false;
			}

			s_Live.Clear();
		}
	}

	/// <summary>A parameter of one event instance: it keeps its value (nothing is heard, so the value changes no sound).</summary>
	public class ParameterInstance
	{
		float m_Value;

		public void setValue(float value)
		{
			m_Value = value;
		}

		public void getValue(out float value)
		{
			value = m_Value;
		}
	}
}
