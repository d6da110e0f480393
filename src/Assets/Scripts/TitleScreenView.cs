/*
 * Connects the title screen's animation events and back button to StartScreenView. OnEnable
 * subscribes ShowQuitNotification to the back-button event, and OnDisable or DisableScreen remove
 * that subscription. Back presses therefore reach the title only while it is enabled. The
 * notification methods delegate to StartScreenView, which holds the title state.
 */
using UnityEngine;

public class TitleScreenView : MonoBehaviour {
	
    [SerializeField] StartScreenView m_startScreenView;
    [SerializeField] private GameObject m_QuitNotificationPopup;
    
    public void OnEnable()
    {
        RegisterBackButton();
    }

    public void DisableScreen()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED,
            ShowQuitNotification
        );
    }

    public void OnDisable()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED,
            ShowQuitNotification
        );
    }

    /// <summary>
    /// Animation event hook that marks the intro as done without replaying it.
    /// </summary>
    public void HasFinishedAnimation()
    {
        m_startScreenView.HasFinishedAnimation = true;
    }

    public void AnimationStarted()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.LOGO_INTRO_ANIMATION);
    }

    public void GearStartedSpin()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.LOGO_GEAR_SPINNING);

    }

    /// <summary>
    /// The optional parameter lets UI buttons call this without an event.
    /// </summary>
    public void ShowQuitNotification(Messaging.EventSystem.SimpleEvent evt = null)
    {
        m_startScreenView.TitleScreenBackButtonHandler();
    }

    public void DisableNotification()
    {
        m_startScreenView.TitleScreenBackButtonCanceledHandler();
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void RegisterBackButton()
    {
        Messaging.MessagingManager.Instance.RegisterSingleEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED,
            ShowQuitNotification
        );
    }
}
