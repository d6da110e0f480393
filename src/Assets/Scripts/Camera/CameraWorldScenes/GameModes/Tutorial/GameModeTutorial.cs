/*
 * Runs a tutorial game mode as a four-stage machine: find and tap the monster, wait for a named
 * wake-up animation, take a qualifying photo, then play a simulated round with a film budget.
 * Stages advance on message-bus events (camera triggers, taps, animation feedback, film count
 * updates), while Update uses per-stage timers to show hint popups after delays set in the
 * descriptor. The constructor registers the trigger and film-count handlers and points the
 * manager's StartCameraGame delegate here; StartCameraGame registers the tap and animation
 * handlers. End unregisters all four handlers and sends the TutorialTimings measurements to
 * analytics.
 */
using System;
using System.Collections.Generic;
using Messaging;
using UnityEngine;

namespace CameraGame
{
    public class GameModeTutorial : GameMode
    {
        /// <summary>
        /// Stages only move forward in this class: NONE goes to WAITING_MONSTER_WAKEUP_FEEDBACK on
        /// a tap, then to TAKE_MONSTER_PICTURE on the matching animation, then to
        /// SIMULATE_REAL_GAME once ValidatePhotos finds enough monster photos. Reset puts the stage
        /// back to NONE.
        /// </summary>
        public enum TutorialState
        {
            NONE = 1,
            WAITING_MONSTER_WAKEUP_FEEDBACK = 2,
            TAKE_MONSTER_PICTURE = 3,
            SIMULATE_REAL_GAME = 4
        }

        /// <summary>
        /// Seconds spent in the current hint stage. Update adds to it in NONE and
        /// TAKE_MONSTER_PICTURE and compares it against the descriptor delays; the tap and photo
        /// handlers set it back to zero.
        /// </summary>
        float m_TutorialTimer;
        int m_TotalPictures;
        int m_ValidPictures;
        /// <summary>
        /// Manager photo count at the start of the simulated round, minus one. UpdateFilmCount and
        /// CheckRuleAccomplished subtract it from later counts.
        /// </summary>
        int m_TotalPicturesTakenUntilStart;
        /// <summary>
        /// Latches that keep each hint popup from being dispatched more than once per stage. The
        /// tap latch is also set by a real tap, and the photo latch by any photo taken.
        /// </summary>
        bool m_TakePhotoPopupDisplay;
        bool m_TapMonsterPopupDisplay;

        RuleTutorialDescriptor m_RuleDescriptor;

        public AnimationClip m_MonsterAnimationFeedback;
        TutorialTimings m_Timings;

        public TutorialState m_TutorialState;

        public GameModeTutorial(GameModeRule rule, CameraGameManager cameraGameManager) : base(rule, cameraGameManager)
        {
            // Reset runs before any handler is registered, so m_Timings and the stage are already
            // set whenever a handler runs.
            Reset();

            // A hard cast: a rule that is not a RuleTutorialDescriptor throws InvalidCastException
            // here.
            m_RuleDescriptor = (RuleTutorialDescriptor)m_Rule;

            m_TotalPictures = m_RuleDescriptor.m_TotalPicures;
            m_ValidPictures = m_RuleDescriptor.m_ValidPictures;
            m_MonsterAnimationFeedback = m_RuleDescriptor.m_MonsterAnimationFeedback;

            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, Messaging.EventSystem.GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, this.HandleTriggerEvent);
            // The manager's StartCameraGame delegate now calls this mode's setup, which registers
            // the remaining handlers.
            m_CameraGameManager.StartCameraGame = this.StartCameraGame;
            // Shows the full film budget without animation before play begins.
            m_CameraGameManager.NotifyFilmCountNoAnimation(m_TotalPictures);
        }

        /// <summary>
        /// Camera triggers only produce hints while the stage is NONE. Once the monster has been
        /// tapped, seeing it again just clears popups.
        /// </summary>
        void HandleTriggerEvent(Messaging.EventSystem.SimpleEvent evt)
        {
            Messaging.EventSystem.CameraModeNormalTriggerEvent triggerEvent = (Messaging.EventSystem.CameraModeNormalTriggerEvent)evt;

            switch (triggerEvent.m_TriggerType)
            {
                case TriggerObject.TriggerType.OFF_CAMERA_TIME_10:
                    // The off-camera hint is shown only before the tap; every later stage ignores
                    // this trigger.
                    if (m_TutorialState.Equals(TutorialState.NONE))
                    {
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_LOOK_TO_MONSTER_POPUP,
                                                            new Messaging.EventSystem.SimpleEvent(m_RuleDescriptor.m_LookToMonsterMessage));
                    }
                    break;

                case TriggerObject.TriggerType.ON_CAMERA_CENTER:
                case TriggerObject.TriggerType.ON_CAMERA:
                    if (m_TutorialState.Equals(TutorialState.NONE))
                    {
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_TAP_MONSTER_POPUP, new Messaging.EventSystem.SimpleEvent(m_RuleDescriptor.m_TapMessage));
                        // FoundMonster measures from the last BalloonPop. If no hint has popped
                        // yet, the reference is still 0 and the stored value is the raw game time.
                        m_Timings.FoundMonster();
                    }
                    else if (!m_TutorialState.Equals(TutorialState.TAKE_MONSTER_PICTURE))
                    {
                        // In WAITING_MONSTER_WAKEUP_FEEDBACK or SIMULATE_REAL_GAME, seeing the
                        // monster hides any popup. In TAKE_MONSTER_PICTURE the take-picture prompt
                        // stays visible.
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.HIDE_POPUP, null);
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Called by the manager through the delegate set in the constructor. The tap and animation
        /// handlers are registered only here, so the tutorial cannot get past NONE until this runs.
        /// </summary>
        void StartCameraGame()
        {
            m_CameraGameManager.InitCameraGame();

            MessagingManager.Instance.RegisterEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS, Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT, this.OnMonsterAnimationFeedback);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.MONSTER_TAP_INTERACTION, this.OnMonsterTapInteraction);

            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, Messaging.EventSystem.GameModeTutorialEvent.SETUP, null);
        }

        public override void End()
        {
            // FinishTutorial fills in the last duration before SendAnalyticsInfo sends all four
            // values.
            m_Timings.FinishTutorial();
            m_Timings.SendAnalyticsInfo();

            MessagingManager.Instance.UnregisterEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS, Messaging.EventSystem.MonsterAnimationEvent.PLAY_ANIMATION_EVENT, this.OnMonsterAnimationFeedback);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraEvent.MONSTER_TAP_INTERACTION, this.OnMonsterTapInteraction);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, this.HandleTriggerEvent);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, Messaging.EventSystem.GameModeEvent.UPDATE_FILME_COUNT, UpdateFilmCount);
        }

        /// <summary>
        /// Restores the stage, timer and popup latches and replaces m_Timings, which discards any
        /// recorded times. The film and valid-picture counts taken from the descriptor are not
        /// changed.
        /// </summary>
        public override void Reset()
        {
            m_Timings = new TutorialTimings();
            m_TutorialState = TutorialState.NONE;
            m_TutorialTimer = 0;
            m_TakePhotoPopupDisplay = false;
            m_TapMonsterPopupDisplay = false;
        }

        void UpdateFilmCount(Messaging.EventSystem.SimpleEvent evt)
        {
            // Film updates are ignored before the simulated round starts, so the display keeps the
            // full count shown earlier.
            if (m_TutorialState.Equals(TutorialState.SIMULATE_REAL_GAME))
            {
                // Film left is the budget minus the photos taken since the start mark, clamped at
                // 0. Example: budget 5, mark 2 and a manager count of 4 give 5 - (4 - 2) = 3.
                int filmsLeft = (m_TotalPictures - (m_CameraGameManager.GetPhotosTakenCount() - m_TotalPicturesTakenUntilStart)) > 0 ? (m_TotalPictures - (m_CameraGameManager.GetPhotosTakenCount() - m_TotalPicturesTakenUntilStart)) : 0;
                m_CameraGameManager.NotifyFilmCount(filmsLeft);
            }
        }

        public override bool CanPlayerTakePicture()
        {
            // Depends only on the two descriptor counts, not on the stage or on photos taken. For
            // example, 5 and 1 gives true, and 1 and 1 gives false.
            return (m_TotalPictures - m_ValidPictures) > 0;
        }

        void OnMonsterTapInteraction(Messaging.EventSystem.SimpleEvent evt)
        {
            // Only a tap made while in NONE counts. It zeroes the timer, latches the tap hint so
            // Update stops offering it, hides popups and records the tap time.
            if (m_TutorialState.Equals(TutorialState.NONE))
            {
                m_TutorialTimer = 0;
                m_TapMonsterPopupDisplay = true;
                m_TutorialState = TutorialState.WAITING_MONSTER_WAKEUP_FEEDBACK;
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.HIDE_POPUP, null);
                m_Timings.TapRedBalloon();
            }
        }

        void OnMonsterAnimationFeedback(Messaging.EventSystem.SimpleEvent evt)
        {
            Messaging.EventSystem.MonsterAnimationEvent animEvt = (Messaging.EventSystem.MonsterAnimationEvent)evt;
            // The stage advances only while waiting for wake-up and only if the playing
            // animation's name matches the descriptor's feedback clip name. Any other animation is
            // ignored.
            if (m_TutorialState.Equals(TutorialState.WAITING_MONSTER_WAKEUP_FEEDBACK) && animEvt.aiState.animation.name == m_MonsterAnimationFeedback.name)
            {
                m_CameraGameManager.NotifyFilmCountNoAnimation(m_TotalPictures);
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_TAKE_PICTURE_UI, null);
                m_TutorialState = TutorialState.TAKE_MONSTER_PICTURE;
            }
        }

        public override List<Photo> ValidatePhotos(List<Photo> photoList)
        {
            List<Photo> validPhotos = new List<Photo>();

            // Taking any photo restarts the timer and stops the take-picture hint from appearing
            // for the rest of the stage.
            m_TutorialTimer = 0;
            m_TakePhotoPopupDisplay = true;

            foreach (Photo photo in photoList)
            {
                // A photo is valid when at least one of its MonsterPhotoInfo entries has
                // m_MonsterInPhoto set.
                if (photo.m_MonsterPhotoInfos.Find((MonsterPhotoInfo Item) => { return Item.m_MonsterInPhoto; }) != null)
                {
                    validPhotos.Add(photo);
                }
            }

            // The valid count must equal m_ValidPictures exactly. A batch with more or fewer valid
            // photos leaves the stage unchanged.
            if (m_TutorialState.Equals(TutorialState.TAKE_MONSTER_PICTURE) && validPhotos.Count == m_ValidPictures)
            {
                m_TutorialState = TutorialState.SIMULATE_REAL_GAME;
                // The minus one makes the photo just taken count against the budget. If the
                // manager count is 3 now, the mark is 2 and the film shown is the budget minus 1.
                m_TotalPicturesTakenUntilStart = m_CameraGameManager.GetPhotosTakenCount() - 1;
                // UpdateFilmCount ignores its event argument, and the stage was already set above,
                // so the new count is shown right away.
                UpdateFilmCount(null);
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_UI, new Messaging.EventSystem.SimpleEvent(m_RuleDescriptor.m_HaveFunMessage));
                m_Timings.TakeFirstPicture();
                m_CameraGameManager.TempSimulateGameTimeDecrease = true;
            }

            return validPhotos;
        }

        public override void Update()
        {
            // Only NONE and TAKE_MONSTER_PICTURE are timed. Each shows its hint once after its
            // descriptor delay and restarts the balloon-pop clock.
            switch (m_TutorialState)
            {
                case TutorialState.NONE:
                    m_TutorialTimer += Time.deltaTime;

                    if (m_TutorialTimer >= m_RuleDescriptor.m_TapToWakeUpDelay && !m_TapMonsterPopupDisplay)
                    {
                        m_TapMonsterPopupDisplay = true;
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_TAP_MONSTER_POPUP, new Messaging.EventSystem.SimpleEvent(m_RuleDescriptor.m_SearchAndTapMessage));
                        // BalloonPop sets the reference time that the later timing deltas are
                        // measured from.
                        m_Timings.BalloonPop();
                    }

                    break;

                case TutorialState.TAKE_MONSTER_PICTURE:
                    m_TutorialTimer += Time.deltaTime;

                    if (m_TutorialTimer >= m_RuleDescriptor.m_TakeMonsterPictureDelay && !m_TakePhotoPopupDisplay)
                    {
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, Messaging.EventSystem.GameModeTutorialEvent.SHOW_TAKE_PICTURE_POPUP, new Messaging.EventSystem.SimpleEvent(m_RuleDescriptor.m_TakepictureMessage));
                        m_Timings.BalloonPop();
                        m_TakePhotoPopupDisplay = true;
                    }

                    break;

                default:
                    break;
            }
        }

        public override bool CheckRuleAccomplished()
        {
            // The rule is met when the photos taken since the mark reach the budget. With mark 2
            // and budget 5, it becomes true at a manager count of 7.
            if (m_TutorialState.Equals(TutorialState.SIMULATE_REAL_GAME))
            {
                return (m_CameraGameManager.GetPhotosTakenCount() - m_TotalPicturesTakenUntilStart >= m_TotalPictures);
            }
            return false;
        }
    }
}
