/*
 * Asset holding the list of background music sound assets.
 */
#pragma warning disable 0219

using UnityEngine;
using System.Collections.Generic;

public class BackgroundMusicDescriptor : ScriptableObject
{
	public List<FMODAsset> musics;
}
