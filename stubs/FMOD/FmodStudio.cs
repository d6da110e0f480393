// Stand-in for the FMOD Studio low-level C# wrapper (namespaces FMOD and FMOD.Studio): audio output is a device, so an
// event instance only keeps its playback state, paused flag and volume; nothing is heard.
using System.Collections.Generic;

namespace FMOD
{
	public enum RESULT
	{
		OK = 0,
		ERR_INVALID_HANDLE = 30,
	}
}

namespace FMOD.Studio
{
	public enum STOP_MODE
	{
		ALLOWFADEOUT = 0,
		IMMEDIATE = 1,
	}

	public enum PLAYBACK_STATE
	{
		PLAYING = 0,
		STOPPED = 2,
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

		public RESULT start()
		{
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			m_State = PLAYBACK_STATE.PLAYING;
			return RESULT.OK;
		}

		public RESULT stop(STOP_MODE mode)
		{
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			// Both modes end at once: there is no sound whose fade-out could be waited for.
			m_State = PLAYBACK_STATE.STOPPED;
			if (m_Released)
			{
				Free();
			}

			return RESULT.OK;
		}

		public RESULT release()
		{
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			// As FMOD does: a released instance goes on playing and is freed once it has stopped.
			m_Released = true;
			if (m_State == PLAYBACK_STATE.STOPPED)
			{
				Free();
			}

			return RESULT.OK;
		}

		public RESULT getPlaybackState(out PLAYBACK_STATE state)
		{
			state = m_State;
			return m_Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT getPaused(out bool paused)
		{
			paused = m_Paused;
			return m_Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT setPaused(bool paused)
		{
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			m_Paused = paused;
			return RESULT.OK;
		}

		public RESULT getVolume(out float volume)
		{
			volume = m_Volume;
			return m_Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT setVolume(float volume)
		{
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			m_Volume = volume;
			return RESULT.OK;
		}

		/// <summary>The instance's parameter by name; the stand-in has no event description, so any name is accepted.</summary>
		public RESULT getParameter(string name, out ParameterInstance instance)
		{
			instance = null;
			if (!m_Valid)
			{
				return RESULT.ERR_INVALID_HANDLE;
			}

			instance = new ParameterInstance(this);
			return RESULT.OK;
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

	/// <summary>A named parameter of one event instance: its value is not heard, so setting it only checks the handle.</summary>
	public class ParameterInstance
	{
		readonly EventInstance m_Owner;

		internal ParameterInstance(EventInstance owner)
		{
			m_Owner = owner;
		}

		public RESULT setValue(float value)
		{
			return m_Owner.isValid() ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}
	}
}
