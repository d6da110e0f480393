/*
 * Runs a paged help popup. A caller passes in a title and a list of help entries, and the popup
 * loads each entry's sprite and fills a stack of card images. Next and Prev move a page index that
 * decides which cards and subtitle show. The navigation buttons are enabled or disabled by
 * comparing that index with the loaded count. In in-game mode the start button stays disabled
 * until the last page, and pressing it hides the popup and opens the countdown popup.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UISystem.Screens;

public class HelpPopupView : MonoBehaviour
{
    /// <summary>
    /// Index of the page on the front card. NextImage and PrevImage change it by one, and
    /// UpdateButtons stops the buttons from going below 0 or past the last loaded image.
    /// </summary>
    private int m_CurrentImage = 0;
    [SerializeField]
    public Image[] m_Cards;
    [SerializeField]
    private Button m_NextBtn;
    [SerializeField]
    private Button m_PrevButton;
    [SerializeField]
    private Animator m_Animator;
    [SerializeField]
    private Button m_StartBtn;
    [SerializeField]
    private GameObject m_CountDownPopup;
    [SerializeField]
    private Text m_Title;
    [SerializeField]
    private Text m_SubtitleText;
    
    private List<HelpContent> m_ArrayHelpContent;
    private List<Sprite> m_loadedImages;
    private bool m_InGameHelp = false;

    public void PopulateHelpContent(string p_helpTitle, List<HelpContent> p_arrayContent, bool inGame)
    {
        m_InGameHelp = inGame;
        m_Title.text = FMLocalizationManager.Instance.GetTermTranslation(p_helpTitle).ToUpper();
        m_ArrayHelpContent = p_arrayContent;
        m_CurrentImage = 0;

        if(m_InGameHelp)
        {
            m_StartBtn.interactable = false;
        }

        if(m_InGameHelp)
        {
            m_StartBtn.animator.SetTrigger("Disabled");
        }

        // A coroutine can only start on an active, enabled component. When the popup is inactive,
        // OnEnable does the same loading later using the content stored above.
        if(isActiveAndEnabled)
        {
            StartCoroutine(LoadImages());
            UpdateButtons();
        }
    }

    void OnEnable()
    {   
        StartCoroutine(LoadImages());
        UpdateButtons();
    }

    private IEnumerator LoadImages()
    {
        if(m_loadedImages == null)
            m_loadedImages = new List<Sprite>();

        m_loadedImages.Clear();

        for(int i = 0; i < m_ArrayHelpContent.Count; i++)
        {
            m_loadedImages.Add((Sprite)WeakLinkHelper.LoadAsset(m_ArrayHelpContent[i].Image, typeof(Sprite)));
        }

        // Card i gets entry i modulo the entry count, so with 2 entries and 3 cards the cards show
        // entries 0, 1, 0.
        for(int i = 0; i < m_Cards.Length; i++)
        {
            m_Cards[i].sprite = (Sprite)WeakLinkHelper.LoadAsset(m_ArrayHelpContent[i % m_ArrayHelpContent.Count].Image, typeof(Sprite));
        }
        
        m_SubtitleText.text = FMLocalizationManager.Instance.GetTermTranslation(m_ArrayHelpContent[0].Subtitle);

        yield return null;
    }

    public void PlayHelpIntroSound()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.HELP_TUTORIAL_INTRO);
    }

    public void PlayHelpNextPhotoSound()
    {
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.HELP_TUTORIAL_NEXT_PHOTO);
    }

    public void NextImage()
    {
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
        m_Animator.SetTrigger("Shuffle");
        m_CurrentImage++;
        UpdateButtons();
    }

    public void PrevImage()
    {
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
        m_Animator.SetTrigger("Shuffle");
        m_CurrentImage--;
        UpdateButtons();
    }

    public void UpdateImage()
    {
        for(int i = 0; i < m_Cards.Length; i++)
        {
            // Card i shows the page i steps ahead of the current one, wrapping around. For
            // example, current page 2 of 3 loaded images gives cards 2, 0, 1.
            m_Cards[i].sprite = m_loadedImages[(m_CurrentImage + i) % m_loadedImages.Count];
        }

        m_SubtitleText.text = FMLocalizationManager.Instance.GetTermTranslation(m_ArrayHelpContent[m_CurrentImage].Subtitle);
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.UNFOLD_NEW_GAME_BUTTONS);
    }

    private void UpdateButtons()
    {
        if(m_CurrentImage > 0)
        {
            m_PrevButton.interactable = true;
            m_PrevButton.animator.SetTrigger("Normal");
        }else
        {
            m_PrevButton.interactable = false;
            m_PrevButton.animator.SetTrigger("Disabled");
        }

        if(m_CurrentImage < m_loadedImages.Count - 1)
        {
            m_NextBtn.interactable = true;
            m_NextBtn.animator.SetTrigger("Normal");
        }else
        {
            m_NextBtn.interactable = false;
            m_NextBtn.animator.SetTrigger("Disabled");
        }

        // Once this method enables the start button it never disables it again; only
        // PopulateHelpContent turns it off.
        if(m_InGameHelp && m_CurrentImage == m_loadedImages.Count - 1)
        {
            m_StartBtn.interactable = true;
            m_StartBtn.animator.SetTrigger("Normal");
        }
    }

    public void ButtonStartHandler()
    {
        gameObject.SetActive(false);
        m_CountDownPopup.SetActive(true);
    }

    public void StartClickSound()
    {
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
    }
}
