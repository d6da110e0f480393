/*
 * Base asset for items unlocked by progress, including levels, paths, cutscenes and unlockables.
 * It holds how the item unlocks, which levels are required and whether all of them are, a cog
 * count to play, and the areas it belongs to.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressionItemDescriptor : ScriptableObject 
{
    public enum UnlockType
    {
        LEVEL,
        STARS,
        HYBRID,
        SHARE_GIFT,

        /// <summary>
        /// COUNT follows the four unlock types, so it equals 4.
        /// </summary>
        COUNT,
    }

    public bool                         m_IsCollapsed;
    /// <summary>
    /// Data serialized under the old field name m_AnyCogUnlocks still loads into this field.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("m_AnyCogUnlocks")]
    public UnlockType                   m_UnlockType;

    [SerializeField]
    public bool                         m_RequireAllLevels;
    [SerializeField]
    public List<MapItemUnlockInfo>      m_RequiredLevelsToUnlock;

    [SerializeField]
    public int                          m_CogsCountToPlay;

    [SerializeField]
    public List<AreaDescriptor.AreaType> m_AreasType;
}
