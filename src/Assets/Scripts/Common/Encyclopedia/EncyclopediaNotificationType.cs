/*
 * Encyclopedia notification kinds, with COUNT and NONE placed after the four content kinds.
 */
namespace Encyclopedia
{
	public enum EncyclopediaNotificationType
	{
		PROGRESS,
		ACHIEVEMENT,
		MASK,
		LORE,
		COUNT,
		NONE
	}
}
