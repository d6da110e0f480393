/*
 * Shows queued mask-unlock popups one at a time. Popup events wait in the POPUP_CHANNEL queue.
 * When the overworld becomes idle, a share happens, or a popup reports MASK_POPUP_VIEWED,
 * ProcessMaskPopups takes one queued event, loads the popup prefab, hands it the mask, and records
 * the view and an analytics hit. MaskPopupView.ClosePopup sends the viewed event, so closing one
 * popup pulls in the next until the queue is empty.
 */
using UnityEngine;
using Messaging;

public class PopupManager : MonoBehaviour
{
	public enum PopUpType
	{
		MASK_UNLOCK,
	}

    [SerializeField]
    [WeakLink(typeof(GameObject))]
    private           string                    m_MaskPopupPrefab;

    private           GameObject                            m_MaskPopupInstance;

	public void Awake()
	{
		MessagingManager.Instance.RegisterEvent( DefaultChannels.POPUP_CHANNEL, EventSystem.MaskPopupEvent.MASK_POPUP_VIEWED, MaskPopupViewed );
        MessagingManager.Instance.RegisterEvent(
                    DefaultChannels.EXPLORER,
					EventSystem.TransitionEvent.OVERWORLD_ENTERED_IDLE,
					ProcessMaskPopups);

        MessagingManager.Instance.RegisterEvent(DefaultChannels.EXPLORER, RateMeManager.SHARE_HAPPENED,
                    ProcessMaskPopups );
	}

	/// <summary>
	/// Unregisters the same three handlers Awake registered, so none of them is called on this
	/// destroyed component.
	/// </summary>
	private void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.POPUP_CHANNEL, EventSystem.MaskPopupEvent.MASK_POPUP_VIEWED, MaskPopupViewed );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, EventSystem.TransitionEvent.OVERWORLD_ENTERED_IDLE, ProcessMaskPopups );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, RateMeManager.SHARE_HAPPENED, ProcessMaskPopups );
	}
		
	private void ProcessMaskPopups(EventSystem.SimpleEvent evt)
	{
        // With an empty queue nothing happens, which ends the chain of popups.
        if( MessagingManager.Instance.HasQueueItems(DefaultChannels.POPUP_CHANNEL) )
		{
            // Navigation stays hidden until MaskPopupView.ClosePopup shows it again.
            MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, EventSystem.TransitionEvent.HIDE_NAVIGATION_BUTTONS);   
			m_MaskPopupInstance = (GameObject) WeakLinkHelper.LoadAsset(m_MaskPopupPrefab, typeof(GameObject));

			EventSystem.MaskPopupEvent popupEvent = (EventSystem.MaskPopupEvent)MessagingManager.Instance.DequeueMessage(DefaultChannels.POPUP_CHANNEL);
			MaskPopupView popup             = m_MaskPopupInstance.GetComponent<MaskPopupView>();
			popup.InitPopup( popupEvent.m_MaskDescriptor );
			// The view is saved as soon as the popup is set up, before the player closes it.
			MaskManager.Instance.SaveMaskPopupViewed(popupEvent.m_MaskDescriptor);
            AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.MASK_UNLOCKED, popupEvent.m_MaskDescriptor.name, 0);
        }
	}
		
	private void MaskPopupViewed( EventSystem.SimpleEvent evt )
	{
		// The event argument is unused, so null is passed on.
		ProcessMaskPopups(null);
	}
}
