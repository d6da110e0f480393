/*
 * Asset holding a plain list of sound assets, editable in the Unity Inspector.
 */
using UnityEngine;
using System.Collections.Generic;
public class AudioListDescriptor : ScriptableObject 
{
	public List<FMODAsset>	m_FMODAssets;
}
