/*
 * Implements a competitive film-collection rule in which the player and a monster race to pick up
 * films spawned by the film manager. Collection events on the game-mode channel raise the matching
 * tally, append who got the film to a history list, request a new film and push the player and
 * monster counts to the UI; player pickups also add one usable film. The player may shoot only
 * while collected films exceed photos taken. The start delegate is replaced to set up films and
 * show zero, and End reports the history to the dare list before unsubscribing.
 */
using System.Collections.Generic;
using Achievements;
using Messaging;
using Messaging.EventSystem;

namespace CameraGame
{
    public class GameModeRoyale : GameMode
    {
        private int m_AvailableFilms;
        private int m_PlayerTapsToCatch;
        private int m_PlayerFilms;
        private int m_MonsterFilms;
        private int m_FilmsCollected;
        private float m_RespawnCooldown;
        /// <summary>
        /// Ordered record of pickups as "PLAYER" or "MONSTER" entries, sent as a whole in End;
        /// Reset does not clear it.
        /// </summary>
        private List<string> m_FilmHistory;
        /// <summary>
        /// Films the player has collected and may spend as shots; photos taken are subtracted from
        /// it to get the film left.
        /// </summary>
        private int m_FilmCount;

        public GameModeRoyale(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_FilmHistory = new List<string>();
            m_AvailableFilms = ((RuleRoyaleDescriptor)rule).m_AvailableFilmsSimultaneously;
            m_PlayerTapsToCatch = ((RuleRoyaleDescriptor)rule).m_PlayerTapsToCatch;
            m_RespawnCooldown = ((RuleRoyaleDescriptor)rule).m_FilmRespawnCooldown;

            // Zeroes the four counters before any event can arrive.
            Reset();

            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.PLAYER_OBJECT_COLLECTED, PlayerObjectCollected);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.MONSTER_OBJECT_COLLECTED, MonsterObjectCollected);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);

            HighjackCameraGameManagerFlow();
        }
        
        public override int TotalPictures
        {
            get { return m_PlayerFilms ; }
        }

        private void UpdateFilmCount(SimpleEvent evt = null)
        {
            // Film left is collected minus taken, floored at zero: 3 collected and 1 taken shows
            // 2, 1 collected and 2 taken shows 0.
            int filmCount = (m_FilmCount - m_CameraGameManager.GetPhotosTakenCount()) > 0 ? (m_FilmCount - m_CameraGameManager.GetPhotosTakenCount()) : 0;
            m_CameraGameManager.NotifyFilmCount(filmCount);
        }

        private void IncreaseFilmeCount()
        {
            m_FilmCount++;
            int filmCount = (m_FilmCount - m_CameraGameManager.GetPhotosTakenCount()) > 0 ? (m_FilmCount - m_CameraGameManager.GetPhotosTakenCount()) : 0;
            // The dare trigger receives the film left after this pickup, worked out the same way
            // as the UI count.
            MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Triggers.FILM_COLLECTED, filmCount);
            UpdateFilmCount();
        }

        public override bool CanPlayerTakePicture()
        {
            return (m_FilmCount - m_CameraGameManager.GetPhotosTakenCount()) > 0;
        }

        private void HighjackCameraGameManagerFlow()
        {
            m_CameraGameManager.StartCameraGame = StartCameraGame;
        }

        private void StartCameraGame()
        {
            FilmManager.mInstance.SetupFilms(m_AvailableFilms, m_PlayerTapsToCatch, m_RespawnCooldown);
            m_CameraGameManager.InitCameraGame();
            // Shows 0 because the player has collected no film yet at game start.
            m_CameraGameManager.NotifyFilmCountNoAnimation(0);
        }

        private void PlayerObjectCollected(SimpleEvent evt)
        {
            m_FilmsCollected++;
            m_PlayerFilms++;
            m_FilmHistory.Add("PLAYER");
            FilmManager.mInstance.SpawnFilm();
            // Player pickups raise both m_PlayerFilms and m_FilmCount, while monster pickups leave
            // m_FilmCount alone, so only the player's own pickups add shots.
            IncreaseFilmeCount();
            NotifyPlayerGotFilm();
            UpdateUI();
        }

        private void MonsterObjectCollected(SimpleEvent evt)
        {
            m_FilmsCollected++;
            m_MonsterFilms++;
            m_FilmHistory.Add("MONSTER");
            // Monster pickups are reported to the dare list as a destroyed film.
            MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Achievements.Triggers.FILM_DESTROYED);
            FilmManager.mInstance.SpawnFilm();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.ROYALE_MONSTER_GOT_FILM));
            UpdateUI();
        }

        private void NotifyPlayerGotFilm()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.ROYALE_PLAYER_GOT_FILM));
        }

        private void UpdateUI()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, GameModeRoyaleEvent.UPDATE, new GameModeRoyaleEvent(m_PlayerFilms, m_MonsterFilms));
        }

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            // All photos are valid in royale
            List<Photo> validPhotos = new List<Photo>();
            foreach (Photo photo in photoList)
            {
                validPhotos.Add(photo);
            }
            return validPhotos;
        }

        public override void End()
        {
            base.End();
            // The history is sent before the handlers are removed, so it includes every pickup
            // received up to End.
            MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Triggers.FILM_HISTORY, m_FilmHistory);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.PLAYER_OBJECT_COLLECTED, PlayerObjectCollected);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.MONSTER_OBJECT_COLLECTED, MonsterObjectCollected);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);
        }

        public override void Reset()
        {
            base.Reset();
            m_MonsterFilms = 0;
            m_PlayerFilms = 0;
            m_FilmsCollected = 0;
            m_FilmCount = 0;
        }
    }
}
