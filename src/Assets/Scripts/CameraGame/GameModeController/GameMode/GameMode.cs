/*
 * Defines the base for a camera-game rule: each subclass gets its rule descriptor and the shared
 * camera game manager, and overrides only the hooks it needs. The defaults leave a mode neutral:
 * zero total pictures, never accomplished or finished, pictures always allowed, photos passed
 * through unchanged, and empty Start, Update, End and Reset calls.
 */
using System.Collections.Generic;

namespace CameraGame
{
    public abstract class GameMode
    {
        protected CameraGameManager m_CameraGameManager;
        protected GameModeRule m_Rule;

        public GameMode(GameModeRule rule, CameraGameManager cameraGameManager)
        {
            m_Rule = rule;
            m_CameraGameManager = cameraGameManager;
        }

        public virtual int TotalPictures
        {
            get { return 0; }
        }

        public virtual bool CheckRuleAccomplished()
        {
            return false;
        }

        public virtual bool CheckGameFinished()
        {
            return false;
        }

        public virtual bool CanPlayerTakePicture()
        {
            return true;
        }

        public virtual List<Photo> ValidatePhotos(List<Photo> validPhotos)
        {
            return validPhotos;
        }

        public virtual void Start()
        {

        }

        public virtual void Update()
        {

        }

        public virtual void End()
        {

        }

        public virtual void Reset()
        {

        }
    }
}
