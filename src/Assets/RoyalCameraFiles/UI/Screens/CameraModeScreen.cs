/*
 * Runs the camera HUD for one play session. BeforeShow clears the previous photos and subscribes
 * message handlers for film, timer, zoom, selfie, tutorial, compass and environment events, and
 * OnHide removes those subscriptions again. A flash event freezes Time.timeScale and hands
 * callbacks to the ShutterController. When the shutter finishes, the new Photo is stored and an
 * optional tweened preview plays; closing it restores time, runs the stored after-preview action,
 * checks for film running out and requests score feedback. The end notification closes on a click
 * or after five seconds, then sends every collected photo out with EXIT_CAMERA_GAME, and the
 * nested GameTimeStruct picks one of three fill bars from the fraction of time left.
 */
using CameraGame;
using Messaging;
using Messaging.EventSystem;
using UnityEngine.SceneManagement;
using Audio;
using OverGame;
using System;
using System.Collections;
using System.Collections.Generic;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;
using Achievements;
using System.Linq;

namespace UISystem.Screens
{
    /// <summary>
    /// UIScreen responsible for logic for CameraMainFrame
    /// </summary>
    public class CameraModeScreen : BaseScreen
    {

        #region Inspector

        /// <summary>
        /// Switched on in BeforeShow and off in OnHide, so the HUD is only live while this screen
        /// is shown.
        /// </summary>
        [SerializeField]
        private GameObject m_Hud;
        /// <summary>
        /// BeforeShow switches this on for every session; no method in this class switches it off
        /// again.
        /// </summary>
        [SerializeField]
        private GameObject m_StartPopup;
        /// <summary>
        /// Shown and fed scores only on levels that are neither special nor the tutorial token (see
        /// SetupGameModeNormal); on other levels BeforeShow leaves it hidden.
        /// </summary>
        [SerializeField]
        private NormalScoreController normalScoreController;
        /// <summary>
        /// Re-initialised with the combined item total on every royale update, before the split
        /// between the two sides is applied.
        /// </summary>
        [SerializeField]
        private RoyaleCollectibleItemController royaleCollectibleItemController;
        /// <summary>
        /// Hidden while the shutter runs and shown again in both AfterFlashCamera and
        /// ExitPhotoPreview.
        /// </summary>
        [SerializeField]
        private GameObject m_ButtonPause;
        [SerializeField]
        private GameObject m_Timer;
        /// <summary>
        /// Its active state stands for the pause menu being open: OnBackPressed reads it to pick
        /// between closing and opening, and UpdateMonsterCompass reads it to keep the new-monster
        /// indicator hidden under the menu.
        /// </summary>
        [SerializeField]
        private GameObject m_panelPause;
        [SerializeField]
        private GameObject m_ButtonShutter;
        /// <summary>
        /// Only switched off in BeforeShow; the preview itself is toggled through the grandparent
        /// of m_PhotoPreview.
        /// </summary>
        [SerializeField]
        private GameObject m_PhotoPreviewRoot;
        [SerializeField]
        private GameObject m_FilmeCounter;
        /// <summary>
        /// Shows the current environment's dirty texture from MAKE_SCREEN_DIRTY until
        /// END_ENVIRONMENT hides it.
        /// </summary>
        [SerializeField]
        private Image m_CameraChanger;
        [SerializeField]
        private Image _photoFrame;
        [SerializeField]
        private RawImage m_PhotoPreview;
        /// <summary>
        /// Besides driving the bar, its m_CurrentValue is read by ShowNotificationOnScreen to
        /// choose between the time-over and film-over messages.
        /// </summary>
        [SerializeField]
        private GameTimeStruct m_GameTimeSlider;
        /// <summary>
        /// Tutorial dialogue box; text is set through localization terms carried in the event data,
        /// and it is hidden on shutter, on notification and on OnHide.
        /// </summary>
        [SerializeField]
        private SpindleDialogue m_SpindleDialogue;
        [SerializeField]
        private Text _notificationText;
        /// <summary>
        /// Localization term, passed through GetTermTranslation in SetNotification, that is shown
        /// when the remaining seconds reach zero.
        /// </summary>
        [SerializeField]
        private string m_TimeOverNotification;
        /// <summary>
        /// Localization term shown when the game ends while time is still left.
        /// </summary>
        [SerializeField]
        private string m_FilmOverNotification;
        [SerializeField]
        private Text _filmRemainingText;
        [SerializeField]
        private PhotoTagsController m_PhotoTagsController;
        [SerializeField]
        private ParticleSystem m_ButtonShutterParticleSystem;
        [SerializeField]
        private ParticleSystem m_ButtonShutterParticleSystemIdle;
        [SerializeField]
        private ParticleSystem m_ButtonZoomParticleSystem;
        /// <summary>
        /// Swapped into m_ZoomIcon: the minus sprite while zoomed in, the plus sprite while zoomed
        /// out.
        /// </summary>
        [SerializeField]
        public Sprite m_SpriteZoomMinus;
        [SerializeField]
        public Sprite m_SpriteZoomPlus;
        [SerializeField]
        public Image m_ZoomIcon;
        [SerializeField]
        private Animator m_CameraHUDAnimator;
        /// <summary>
        /// Rotated every frame to point toward the monster, and shown or hidden by
        /// CHANGE_COMPASS_STATUS events.
        /// </summary>
        [SerializeField]
        private GameObject m_DirectionHolder;
        /// <summary>
        /// Its alpha follows the camera-to-monster angle in UpdateMonsterCompass; PauseClick and
        /// ResumeClick also toggle it directly.
        /// </summary>
        [SerializeField]
        private GameObject m_NewMonsterIndicator;
        [SerializeField]
        public GameObject m_SelfieButton;
        /// <summary>
        /// When false, the preview animation is skipped and ExitPhotoPreview runs straight after
        /// the shutter finishes.
        /// </summary>
        [SerializeField]
        bool _showPhotoPreview = true;

        /// <summary>
        /// Zoom has just two states; MoreZoom sends 1 and LessZoom sends 0 through ON_ZOOM_CHANGED.
        /// </summary>
        private bool m_IsZoomedIn = false;
        [SerializeField]
        Text m_zoomFeedbackText;
        #endregion

        /// <summary>
        /// Pause menu logic, fetched from m_panelPause once in Init and handed a back-reference to
        /// this screen.
        /// </summary>
        PauseScreenView m_PauseScreenView;

        /// <summary>
        /// Latest result from PHOTO_TAKEN_RESULT; Init starts it as an empty GameResult so the
        /// pause screen can read a score before any photo is taken.
        /// </summary>
        private GameResult m_CurrentGameResult;

        /// <summary>
        /// Set by ShowMissingUI so that the dialogue text, which is assigned at once, is only
        /// revealed when the next photo preview closes.
        /// </summary>
        private bool m_ShowMissingUIForTutorial = false;

        /// <summary>
        /// Localization terms for the text that flashes when zooming in or out.
        /// </summary>
        private string m_CameraZoomInTerm = "Camera_Mode_Screen_Zoom_In";
        private string m_CameraZoomOutTerm = "Camera_Mode_Screen_Zoom_Out";
        #region Mono Methods
        /// <summary>
        /// Must run before BeforeShow, because BeforeShow walks m_PhotoList and uses the pause view
        /// created here.
        /// </summary>
        public override void Init()
        {
            m_PhotoList = new List<Photo>();
            m_PauseScreenView = m_panelPause.GetComponent<PauseScreenView>();
            m_PauseScreenView.SetCameraModeScreen(this);
            m_CurrentGameResult = new GameResult();
        }

        /// <summary>
        /// Resets per-session state and subscribes every handler; the HUD animator starts in
        /// "Hidden" until CountdownEnded or a tutorial step reveals parts of it.
        /// </summary>
        public override void BeforeShow()
        {
            m_Hud.SetActive(true);
            m_CameraHUDAnimator.Play("Hidden");
            m_StartPopup.SetActive(true);
            // The photo textures from the previous session are destroyed before the list is
            // rebuilt, so they do not stay in memory after the list forgets them.
            int count = m_PhotoList.Count;
            for (int i = 0; i < count; i++)
            {
                Destroy(m_PhotoList[i].picture);
            }

            m_PhotoList.Clear();
            m_PhotoList = null;
            m_PhotoList = new List<Photo>();

            // Puts the time bar back to the full "normal" indicator with an empty seconds label.
            m_GameTimeSlider.Init();
            // Hidden first so that only SetupGameModeNormal, a few lines below, can turn it back
            // on for scored levels.
            normalScoreController.gameObject.SetActive(false);
            // Every subscription here has a matching UnregisterEvent in OnHide with the same
            // channel, event name and handler; a new handler needs both, or it stays subscribed
            // after the screen closes.
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIFlashCameraEvent.FLASH_CAMERA, ShutterCamera);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_CANT_SHUTTER_CLICK, CameraCantShutterClick);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT, UpdateFilmCount);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT_NO_ANIMATION, UpdateFilmCountNoAnimation);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.SHOW_END_GAME_NOTIFICATION, ShowNotification);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.HURRY_TIMER, PlayTimerFeedback);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_GAME_TIME_SLIDER, UpdateGameTime);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_PINTCH, OnPintch);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.GET_HUD_STATUS, GetHudStatus);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAP_MONSTER_POPUP, ShowTapMonsterPopup);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAKE_PICTURE_POPUP, ShowTakePicturePopUp);

            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAKE_PICTURE_UI, ShowTakePictureUI);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_UI, ShowMissingUI);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.HIDE_POPUP, OnHideHelpPopUp);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_LOOK_TO_MONSTER_POPUP, OnLookToMonsterPopup);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED, CountdownEnded);

            // This handler and the two mode handlers below listen on CAMERA_GAME rather than
            // UI_EVENTS, and OnHide must unregister them on that same channel.
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.MAKE_SCREEN_DIRTY, OnStartEnvironment);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, OnEndEnvironment);

            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.SELFIE_ANIMATION_ENDED, OnSelfieAnimationEnded);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CHANGE_COMPASS_STATUS, SetCompassActive);
            // PHOTO_TAKEN_RESULT is only subscribed for scored levels, while OnHide unregisters it
            // in every case.
            SetupGameModeNormal();
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, GameModeTutorialEvent.SETUP, OnSetupGameModeTutorial);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, GameModeRoyaleEvent.UPDATE, OnUpdateGameModeRoyale);

            // Any preview left open from a previous session is closed, and the shutter flag is
            // cleared so ShutterClick works at once.
            m_PhotoPreviewRoot.SetActive(false);
            m_ShutterOngoing = false;
        }

        public override void OnShow()
        {
            // The ShutterController is looked up again on each show from the current main camera,
            // and ShutterCamera depends on this having happened.
            m_ShutterController = CameraController.Instance.mainCamera.GetComponentInChildren<ShutterController>();
            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_STAGE, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.name);
        }

        void SetupGameModeNormal()
        {
            LevelDescriptor levelDescriptor = MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor;
            // Special levels and the tutorial token get no score bar and no per-photo score
            // updates.
            if (!levelDescriptor.m_SpecialLevel && !levelDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL))
            {
                normalScoreController.gameObject.SetActive(true);
                normalScoreController.Init(MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_CogMinimumScores);
                MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, GameModeEvent.PHOTO_TAKEN_RESULT, OnUpdateGameModeNormal);
            }
        }

        void SetCompassActive(SimpleEvent evt)
        {
            // The event data must be a boxed bool; any other payload makes this cast throw.
            bool isCompassActive = (bool)evt.data;
            m_DirectionHolder.SetActive(isCompassActive);
        }

        void GetHudStatus(SimpleEvent evt)
        {
            // Answers a status query with a separate RESPOND_HUD_STATUS event that carries whether
            // the HUD animator is in its Idle state.
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.RESPOND_HUD_STATUS, new CameraEvent(IsHudVisible()));
        }

        /// <summary>
        /// A pinch only toggles zoom while the HUD animator is in its Idle state, so pinches during
        /// intro, hidden or transition states are ignored.
        /// </summary>
        void OnPintch(SimpleEvent evt)
        {
            if (IsHudVisible())
            {
                ToggleZoom();
            }
        }

        void OnBackPressed(SimpleEvent evt)
        {
            // With the pause menu open, back plays the menu's outro; otherwise back opens the
            // pause menu.
            if (m_panelPause.activeInHierarchy)
            {
                m_PauseScreenView.PlayAnimationOutro();
            }
            else
            {
                PauseClick();
            }
        }

        void PlayTimerFeedback(SimpleEvent evt)
        {
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.TIMER_LAST_5_SECONDS);
            m_CameraHUDAnimator.SetTrigger("PlayTimerFeedback");
        }

        /// <summary>
        /// For normal levels the full HUD, zoom and (if selfie is unlocked and the level allows it)
        /// the selfie button appear; the tutorial instead advances its animator step and keeps
        /// selfie hidden. The compass state is then sent as an event, which SetCompassActive on
        /// this screen also receives.
        /// </summary>
        void CountdownEnded(SimpleEvent evt)
        {
            if (!MapManager.Instance.IsInTutorialLvl())
            {
                m_CameraHUDAnimator.Play("ShowDefault");
                m_CameraHUDAnimator.SetTrigger("ShowZoom");
                CameraController.Instance.mZoomEnable = true;
                if(!MaskManager.Instance.IsSelfieLocked())
                {
                    LevelDescriptor levelDescriptor = MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor;
                    if (levelDescriptor.m_CanUseSelfie)
                    {
                        m_CameraHUDAnimator.SetTrigger("ShowSelfie");
                    }
                }
            }
            else
            {
                m_CameraHUDAnimator.SetTrigger("AdvanceTutorialStep");
                m_CameraHUDAnimator.SetTrigger("HideSelfie");
            }

            if(MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_HideMonsterCompass)
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CHANGE_COMPASS_STATUS, new SimpleEvent(false));
            }
            else
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CHANGE_COMPASS_STATUS, new SimpleEvent(true));
            }
        }

        /// <summary>
        /// The event must be a GameModeEvent; its whole result is kept for the pause screen, and
        /// only the valid photo score goes to the score bar.
        /// </summary>
        void OnUpdateGameModeNormal(SimpleEvent evt)
        {
            GameModeEvent gameModeEvent = (GameModeEvent)evt;
            m_CurrentGameResult = gameModeEvent.m_Result;
            normalScoreController.Set(gameModeEvent.m_Result.m_ValidPhotoScore);
        }

        // The films each side got, the player's from the left and the monster's from the right
        void OnUpdateGameModeRoyale(SimpleEvent evt)
        {
            GameModeRoyaleEvent royaleEvent = (GameModeRoyaleEvent)evt;
            // Example: 3 player items and 2 monster items re-initialise the controller with 5
            // slots, then split them 3 from the left and 2 from the right.
            royaleCollectibleItemController.Init(royaleEvent.m_PlayerCollectibleItems + royaleEvent.m_MonsterCollectibleItems);
            royaleCollectibleItemController.UpdateCollectibleItems(royaleEvent.m_PlayerCollectibleItems, royaleEvent.m_MonsterCollectibleItems);
        }

        /// <summary>
        /// Each tutorial stage moves the HUD animator forward with the same "AdvanceTutorialStep"
        /// trigger.
        /// </summary>
        void OnSetupGameModeTutorial(SimpleEvent evt)
        {
            m_CameraHUDAnimator.SetTrigger("AdvanceTutorialStep");
        }

        /// <summary>
        /// The event data holds a localization term, which is translated before it is shown.
        /// </summary>
        void ShowTapMonsterPopup(SimpleEvent evt)
        {
            string term = evt.data.ToString();
            m_SpindleDialogue.ShowElements();
            m_SpindleDialogue.SetText(FMLocalizationManager.Instance.GetTermTranslation(term));
        }

        /// <summary>
        /// Same as the tap popup, but also starts the idle particles on the shutter button;
        /// ShutterCamera stops them.
        /// </summary>
        void ShowTakePicturePopUp(SimpleEvent evt)
        {
            string term = evt.data.ToString();
            m_SpindleDialogue.ShowElements();
            m_ButtonShutterParticleSystemIdle.Play();
            m_SpindleDialogue.SetText(FMLocalizationManager.Instance.GetTermTranslation(term));
        }

        /// <summary>
        /// Unlike CountdownEnded, this enables zoom without the selfie button.
        /// </summary>
        void ShowTakePictureUI(SimpleEvent evt)
        {
            m_CameraHUDAnimator.SetTrigger("AdvanceTutorialStep");
            m_CameraHUDAnimator.SetTrigger("ShowZoom");
            CameraController.Instance.mZoomEnable = true;
        }

        /// <summary>
        /// Public, with no caller in this class; it starts the highlight particles on both the
        /// shutter and zoom buttons.
        /// </summary>
        public void CameraHUDTutorialStep01Finished()
        {
            m_ButtonShutterParticleSystem.Play();
            m_ButtonZoomParticleSystem.Play();
        }
        void OnLookToMonsterPopup(SimpleEvent evt)
        {
            string term = evt.data.ToString();
            m_SpindleDialogue.ShowElements();
            m_SpindleDialogue.SetText(FMLocalizationManager.Instance.GetTermTranslation(term));
        }
        void OnHideHelpPopUp(SimpleEvent evt)
        {
            PopupClick();
        }
        /// <summary>
        /// Hides the tutorial dialogue; it is also reached through the HIDE_POPUP event.
        /// </summary>
        public void PopupClick()
        {
            m_SpindleDialogue.HideElements();
        }
        /// <summary>
        /// Leaving zoom first keeps zoom and selfie from being active together. The button stays
        /// disabled until SELFIE_ANIMATION_ENDED arrives, which stops repeated taps during the
        /// transition; analytics is only sent when selfie turns on.
        /// </summary>
        public void SelfieItemClick()
        {


			if (m_IsZoomedIn)
			{
				LessZoom();	
			}

            
            m_SelfieActived = !m_SelfieActived;

            if(m_SelfieActived)
            {
                m_CameraHUDAnimator.SetTrigger("HideZoom");
            }
            else
            {
                m_CameraHUDAnimator.SetTrigger("ShowZoom");
            }

            Button selfieButton = m_SelfieButton.GetComponent<Button>(); 
            selfieButton.enabled = false;

            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, CameraEvent.SELFIE_CLICK);

            if(m_SelfieActived)
            {
                AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.STAGE_SELFIE_ACTIVATED, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.name);
            }
        }

        private void OnSelfieAnimationEnded(SimpleEvent evt)
        {
            Button selfieButton = m_SelfieButton.GetComponent<Button>(); 
            selfieButton.enabled = true;
        }

        /// <summary>
        /// The translated text goes into the dialogue now, while the dialogue is only shown by
        /// ShowMissingUIForTutorial after the next photo preview closes.
        /// </summary>
        void ShowMissingUI(SimpleEvent evt)
        {
            string term = evt.data.ToString();

            m_ShowMissingUIForTutorial = true;
            m_CameraHUDAnimator.SetTrigger("AdvanceTutorialStep");
            m_SpindleDialogue.SetText(FMLocalizationManager.Instance.GetTermTranslation(term));
        }

        /// <summary>
        /// Runs from ExitPhotoPreview and clears the flag, so the deferred dialogue appears only
        /// once.
        /// </summary>
        void ShowMissingUIForTutorial()
        {
            m_SpindleDialogue.ShowElements();
            m_ShowMissingUIForTutorial = false;
        }

        /// <summary>
        /// Ignored while selfie is active; otherwise it flips between the two zoom states.
        /// </summary>
        public void ToggleZoom()
        {
            if(m_SelfieActived)
            {
                return;
            }

            if (m_IsZoomedIn)
            {
                LessZoom();
            }
            else
            {
                MoreZoom();
            }
        }

        /// <summary>
        /// Hides the selfie button while zoomed, sends zoom value 1, and plays the zoom-in feedback
        /// animation, text and sound.
        /// </summary>
        private void MoreZoom()
        {
            m_IsZoomedIn = true;
            m_CameraHUDAnimator.SetTrigger("HideSelfie");
            m_ZoomIcon.sprite = m_SpriteZoomMinus;
            UpdateZoom(1);
            m_CameraHUDAnimator.Play("ShowZoomFeedback");
            m_zoomFeedbackText.text = FMLocalizationManager.Instance.GetTermTranslation(m_CameraZoomInTerm);
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CAMERA_ZOOM_IN);
        }

        /// <summary>
        /// Sends zoom value 0 and brings back the selfie button only when selfie is unlocked and
        /// the current level allows it, the same test used in CountdownEnded.
        /// </summary>
        private void LessZoom()
        {
            m_IsZoomedIn = false;
            m_ZoomIcon.sprite = m_SpriteZoomPlus;
            UpdateZoom(0);
            m_CameraHUDAnimator.Play("ShowZoomOutFeedback");
            if(!MaskManager.Instance.IsSelfieLocked() && MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_CanUseSelfie)
            {
                m_CameraHUDAnimator.SetTrigger("ShowSelfie");
            }
            m_zoomFeedbackText.text = FMLocalizationManager.Instance.GetTermTranslation(m_CameraZoomOutTerm);
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CAMERA_ZOOM_OUT);
        }

        public bool IsZoomed()
        {
            return m_IsZoomedIn;
        }

        /// <summary>
        /// Ends play on screen: stops the last-seconds timer sound, hides HUD parts, disables zoom
        /// and starts the delayed notification.
        /// </summary>
        void ShowNotification(SimpleEvent uiEvent)
        {
            StartCoroutine(ShowNotificationOnScreen());
            AudioManager.Instance.StopSfx(AudioFMODEvents.SFX.TIMER_LAST_5_SECONDS);
            m_CameraHUDAnimator.SetTrigger("Hidden");
            m_CameraHUDAnimator.SetTrigger("StopTimerFeedback");
            m_CameraHUDAnimator.SetTrigger("HideZoom");
            CameraController.Instance.mZoomEnable = false;
            m_CameraHUDAnimator.SetTrigger("HideSelfie");

            m_SpindleDialogue.HideElements();
        }

        /// <summary>
        /// The message is chosen before the wait: zero seconds left means time ran out, and any
        /// other value is treated as film running out.
        /// </summary>
        IEnumerator ShowNotificationOnScreen()
        {
            string notification = string.Empty;
            if (m_GameTimeSlider.m_CurrentValue == 0)
            {
                notification = m_TimeOverNotification;
            }
            else
            {
                notification = m_FilmOverNotification;
            }

            // WaitForSeconds counts scaled time, so this delay does not advance while
            // Time.timeScale is 0.
            yield return new WaitForSeconds(1);
            SetNotification(notification);
            // The notification panel is the grandparent of the text object.
            _notificationText.transform.parent.parent.gameObject.SetActive(true);
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.LEVEL_COMPLETE);
            // close automatically the notification
            Invoke("NotificationClick", 5);
        }

        /// <summary>
        /// The event must be a CameraEvent that carries an environment descriptor; its dirty
        /// texture is shown over the view.
        /// </summary>
        void OnStartEnvironment(SimpleEvent simpleEvent)
        {
            CameraEvent gameEvent = (CameraEvent)simpleEvent;
            DirtyEffectProperties dirtyProperties = gameEvent.m_EnvironmentDescriptor.m_DirtyEffectProperties;
            m_CameraChanger.sprite = dirtyProperties.m_DirtyTexture;
            m_CameraChanger.gameObject.SetActive(true);
        }

        void OnEndEnvironment(SimpleEvent simpleEvent)
        {
            m_CameraChanger.gameObject.SetActive(false);
        }

        void SetNotification(string message)
        {
            _notificationText.text = FMLocalizationManager.Instance.GetTermTranslation(message);
        }

        /// <summary>
        /// Does nothing while time is scaled (for example frozen by a shutter), so such clicks are
        /// ignored. CancelInvoke stops the five-second auto-close from running a second time after
        /// a manual click.
        /// </summary>
        public void NotificationClick()
        {
            if (Time.timeScale == 1)
            {
                CancelInvoke("NotificationClick");
                _notificationText.transform.parent.parent.gameObject.SetActive(false);
                ExitCameraMode();
            }
        }

        /// <summary>
        /// Locks the camera, fills the pause menu, then opens it and pauses the game and all audio.
        /// </summary>
        public void PauseClick()
        {
            CameraController.Instance.Lock();
            PopulatePauseScreen();
            m_panelPause.SetActive(true);
            m_NewMonsterIndicator.SetActive(false);
            GameManager.Instance.Pause(false);
            AudioManager.Instance.PauseAllSounds();
        }

        /// <summary>
        /// Uses the tutorial level when no level is current. Score thresholds are read from indexes
        /// 0 to 2, so scored levels need at least three minimum scores.
        /// </summary>
        private void PopulatePauseScreen()
        {
            LevelInfo levelInfo = MapManager.Instance.m_CurrentLevelPlayed;
            if (levelInfo == null)
            {
                levelInfo = MapManager.Instance.GetTutorialLevel();
            }
            UpdateGiveUpButton(levelInfo);
            if (levelInfo.LvlDescriptor.m_SpecialLevel
                               || MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL))
            {
                m_PauseScreenView.ShowNoScore();
            }
            else
            {
                m_PauseScreenView.PopulateScore(
                                            levelInfo.LvlDescriptor.m_CogMinimumScores[0],
                                            levelInfo.LvlDescriptor.m_CogMinimumScores[1],
                                            levelInfo.LvlDescriptor.m_CogMinimumScores[2],
                                            m_CurrentGameResult.m_ValidPhotoScore,
                                            m_PauseScreenView.GetStarTypeByAreaType(MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType)
                );
            }

            // The dare list is shown only when there are exactly three dare controllers; any other
            // count hides it.
            if(MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers.Count == 3)
            {
                DareListController dareController1 = MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers[0];
                DareListController dareController2 = MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers[1];
                DareListController dareController3 = MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.m_DareListControllers[2];

                m_PauseScreenView.PopulateDareList(dareController1.m_Complete,
                                                     dareController1.m_Descriptor.m_Title,
                                                   dareController2.m_Complete,
                                                   dareController2.m_Descriptor.m_Title,
                                                   dareController3.m_Complete,
                                                   dareController3.m_Descriptor.m_Title);
            }
            else
            {
                m_PauseScreenView.TurnOffDareList();
            }
            m_PauseScreenView.InitSoundButtons();
        }

        /// <summary>
        /// Give up is disabled only in a tutorial level whose state is LOCKED; every other case
        /// enables it.
        /// </summary>
        private void UpdateGiveUpButton(LevelInfo levelInfo)
        {
            if (MapManager.Instance.IsInTutorialLvl())
            {
                if (levelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
                {
                    m_PauseScreenView.DisableGiveUpButton();
                }
                else
                {
                    m_PauseScreenView.EnableGiveUpButton();
                }
            }
            else
            {
                m_PauseScreenView.EnableGiveUpButton();
            }
        }

        public void SettingsClick()
        {

        }

        /// <summary>
        /// Closes the pause state and resets the timer, marks the run as given up, then restarts
        /// the same level by switching to a new CameraGameState.
        /// </summary>
        public void TryAgain()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
            ResumeClick();
            EndCameraGame();
            CameraGameManager.Instance.SetGaveUp();
            GameManager.Instance.ChangeState(new CameraGameState(MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor));
        }

        /// <summary>
        /// Reverses PauseClick, except that only monster audio is resumed.
        /// </summary>
        public void ResumeClick()
        {
            CameraController.Instance.Unlock();
            m_panelPause.SetActive(false);
            m_NewMonsterIndicator.SetActive(true);
            GameManager.Instance.UnPause();
            AudioManager.Instance.ResumeMonsterAudio();
        }

        public void PlayRedButtonClickSound()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
        }

        /// <summary>
        /// Unpauses first so the scaled one-second wait can run. The coroutine is hosted on
        /// GameManager, because Unity stops coroutines when their host object is deactivated, and
        /// this screen may be hidden while the loading screen shows.
        /// </summary>
        public void BackToWorldMapClick()
        {
            GameManager.Instance.UnPause();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_LOADING_SCREEN);
            GameManager.Instance.StartCoroutine(DelayedBackToWorldMap());
        }

        /// <summary>
        /// After the loading screen has had a second, it performs the same teardown as TryAgain and
        /// loads the current map instead of restarting.
        /// </summary>
        IEnumerator DelayedBackToWorldMap()
        {
            yield return new WaitForSeconds(1);
            ResumeClick();
            EndCameraGame();
            CameraGameManager.Instance.SetGaveUp();
            MapManager.Instance.LoadCurrentMap();
            AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.STAGE_QUIT, MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.name);

        }

        /// <summary>
        /// Same teardown as TryAgain, then the save manager's quit and a switch to the main menu
        /// state.
        /// </summary>
        public void QuitGameClick()
        {
            ResumeClick();
            EndCameraGame();
            CameraGameManager.Instance.SetGaveUp();
            FindingMonstersSaveManager.SaveManager.Instance.QuitGame();
            GameManager.Instance.ChangeState(new MainMenuGameState());
        }


        #endregion

        /// <summary>
        /// Supplied by each flash event, and run once the preview closes, whether it was animated
        /// or skipped.
        /// </summary>
        private System.Action m_AfterPhotoPreview;

        /// <summary>
        /// The click is ignored while a shutter is already running; otherwise it only requests a
        /// shot, and the actual flash arrives as FLASH_CAMERA.
        /// </summary>
        public void ShutterClick()
        {
            if (!m_ShutterOngoing)
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_SHUTTER_CLICK);
            }
        }

        private void CameraCantShutterClick(SimpleEvent evt)
        {
            m_CameraHUDAnimator.SetTrigger("FilmAlert");
        }

        /// <summary>
        /// Called to make the camera flash.
        /// </summary>
        private void ShutterCamera(SimpleEvent evt)
        {
            // Time is frozen and the pause and shutter buttons are hidden for the whole shot.
            // AfterFlashCamera is subscribed per shot and removes itself, so it fires once for
            // each flash.
            UIFlashCameraEvent e = (UIFlashCameraEvent)evt;
            Time.timeScale = 0;
            m_ShutterOngoing = true;
            m_ButtonPause.SetActive(false);
            m_ButtonShutter.SetActive(false);

            m_ShutterController.ShutterFinished += AfterFlashCamera;
            m_AfterPhotoPreview = e.m_AfterPhotoPreview;
            m_ShutterController.ShutterDoTakePicture += e.m_TakePictureAction;
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.RESET_FEEDBACK, new SimpleEvent());
            m_ShutterController.StartShutter();
            m_SpindleDialogue.HideElements();
            m_ButtonShutterParticleSystemIdle.Stop();
        }

        /// <summary>
        /// Stores the photo returned by PhotoScoreController, then either starts the preview (whose
        /// tweens end in ExitPhotoPreview) or, with preview off, restores time or the camera lock
        /// and calls ExitPhotoPreview directly.
        /// </summary>
        void AfterFlashCamera()
        {
            m_ShutterOngoing = false;
            m_ShutterController.ShutterFinished -= AfterFlashCamera;

            Photo photo = PhotoScoreController.Instance.GetPhoto();
            m_PhotoList.Add(photo);

            m_ButtonPause.SetActive(true);
            m_ButtonShutter.SetActive(true);

            if (_showPhotoPreview)
            {
                ShowPhotoPreview(photo.picture);
                m_PhotoTagsController.UpdateTags(photo, null);
            }
            else if (!GameManager.Instance.IsPaused)
            {
                Time.timeScale = 1;
            }
            else
            {
                CameraController.Instance.Lock();
            }

            if (!_showPhotoPreview)
            {
                ExitPhotoPreview();
            }
        }

        /// <summary>
        /// Mirrors BeforeShow's subscriptions, hides the HUD and dialogue, and drops any deferred
        /// tutorial dialogue.
        /// </summary>
        public override void OnHide()
        {
            m_ShowMissingUIForTutorial = false;
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIFlashCameraEvent.FLASH_CAMERA, ShutterCamera);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_CANT_SHUTTER_CLICK, CameraCantShutterClick);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT, UpdateFilmCount);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT_NO_ANIMATION, UpdateFilmCountNoAnimation);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.SHOW_END_GAME_NOTIFICATION, ShowNotification);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.HURRY_TIMER, PlayTimerFeedback);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_GAME_TIME_SLIDER, UpdateGameTime);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_PINTCH, OnPintch);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.GET_HUD_STATUS, GetHudStatus);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAP_MONSTER_POPUP, ShowTapMonsterPopup);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAKE_PICTURE_POPUP, ShowTakePicturePopUp);

            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_TAKE_PICTURE_UI, ShowTakePictureUI);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_UI, ShowMissingUI);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.HIDE_POPUP, OnHideHelpPopUp);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, GameModeTutorialEvent.SHOW_LOOK_TO_MONSTER_POPUP, OnLookToMonsterPopup);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED, CountdownEnded);

            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.MAKE_SCREEN_DIRTY, OnStartEnvironment);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, OnEndEnvironment);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.SELFIE_ANIMATION_ENDED, OnSelfieAnimationEnded);

            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, GameModeEvent.PHOTO_TAKEN_RESULT, OnUpdateGameModeNormal);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CHANGE_COMPASS_STATUS, SetCompassActive);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, GameModeTutorialEvent.SETUP, OnSetupGameModeTutorial);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, GameModeRoyaleEvent.UPDATE, OnUpdateGameModeRoyale);

            m_CameraHUDAnimator.Play("Hidden");
            m_Hud.SetActive(false);
            m_SpindleDialogue.HideElements();
        }

        /// <summary>
        /// Only resets the time bar to its full, empty-label state.
        /// </summary>
        void EndCameraGame()
        {
            m_GameTimeSlider.Reset();
        }

        /// <summary>
        /// Sends the list of all photos taken this session with the exit event.
        /// </summary>
        void ExitCameraMode()
        {
            EndCameraGame();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.EXIT_CAMERA_GAME, new CameraEvent(m_PhotoList));
        }

        /// <summary>
        /// Only the base layer (index 0) is checked; any state other than "Idle", including
        /// transitions into it, counts as not visible.
        /// </summary>
        public bool IsHudVisible()
        {
            return m_CameraHUDAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle");
        }

        /// <summary>
        /// Drives a linear value tween that calls the named method on this object each update and
        /// endMethod on completion. It ignores timeScale, so the tween runs while a shot has time
        /// frozen.
        /// </summary>
        public void GenericTween(float from, float to, float duration, float delay, string method, string endMethod = "")
        {
            StartCoroutine(TweenAfter(delay, iTween.Hash("from", from, "to", to, "time", duration, "easetype", "linear",
                    "onupdatetarget", gameObject, "onupdate", method,
                    "oncompletetarget", gameObject, "oncomplete", endMethod, "ignoretimescale", true)));
        }

        // iTween waits its delay in scaled time, and the photo preview's tweens run while the shot stops the game
        IEnumerator TweenAfter(float delay, Hashtable args)
        {
            yield return StartCoroutine(Util.UnpausedWaitForSeconds(delay));
            iTween.ValueTo(gameObject, args);
        }

        /// <summary>
        /// Same tween with no delay.
        /// </summary>
        public void GenericTween(float from, float to, float duration, string method, string endMethod = "")
        {
            GenericTween(from, to, duration, 0f, method, endMethod);
        }

        void TweenAlpha()
        {
            GenericTween(1, 0.25f, 0.2f, "UpdateAlphaPreview");
        }

        /// <summary>
        /// Unity passes false when the app regains focus, and that is when this opens the pause
        /// menu.
        /// </summary>
        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus)
            {
                PauseClick();
            }
        }

        /// <summary>
        /// Timeline in unscaled seconds: from 0 to 0.1 it fades in from 0 to 1 and shrinks from 1.1
        /// to 1; from 0.1 to 0.3 it shrinks to 0.8; from 0.3 to 0.5 it fades to 0.25, then
        /// ExitPhotoPreview runs.
        /// </summary>
        private void ShowPhotoPreview(Texture2D picture)
        {
            UpdateScale(1.1f);
            UpdateAlphaPreview(0.0f);
            ActivatePhotoPreview(picture);
            GenericTween(0.0f, 1f, 0.1f, "UpdateAlphaPreview");
            GenericTween(1.1f, 1f, 0.1f, "UpdateScale");

            GenericTween(1, 0.8f, 0.2f, 0.1f, "UpdateScale");
            GenericTween(1, 0.25f, 0.2f, 0.3f, "UpdateAlphaPreview", "ExitPhotoPreview");
        }

        /// <summary>
        /// Time resumes only if the game is not paused; otherwise the camera stays locked. The
        /// preview's scale and alpha are restored for the next shot before the tutorial dialogue,
        /// the after-preview action, the film check and the score feedback run, in that order.
        /// </summary>
        public void ExitPhotoPreview()
        {
            if (!GameManager.Instance.IsPaused)
            {
                Time.timeScale = 1;
            }
            else
            {
                CameraController.Instance.Lock();
            }

            m_PhotoPreview.transform.parent.parent.gameObject.SetActive(false);
            UpdateScale(1);
            UpdateAlphaPreview(1);

            m_ButtonPause.SetActive(true);

            if (m_ShowMissingUIForTutorial)
            {
                ShowMissingUIForTutorial();
            }

            if (m_AfterPhotoPreview != null)
            {
                m_AfterPhotoPreview();
            }

            CameraGameManager.Instance.CheckFilmEnded();

            ShowFeedback();
        }

        private void ActivatePhotoPreview(Texture2D picture)
        {
            m_PhotoPreview.texture = picture;
            m_PhotoPreview.transform.parent.parent.gameObject.SetActive(true);
        }

        /// <summary>
        /// Scales the preview's parent container and keeps z at 1.
        /// </summary>
        private void UpdateScale(float value)
        {
            RectTransform containerRectTransform = m_PhotoPreview.transform.parent as RectTransform;
            if(containerRectTransform != null)
            {
                containerRectTransform.localScale = new Vector3(value, value, 1);
            }
        }

        /// <summary>
        /// Score feedback is only requested on levels that are neither special nor the tutorial
        /// token, the same test used in SetupGameModeNormal.
        /// </summary>
        private void ShowFeedback()
        {
            if (!MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_SpecialLevel
                && !MapManager.Instance.m_CurrentLevelPlayed.LvlDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL))
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, PhotoScoreFeedbackEvent.SHOW_FEEDBACK,new PhotoScoreFeedbackEvent(PhotoScoreController.Instance.GetPhoto()));
            }
        }

        /// <summary>
        /// Broadcasts the zoom level (0 or 1 from this class) for other listeners to apply.
        /// </summary>
        void UpdateZoom(float value)
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_ZOOM_CHANGED, new UICameraEvent(value));
        }

        /// <summary>
        /// The event carries elapsed and total time, and both are passed to the slider.
        /// </summary>
        void UpdateGameTime(SimpleEvent uiEvent)
        {
            UICameraEvent e = (UICameraEvent)uiEvent;
            m_GameTimeSlider.SetValue(e.gameTimeValue, e.gameTimeTotal);
        }

        void Update()
        {
            UpdateMonsterCompass();
        }

        /// <summary>
        /// Example: an angle of 90 degrees gives alpha 0.5 and a shown indicator. Any angle under
        /// 18 degrees gives alpha below 0.1, which hides it, and it also stays hidden while the
        /// pause menu is open.
        /// </summary>
        private void UpdateMonsterCompass()
        {
            float angle = MonsterManager.Instance.AngleCameraToMonster();
            Vector3 eulerAngles = m_DirectionHolder.transform.rotation.eulerAngles;
            m_DirectionHolder.transform.rotation = Quaternion.Euler(new Vector3(eulerAngles.x, eulerAngles.y, -angle));
            float alpha = Mathf.Abs(angle) / 180.0f;
            CanvasRenderer canvasRenderer = m_NewMonsterIndicator.GetComponent<CanvasRenderer>();
            if (null != canvasRenderer)
            {
                canvasRenderer.SetAlpha(alpha);
                m_NewMonsterIndicator.SetActive(alpha >= 0.1f && !m_panelPause.activeInHierarchy);
            }
        }

        /// <summary>
        /// Last film count received; the film counter view is updated from it on every event.
        /// </summary>
        private int m_FilmCount;
        private bool m_ShutterOngoing;
        private List<Photo> m_PhotoList;
        private ShutterController m_ShutterController;
        private bool m_SelfieActived = false;


        /// <summary>
        /// Coroutines cannot start on an inactive object, so when this screen is inactive the count
        /// is applied at once without the animation.
        /// </summary>
        private void UpdateFilmCount(SimpleEvent uiEvent)
        {
            UICameraEvent e = (UICameraEvent)uiEvent;
            m_FilmCount = e.filmCount;
            if (gameObject.activeInHierarchy && gameObject.activeSelf) StartCoroutine(ChangeFilmCountWithAnimation(m_FilmCount));
            else
            {
                FilmCounterView filmCounterView = m_CameraHUDAnimator.GetComponent<FilmCounterView>();
                filmCounterView.UpdateFilmAmountWithoutAnimation(m_FilmCount);
            }
        }


        private void UpdateFilmCountNoAnimation(SimpleEvent uiEvent)
        {
            UICameraEvent e = (UICameraEvent)uiEvent;
            m_FilmCount = e.filmCount;
            FilmCounterView filmCounterView = m_CameraHUDAnimator.GetComponent<FilmCounterView>();
            filmCounterView.UpdateFilmAmountWithoutAnimation(m_FilmCount);
        }

        /// <summary>
        /// Yields once before updating, so the animated update happens outside the event dispatch.
        /// </summary>
        private IEnumerator ChangeFilmCountWithAnimation(int filmCount)
        {
            yield return new WaitForSeconds(0f);
            m_CameraHUDAnimator.GetComponent<FilmCounterView>().UpdateFilmAmount(filmCount);
        }



        /// <summary>
        /// Fades the photo, its tag icons and its frame together, so all three share one alpha.
        /// </summary>
        private void UpdateAlphaPreview(float value)
        {
            m_PhotoPreview.transform.GetComponent<CanvasRenderer>().SetAlpha(value);
			m_PhotoTagsController.AlphaOnIcons(value);
            _photoFrame.transform.GetComponent<CanvasRenderer>().SetAlpha(value);

        }

        /// <summary>
        /// The Game Time Slider controlls the time left to play
        /// </summary>
        [Serializable]
        public class GameTimeStruct
        {
            /// <summary>
            /// Label showing the whole seconds left.
            /// </summary>
            public Text seconds;
            public GameTimeIndicator normal;
            public GameTimeIndicator low;
            public GameTimeIndicator critical;
            //Please notice this variable is used for camera view
            public int m_CurrentValue;

            /// <summary>
            /// Fractions of time remaining: below criticalBelowValue uses the critical bar, below
            /// lowBelowValue uses the low bar, otherwise the normal bar.
            /// </summary>
            [Range(0f, 1f)]
            public float lowBelowValue;
            [Range(0f, 1f)]
            public float criticalBelowValue;

            private GameTimeIndicator indicator;

            /// <summary>
            /// Hides whichever bar was active and shows the normal bar full, with an empty seconds
            /// label.
            /// </summary>
            public void Init()
            {
                //reset it first
                if (indicator != null)
                {
                    indicator.SetActive(false);
                }

                //start it blankly
                seconds.text = string.Empty;

                //got default one
                indicator = GetIndicator(1);
                indicator.SetFillSize(1);
                indicator.SetActive(true);
            }

            public void Reset()
            {
                Init();
            }

            /// <summary>
            /// Sets the value of the slider bar.
            /// </summary>
            public void SetValue(float value, float total)
            {
                //reset it first
                if (indicator != null)
                {
                    indicator.SetActive(false);
                }
                
                //set time value
                m_CurrentValue = Mathf.CeilToInt(total - value);
                // Example: elapsed 25 of 30 gives ceil(5) = 5 seconds left and a fill of 1 -
                // 25/30, about 0.17; with a critical threshold of 0.2 the critical bar is shown.
                seconds.text = m_CurrentValue.ToString();

                //set indicator
                indicator = GetIndicator(1 - (value / total));
                //run it
                indicator.SetFillSize(1 - (value / total));
                indicator.SetActive(true);
            }

            /// <summary>
            /// Gets the indicator.
            /// Indicator value is a float larger than 0
            /// and smaller than 1
            /// the closer to 0 the more important
            /// </summary>
            private GameTimeIndicator GetIndicator(float value)
            {
                // Critical is tested first and both tests are strict, so a value exactly at a
                // threshold falls to the next, milder bar.
                if (value < criticalBelowValue)
                {
                    return critical;
                }
                else if (value < lowBelowValue)
                {
                    return low;
                }
                else
                {
                    return normal;
                }
            }
        }

        /// <summary>
        /// One coloured fill bar of the time slider; the struct keeps exactly one of three active
        /// at a time.
        /// </summary>
        [Serializable]
        public class GameTimeIndicator
        {
            public Image fill;

            public void SetActive(bool isActive)
            {
                fill.gameObject.SetActive(isActive);
            }

            public void SetFillSize(float value)
            {
                // Keeps the fill within 0 to 1, so elapsed time past the total shows an empty bar
                // instead of a negative fill.
                value = Mathf.Clamp(value, 0, 1f);
                fill.fillAmount = value;
            }
        }
    }
}
