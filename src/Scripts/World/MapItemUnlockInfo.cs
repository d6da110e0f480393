/*
 * One unlock requirement: the gating level and a cog count, with an editor-only collapse flag.
 */
using UnityEngine;

[System.Serializable]
public class MapItemUnlockInfo 
{
    public LevelDescriptor      m_LevelLock;
    [HideInInspector]
    public bool                 m_IsCollapsed;
    public int                  m_CogsNecessary;
}
