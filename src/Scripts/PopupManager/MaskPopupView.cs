/*
 * Shows the popup for a newly unlocked mask. InitPopup stores the descriptor and loads its large
 * image into the pivot image. The close and equip buttons only start the "PlayOutro" animator
 * trigger, and equipping also selects the mask and marks its notification as seen. ClosePopup does
 * the teardown: it shows the navigation buttons again, announces MASK_POPUP_VIEWED so PopupManager
 * can show the next queued popup, and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Encyclopedia;
using Audio;
using FindingMonstersSaveManager;

public class MaskPopupView : MonoBehaviour
{
    [SerializeField]
    private Image                   m_MaskPivot;

    /// <summary>
    /// Set by InitPopup; the equip and notification code reads it, so InitPopup must run before
    /// those buttons are used.
    /// </summary>
    private MaskUnlockableDescriptor m_Mask;

    public void InitPopup(MaskUnlockableDescriptor unlockedMask)
    {
        m_Mask                      = unlockedMask;
        // The sprite is assigned inside the load callback, so the image keeps whatever the prefab
        // had until the asset arrives.
        WeakLinkHelper.Instance.LoadAssetAsync(m_Mask.m_MaskHDImage, typeof(Sprite),
                                      (loadedAsset) => { m_MaskPivot.sprite = loadedAsset as Sprite; });
    }

    public void CloseClicked()
    {
        transform.GetComponent<Animator>().SetTrigger("PlayOutro");
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.MAIN_CLICK);
    }

    public void EquipMaskClicked()
    {
        // Unlike CloseClicked, this selects the mask and clears its notification before the same
        // outro trigger and click sound.
        MaskManager.Instance.SetSelectedMask(m_Mask);
        ResolveMaskNotification();
        transform.GetComponent<Animator>().SetTrigger("PlayOutro");
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.MAIN_CLICK);
    }

    private void ResolveMaskNotification()
    {
        // The save key is the MASK enum name followed by the unlockable name; for an unlockable
        // named "Owl" it would be "MASKOwl", saved as 1 in the slot save.
        string keyName = EncyclopediaNotificationType.MASK.ToString() + m_Mask.m_UnlockableName;
        SaveManager.Instance.SaveInt(keyName, 1, SaveManager.SaveType.SLOT, -1);

        // Also remove it from the local dictionary
        string maskName = m_Mask.m_MaskType.ToString();
        // This entry is looked up by the MaskType name, not by the unlockable name used for the
        // save key above.
        List<string> maskNames = EncyclopediaNotificationManager.Instance.GetNotificationList(EncyclopediaNotificationType.MASK);
        if(maskNames.Contains(maskName))
        {
            maskNames.Remove(maskName);
        }
    }

    public void ClosePopup()
    {
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.TransitionEvent.SHOW_NAVIGATION_BUTTONS); 
        Messaging.MessagingManager.Instance.DispatchEvent( Messaging.DefaultChannels.POPUP_CHANNEL, Messaging.EventSystem.MaskPopupEvent.MASK_POPUP_VIEWED );
        // Destroyed only after both events are dispatched, so the view still exists while they go
        // out.
        Destroy(gameObject);
    }

    public void MaskUnlockedSound()
    {
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.UNLOCKED_ACHIEVEMENT);
    }
}
