/*
 * Asset holding the list of sound effect assets.
 */
#pragma warning disable 0219

using UnityEngine;
using System.Collections.Generic;

public class SfxAudioDescriptor : ScriptableObject
{
	public List<FMODAsset> sfx;
}
