using System.Collections.Generic;

namespace CameraGame
{
    /// <summary>
    /// Criticals gathering body parts: only the photos that frame every body part the rule names are valid.
    /// </summary>
    public class GameModeConditionalBodyParts : GameMode
    {
        private List<CameraMode.ElementScoreType> m_BodyParts;

        public GameModeConditionalBodyParts(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_BodyParts = ((RuleConditionalBodyPartsDescriptor)m_Rule).m_BodyParts;
        }

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            List<Photo> validPhotos = new List<Photo>();
            foreach (Photo photo in photoList)
            {
                // TrueForAll is true on an empty list, so a rule naming no body parts accepts
                // every photo.
                if (m_BodyParts.TrueForAll(part => photo.m_BodyParts.Contains(part)))
                {
                    validPhotos.Add(photo);
                }
            }
            return validPhotos;
        }
    }
}
