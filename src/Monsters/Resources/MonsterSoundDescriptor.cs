/*
 * Asset that pairs a monster prefab with its list of animation-to-sound links.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterSoundDescriptor : ScriptableObject
{
	public List<SoundAnimationLinkDescriptor> soundAnimationLink;
	public GameObject monster;
}
