/*
 * Asset with four level audio arrays, music and ambience for both explorer and camera modes, each
 * titled in the Inspector by its Header.
 */
using UnityEngine;

public class LevelAudioInfosDescriptor : ScriptableObject 
{
    [Header("Music Explorer Mode")]
    public LevelAudioInfo[] m_LevelAudioExplorerInfos;

    [Header("Ambience Explorer Mode")]
    public LevelAudioInfo[] m_AmbienceAudioExplorerInfos;

    [Header("Music Camera Mode")]
    public LevelAudioInfo[] m_LevelAudioInfos;

    [Header("Ambience Camera Mode")]
    public LevelAudioInfo[] m_AmbienceAudioInfos;
}
