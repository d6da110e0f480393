/*
 * Drives the start menu between the title, settings and save-slot screens, tracking position
 * through m_onTitleScreen and m_NotificationShown. StartHandler works in two presses: the first
 * jumps the title animation to its idle state, and a later press opens slot selection. On the
 * title, the back button toggles a quit notification through animator triggers. TitleScreenView
 * forwards the back-button event and animation callbacks here.
 */
using UnityEngine;
using UISystem.Screens;
using System;
using Audio;

public class StartScreenView : MonoBehaviour {
    public string m_DonateSite;

    /// <summary>
    /// Set through SetSettingsScreen, which also caches the screen's Animator.
    /// SettingsButtonHandler uses both, so SetSettingsScreen must be called first.
    /// </summary>
    private SettingsScreen m_SettingsScreen;

    [SerializeField] Animator TitleScreenAnimator;
    Animator SettingsScreenAnimator;
    [SerializeField] Animator SlotSelectionScreenAnimator;
    public bool HasFinishedAnimation = false;
    public bool m_NotificationShown;
    
    public bool m_onTitleScreen = true;
    public bool m_IsOnSlotScreen = false;

    void Awake(){
        m_onTitleScreen = true;
    }
    
    public void SetSettingsScreen(SettingsScreen screen){
        m_SettingsScreen = screen;
        SettingsScreenAnimator = screen.gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// The parameterless overload suits UI button bindings and opens settings with no close
    /// callback.
    /// </summary>
    public void SettingsButtonHandler(){
        SettingsButtonHandler(null);
    }

    public void GooglePlayButtonHandler()
    {
        // Signed-in players get the Play Games window; otherwise a login starts with an empty
        // argument.
        if(FMGooglePlayServicesManager.Instance.IsSingedInPlayServices())
        {
            FMGooglePlayServicesManager.Instance.OpenGooglePlayWindow();
        
        }
        else
        {
            FMGooglePlayServicesManager.Instance.Login(string.Empty);
        }
        
    }

    public void DonateButtonHandler()
    {
        Application.OpenURL(m_DonateSite);
    }

    /// <summary>
    /// Activates the settings object between BeforeShow and OnShow. The callback, which may be
    /// null, is stored as the screen's close callback.
    /// </summary>
    public void SettingsButtonHandler(Action callback){
        PlayRedButtonClickSound();
        m_SettingsScreen.BeforeShow();
        m_SettingsScreen.SetStartScreenViewReference(this);
        SettingsScreenAnimator.gameObject.SetActive(true);
        m_SettingsScreen.m_CloseCallback = callback;
        m_SettingsScreen.OnShow();

        m_onTitleScreen = false;
        
    }

    private void PlayRedButtonClickSound()
    {
        Messaging.MessagingManager.Instance.DispatchEvent
        (
            Messaging.DefaultChannels.AUDIO,
            Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED,
            null
        );
    }

    public void StartHandler(){
        //if animation isn't done, do so
        //else show level select buttons
        if (!HasFinishedAnimation){
            HasFinishedAnimation = true;
            TitleScreenAnimator.Play("StartScreenIdle");
            
        }
        else{
            m_onTitleScreen = false;
            SlotSelectionScreenAnimator.gameObject.SetActive(true);
        }
        // On both branches, every playing sound is cut immediately before the click sound plays.
        AudioManager.Instance.StopAllSfx(FMOD.Studio.STOP_MODE.IMMEDIATE);
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.MAIN_CLICK);
    }

    public void SlotScreenBackButtonHandler()
    {
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.BACK_BUTTON);
        m_onTitleScreen = true;
        SlotSelectionScreenAnimator.SetTrigger("PlayOutro");
    }

    public void TitleScreenBackButtonHandler()
    {
        // The first back press on the title shows the quit notification and clears
        // m_onTitleScreen. A second press while the notification is shown cancels it. Both
        // triggers are reset before one is set, so a queued opposite trigger cannot fire
        // afterwards.
        if (m_onTitleScreen)
        {
            m_onTitleScreen = false;
            m_NotificationShown = true;
            TitleScreenAnimator.ResetTrigger("ShowNotification");
            TitleScreenAnimator.ResetTrigger("HideNotification");
            TitleScreenAnimator.SetTrigger("ShowNotification");
        }
        else if (m_NotificationShown)
        {
            TitleScreenBackButtonCanceledHandler();
        }
    }

    public void TitleScreenBackButtonCanceledHandler()
    {
        m_NotificationShown = false;
        m_onTitleScreen = true;
        TitleScreenAnimator.ResetTrigger("ShowNotification");
        TitleScreenAnimator.ResetTrigger("HideNotification");
        TitleScreenAnimator.SetTrigger("HideNotification");
    }

    /// <summary>
    /// Called when the intro animation ends, so the next StartHandler press opens slot selection.
    /// </summary>
    public void AnimationFinished(){
        HasFinishedAnimation = true;
    }

    public void TitleScreenHide()
    {
        m_onTitleScreen = false;
        TitleScreenAnimator.SetTrigger("Hide");
    }

    public void TitleScreenShow()
    {
        m_onTitleScreen = true;
        TitleScreenAnimator.SetTrigger("Show");
    }
}
