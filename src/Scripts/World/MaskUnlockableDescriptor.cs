/*
 * Unlockable mask asset: its type, its thumbnail, and the asset names of its HD sprite and its
 * girl and boy GameObjects.
 */
using UnityEngine;

public class MaskUnlockableDescriptor : UnlockableDescriptor
{
    public enum MaskType
    {
        /// <summary>
        /// BARE_FACE is pinned to 0, so the masks run from 0 to 16, COUNT is 17 and NONE is 18.
        /// </summary>
        BARE_FACE = 0,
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
        SUGAR_SKULL,
        
        COUNT,
        NONE
    }

    public MaskType     m_MaskType;
	public Sprite m_MaskThumb;
	[WeakLink(typeof(Sprite))]
	public string m_MaskHDImage;

	[WeakLink(typeof(GameObject))]
	public string  m_MaskGirl;
	
	[WeakLink(typeof(GameObject))]
	public string  m_MaskBoy;
}
