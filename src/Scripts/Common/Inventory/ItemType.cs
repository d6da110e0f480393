/*
 * Usable item kinds; FIREWORK is zero and therefore the default value.
 */
namespace Inventory
{
	public enum ItemType
	{
		FIREWORK,
		SELFIE,
		POGO,
	}
}
