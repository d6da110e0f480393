using System.Collections.Generic;
using Audio;
using FMOD.Studio;

namespace Host
{
	// What the player hears besides the music ([music]), from the FMOD stand-in's event instances: each sound effect or
	// ambience as an instance starts (a start while it plays restarts it) and stops, and each snapshot as its intensity
	// applies it and releases it
	public partial class Commands
	{
		const string MusicPrefix = "event:/Music/", SnapshotPrefix = "snapshot:/";

		readonly Dictionary<EventInstance, int> m_Sounds = new Dictionary<EventInstance, int>();
		readonly HashSet<EventInstance> m_Snapshots = new HashSet<EventInstance>();

		void ReportSounds()
		{
			foreach (EventInstance sound in new List<EventInstance>(m_Sounds.Keys))
			{
				if (!IsPlaying(sound))
				{
					m_Sounds.Remove(sound);
					m_Out.WriteLine("[sound] " + sound.Path + " stops");
				}
			}

			foreach (EventInstance instance in EventInstance.Live)
			{
				if (instance.Path.StartsWith(MusicPrefix)) continue;
				if (instance.Path.StartsWith(SnapshotPrefix))
				{
					ParameterInstance intensity;
					instance.getParameter(AudioFMODEvents.Snapshot.SnapshotParameter.INTENSITY, out intensity);
					float value;
					intensity.getValue(out value);
					bool applied = IsPlaying(instance) && value > 0f;
					if (applied ? m_Snapshots.Add(instance) : m_Snapshots.Remove(instance))
					{
						m_Out.WriteLine("[snapshot] " + instance.Path + (applied ? " applied" : " released"));
					}
				}
				else if (IsPlaying(instance) && (!m_Sounds.TryGetValue(instance, out int starts) || starts != instance.Starts))
				{
					m_Sounds[instance] = instance.Starts;
					m_Out.WriteLine("[sound] " + instance.Path + " starts");
				}
			}
		}

		static bool IsPlaying(EventInstance instance)
		{
			PLAYBACK_STATE state;
			instance.getPlaybackState(out state);
			return state == PLAYBACK_STATE.PLAYING;
		}
	}
}
