/*
 * Rule asset listing the animation clips that count for this conditional mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuleConditionalAnimationDescriptor : GameModeRule
{
    public List<AnimationClip> m_ValidAnimations;
}
