using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Settings for TUTORIAL: photo goals, the body parts to shoot, and the text and delays for each
/// step.
/// </summary>
public class RuleTutorialDescriptor : GameModeRule
{
    /// <summary>
    /// Both counts are limited to 0-24 in the inspector; m_ValidPictures starts at 1.
    /// </summary>
    [Header("Objectives")]
    [Range(0, 24)]
    public int m_ValidPictures = 1;

    [Range(0,24)]
    public int m_TotalPicures;

    //We asume that only is necessary take a picuture to one body part(body part, not shared body parts)
    public List<CameraMode.ElementScoreType> m_BodyParts;

    public AnimationClip m_MonsterAnimationFeedback;
    public string m_SearchAndTapMessage;
    public string m_TapMessage;
    public string m_TakepictureMessage;
    public string m_HaveFunMessage;
    public string m_LookToMonsterMessage;
    public float m_TapToWakeUpDelay;
    public float m_TakeMonsterPictureDelay;
}
