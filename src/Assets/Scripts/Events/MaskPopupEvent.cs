/*
 * Derives from SimpleBroadcast directly rather than SimpleEvent, and carries a
 * MaskUnlockableDescriptor under the two mask popup IDs.
 */
using Messaging;

namespace Messaging.EventSystem
{
    public class MaskPopupEvent : SimpleBroadcast
    {
        public static readonly int MASK_POPUP_EVENT = MessagingManager.Hash( "maskpopupevent" );
		public static readonly int MASK_POPUP_VIEWED = MessagingManager.Hash( "maskpopupviewed" );
		public MaskUnlockableDescriptor m_MaskDescriptor;

        public MaskPopupEvent(MaskUnlockableDescriptor mask) {
            m_MaskDescriptor = mask;
        }
    }
}
