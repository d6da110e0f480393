/*
 * Drives three firework sound emitters from AUDIO channel messages. Countdown start and end play
 * and stop the spark sound, launch start plays the launch sound, and explosion start and end play
 * and stop the explosion sound. Start subscribes the five handlers and OnDestroy removes the same
 * five, so no handler stays registered for a destroyed object.
 */
using Audio;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;


public class FireworkSoundController : MonoBehaviour
{
    [SerializeField]
    private FMOD_StudioEventEmitter m_SparkEmitter;

    [SerializeField]
    private FMOD_StudioEventEmitter m_LaunchEmitter;

    [SerializeField]
    private FMOD_StudioEventEmitter m_ExplosionEmitter;
    
    /// <summary>
    /// Handlers are registered in Start, so firework messages sent before this object's first frame
    /// are not received.
    /// </summary>
    void Start()
    {
        MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_START, OnFireworkCountdownStarted);
        MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_ENDED, OnFireworkCountdownEnded);
        MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_LAUNCH_STATE_START, OnFireworkLaunchStarted);
        MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_START, OnFireworkExplosionStarted);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_ENDED, OnFireworkExplosionEnded);
	}

	/// <summary>
	/// The event payload is ignored; each handler acts only on the event type it was registered
	/// for.
	/// </summary>
	private void OnFireworkCountdownStarted(SimpleEvent obj)
    {
       AudioManager.Instance.PlaySfx(m_SparkEmitter);
    }

    private void OnFireworkCountdownEnded(SimpleEvent obj)
    {
		AudioManager.Instance.StopSfx(m_SparkEmitter);
    }

    private void OnFireworkLaunchStarted(SimpleEvent obj)
    {
        // No handler in this class stops the launch emitter; it is only started here.
        AudioManager.Instance.PlaySfx(m_LaunchEmitter);
    }

    private void OnFireworkExplosionStarted(SimpleEvent obj)
    {
        AudioManager.Instance.PlaySfx(m_ExplosionEmitter);
    }

    private void OnFireworkExplosionEnded(SimpleEvent obj)
    {
        AudioManager.Instance.StopSfx(m_ExplosionEmitter);
    }

    /// <summary>
    /// Removal uses the same channel, event and method pairs as the registrations in Start.
    /// </summary>
    private void OnDestroy()
    {
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_START, OnFireworkCountdownStarted);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_COUNTDOWN_STATE_ENDED, OnFireworkCountdownEnded);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_LAUNCH_STATE_START, OnFireworkLaunchStarted);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_START, OnFireworkExplosionStarted);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.FIREWORK_EXPLOSION_STATE_ENDED, OnFireworkExplosionEnded);
	}
}
