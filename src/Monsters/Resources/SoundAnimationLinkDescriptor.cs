/*
 * Asset that links one animation clip to the sound asset that goes with it.
 */
using UnityEngine;

public class SoundAnimationLinkDescriptor : ScriptableObject {

    public AnimationClip animation;
    public FMODAsset soundAsset;
}
