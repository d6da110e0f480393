/*
 * Inventory event that can carry the current ItemDescriptor; the parameterless constructor leaves
 * it null.
 */
using Messaging;
using Inventory;

namespace Messaging.EventSystem
{
	public class InventoryEvent : SimpleEvent 
	{
		public static readonly int SAVE_INVENTORY = MessagingManager.Hash( "save_inventory" );

		public ItemDescriptor mCurrentItemDescriptor;

		public InventoryEvent() {}
		public InventoryEvent(ItemDescriptor itemDescriptor) 
		{
			mCurrentItemDescriptor = itemDescriptor;
		}
	}
}
