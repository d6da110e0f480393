using System.Collections.Generic;

namespace CameraGame
{
    /// <summary>
    /// Criticals on zoom: only the photos taken with the zoom the rule asks for (zoomed in or not) are valid.
    /// </summary>
    public class GameModeConditionalZoom : GameMode
    {
        private bool m_Zoom;

        public GameModeConditionalZoom(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            // The cast throws InvalidCastException if the rule is not a
            // RuleConditionalZoomDescriptor.
            m_Zoom = ((RuleConditionalZoomDescriptor)m_Rule).m_Zoom;
        }

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            List<Photo> validPhotos = new List<Photo>();
            foreach (Photo photo in photoList)
            {
                // Exact match: true keeps only zoomed photos, and false keeps only unzoomed ones.
                if (photo.m_Zoom == m_Zoom)
                {
                    validPhotos.Add(photo);
                }
            }
            return validPhotos;
        }
    }
}
