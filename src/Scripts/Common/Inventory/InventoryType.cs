/*
 * Inventory categories, with NONE first so that it is the zero default.
 */
namespace Inventory
{
	public enum InventoryType
	{
		NONE,
		FRUIT,
		ITEM,
	}
}
