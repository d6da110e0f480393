using System.Collections.Generic;
using Audio;
using FMOD.Studio;

namespace Host
{
	// What the player hears, from the FMOD stand-in's event instances: the music ([music]) and each sound effect or ambience
	// ([sound]) as an instance starts (a start while it plays restarts it), is paused, resumes and stops, and each snapshot
	// as its intensity applies it and releases it
	public partial class Commands
	{
		const string MusicPrefix = "event:/Music/", SnapshotPrefix = "snapshot:/";

		// each playing instance: its start count and whether it was paused
		readonly Dictionary<EventInstance, (int starts, bool paused)> m_Sounds = new Dictionary<EventInstance, (int, bool)>();
		readonly HashSet<EventInstance> m_Snapshots = new HashSet<EventInstance>();

		void ReportSounds()
		{
			foreach (EventInstance sound in new List<EventInstance>(m_Sounds.Keys))
			{
				if (!IsPlaying(sound))
				{
					m_Sounds.Remove(sound);
					Heard(sound, "stops");
				}
			}

			foreach (EventInstance instance in EventInstance.Live)
			{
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
				else if (IsPlaying(instance))
				{
					bool paused;
					instance.getPaused(out paused);
					if (!m_Sounds.TryGetValue(instance, out var heard) || heard.starts != instance.Starts)
					{
						heard = (instance.Starts, false);
						Heard(instance, "starts");
					}
					if (heard.paused != paused) Heard(instance, paused ? "paused" : "resumes");
					m_Sounds[instance] = (instance.Starts, paused);
				}
			}
		}

		// "[music] <event>" as a music starts, "[music] <event> paused|resumes|stops"; "[sound] <event> starts|paused|resumes|stops"
		void Heard(EventInstance sound, string change)
		{
			bool music = sound.Path.StartsWith(MusicPrefix);
			m_Out.WriteLine((music ? "[music] " : "[sound] ") + sound.Path + (music && change == "starts" ? "" : " " + change));
		}

		static bool IsPlaying(EventInstance instance)
		{
			PLAYBACK_STATE state;
			instance.getPlaybackState(out state);
			return state == PLAYBACK_STATE.PLAYING;
		}
	}
}
