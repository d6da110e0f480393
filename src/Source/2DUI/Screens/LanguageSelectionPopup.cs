/*
 * Lets the player cycle through languages. Next and Prev tell the localization manager to move to
 * the next or previous language and show the new current language name. They then play a click
 * sound, send a language-changed message on the localization channel, and log an analytics event
 * with the new language. Start shows the language that is current when the popup first starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSelectionPopup : MonoBehaviour
{
    
    [SerializeField]
    private Text m_LanguageText;

    private void Start()
    {
        m_LanguageText.text = I2.Loc.LocalizationManager.CurrentLanguage;
    }

    public void NextLanguage()
    {
        FMLocalizationManager.Instance.ChoseNextLanguage();
        // The label is read after the change call, so it shows the newly chosen language.
        m_LanguageText.text = I2.Loc.LocalizationManager.CurrentLanguage;
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, null);
        Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.CHANGE_LANGUAGE_TO, I2.Loc.LocalizationManager.CurrentLanguage);
    }

    public void PrevLanguage()
    {
        FMLocalizationManager.Instance.ChosePreviousLanguage();
        m_LanguageText.text = I2.Loc.LocalizationManager.CurrentLanguage;
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, null);
        Messaging.AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.CHANGE_LANGUAGE_TO, I2.Loc.LocalizationManager.CurrentLanguage);
    }
}
