/// <summary>
/// The masks a monster can wear in a state. NONE (0) is a bare face; the other names are the tags a photo of
/// a masked monster gives the dares, as the player's masks (MaskUnlockableDescriptor.MaskType) are named.
/// </summary>
public class MaskInfo
{
	public enum MaskModifier
	{
		NONE = 0,
		WHOOPSIE,
		CTHULHU,
		FLAME_FACE,
		FROG,
		JAGUAR,
		KABUKI,
		MONKEY,
		MUMMY,
		OTTER,
		OWL,
		PANDA,
		PARROT,
		PIG,
		ROBOT,
		SPINDLE,
		SUGAR_SKULL
	}
}
