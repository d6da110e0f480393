/*
 * Implements a fixed-film rule: the player may take up to the configured number of pictures. The
 * constructor reads that count, subscribes to film-count update requests and replaces the
 * manager's StartCameraGame delegate, so starting the game initialises the camera and shows the
 * full count without animation. Each update request shows the film left, and End removes the
 * subscription.
 */
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;

namespace CameraGame
{
    public class GameModeNormal : GameMode
    {
        private int m_TotalPictures;
        public GameModeNormal(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_TotalPictures = ((RuleNormalDescriptor)m_Rule).m_TotalPicures;
            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);

            HighjackCameraGameManagerFlow();
        }

        public override int TotalPictures 
        {
            get { return m_TotalPictures; }
        }

        private void HighjackCameraGameManagerFlow()
        {
            // Overwrites whatever delegate was set before; when several modes assign it, the one
            // constructed last wins.
            m_CameraGameManager.StartCameraGame = StartCameraGame;
        }

        private void StartCameraGame()
        {
            m_CameraGameManager.InitCameraGame();
            m_CameraGameManager.NotifyFilmCountNoAnimation(m_TotalPictures);
        } 

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            List<Photo> validPhotos = new List<Photo>();
            // Builds a new list holding every photo, so all photos count as valid.
            foreach (Photo photo in photoList)
            {
                validPhotos.Add(photo);
            }
            return validPhotos;
        }

        public override bool CheckRuleAccomplished()
        {
            return m_CameraGameManager.GetPhotosTakenCount() >= m_TotalPictures;
        }


        private void UpdateFilmCount(SimpleEvent evt)
        {
            // Film left is total minus taken, floored at zero: with 5 total and 7 taken it reports
            // 0 rather than -2.
            int filmCount = (m_TotalPictures - m_CameraGameManager.GetPhotosTakenCount()) > 0 ? (m_TotalPictures - m_CameraGameManager.GetPhotosTakenCount()) : 0;
            m_CameraGameManager.NotifyFilmCount(filmCount);
        }

        public override bool CanPlayerTakePicture()
        {
            // Allows a shot only while fewer photos have been taken than the total, e.g. 4 of 5
            // taken still allows one.
            return (m_TotalPictures-m_CameraGameManager.GetPhotosTakenCount()) > 0;
        }

        public override void End()
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);
        }
    }
}
