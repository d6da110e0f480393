/*
 * Holds one captured photo: its texture, score breakdown and flags describing what it contains.
 * The constructor stores the scores and moments passed in and reads the active mask from
 * MaskManager at capture time. SetPhotoInfo turns element counts into flags, GetMomentTag gathers
 * moment tags from the recorded monster states, and BonusElementsUsed counts the bonus effects
 * present.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Snapshot of one monster's animation and AI state when the photo was taken; GetMomentTag reads
/// the state and time.
/// </summary>
public class MonsterPhotoInfo
{
    public bool m_MonsterInPhoto;
    public AnimationState m_CurrentAnimationStates;
    public float m_CurrentAnimationTime;
    public AIStateDescriptor m_CurrentAIState;
}

public class Photo {
	public Texture2D picture;
    public int m_PhotoScore;
    public List<int> m_PoseScores;
    public int m_PoseTotalScore;
    public int m_EnvironmentScore;
    public int m_BonusScore;
    public bool m_Environment;
    public bool m_Minion;
    public bool m_Spindle;
    public bool m_Whoopsie;
    public bool m_Fireworks;
    public bool m_Zoom;
    public bool m_Selfie;
    public bool m_Mask;
    public bool m_MonsterRepeated;
    public bool m_EnvironmentRepeated;
    public bool m_AmbienceCreature;
    /// <summary>
    /// These fields are not set by the constructor.
    /// </summary>
    public List<CameraMode.ElementScoreType> m_BodyParts;
    public List<ElementScoreInfo> m_EnvironmentScoreInfo;
    public List<ElementScoreInfo> m_MonsterHeadScoreInfo;
    public List<MonsterPhotoInfo> m_MonsterPhotoInfos;
    public List<MomentPhoto> m_MomentsPhoto;
    public List<MonsterPhotoInfo> m_SecondaryPhotoInfos;
    public List<MomentPhoto> m_SecondaryMomentsPhoto;

    public Photo(Texture2D picture, int score, int poseTotalScore, int environmentScore, int bonusScore, 
                 List<MomentPhoto> momentsPhoto, bool repeated, bool fireworks, bool selfie, 
                 bool ambienceCreature, List<int> poseScores, List<MomentPhoto> secondaryMomentsPhoto)
    {
        this.picture = picture;
        m_PhotoScore = score;
        m_PoseTotalScore = poseTotalScore;
        m_PoseScores = poseScores;
        m_EnvironmentScore = environmentScore;
        m_BonusScore = bonusScore;
        m_Fireworks = fireworks;
        m_Selfie = selfie;
        MaskUnlockableInfo currentMask = MaskManager.Instance.CurrentMask;
        // True only when a mask is equipped and its type is not NONE.
        m_Mask = currentMask != null && !currentMask.m_MaskUnlockableDescriptor.m_MaskType.Equals(MaskUnlockableDescriptor.MaskType.NONE);
        // Both info lists start empty and are filled after construction.
        m_MonsterPhotoInfos = new List<MonsterPhotoInfo>();
        m_SecondaryPhotoInfos = new List<MonsterPhotoInfo>();

        m_MomentsPhoto = momentsPhoto;
        m_SecondaryMomentsPhoto = secondaryMomentsPhoto;
        m_MonsterRepeated = repeated;
        m_AmbienceCreature = ambienceCreature;
    }

    /// <summary>
    /// Flags are only ever set to true here, never cleared, so a zero count leaves an earlier true
    /// in place.
    /// </summary>
    public void SetPhotoInfo(int environment, int minion, int spindle, int whoopsie)
    {
        if (environment > 0)
        {
            m_Environment = true;
        }

        if (minion > 0)
        {
            m_Minion = true;
        }

        if (spindle > 0)
        {
            m_Spindle = true;
        }

        if (whoopsie > 0)
        {
            m_Whoopsie = true;
        }
    }

    public List<string> GetMomentTag()
    {
        List<string> tags = new List<string>();
        foreach (MonsterPhotoInfo info in m_MonsterPhotoInfos)
        {
            // Entries with no AI state or no moments contribute nothing instead of throwing.
            if (info.m_CurrentAIState != null && info.m_CurrentAIState.moments != null)
            {
                tags.AddRange(info.m_CurrentAIState.moments.GetTagsAtTime(info.m_CurrentAnimationTime));
            }
        }
        foreach (MonsterPhotoInfo info in m_SecondaryPhotoInfos)
        {
            if (info.m_CurrentAIState != null && info.m_CurrentAIState.moments != null)
            {
                tags.AddRange(info.m_CurrentAIState.moments.GetTagsAtTime(info.m_CurrentAnimationTime));
            }
        }
        // Tags from main and secondary monsters are merged, sorted, and kept with duplicates.
        tags.Sort();
        return tags;
    }

    /// <summary>
    /// Counts fireworks and selfie only, so the result is 0, 1 or 2.
    /// </summary>
    public int BonusElementsUsed()
    {
        int sum = 0;
        if (m_Fireworks)
        {
            sum++;
        }
        if (m_Selfie)
        {
            sum++;
        }
        return sum;
    }
}
