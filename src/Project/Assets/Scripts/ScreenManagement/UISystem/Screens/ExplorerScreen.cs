/*
 * Drives the overworld explorer HUD: the next and previous navigation buttons, the encyclopedia
 * button with its notification dot, the pause menu and a settings sub-screen. Init creates the
 * settings screen and subscribes to EXPLORER channel events that hide or show the HUD, check
 * dialogues and refresh the navigation buttons, and OnHide removes those subscriptions. A
 * navigation click dispatches MOVE_TOKEN_BUTTON_PRESSED, locks touch input and hides the HUD until
 * a movement-ended or show event turns it back on. The back button is rebound between
 * PauseOnBackPressed, ResumeClick and BackFromSettingsClick as layers open and close, and
 * m_LastInputlockStatus carries the input lock state from pause to resume.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Messaging;
using Messaging.EventSystem;
using Encyclopedia;
using Audio;
using OverGame;

namespace UISystem.Screens
{
    public class ExplorerScreen : BaseScreen
    {
        /// <summary>
        /// HUD panel whose Animator plays the show and hide triggers; SetHudVisible does nothing at
        /// all when the panel has no Animator.
        /// </summary>
        [SerializeField] private GameObject m_panelHUD;
        /// <summary>
        /// Pause canvas; its PauseScreenView is cached in Init, and that view's activeInHierarchy
        /// decides whether a back press or an application resume opens the pause menu.
        /// </summary>
        [SerializeField] private GameObject m_CanvasPause;

        /// <summary>
        /// Prefab for the settings sub-screen, instantiated once in Init and kept inactive until
        /// SettingsClick.
        /// </summary>
        [SerializeField] private GameObject m_SettingsScreenPrefab;
        private SettingsScreen m_SettingsScreen;
        private Animator SettingsScreenAnimator;

        [SerializeField] private Button m_NextButton;
        [SerializeField] private Button m_PreviousButton;
        [SerializeField] private GameObject m_DragMapButton;
        [SerializeField] private GameObject m_EncyclopediaButton;
        [SerializeField] private GameObject m_NotificationAlert;

        /// <summary>
        /// Plays "InitBook" on the first HUD show and the outro clip when the encyclopedia button
        /// is clicked.
        /// </summary>
        [SerializeField] private Animator m_EncyclopediaButtonAnimator;

        /// <summary>
        /// True until the first HUD show, which plays the "Init" triggers instead of "ShowHUD".
        /// </summary>
        private bool m_FirstTime = true;
        /// <summary>
        /// Input lock status captured by PauseClick and reapplied by both ResumeClick overloads:
        /// true leads to an unlock, false to a lock, so resuming before any pause unlocks.
        /// </summary>
        private bool m_LastInputlockStatus = true;
        private bool m_DraggingMap = false;
        
        private PauseScreenView m_PauseScreenView;

        public ExplorerScreen()
        {
        }

        /// <summary>
        /// Every registration made here has a matching unregister in OnHide, so a handler added
        /// here must also be removed there.
        /// </summary>
        public override void Init()
        {
            base.Init();

            // The settings screen is parented to this screen, initialised, then deactivated; its
            // Animator is cached so BackFromSettingsClick can trigger its outro.
            GameObject settingsScreenInstance = Instantiate(m_SettingsScreenPrefab);
            settingsScreenInstance.transform.parent = this.transform;
            m_SettingsScreen = settingsScreenInstance.GetComponent<SettingsScreen>();
            m_SettingsScreen.Init();
            m_SettingsScreen.gameObject.SetActive(false);
            SettingsScreenAnimator = m_SettingsScreen.gameObject.GetComponent<Animator>();

            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, TransitionEvent.HIDE_NAVIGATION_BUTTONS, TurnOffButtons);
            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, TransitionEvent.SHOW_NAVIGATION_BUTTONS, TurnOnButtons);
            // TurnOnButtons also handles the end of character movement, which is how the HUD
            // returns after NextLvl or PrevtLvl hides it.
            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, CharacterMovementEvent.CHARACTER_MOVEMENT_ENDED, TurnOnButtons);
            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES, CheckDialogues);
            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, TransitionEvent.CHECK_NAVIGATION_BUTTONS, VerifyNavigationBuggonsEvent);
            // A back press while exploring opens the pause menu through PauseOnBackPressed.
            Messaging.MessagingManager.Instance.RegisterSingleEvent(Messaging.DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, PauseOnBackPressed);

            m_PauseScreenView = m_CanvasPause.GetComponent<PauseScreenView>();
            // The view receives a reference to this screen so its buttons can call back into it.
            m_PauseScreenView.SetExplorerScreen(this);
        }

        /// <summary>
        /// When a message is waiting on ENCYCLOPEDIA_PREVIOUS_SCREEN, the encyclopedia is reopened
        /// straight away through OutroAnimationFinished, without replaying the button outro.
        /// </summary>
        public override void BeforeShow()
        {
            base.BeforeShow();

            if (WasEncyclopediaOpened())
            {
                OutroAnimationFinished();
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            // The notification dot is recomputed on every show, since entries may have changed
            // while the screen was hidden.
            CheckEncyclopediaNotifications();
        }

        private bool WasEncyclopediaOpened()
        {
            return MessagingManager.Instance.HasQueueItems(DefaultChannels.ENCYCLOPEDIA_PREVIOUS_SCREEN);
        }

        /// <summary>
        /// Picks one of three outcomes: a queued LEVEL_FINISHED message consumes the message and
        /// shows a dialogue; a token with dialogues that is not FINISHED shows a dialogue only for
        /// TRANSITION_PREV or TRANSITION_NEXT tokens; every other case dispatches
        /// OVERWORLD_ENTERED_IDLE.
        /// </summary>
        private void CheckDialogues(SimpleEvent evt = null)
        {
            var lvl = MapManager.Instance.GetCurrentActiveTokenInfo().LvlDescriptor;

            var type = lvl.m_TokenNumberOnScene;
            var currentState = MapManager.Instance.GetCurrentActiveTokenInfo().m_LevelState;

            if (MessagingManager.Instance.HasQueueItems(DefaultChannels.LEVEL_FINISHED))
            {
                MessagingManager.Instance.DequeueMessage(DefaultChannels.LEVEL_FINISHED);

                UIManager.Instance.ShowDialogue();
                return;
            }
            else
            if (lvl.m_Dialogues != null && !currentState.Equals(LevelInfo.LevelState.FINISHED))
            {
                if (type.Equals(TokenController.TokenNumber.TRANSITION_PREV) || type.Equals(TokenController.TokenNumber.TRANSITION_NEXT))
                {
                    // The token is marked FINISHED and saved before the dialogue shows, and the
                    // branch condition above requires a state other than FINISHED, so this
                    // dialogue is shown only once for the token.
                    MapManager.Instance.GetCurrentActiveTokenInfo().m_LevelState = LevelInfo.LevelState.FINISHED;
                    MapManager.Instance.GetCurrentAreaManager().SaveLevelInfos();

                    UIManager.Instance.ShowDialogue();
                }
                else
                {
                    MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE);
                }
            }
            else
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE);
            }
        }

        private void CheckEncyclopediaNotifications()
        {
            // Walks the notification types 0 to COUNT-1 and stops at the first non-empty list; for
            // example, two entries in the first type show the dot without checking the rest, and
            // all lists empty hides it.
            for (int i = 0; i < (int)EncyclopediaNotificationType.COUNT; i++)
            {
                List<string> notificationList = EncyclopediaNotificationManager.Instance.GetNotificationList((EncyclopediaNotificationType)i);
                if (notificationList.Count > 0)
                {
                    ShowNotificationAlert();
                    return;
                }
            }

            HideNotificationAlert();
        }

        private void ShowNotificationAlert()
        {
            m_NotificationAlert.SetActive(true);
        }

        private void HideNotificationAlert()
        {
            m_NotificationAlert.SetActive(false);
        }

        public override void OnHide()
        {
            // Removes each subscription made in Init.
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.TransitionEvent.HIDE_NAVIGATION_BUTTONS, TurnOffButtons);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.TransitionEvent.SHOW_NAVIGATION_BUTTONS, TurnOnButtons);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, CharacterMovementEvent.CHARACTER_MOVEMENT_ENDED, TurnOnButtons);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.TransitionEvent.CHECK_DIALOGUES, CheckDialogues);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.TransitionEvent.CHECK_NAVIGATION_BUTTONS, VerifyNavigationBuggonsEvent);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, PauseOnBackPressed);

            // ResumeClick is also removed here because PauseClick binds it to the back button
            // while the pause menu is open.
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);
        }

        private void TurnOffButtons(SimpleEvent evt = null)
        {
            // Hides the HUD including the drag-map button and makes the buttons non-interactive.
            SetHudVisible(false, true);
        }

        private void TurnOnButtons(SimpleEvent evt = null)
        {
            // Unlocking here undoes the lock set by NextLvl, PrevtLvl and EncyclopediaClick before
            // the HUD returns.
            InputManagerUtil.UnlockTouchInput();
            SetHudVisible(true, true);
        }

        /// <summary>
        /// includeDrag also toggles the drag-map button; each branch resets the opposite trigger
        /// before setting its own, so a pending HideHUD cannot fire after ShowHUD or the reverse,
        /// and every show also logs a WORLD_SCREEN analytics event.
        /// </summary>
        private void SetHudVisible(bool visible, bool includeDrag = false)
        {
            Animator hudAnimator = m_panelHUD.GetComponent<Animator>();

            if (hudAnimator != null)
            {
                if (visible)
                {
                    if (includeDrag)
                    {
                        m_DragMapButton.SetActive(true);
                    }
                    // The first show plays "Init" on the HUD and "InitBook" on the encyclopedia
                    // button, and later shows use "ShowHUD".
                    if (m_FirstTime)
                    {
                        hudAnimator.SetTrigger("Init");
                        m_EncyclopediaButtonAnimator.SetTrigger("InitBook");
                        m_FirstTime = false;
                    }
                    else
                    {
                        hudAnimator.ResetTrigger("HideHUD");
                        hudAnimator.SetTrigger("ShowHUD");
                    }

                    EnableButtons();
                    Messaging.AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.WORLD_SCREEN, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType.ToString());
                }
                else
                {
                    if (includeDrag)
                    {
                        m_DragMapButton.SetActive(false);
                    }
                    hudAnimator.ResetTrigger("ShowHUD");
                    hudAnimator.SetTrigger("HideHUD");

                    DisableButtons();
                }
            }
        }

        private void VerifyNavigationBuggonsEvent(SimpleEvent evt)
        {
            VerifyNavigationButtons();
        }

        /// <summary>
        /// Each navigation button is set from the current area manager: interactable with the
        /// "Normal" trigger when a platform exists in that direction, otherwise non-interactable
        /// with "Disabled".
        /// </summary>
        private void VerifyNavigationButtons()
        {
            if (MapManager.Instance.GetCurrentAreaManager().HasNextPlatform())
            {
                m_NextButton.interactable = true;
                m_NextButton.animator.SetTrigger("Normal");
            }
            else
            {
                m_NextButton.interactable = false;
                m_NextButton.animator.SetTrigger("Disabled");
            }
            
            if (MapManager.Instance.GetCurrentAreaManager().HasPreviousPlatform())
            {
                m_PreviousButton.interactable = true;
                m_PreviousButton.animator.SetTrigger("Normal");
            }
            else
            {
                m_PreviousButton.interactable = false;
                m_PreviousButton.animator.SetTrigger("Disabled");
            }
        }

        private void EnableButtons()
        {
            // The navigation state is derived again rather than forced on, so a button at the end
            // of the area stays disabled.
            VerifyNavigationButtons();
            
            m_EncyclopediaButton.GetComponent<Button>().interactable = true;
        }

        private void DisableButtons()
        {
            // Only interactable is cleared here, and no animator triggers are set.
            m_NextButton.interactable = false;
            m_PreviousButton.interactable = false;
            m_EncyclopediaButton.GetComponent<Button>().interactable = false;
        }

        /// <summary>
        /// Does nothing when GetNextPlatformPosition returns null; otherwise it requests the token
        /// move, locks input, hides the HUD, applies the target level's explorer audio and plays
        /// the button sound.
        /// </summary>
        public void NextLvl()
        {
            var nextLvl = MapManager.Instance.GetCurrentAreaManager().GetNextPlatformPosition();
            if (nextLvl != null)
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.MOVE_TOKEN_BUTTON_PRESSED, new OverworldNavigationEvent(nextLvl));

                InputManagerUtil.LockTouchInput();
                TurnOffButtons();

                CheckMusicForExplorerMode(nextLvl.m_LevelInfo);

                Audio.AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.GRAY_BUTTONS);
            }            
        }

        /// <summary>
        /// Mirrors NextLvl for the previous platform.
        /// </summary>
        public void PrevtLvl()
        {
            var prevLvl = MapManager.Instance.GetCurrentAreaManager().GetPreviousPlatformPosition();
            if (prevLvl != null)
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.MOVE_TOKEN_BUTTON_PRESSED, new OverworldNavigationEvent(prevLvl));

                InputManagerUtil.LockTouchInput();
                TurnOffButtons();

                CheckMusicForExplorerMode(prevLvl.m_LevelInfo);

                Audio.AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.GRAY_BUTTONS);
            }
        }

        /// <summary>
        /// A null level does nothing; otherwise each explorer music entry is passed to
        /// SetAudioParameters as MP3, then each ambience entry as SFX, in array order, so with two
        /// music entries the second is applied last, and empty arrays apply nothing.
        /// </summary>
        private void CheckMusicForExplorerMode(LevelInfo level)
        {
            if (level != null)
            {
                for (int cont = 0; cont < level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos.Length; cont++)
                {
                    if (level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos.Length > 0)
                    {
                        LevelAudioInfo newSongToPlay = level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos[cont];
                        Audio.AudioManager.Instance.SetAudioParameters(newSongToPlay, Audio.AudioManager.AudioType.MP3);
                    }
                }

                for (int cont = 0; cont < level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_AmbienceAudioExplorerInfos.Length; cont++)
                {
                    if (level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_AmbienceAudioExplorerInfos.Length > 0)
                    {
                        LevelAudioInfo newSongToPlay = level.LvlDescriptor.m_LevelAudioInfoDescriptor.m_AmbienceAudioExplorerInfos[cont];
                        Audio.AudioManager.Instance.SetAudioParameters(newSongToPlay, Audio.AudioManager.AudioType.SFX);
                    }
                }
            }
        }

        /// <summary>
        /// Input stays locked and the HUD hidden from here until OnEncyclopediaExit; the
        /// encyclopedia itself opens only when OutroAnimationFinished runs.
        /// </summary>
        public void EncyclopediaClick()
        {
            InputManagerUtil.LockTouchInput();

            m_EncyclopediaButtonAnimator.Play("EncyclopediaButtonOutro");
            TurnOffButtons();
            HideNotificationAlert();

            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.ENCYCLOPEDIA_MAIN, string.Empty);
        }

        public void OutroAnimationFinished()
        {
            // Pauses the game, then shows the encyclopedia; BeforeShow also calls this to reopen
            // it directly.
            GameManager.Instance.Pause(false);

            UIManager.Instance.ShowEncyclopedia();
        }

        internal void OnEncyclopediaExit()
        {
            // Undoes OutroAnimationFinished's pause and EncyclopediaClick's HUD hide and input
            // lock.
            GameManager.Instance.UnPause();
            TurnOnButtons();
        }

        /// <summary>
        /// Totals the cogs done across the selected save slot's level infos of the given area type.
        /// </summary>
        private int GetAreaStars(AreaDescriptor.AreaType area)
        {
            return MapManager.Instance.GetTotalCogsDone(
                        MapManager.Instance.PeekLevelInfosOfType(
                            FindingMonstersSaveManager.SaveManager.Instance.mSelectedSlot, area
                            )
                        );
        }

        /// <summary>
        /// Shows Pause Menu
        /// </summary>
        public void PauseClick()
        {
            // Pauses the game and fills the pause view with the last unlocked area and level and
            // the cog totals for FOREST, ICE and MOON.
            GameManager.Instance.Pause(false);

            AreaDescriptor lastUnlockedArea = MapManager.Instance.GetLastUnlockedLevelArea();
            LevelInfo lastUnlockedLevel = MapManager.Instance.GetLastUnlockedLevel();

            m_PauseScreenView.UpdateLastLevelUnlockedText(lastUnlockedArea, lastUnlockedLevel);

            m_PauseScreenView.PopulateOverworldPause(GetAreaStars(AreaDescriptor.AreaType.FOREST), GetAreaStars(AreaDescriptor.AreaType.ICE), GetAreaStars(AreaDescriptor.AreaType.MOON));
            // The lock status is read before the unlock below; otherwise resume would always see
            // the unlocked state.
            m_LastInputlockStatus = InputManagerUtil.CurrentInputLockStatus();
            InputManagerUtil.UnlockTouchInput();
            m_CanvasPause.SetActive(true);

            // While the pause menu is open, a back press goes to ResumeClick.
            Messaging.MessagingManager.Instance.RegisterSingleEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);

            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.WORLD_PAUSE, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType.ToString());
        }

        /// <summary>
        /// Swaps the back handler from ResumeClick to BackFromSettingsClick; ScreenEvent, set as
        /// the close callback, puts ResumeClick back once settings closes.
        /// </summary>
        public void SettingsClick()
        {
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);
            Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, BackFromSettingsClick);

            RedButtonClickSound();
            m_SettingsScreen.m_CloseCallback = ScreenEvent;

            // BeforeShow runs before the object is activated, and OnShow runs after.
            m_SettingsScreen.BeforeShow();
            SettingsScreenAnimator.gameObject.SetActive(true);
            m_SettingsScreen.OnShow();
        }

        private void ScreenEvent()
        {
            // The callback is cleared so it runs once for each time settings is opened.
            m_SettingsScreen.m_CloseCallback = null; //local code unsubscribe
            Messaging.MessagingManager.Instance.RegisterSingleEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);

            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.WORLD_PAUSE, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType.ToString());
        }

        public void BackFromSettingsClick()
        {
            // Back closes settings only from its Main state; in any other settings state this does
            // nothing.
            if (m_SettingsScreen.m_CurrentState == SettingsScreen.SettingState.Main)
            {
                Messaging.MessagingManager.Instance.RegisterSingleEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);
                m_SettingsScreen.BeforeHide();
                SettingsScreenAnimator.SetTrigger("PlayOutro");
                m_SettingsScreen.OnHide();
            }
        }
        public void BackFromSettingsClick(SimpleEvent evt)
        {
            BackFromSettingsClick();
        }

        /// <summary>
        /// Restores the saved input lock, rebinds back to PauseOnBackPressed, shows the HUD panel,
        /// hides the pause canvas, unpauses and logs WORLD_SCREEN.
        /// </summary>
        public void ResumeClick()
        {
            if (m_LastInputlockStatus)
            {
                InputManagerUtil.UnlockTouchInput();
            }
            else
            {
                InputManagerUtil.LockTouchInput();
            }
            Messaging.MessagingManager.Instance.RegisterSingleEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, PauseOnBackPressed);
            RedButtonClickSound();
            m_panelHUD.SetActive(true);
            m_CanvasPause.SetActive(false);
            GameManager.Instance.UnPause();

            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.WORLD_SCREEN, MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapType.ToString());
        }

        public void PauseOnBackPressed(SimpleEvent evt)
        {
            // Opens the pause menu only when it is not already showing.
            if (!m_PauseScreenView.gameObject.activeInHierarchy)
            {
                PauseClick();
            }
        }
        /// <summary>
        /// The back-button resume restores the input lock, then either cancels a visible exit
        /// notification or starts the pause outro, instead of closing the menu at once.
        /// </summary>
        public void ResumeClick(SimpleEvent evt)
        {
            if (m_LastInputlockStatus)
            {
                InputManagerUtil.UnlockTouchInput();
            }
            else
            {
                InputManagerUtil.LockTouchInput();
            }

            if (m_PauseScreenView.m_NotificationShown)
            {
                m_PauseScreenView.CancelExitNotification();
            }
            else
            {
                m_PauseScreenView.PlayAnimationOutro();
            }
        }

        public void QuitGameClick()
        {
            // Clears the exit notification flag before confirming the quit.
            m_PauseScreenView.m_NotificationShown = false;
            RedButtonClickSound();

            QuitGameConfirm();
        }

        private void RedButtonClickSound()
        {
            Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.AUDIO, Messaging.EventSystem.AudioEvent.RED_BUTTON_CLICKED);
        }

        /// <summary>
        /// Stops coroutines, switches to menu music, calls the save manager's QuitGame, closes the
        /// pause through ResumeClick, removes the back handlers and changes to MainMenuGameState;
        /// reached from QuitGameClick, RED_BUTTON_CLICKED is dispatched three times along the way.
        /// </summary>
        public void QuitGameConfirm()
        {
            StopAllCoroutines();
            RedButtonClickSound();

            Audio.AudioManager.Instance.PlayMusic(Audio.AudioFMODEvents.Menu.ASSET_NAME);

            FindingMonstersSaveManager.SaveManager.Instance.QuitGame();

            ResumeClick();

            UnregisterPauseEvents();
            GameManager.Instance.ChangeState(new MainMenuGameState());
        }

        public void OnDestroy()
        {
            // Removes the back-button handlers when the screen is destroyed.
            UnregisterPauseEvents();
        }

        private void UnregisterPauseEvents()
        {
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, PauseOnBackPressed);
            Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.UICameraEvent.ON_BACK_BUTTON_PRESSED, ResumeClick);
        }

        void OnApplicationPause(bool pauseStatus)
        {
            // When the application resumes (pauseStatus false) and the pause menu is not showing,
            // it opens automatically.
            if(pauseStatus == false && !m_PauseScreenView.gameObject.activeInHierarchy)
            {
                PauseClick();
            }
        }        
    }
}
