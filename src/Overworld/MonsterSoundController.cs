/*
 * Plays monster sounds keyed by animation clip, plus a separate stomp sound and ground sound.
 * SetupMonsterSounds fills the clip-to-asset table from the serialized descriptor. PlaySound
 * replaces the current emitter with a new one for the clip's asset and plays it. Stop, pause and
 * resume messages act on that current emitter. Awake picks the first emitter under the parent as
 * the starting emitter and subscribes four handlers, and the first camera EXIT_STATE removes all
 * four. The stomp and ground sounds each create their emitter once from a public asset when none
 * is serialized.
 */
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;

namespace Audio
{
    public class MonsterSoundController : MonoBehaviour
    {
        /// <summary>
        /// Filled only by SetupMonsterSounds; if a clip appears twice in the list, its first entry
        /// wins.
        /// </summary>
        private Dictionary<AnimationClip, FMODAsset> mCurrentMonsterSounds;

        [SerializeField]
        private MonsterSoundDescriptor m_MonsterSounds;

        private FMOD_StudioEventEmitter emitter;

        [SerializeField]
        private FMOD_StudioEventEmitter m_StompSoundEmitter;

        [SerializeField]
        private FMOD_StudioEventEmitter m_GroundSoundEmitter;

		public FMODAsset m_GroundSoundAsset;
		public FMODAsset m_StompAsset;


        private void Awake()
        {
           
            mCurrentMonsterSounds = new Dictionary<AnimationClip, FMODAsset>();

            // GetComponentInChildren searches the parent object itself and all of its descendants,
            // so the match may be on the parent, a sibling or this object.
            emitter = transform.parent.gameObject.GetComponentInChildren<FMOD_StudioEventEmitter>();

            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.RESUME_MONSTER_AUDIO, ResumeSound);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.PAUSE_MONSTER_AUDIO, PauseSound);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.STOP_MONSTER_AUDIO, StopSound);
		}

        /// <summary>
        /// Removes all four handlers, including this one, on the first EXIT_STATE; after that,
        /// pause, resume and stop messages no longer reach this component.
        /// </summary>
        private void OnExitState(SimpleEvent obj)
        {
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.RESUME_MONSTER_AUDIO, ResumeSound);
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.PAUSE_MONSTER_AUDIO, PauseSound);
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.STOP_MONSTER_AUDIO, StopSound);
		}

		public void PlaySound(AnimationClip animationToPlay)
        {
			// Returning here leaves the previous emitter and its sound untouched.
			if (!AudioManager.Instance.SfxIsOn)
			{
				// do not play sfx
				return;
			}

			// A clip missing from the table, or mapped to a null asset, leaves the current emitter
			// as it is.
			if (mCurrentMonsterSounds.ContainsKey(animationToPlay)
                && null != mCurrentMonsterSounds[animationToPlay])
            {
                FMODAsset eventSound = mCurrentMonsterSounds[animationToPlay];

                // Unity carries out Destroy at the end of the frame, while the new emitter is
                // added at once, so both exist briefly.
                Destroy(emitter);

                if (null != eventSound)
                {
                    emitter = AudioManager.CreateEmitter(gameObject, eventSound);
					 AudioManager.Instance.PlaySfx(emitter);
				}
            }
        }


        public void StopSound(SimpleEvent audioEvent)
        {
            // The cast requires the message to be an AudioEvent; its m_StopMode selects a fade-out
            // or an immediate stop, and any other mode does nothing.
            AudioEvent stopEvent = (AudioEvent)audioEvent;
            FMOD.Studio.STOP_MODE stopMode = stopEvent.m_StopMode;
            if (emitter != null && emitter.enabled)
            {
                switch (stopMode)
                {
                    case FMOD.Studio.STOP_MODE.ALLOWFADEOUT: emitter.StopWithFade(); break;
                    case FMOD.Studio.STOP_MODE.IMMEDIATE: emitter.Stop(); break;
                }
            }
        }

        public void PauseSound(SimpleEvent audioEvent)
        {
            if (emitter != null && emitter.enabled)
            {
                emitter.SetPaused(true);
            }
        }

        public void ResumeSound(SimpleEvent audioEvent)
        {
            if (emitter != null && emitter.enabled)
            {
                emitter.SetPaused(false);
            }
        }



        /// <summary>
        /// Must run before PlaySound can find any clip; null list entries are skipped, and repeated
        /// calls add no duplicates.
        /// </summary>
        public void SetupMonsterSounds()
        {
            if (null != m_MonsterSounds)
            {
                for (int i = 0; i < m_MonsterSounds.soundAnimationLink.Count; ++i)
                {
                    SoundAnimationLinkDescriptor soundLink = m_MonsterSounds.soundAnimationLink[i];

                    if (null != soundLink)
                    {
                        if (!mCurrentMonsterSounds.ContainsKey(soundLink.animation))
                        {
                            mCurrentMonsterSounds.Add(soundLink.animation, soundLink.soundAsset);
                        }
                    }
                }
            }
        }

        public void PlayStompSound()
        {
			// An emitter assigned in the Inspector takes precedence over m_StompAsset; once
			// created, the emitter is reused on later calls.
			if (m_StompSoundEmitter == null
				&& m_StompAsset != null)
			{
				m_StompSoundEmitter = AudioManager.CreateEmitter(gameObject, m_StompAsset);
			}
			AudioManager.Instance.PlaySfx(m_StompSoundEmitter);
		}

		public void PlaySnakeGroundSound()
		{
			if (m_GroundSoundEmitter == null
                && m_GroundSoundAsset != null)
			{
				m_GroundSoundEmitter = AudioManager.CreateEmitter(gameObject, m_GroundSoundAsset);
			}
                AudioManager.Instance.PlaySfx(m_GroundSoundEmitter);

        }

        public void StopSnakeGroundSound()
        {
            // The null check allows a stop before any ground sound has been played.
            if (m_GroundSoundEmitter != null )
                AudioManager.Instance.StopSfx(m_GroundSoundEmitter);

        }


    }

}
