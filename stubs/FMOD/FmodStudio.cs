// Stand-in for the FMOD Studio low-level C# wrapper (namespaces FMOD and FMOD.Studio): audio output is a device, so an
// event instance only keeps its playback state, paused flag and volume; nothing is heard. No caller reads FMOD's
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

		internal EventInstance(string path)
		{
			Path = path;
			s_Live.Add(this);
		}

		/// <summary>Stand-in only: the event's path ("event:/..." or "snapshot:/...").</summary>
		public string Path { get; private set; }

		public bool isValid()
		{
			return m_Valid;
		}

		public void start()
		{
			if (m_Valid)
			{
				m_State = PLAYBACK_STATE.PLAYING;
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

		/// <summary>The instance's parameter by name (null on a freed instance); the stand-in has no event description,
		/// so any name is accepted.</summary>
		public void getParameter(string name, out ParameterInstance instance)
		{
			instance = m_Valid ? new ParameterInstance() : null;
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

	/// <summary>A parameter of one event instance: its value is not heard, so setting it changes nothing.</summary>
	public class ParameterInstance
	{
		public void setValue(float value)
		{
		}
	}
}
