/*
 * A help tab button. On click it asks the nearest HelpScreenView above it to select this tab's
 * type and plays the click sound. SetEnable switches the button's interactivity and fires the
 * matching animator trigger. HelpScreenContent groups a tab's title, type, help entries and tab
 * button for HelpScreenView's list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HelpScreenTab : MonoBehaviour
{
    public HelpScreenView.HelpType m_Tab;
    
    public void OnClick()
    {
        transform.GetComponentInParent<HelpScreenView>().SelectTab(m_Tab);
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED, null);
    }

    public void SetEnable(bool p_isEnabled)
    {
        Button currentButton = transform.GetComponent<Button>();
        currentButton.interactable = p_isEnabled;

        if(p_isEnabled)
        {
            currentButton.animator.SetTrigger("Normal");
        }else
        {
            currentButton.animator.SetTrigger("Disabled");
        }
        
    }
}

[System.Serializable]
public class HelpScreenContent
{
    public string m_Title;
    public HelpScreenView.HelpType m_HelpType;
    public List<HelpContent> m_HelpContent;
    public HelpScreenTab m_Tab;
    
}
