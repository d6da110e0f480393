/*
 * Relays countdown start and end to the UI_EVENTS channel; the start also plays the counter sound,
 * and the end hides this GameObject after dispatching.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using Audio;

public class CountDownController : MonoBehaviour {

	public void CountDownEnded()
    {
        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED, null);
        gameObject.SetActive(false);
    }
    public void CountDownStarted()
    {
        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_STARTED, null);
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.TAP_TO_START_COUNTER);
    }
}
