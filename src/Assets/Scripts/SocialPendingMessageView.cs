/*
 * Shows one of three social-status panels (loading, success or fail) in response to events on the
 * UI messaging channel. Awake subscribes four handlers and OnDestroy removes the same four. Every
 * handler first clears all panels through HideAll, so at most one panel is visible at a time.
 * Success and fail start a coroutine that clears the panels after one second. A new loading event
 * stops any such coroutine, so a stale timer cannot clear the loading panel.
 */
using UnityEngine;
using System.Collections;

public class SocialPendingMessageView : MonoBehaviour
{

    public GameObject m_LoadingPanel;
    public GameObject m_SuccessPanel;
    public GameObject m_FailPanel;

    void Awake() 
    {
        // Each registration here is paired with an UnregisterEvent in OnDestroy that uses the same
        // channel, event and handler. Keep the two lists in step when adding an event.
        Messaging.MessagingManager.Instance.RegisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_LOADING,
            ShowLoading
        );
        Messaging.MessagingManager.Instance.RegisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_SUCCESS,
            ShowSuccess
        );
        Messaging.MessagingManager.Instance.RegisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_FAIL,
            ShowFail
        );
        Messaging.MessagingManager.Instance.RegisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.HIDE_SOCIAL_LOADING,
            Hide
        );

    }

    void OnDestroy()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_LOADING,
            ShowLoading
        );
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_SUCCESS,
            ShowSuccess
        );
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.SHOW_SOCIAL_FAIL,
            ShowFail
        );
        Messaging.MessagingManager.Instance.UnregisterEvent
        (
            Messaging.DefaultChannels.UI_EVENTS,
            Messaging.EventSystem.UIEvent.HIDE_SOCIAL_LOADING,
            Hide
        );
    }

    private void HideAll()
    {
        m_LoadingPanel.SetActive(false);
        m_SuccessPanel.SetActive(false);
        m_FailPanel.SetActive(false);

    }

    public void ShowLoading(Messaging.EventSystem.SimpleEvent evt)
    {
        // Stops a pending HideAfterTime from an earlier success or fail, which would otherwise
        // hide this loading panel one second later.
        StopAllCoroutines();
        HideAll();

        m_LoadingPanel.SetActive(true);

    }

    public void ShowSuccess(Messaging.EventSystem.SimpleEvent evt)
    {
        HideAll();

        m_SuccessPanel.SetActive(true);

        // The panel clears itself after one second unless a later loading event cancels the timer
        // first.
        StartCoroutine(HideAfterTime());

    }

    public void ShowFail(Messaging.EventSystem.SimpleEvent evt)
    {
        HideAll();

        m_FailPanel.SetActive(true);

        StartCoroutine(HideAfterTime());
    }

    /// <summary>
    /// The null default lets UI bindings call Hide without an event.
    /// </summary>
    public void Hide(Messaging.EventSystem.SimpleEvent evt = null)
    {
        HideAll();
    }

    IEnumerator HideAfterTime()
    {
        yield return new WaitForSeconds(1.0f);

        HideAll();
    }
}
