/*
 * Shows the end-of-level score from the camera game's PHOTO_RESULT event and routes the player
 * onward. UpdateBestPhoto fills ScoreScreenView, queues a CameraResultMessage, sends a star
 * analytics event and saves photos. It keeps the event in camEvt, which OnHide uses to destroy
 * photo textures and TryAgain uses to replay the same level. Init registers the handler and OnHide
 * unregisters it, so results arrive only between those calls. Continue shows the dare list first
 * when one exists, then exits to the map.
 */
using UnityEngine;
using OverGame;

using Messaging;
using Messaging.EventSystem;
using Audio;

namespace UISystem.Screens
{
    public class EndGameScreen : BaseScreen
    {

        #region Public Members

        public ScoreScreenView m_ScoreScreen;

		#endregion


        #region Private Members

        /// <summary>
        /// Last result event received; null until UpdateBestPhoto runs.
        /// </summary>
        private CameraResultEvent camEvt;

        #endregion

        #region monobehaviour methods and overrides

        public override void Init()
        {
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME,
                CameraResultEvent.PHOTO_RESULT,
                UpdateBestPhoto);
        }

        /// <summary>
        /// The cleanup runs only when camEvt holds a game result; the handler is unregistered in
        /// both cases.
        /// </summary>
        public override void OnHide()
        {
            //Destroy DontSave texture
            if (camEvt.m_GameResult != null)
            {
                // Every valid photo's picture is destroyed and its reference cleared; in the
                // second list only entries that still have a picture are destroyed.
                int lenght = camEvt.m_GameResult.m_ValidPhotos.Count;
                for (int i = 0; i < lenght; i++)
                {
                    Destroy(camEvt.m_GameResult.m_ValidPhotos[i].picture);
                    camEvt.m_GameResult.m_ValidPhotos[i].picture = null;
                }

                lenght = camEvt.m_GameResult.m_ListPhotos.Count;
                for (int i = 0; i < lenght; i++)
                {
                    if (camEvt.m_GameResult.m_ListPhotos[i].picture != null)
                    {
                        Destroy(camEvt.m_GameResult.m_ListPhotos[i].picture);
                        camEvt.m_GameResult.m_ListPhotos[i].picture = null;
                    }
                }
            }

            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME,
                CameraResultEvent.PHOTO_RESULT,
                UpdateBestPhoto);
        }
        #endregion


        #region unregiseterd event callbacks

        private void OnShowCameraResult(SimpleEvent evt)
        {
        }
        #endregion

        #region public Methods

        public void ShowResults()
        {
        }

        /// <summary>
        /// Updates the best photo and all other logic. And have in cosideration the fallowing cases: 
        /// 1 - Player does not takened any photos
        /// 
        /// </summary>
        /// <param name="evt">Evt.</param>
        private void UpdateBestPhoto(SimpleEvent evt)
        {
            // Stored before any checks so OnHide and TryAgain see the latest result, even an empty
            // one.
            camEvt = (CameraResultEvent)evt;

            // The cog display is cleared before either branch fills it.
            m_ScoreScreen.CleanCogs();

            //Case 1
            if (camEvt.m_GameResult == null ||
                camEvt.m_GameResult.m_ValidPhotos == null || camEvt.m_GameResult.m_ValidPhotos.Count == 0)
            {
                // A missing result shows zero pictures and leaves the special-level flag
                // untouched; analytics then gets an empty level name.
                if (camEvt.m_GameResult != null)
                {
                    m_ScoreScreen.ShowNoPictures(camEvt.m_GameResult.m_TotalPictures);
                    //SPECIAL LEVEL
                    m_ScoreScreen.m_SpecialLevel = camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.m_SpecialLevel;
                }
                else
                {
                    m_ScoreScreen.ShowNoPictures(0);
                }
                //Send analytics event
                SendAnalyticsEvent(0, camEvt.m_GameResult != null ? camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.name : string.Empty);

                // The no-photo case always queues false; the other branch queues true only when
                // m_Cog is above 0.
                MessagingManager.Instance.QueueMessage(DefaultChannels.CAMERA_RESULT,
                    new QueuedMessage.CameraResultMessage(false));
            }


            else
            {
                m_ScoreScreen.m_SpecialLevel = camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.m_SpecialLevel;
                m_ScoreScreen.QualifiedPhotos = camEvt.m_GameResult.m_ListPhotos;
                m_ScoreScreen.QualifiedPhotosAmount = camEvt.m_GameResult.m_TotalPictures;
                m_ScoreScreen.TotalPhotos = camEvt.m_GameResult.m_ListPhotos.Count;
                m_ScoreScreen.m_TotalCogs = camEvt.m_GameResult.m_Cog;
                m_ScoreScreen.PlayerScore = camEvt.m_GameResult.m_ValidPhotoScore;
                m_ScoreScreen.ShowPictures();
                m_ScoreScreen.UpdateQualifiedPhotosCounter();

                MessagingManager.Instance.QueueMessage(DefaultChannels.CAMERA_RESULT,
                    new QueuedMessage.CameraResultMessage(m_ScoreScreen.m_TotalCogs>0));

                //Send analytics event
                SendAnalyticsEvent(camEvt.m_GameResult.m_Cog, camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.name);

                AutoSavePhotos.Save(camEvt.m_GameResult);
            }

            // Past this point a non-null result is needed; special levels switch the score view to
            // its no-score form after the setup above.
            if (camEvt.m_GameResult == null)
                return;

            if (camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.m_SpecialLevel)
                m_ScoreScreen.ActivateNoScoreScreen();
        

            //Save dare list info
            if (camEvt.m_GameResult.m_LevelInfo.LvlDescriptor.m_DareListSet != null)
                camEvt.m_GameResult.m_LevelInfo.SaveDareListInfos();
        }

        private void SendAnalyticsEvent(int stars, string levelDescriptor)
        {
            string evt = AnalyticsEvent.STAGE_FINISHED_ZERO_STARS;
            // Stars 1 to 3 pick the matching event; any other value, such as 0, 4 or -1, keeps the
            // zero-stars event.
            switch (stars)
            {
                case 1:
                    evt = AnalyticsEvent.STAGE_FINISHED_ONE_STAR;
                    break;
                case 2:
                    evt = AnalyticsEvent.STAGE_FINISHED_TWO_STARS;
                    break;
                case 3:
                    evt = AnalyticsEvent.STAGE_FINISHED_THREE_STARS;
                    break;
            }

            Messaging.AnalyticsHelper.Instance.HitEvent(evt, levelDescriptor, 0L);
        }

        public void ShowScore()
        {
            
        }

        public void TryAgain()
        {
            //Send SFX Event
			MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED, null);

            // Relies on camEvt from the last PHOTO_RESULT to rebuild CameraGameState with the same
            // level descriptor.
            GameManager.Instance.ChangeState(new CameraGameState (camEvt.m_GameResult.m_LevelInfo.LvlDescriptor));
        }

        /// <summary>
        /// Continues button handler.
        /// </summary>
        public void ContinueButtonHandler()
        {
			//Show dare list ONCE
			if (!MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.HasDareList() || m_ScoreScreen.IsDareListChecked)
				ExitCameraResult();
			else
				m_ScoreScreen.ShowDareList();

			//Send SFX Event
			MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED, null);
        }

		/// <summary>
		/// Exits the camera result.
		/// </summary>
		public void ExitCameraResult()
		{
            //Send SFX Event
			MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED, null);
            // The rate-me trigger runs before the current map is loaded.
            RateMeManager.Instance.RateMeTrigger();
            MapManager.Instance.LoadCurrentMap();
		}
        #endregion

    }
}
