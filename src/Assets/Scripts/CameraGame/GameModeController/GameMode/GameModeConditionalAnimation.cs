/*
 * Keeps only the photos in which some monster was caught playing one of the rule's clips, matching
 * the clip's name against that monster's current animation state; the list is read once from the
 * rule, which must be a RuleConditionalAnimationDescriptor.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CameraGame
{
    /// <summary>
    /// Criticals at a specific animation: only the photos that caught a monster playing one of the rule's animations are valid.
    /// </summary>
    public class GameModeConditionalAnimation : GameMode
    {
        private List<AnimationClip> m_ValidAnimations;

        public GameModeConditionalAnimation(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_ValidAnimations = ((RuleConditionalAnimationDescriptor)m_Rule).m_ValidAnimations;
        }

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            List<Photo> validPhotos = new List<Photo>();
            foreach (Photo photo in photoList)
            {
                // A photo with no monster infos is dropped, and one matching monster is enough.
                if (photo.m_MonsterPhotoInfos.Exists(info => IsValidAnimation(info.m_CurrentAnimationStates)))
                {
                    validPhotos.Add(photo);
                }
            }
            return validPhotos;
        }

        private bool IsValidAnimation(AnimationState animationState)
        {
            // Matching is by name only, so an empty list rejects every photo.
            return m_ValidAnimations.Exists(clip => clip.name == animationState.name);
        }
    }
}
