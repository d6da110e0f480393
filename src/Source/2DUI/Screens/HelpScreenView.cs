/*
 * Holds the help screen's tab contents and keeps one of them as current. Selecting a tab disables
 * that tab's button, enables the others, and passes the tab's title and entries to the shared
 * popup view. The Basics tab is selected again on Awake and after the outro.
 */
using System.Collections.Generic;
using UnityEngine;
using UISystem.Screens;
public class HelpScreenView : MonoBehaviour
{

    public enum HelpType // IMPORTANT: this enum and help screen tabs MUST match orders in the array
    {
        Basics, // Do NOT change order, values or add between order (we have save the informations here)
        Movement,
        Selfie,
        Fireworks,
        Shake,
        Royale,
        Snowman
    }

    [SerializeField]
    private Animator m_settingsAnimator;
    public Animator m_Animator;
    [SerializeField]
    private HelpPopupView m_HelpView;
    [SerializeField]
    private List<HelpScreenContent> m_HelpScreenContents;

    private HelpScreenContent m_CurrentTab;

    public void Awake()
    {
        m_CurrentTab = m_HelpScreenContents.Find(Item => Item.m_HelpType == HelpType.Basics);
        SelectCurrentTab();
    }

    public void SelectCurrentTab()
    {
        SelectTab(m_CurrentTab.m_HelpType);
        PopulateHelpContent(m_CurrentTab);
    }

    public void SelectTab(HelpType p_tabType)
    {
        // If no entry matches the type, m_CurrentTab keeps its previous value and every tab is
        // enabled.
        foreach (HelpScreenContent item in m_HelpScreenContents)
        {
            if(item.m_HelpType == p_tabType)
            {
                item.m_Tab.SetEnable(false);
                m_CurrentTab = item;
            }
            else
            {
                item.m_Tab.SetEnable(true);
            }
        }
        PopulateHelpContent(m_CurrentTab);
    }

    public void PopulateHelpContent(HelpScreenContent content)
    {
        // Passing false marks this as menu help, so the popup never disables its start button.
        m_HelpView.PopulateHelpContent(content.m_Title, content.m_HelpContent, false);
    }

    public void OutroEnded()
    {
        m_CurrentTab = m_HelpScreenContents.Find(Item => Item.m_HelpType == HelpType.Basics);
        SelectCurrentTab();
        // Selecting Basics before the settings animator hides help means the screen reopens on
        // Basics.
        m_settingsAnimator.SetTrigger("HideHelp");
    }

    public void HideHelp()
    {
        m_Animator.SetTrigger("PlayOutro");
        Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.BACK_BUTTON);
    }

    public void UpdateImage()
    {
        m_HelpView.UpdateImage();
    }

}
