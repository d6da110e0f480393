/*
 * Asset describing one map area: its type, the areas before and after it, its levels and how they
 * link, and the scene, display name, music and loading settings used for it.
 */
using UnityEngine;
using System.Collections.Generic;
using Loading;

public class AreaDescriptor : ScriptableObject
{
	public enum AreaType
	{
		FOREST,
		ICE,
		MOON,
        /// <summary>
        /// COUNT follows the three real areas, so it equals 3. NONE is the "no area" value that
        /// SaveLastUnlockedLevel starts from.
        /// </summary>
        COUNT,
        NONE
	}
	public AreaType 			m_MapType;
	public AreaDescriptor 		m_NextMap;
	public AreaDescriptor 		m_PreviousMap;
	public 	List<LevelDescriptor>  m_LevelsOnArea;
	public 	List<LevelLinks> 	   m_LevelOrders;				
	public  string 				m_MapSceneName;
	public  string 				m_MapName;
    public  string              m_MusicAssetName;

	public LoadingParameters    m_LoadingParameters = null;
}
