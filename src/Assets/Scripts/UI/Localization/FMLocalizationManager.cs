/*
 * Singleton that picks the UI language in Awake and lets the player cycle through the languages
 * known to I2 Localization. A saved global choice takes priority. Without one, the device language
 * is mapped to a source language name, with English as the fallback. ApplyLanguage switches I2 and
 * saves only when the language exists, so the cycling methods update m_CurrentLanguage even when
 * the switch is refused. Instance is assigned in Awake, so code that reads it before then gets
 * null.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;

public class FMLocalizationManager : MonoBehaviour
{
    public static readonly int LANGUAGE_CHANGED = Messaging.MessagingManager.Hash("languagechanged");
    private static FMLocalizationManager instance;
    public static FMLocalizationManager Instance { get { return instance; } }

    private SystemLanguage m_SystemLanguage;
    private List<string> m_AllLanguages;
    [HideInInspector]
    public string m_CurrentLanguage;

    /// <summary>
    /// Stored under the GLOBAL save type, so the choice is shared across save slots.
    /// </summary>
    private const string SELECTED_LANGUAGE_SAVE_DATA = "userSelectedLanguageSaveData";

	void Awake ()
	{
        instance = this;
        m_SystemLanguage = Application.systemLanguage;

        // Refreshes I2's sources before the language list is read from them.
        LocalizationManager.UpdateSources();
        m_AllLanguages = LocalizationManager.GetAllLanguages();
        m_CurrentLanguage = FindingMonstersSaveManager.SaveManager.Instance.LoadString (SELECTED_LANGUAGE_SAVE_DATA, string.Empty, FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL);
        
        // An empty string means no language has been saved yet.
        if(m_CurrentLanguage.Equals(string.Empty)){
            m_CurrentLanguage = m_SystemLanguage.ToString();
            // Converts SystemLanguage names to the names used by the sources. All Chinese variants
            // map to Chinese Simplified, and unlisted languages map to English.
            switch (m_CurrentLanguage){
                case "Portuguese":
                    m_CurrentLanguage = "Português";
                    break;
                case "Spanish":
                    m_CurrentLanguage = "Español";
                    break;
                case "French":
                    m_CurrentLanguage = "French";
                    break;
                case "German":
                    m_CurrentLanguage = "German";
                    break;
                case "Italian":
                    m_CurrentLanguage = "Italian";
                    break;
                case "Japanese":
                    m_CurrentLanguage = "Japanese";
                    break;
                case "Korean":
                    m_CurrentLanguage = "Korean";
                    break;
                case "Russian":
                    m_CurrentLanguage = "Russian";
                    break;
                case "ChineseSimplified":
                case "ChineseTraditional":
                case "Chinese":
                    m_CurrentLanguage = "Chinese Simplified";
                    break;
                default:
                    m_CurrentLanguage = "English";
                    break;
            }
        }

        ApplyLanguage(m_CurrentLanguage);
    }

    private void ApplyLanguage(string language){
        // If the language is not available, neither the active language nor the saved choice
        // changes.
        if(LocalizationManager.HasLanguage(language, true, true)){
            LocalizationManager.CurrentLanguage = language;
            FindingMonstersSaveManager.SaveManager.Instance.SaveString (SELECTED_LANGUAGE_SAVE_DATA, language, FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL);
        }
    }

    public void ChoseNextLanguage(){
        if(m_AllLanguages.Count > 0){
            // Wraps around: with 3 languages and the current one at index 2, the next is index 0.
            // An unknown current language gives -1, so the next is index 0 as well.
            int indice = (GetLanguageIndice(m_CurrentLanguage) + 1) % m_AllLanguages.Count;
            m_CurrentLanguage = m_AllLanguages[indice];
            ApplyLanguage(m_CurrentLanguage);
        }
    }

    public void ChosePreviousLanguage(){
        if(m_AllLanguages.Count > 0){
            // Stepping back from index 0, or from an unknown language (-1 becomes -2), wraps to
            // the last entry.
            int indice = (GetLanguageIndice(m_CurrentLanguage) - 1);
            if (indice < 0){
                indice = m_AllLanguages.Count - 1;
            }
            m_CurrentLanguage = m_AllLanguages[indice];
            ApplyLanguage(m_CurrentLanguage);
        }
    }

    /// <summary>
    /// Returns -1 when the name is not in the list, for example a mapped device language that the
    /// sources lack.
    /// </summary>
    private int GetLanguageIndice(string language){

        if (m_AllLanguages.Contains(language)){
            return m_AllLanguages.IndexOf(language);
        } else{
            return -1;
        }
    }

    public string GetTermTranslation (string term)
    {
        return LocalizationManager.GetTermTranslation(term, false);
    }
}
