/*
 * On Start, registers itself as the current audio environment and listens for the SFX toggle
 * message. When sound turns on it plays every environment emitter, and when sound turns off it
 * stops them all. OnDestroy removes the same handler.
 */
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using UnityEngine;

namespace Audio
{
	public class AudioEnvironmentController : MonoBehaviour
	{
		[SerializeField]
		public List<FMOD_StudioEventEmitter> m_EnvironmentEvents;

		void Start()
		{
			AudioManager.Instance.SetCurrentAudioEnvironment(this);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.SFX_TOGGLE, OnSFXToggle);
		}

		void OnDestroy()
		{
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.SFX_TOGGLE, OnSFXToggle);
		}

		void OnSFXToggle(SimpleEvent evt)
		{
			// This is a direct cast, so a message on this channel and name that is not an
			// AudioEvent throws InvalidCastException.
			AudioEvent sfxEvent = (AudioEvent)evt;
			if (sfxEvent.m_IsOn)
			{
				PlayAllSounds();
			}
			else
			{
				StopAllSounds();
			}
		}

		public void PlayAllSounds()
		{
			if (m_EnvironmentEvents != null && m_EnvironmentEvents.Count > 0)
			{
				for(int i = 0; i < m_EnvironmentEvents.Count; i++)
				{
					AudioManager.Instance.PlaySfx(m_EnvironmentEvents[i]);
				}
			}
		}

		public void StopAllSounds()
		{
			if (m_EnvironmentEvents != null && m_EnvironmentEvents.Count > 0)
			{
				for(int i = 0; i < m_EnvironmentEvents.Count; i++)
				{
					AudioManager.Instance.StopSfx(m_EnvironmentEvents[i]);
				}
			}
		}

		/// <summary>
		/// Stops each emitter before destroying it; the list keeps its entries, which Unity reports
		/// as null once they are destroyed.
		/// </summary>
		public void DestroyAllSounds()
		{
			if (m_EnvironmentEvents != null && m_EnvironmentEvents.Count > 0)
			{
				for(int i = 0; i < m_EnvironmentEvents.Count; i++)
				{
					AudioManager.Instance.StopSfx(m_EnvironmentEvents[i]);
					Destroy(m_EnvironmentEvents[i]);
				}
			}
		}
	}
}
