/*
 * Runs one round of the camera photo game, driven by messages on the CAMERA_GAME and UI_EVENTS
 * channels. ENTER_STATE loads the level, builds a GameModeManager and starts the round through the
 * StartCameraGame delegate. A shutter click first asks the game mode whether a picture is allowed,
 * then hands capture and scoring callbacks to the flash UI. Each recorded photo feeds dare and
 * achievement triggers. Update advances the countdown timer and the game mode, moving the state
 * from PRE_GAME to GAME when the UI countdown ends and to POST_GAME when time or the mode's rule
 * runs out. EXIT_STATE unregisters the handlers and dispatches end-of-level triggers.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Achievements;
using Audio;
using Messaging;
using Messaging.EventSystem;
using OverGame;
using UnityEngine;

#endregion

namespace CameraGame
{
    public class CameraGameManager : MonoBehaviour
    {
        /// <summary>
        /// Public delegates bound to the default flow methods by AssociateHijackableFlow on each
        /// ENTER_STATE, so any replacement assigned before entry is overwritten; StartCameraGame is
        /// invoked at the end of OnEnterState and EndCameraGame when the UI sends EXIT_CAMERA_GAME.
        /// </summary>
        public Action StartCameraGame;
        public Action ResetCameraGame;
        public Action EndCameraGame;

        /// <summary>
        /// Set to PRE_GAME in Start, GAME when the UI countdown ends, and POST_GAME by GameOver;
        /// the end-of-game checks compare against GAME so their notifications fire once per round.
        /// </summary>
        public AIController.AIGameState m_CurrentState;
        /// <summary>
        /// Seconds elapsed since the timer started, accumulated from Time.deltaTime and clamped to
        /// the duration when time runs out.
        /// </summary>
        private float m_TempGameTime;
        private int m_IntegerCurrentTime;
        private float m_TempGameTimeUpdateInterval;
        /// <summary>
        /// Holds 100 from InitCameraGame until the InitGameTime coroutine, one frame later, copies
        /// the level's game time into it.
        /// </summary>
        private float m_TempGameTimeDuration;
        private bool m_TempSimulateGameTimeDecrease = false;
        /// <summary>
        /// Running sum of every photo's score, including repeated-monster photos; it is reset only
        /// by ClearIncrementalScore, not on state entry.
        /// </summary>
        private int m_ScoreIncrementalAchievement = 0;
        /// <summary>
        /// Reset on each ENTER_STATE so the incremental-score dare trigger is sent at most once per
        /// entry.
        /// </summary>
        private bool m_IncrementalScoreDispatched = false;
        /// <summary>
        /// Set once the remaining time reaches the hurry threshold, so HURRY_TIMER is dispatched a
        /// single time.
        /// </summary>
        private bool m_TempHurry = false;
        private int m_HurryTime;
        /// <summary>
        /// Cleared on entry and set by SetGaveUp; CheckAchievementTriggers uses it to report
        /// FAILED_LEVEL instead of FINISH_LEVEL.
        /// </summary>
        private bool m_GaveUp = false;
        [HideInInspector] public LevelDescriptor m_LevelDescriptor;
        
        [HideInInspector] private GameModeManager m_GameModeManager;
        [HideInInspector] public LevelInfo m_LevelInfo;
        internal PhotoListController m_PhotoListController;
        internal GameResult m_GameResult;

        private static CameraGameManager mInstance = null;

        public bool TempSimulateGameTimeDecrease
        {
            get { return m_TempSimulateGameTimeDecrease; }
            set { m_TempSimulateGameTimeDecrease = value; }
        }

        /// <summary>
        /// Lazily finds the scene's CameraGameManager the first time it is read; OnExitState clears
        /// the cache, so the next read searches the scene again.
        /// </summary>
        public static CameraGameManager Instance
        {
            get
            {
                if (mInstance == null)
                {
                    mInstance = FindObjectOfType(typeof(CameraGameManager)) as CameraGameManager;
                }
                return mInstance;
            }
        }


        /// <summary>
        /// Only the ENTER_STATE and EXIT_STATE handlers are registered here; OnExitState removes
        /// both, so this object answers no later ENTER_STATE unless these registrations are made
        /// again.
        /// </summary>
        private void Start()
        {
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE,
                OnEnterState);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
            m_CurrentState = AIController.AIGameState.PRE_GAME;
        }

        public void SetGaveUp() { m_GaveUp = true; }

        private void OnChangedZoom(SimpleEvent evt)
        {
            CameraController.Instance.ApplyZoom(evt);
        }

        /// <summary>
        /// Refused clicks only raise CAMERA_CANT_SHUTTER_CLICK; accepted clicks pass DoTakePicture
        /// and PhotoTaken to the flash UI event, and this class never calls them directly.
        /// </summary>
        private void OnCameraShutterClick(SimpleEvent evt)
        {
            if (!m_GameModeManager.CanPlayerTakePicture())
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_CANT_SHUTTER_CLICK, null);
                return;
            }
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIFlashCameraEvent.FLASH_CAMERA,
                new UIFlashCameraEvent(DoTakePicture, PhotoTaken));
        }

        /// <summary>
        /// The balloon is hidden only while PhotoScoreController captures the shot, then the
        /// captured photo is stored in the round's list and announced as a PICTURE_TAKEN
        /// camera-mode trigger.
        /// </summary>
        private void DoTakePicture()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.HIDE_BALLOON, null);
            PhotoScoreController.Instance.TakePhoto();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.SHOW_BALLOON, null);
            var photo = PhotoScoreController.Instance.GetPhoto();

            m_PhotoListController.Add(photo);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.PICTURE_TAKEN,null));

            // The comparison is strict, so a score equal to MONSTER_AWESOME_FEEDBACK_VALUE plays
            // the regular shutter sound.
            if (photo.m_PhotoScore > PhotoScoreFeedbackManager.MONSTER_AWESOME_FEEDBACK_VALUE)
            {
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CAMERA_PERFECT_SHOOT);
            }
            else
            {
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.CAMERA_SHOOT_REGULAR);
            }
        }

        /// <summary>
        /// Ends the round only while in GAME: once GameOver sets POST_GAME, later calls fall
        /// through even if the mode's rule is still met, so the end notification is shown once.
        /// </summary>
        public void CheckFilmEnded()
        {
            if (m_GameModeManager.CheckRuleAccomplished())
            {
                if (m_CurrentState == AIController.AIGameState.GAME)
                {
                    GameOver();
                    MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.SHOW_END_GAME_NOTIFICATION, new UICameraEvent());
                }
            }
        }

        /// <summary>
        /// Returns 0 before the first InitCameraGame, when no photo list exists yet.
        /// </summary>
        public int GetPhotosTakenCount()
        {
            if (m_PhotoListController == null)
            {
                return 0;
            }
            return m_PhotoListController.PhotoCount;
        }

        private void UpdateFilmCount()
        {
            m_GameModeManager.UpdateFilmCount();
        }

        private void PlayerObjectCollected(SimpleEvent evt)
        {
            m_GameModeManager.PlayerObjectCollected();
        }

        private void MonsterObjectCollected(SimpleEvent evt)
        {
            m_GameModeManager.MonsterObjectCollected();
        }

        public void ClearIncrementalScore() { m_ScoreIncrementalAchievement = 0; }

        /// <summary>
        /// Film count is refreshed first, then m_GameResult is rebuilt from the photo list and
        /// handed to the game mode, so the mode sees a result that includes every photo stored so
        /// far.
        /// </summary>
        private void PhotoTaken()
        {
            UpdateFilmCount();
            var photo = PhotoScoreController.Instance.GetPhoto();

            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraResultEvent.PHOTO_TAKEN, new CameraResultEvent(photo));

            EvaluateGameResult();
            m_GameModeManager.PhotoTaken(m_GameResult);

            // The score is added even for repeated-monster photos, because the early return below
            // comes after this line.
            m_ScoreIncrementalAchievement += photo.m_PhotoScore;

            MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Triggers.TAKE_PICTURE_WITH_X_POINTS_OR_MORE, photo.m_PhotoScore);
            // TAKE_PICTURE carries 1 for a photo of an already-photographed monster and 0
            // otherwise, to both the dare list and the achievements.
            var value = photo.m_MonsterRepeated ? 1 : 0;
            MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Triggers.TAKE_PICTURE, value);
            AchievementsManager.Instance.DispatchTrigger(Triggers.TAKE_PICTURE, value);

            // Photos of a repeated monster stop here, so they never count toward AI-state,
            // moment-tag or collider-tag dares.
            if (photo.m_MonsterRepeated) return;

            List<string> moments = new List<string>();
            List<AIStateDescriptor> aistates = new List<AIStateDescriptor>();
            moments.AddRange(photo.GetMomentTag());
            aistates.AddRange(photo.m_MonsterPhotoInfos.Select(i => i.m_CurrentAIState).ToList());
            aistates.AddRange(photo.m_SecondaryPhotoInfos.Select(i => i.m_CurrentAIState).ToList());

            // Each trigger is sent only when its list is non-empty, so dare handlers never receive
            // an empty list.
            if (aistates.Count > 0)
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURE_WITH_AI_STATE, aistates);
            if (moments.Count > 0)
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURE_WITH_MOMENT_TAGS, moments);

            var tags = GetPhotoColliderTags(photo);

            if (tags.Count > 0)
            {
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURE_WITH_SCORE_COLLIDER_TAG, tags);
                AchievementsManager.Instance.DispatchTrigger(Triggers.TAKE_PICTURE_WITH_SCORE_COLLIDER_TAG,
                    tags);
            }
        }

        /// <summary>
        /// Builds the photo's tag list with environment tags first, then WHOOPSIE, SELFIE,
        /// MASKPLAYER and FIREWORKS, MASKMONSTER followed by each mask number, and MONSTER last;
        /// for a selfie with masks 2 and 3 and one environment tag "X" the result is
        /// ["X","SELFIE","MASKMONSTER","2","3"].
        /// </summary>
        private List<string> GetPhotoColliderTags(Photo photo)
        {
            List<string> colliderTags = new List<string>();

            // Also has a side effect: the first whoopsie photo of a level sends WHOOPSIE_CAUGHT
            // and sets m_WhoopsieCaught, so later calls, including the end-of-level pass in
            // CheckAchievementTriggers, no longer add the WHOOPSIE tag.
            if (photo.m_Whoopsie && !m_LevelInfo.m_WhoopsieCaught)
            {
                AchievementsManager.Instance.DispatchTrigger(Triggers.WHOOPSIE_CAUGHT, m_LevelDescriptor);
                m_LevelInfo.m_WhoopsieCaught = true;
                colliderTags.Add("WHOOPSIE");
            }
            
            if (photo.m_Selfie)
            {
                colliderTags.Add("SELFIE");
            }

            if (photo.m_Mask)
            {
                colliderTags.Add("MASKPLAYER");
            }

            if (photo.m_Fireworks)
            {
                colliderTags.Add("FIREWORKS");
            }

            // Masks are gathered from main and secondary monsters alike; a mask value of 0 or less
            // is treated as no mask and left out.
            var masks = photo.m_MonsterPhotoInfos.FindAll(m => m.m_CurrentAIState.mask > 0).Select(i=>i.m_CurrentAIState.mask).ToList();
            masks.AddRange(photo.m_SecondaryPhotoInfos.FindAll(m => m.m_CurrentAIState.mask > 0).Select(i => i.m_CurrentAIState.mask).ToList());
            
            if (masks.Count > 0)
            {
                colliderTags.Add("MASKMONSTER");

                foreach (var mask in masks)
                {
                    colliderTags.Add(mask.ToString());
                }
            }

            if (photo.m_EnvironmentScoreInfo.Count > 0)
            {
                // Environment tags are inserted at index 0 in their original order; entries whose
                // tag is the empty string are skipped.
                colliderTags.InsertRange(0,photo.m_EnvironmentScoreInfo.FindAll(i=>i.m_Tag != string.Empty).Select(i=>i.m_Tag).ToList());
            }

            if (photo.m_MonsterPhotoInfos.Any(info => info.m_MonsterInPhoto == true))
            {
                colliderTags.Add("MONSTER");
            }
            
            return colliderTags;            
        }

        /// <summary>
        /// Called back by the game mode; this variant asks the UI to animate the film counter,
        /// while NotifyFilmCountNoAnimation updates it directly.
        /// </summary>
        internal void NotifyFilmCount(int value)
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT, new UICameraEvent(value));
        }

        internal void NotifyFilmCountNoAnimation(int value)
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_FILM_COUNT_NO_ANIMATION,
                new UICameraEvent(value));
        }

        /// <summary>
        /// m_IntegerCurrentTime keeps the truncated time of the last dispatch, for example 12 after
        /// a dispatch at 12.7 seconds; the event carries the untruncated elapsed time and the
        /// total.
        /// </summary>
        private void UpdateGameTimeSlider(float gameTimeValue, float gameTimeTotal)
        {
            int changedValue = (int) gameTimeValue;
            if (gameTimeValue != m_IntegerCurrentTime)
            {
                UICameraEvent uiCameraEvent = new UICameraEvent();
                uiCameraEvent.gameTimeValue = gameTimeValue;
                uiCameraEvent.gameTimeTotal = gameTimeTotal;
                MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.UPDATE_GAME_TIME_SLIDER,
                    uiCameraEvent);
                m_IntegerCurrentTime = changedValue;
            }
        }

        /// <summary>
        /// The cast assumes ENTER_STATE on this channel always carries a CameraEvent holding the
        /// level descriptor.
        /// </summary>
        private void OnEnterState(SimpleEvent evt)
        {
            CameraEvent cameraEvent = (CameraEvent) evt;
            m_GaveUp = false;
            m_LevelDescriptor = cameraEvent.m_LevelDescriptor;
            m_LevelInfo = MapManager.Instance.GetCurrentAreaManager().GetLevelInfo(m_LevelDescriptor);
            // Depends on the enum order of LevelState: any state up to ANIMATED_AND_NOT_PLAYED is
            // promoted to PLAYED_NOT_FINISHED, while later states keep their value.
            if (m_LevelInfo.m_LevelState <= LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED)
            {
                m_LevelInfo.m_LevelState = LevelInfo.LevelState.PLAYED_NOT_FINISHED;
            }
            // The delegates must be bound before StartCameraGame() is called at the end of this
            // method, or the call would hit a null delegate.
            AssociateHijackableFlow();
            // A fresh GameModeManager is made for every entry; Init receives this manager so the
            // mode can call back into it, for example NotifyFilmCount or CheckFilmEnded.
            m_GameModeManager = new GameModeManager();
            m_GameModeManager.Init(m_LevelDescriptor.m_GameMode, this);
            
            m_GameModeManager.Start();
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.EXIT_CAMERA_GAME,
                ExitCameraGame);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_SHUTTER_CLICK,
                OnCameraShutterClick);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, FilmEvent.PLAYER_CAPTURE_FILM,
                PlayerObjectCollected);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, FilmEvent.MONSTER_CAPTURE_FILM,
                MonsterObjectCollected);
            m_IncrementalScoreDispatched = false;
            StartCameraGame();
        }

        /// <summary>
        /// Since the three fields are public, code that runs after this point can replace any step;
        /// by default start runs InitCameraGame and end runs FinishGame.
        /// </summary>
        private void AssociateHijackableFlow()
        {
            StartCameraGame = StartCameraGameFlow;
            ResetCameraGame = ResetCameraGameFlow;
            EndCameraGame = EndCameraGameFlow;
        }

        public bool IsInPreGame()
        {
            return m_CurrentState == AIController.AIGameState.PRE_GAME;
        }

        /// <summary>
        /// Registers the round handlers that OnExitState later removes, and moves the audio
        /// listener onto the camera so sound follows the player's camera.
        /// </summary>
        private void OnStartRound()
        {
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.MAKE_SCREEN_DIRTY, OnMakeScreenDirty);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.START_ENVIRONMENT, OnStartEnvironment);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.END_ENVIRONMENT, OnEndEnvironment);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.END_ROUND, OnEndRound);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.EFFECT_ANIMATION_END,
                OnEndEffect);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED,
                CountdownEnded);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_ZOOM_CHANGED, OnChangedZoom);
            AudioManager.Instance.ChangeAudioListenerParent(CameraController.Instance.transform);
        }

        /// <summary>
        /// Performs the same cleanup as OnEndRound: removes the dirty-screen effect, tells the UI
        /// the environment ended and turns off the camera-changer and environment-effect flags on
        /// the photo scorer.
        /// </summary>
        private void OnEndEffect(SimpleEvent evt)
        {
            CameraController.Instance.DestroyDirtyEffect();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, null);
            PhotoScoreController.Instance.SetCameraChangerActive(false);
            PhotoScoreController.Instance.SetEnvironmentEffectActive(false);
        }

        private void OnEndRound(SimpleEvent evt)
        {
            CameraController.Instance.DestroyDirtyEffect();
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, null);
            PhotoScoreController.Instance.SetCameraChangerActive(false);
            PhotoScoreController.Instance.SetEnvironmentEffectActive(false);
        }

        private void OnStartEnvironment(SimpleEvent evt)
        {
            PhotoScoreController.Instance.SetEnvironmentEffectActive(true);
        }

        private void OnEndEnvironment(SimpleEvent simpleEvent)
        {
            PhotoScoreController.Instance.SetCameraChangerActive(false);
            PhotoScoreController.Instance.SetEnvironmentEffectActive(false);
        }

        /// <summary>
        /// Enables the camera changer on the photo scorer together with the dirty effect, and the
        /// end handlers turn it off again.
        /// </summary>
        private void OnMakeScreenDirty(SimpleEvent simpleEvent)
        {
            CameraEvent cameraEvent = (CameraEvent)simpleEvent;
            CameraController.Instance.MakeScreenDirty(cameraEvent);
            PhotoScoreController.Instance.SetCameraChangerActive(true);
        }

        /// <summary>
        /// Expects OnEnterState to have run, since EvaluateGameResult reads m_GameModeManager; the
        /// old photo list is cleared before a new one replaces it.
        /// </summary>
        public void InitCameraGame()
        {
            OnStartRound();
            if (m_PhotoListController != null)
            {
                m_PhotoListController.Clear();
            }

            m_PhotoListController = new PhotoListController();
            m_TempGameTime = 0f;
            m_TempGameTimeUpdateInterval = 0f;

            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_CAMERA_GAME_SCREEN,
                null);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.START_ROUND, null);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.POST_START_ROUND, null);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.INIT_CAMERA_SCREEN, null);
            
            // Evaluating the result here gives m_GameResult a value from the start of the round,
            // so end-of-level checks have a result even if no photo is ever taken.
            UpdateFilmCount();
            EvaluateGameResult();
            m_TempGameTimeDuration = 100;
            StartCoroutine(InitGameTime());
        }

        /// <summary>
        /// The timer runs only for non-tutorial levels; a tutorial round stays in GAME until the
        /// mode's rule or an exit ends it.
        /// </summary>
        private void CountdownEnded(SimpleEvent evt)
        {
            m_TempSimulateGameTimeDecrease = m_LevelDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL;

            m_CurrentState = AIController.AIGameState.GAME;
        }

        private void StartCameraGameFlow()
        {
            InitCameraGame();
        }

        private void ResetCameraGameFlow()
        {
        }

        private void EndCameraGameFlow()
        {
            FinishGame();
        }

        /// <summary>
        /// Waits one frame, then loads the real duration and hurry threshold from the level
        /// descriptor.
        /// </summary>
        IEnumerator InitGameTime()
        {
            yield return null;
            m_TempGameTimeDuration = m_LevelDescriptor.m_GameTime;
            m_HurryTime = m_LevelDescriptor.m_HurryTime;
        }

        /// <summary>
        /// Precondition: OnEnterState must have run, since m_GameModeManager.End() is called; the
        /// handlers registered in Start, OnEnterState and OnStartRound are removed here, and the
        /// mode is ended before the end-of-level triggers are sent.
        /// </summary>
        private void OnExitState(SimpleEvent evt)
        {
            m_TempSimulateGameTimeDecrease = false;
            mInstance = null;
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.EXIT_CAMERA_GAME, ExitCameraGame);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.CAMERA_SHUTTER_CLICK, OnCameraShutterClick);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, FilmEvent.PLAYER_CAPTURE_FILM, PlayerObjectCollected);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, FilmEvent.MONSTER_CAPTURE_FILM, MonsterObjectCollected);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.MAKE_SCREEN_DIRTY, OnMakeScreenDirty);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.START_ENVIRONMENT, OnStartEnvironment);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.END_ENVIRONMENT, OnEndEnvironment);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.END_ROUND, OnEndRound);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, CameraEvent.EFFECT_ANIMATION_END,OnEndEffect);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_ZOOM_CHANGED,
                OnChangedZoom);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED,
                CountdownEnded);
            MaskManager.Instance.SetMaskInUse(false);
            m_GameModeManager.End();
            CheckAchievementTriggers();
        }

        /// <summary>
        /// A give-up reports FAILED_LEVEL; otherwise FINISH_LEVEL is followed by
        /// ACHIEVED_ONE_OR_MORE_STARS when m_Cog is at least 1 on a non-tutorial level, and by
        /// FAILED_LEVEL in every other case, tutorials included.
        /// </summary>
        private void CheckAchievementTriggers()
        {
            if (m_GaveUp)
            {
                AchievementsManager.Instance.DispatchTrigger(Triggers.FAILED_LEVEL,m_LevelDescriptor);
            }
            else
            {
                if (m_GameResult == null) return;
                
                AchievementsManager.Instance.DispatchTrigger(Triggers.FINISH_LEVEL,m_LevelDescriptor);
                if (m_GameResult.m_Cog >= 1 && !m_LevelDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL))
                {
                    AchievementsManager.Instance.DispatchTrigger(Triggers.ACHIEVED_ONE_OR_MORE_STARS, m_LevelDescriptor);
                }
                else
                {
                    AchievementsManager.Instance.DispatchTrigger(Triggers.FAILED_LEVEL,m_LevelDescriptor);
                }
            }

            // Without a result there are no photos to scan, so the dare triggers below and the
            // incremental-score trigger are skipped.
            if (m_GameResult == null) return;

            List<string> moments = new List<string>();
            List<AIStateDescriptor> aistates = new List<AIStateDescriptor>();
            List<string> ephemeralTags = new List<string>();

            // Collects the same kinds of data as PhotoTaken, but across all the round's photos for
            // the plural TAKE_PICTURES dares; repeated-monster photos are skipped here too.
            foreach (var photo in m_GameResult.m_ListPhotos)
            {
                if (photo.m_MonsterRepeated) continue;
                
                moments.AddRange(photo.GetMomentTag());
                aistates.AddRange(photo.m_MonsterPhotoInfos.Select(i => i.m_CurrentAIState).ToList());
                aistates.AddRange(photo.m_SecondaryPhotoInfos.Select(i => i.m_CurrentAIState).ToList());
                ephemeralTags.AddRange(GetPhotoColliderTags(photo));
            }

            if (aistates.Count > 0)
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURES_WITH_AI_STATE, aistates);
            if (moments.Count > 0)
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURES_WITH_MOMENT_TAGS, moments);

            if (ephemeralTags.Count > 0)
            {
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.TAKE_PICTURES_WITH_SCORE_COLLIDER_TAG, ephemeralTags);
            }

            // Sorting ascending and then reversing puts the largest look time first; for [3.2,
            // 7.6, 5.0] the order becomes [7.6, 5.0, 3.2] and the dare receives RoundToInt(7.6) =
            // 8.
            List<float> monsterOnCameraValues =
                MonsterManager.Instance.m_MainAIs.Select(i => i.m_MonsterController.GetMaximumCameraLookTime())
                    .ToList();

            if (monsterOnCameraValues.Count > 0)
            {
                monsterOnCameraValues.Sort();
                monsterOnCameraValues.Reverse();
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.MONSTER_ON_CAMERA_DURATION, Mathf.RoundToInt(monsterOnCameraValues[0]));
            }

            DispatchTriggerIncrementalScore();
        }

        /// <summary>
        /// Sends nothing when the sum is 0 or less, or when it was already sent since the last
        /// ENTER_STATE.
        /// </summary>
        public void DispatchTriggerIncrementalScore()
        {
            if (m_ScoreIncrementalAchievement > 0 && !m_IncrementalScoreDispatched)
            {
                MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(
                    Triggers.SCORE_X_POINTS_USING_INCREMENTAL_SCORE, m_ScoreIncrementalAchievement);
                m_IncrementalScoreDispatched = true;
            }
        }

        private void ExitCameraGame(SimpleEvent evt)
        {
            EndCameraGame();
        }

        /// <summary>
        /// Requires both the game mode and the photo list to exist, so it must not run before
        /// InitCameraGame.
        /// </summary>
        private void EvaluateGameResult()
        {
            m_GameResult = m_GameModeManager.GetResult(m_PhotoListController.PhotoList);
        }

        /// <summary>
        /// Non-tutorial levels switch to CameraResultGameState and then publish the result, while
        /// tutorials publish the result, reload the current map and destroy the photo images.
        /// </summary>
        internal void FinishGame()
        {
            if (m_LevelDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL)
            {
                GameManager.Instance.ChangeState(new CameraResultGameState());
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME,
                    CameraResultEvent.PHOTO_RESULT, new CameraResultEvent(m_GameResult));
            }
            else
            {
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME,
                    CameraResultEvent.PHOTO_RESULT, new CameraResultEvent(m_GameResult));
                MapManager.Instance.LoadCurrentMap();
                ClearPhotos(m_GameResult);
            }
            
            MessagingManager.Instance.QueueMessage(DefaultChannels.CAMERA_GAME, new SimpleEvent());
        }

        /// <summary>
        /// Destroys the Unity objects held in each photo's picture field and nulls the references;
        /// entries cleared by the first loop are skipped by the second when both lists hold the
        /// same photo.
        /// </summary>
        private void ClearPhotos(GameResult result)
        {
            if (result != null)
            {
                var length = result.m_ValidPhotos.Count;
                for (int i = 0; i < length; i++)
                {
                    Destroy(result.m_ValidPhotos[i].picture);
                    result.m_ValidPhotos[i].picture = null;
                }
                length = result.m_ListPhotos.Count;
                for (int i = 0; i < length; i++)
                {
                    if (result.m_ListPhotos[i].picture != null)
                    {
                        Destroy(result.m_ListPhotos[i].picture);
                        result.m_ListPhotos[i].picture = null;
                    }
                }
            }
        }

        private void PauseCameraGame(bool isPaused)
        {
            if (isPaused)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// The null check covers frames before the first ENTER_STATE, when no game mode exists yet.
        /// </summary>
        private void Update()
        {
            if (m_TempSimulateGameTimeDecrease)
            {
                SimulateGameTimeDecrease();
            }

            if (m_GameModeManager != null) m_GameModeManager.Update();
        }

        /// <summary>
        /// Advances the elapsed time by the frame delta; while time remains it updates the slider
        /// and may raise the hurry warning, and once time is up it clamps, finishes the round and
        /// stops the timer.
        /// </summary>
        private void SimulateGameTimeDecrease()
        {
            m_TempGameTime += Time.deltaTime;
            if (m_TempGameTime <= m_TempGameTimeDuration)
            {
                // Game hasn't ended yet.
                m_TempGameTimeUpdateInterval += Time.deltaTime;
                if (m_TempGameTimeUpdateInterval > 0)
                {
                    // The remaining time is truncated, so with a 60-second duration and a hurry
                    // time of 10 the warning fires at 49.1 elapsed seconds, where (int)10.9 = 10.
                    if ((int) (m_TempGameTimeDuration - m_TempGameTime) <= m_HurryTime && m_TempHurry == false)
                    {
                        m_TempHurry = true;
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS,
                            UICameraEvent.HURRY_TIMER, null);
                    }

                    m_TempGameTimeUpdateInterval = 0f;
                    UpdateGameTimeSlider(m_TempGameTime, m_TempGameTimeDuration);
                }
            }
            else
            {
                // Clamping keeps the final slider update at exactly full, and clearing the flag
                // below ensures this end branch runs only once.
                m_TempGameTime = m_TempGameTimeDuration;
                UpdateGameTimeSlider(m_TempGameTime, m_TempGameTimeDuration);
                // The end notifications are sent only when the round was in GAME, while GameOver
                // still runs in any state.
                if (m_CurrentState == AIController.AIGameState.GAME)
                {
                    MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS,
                        UICameraEvent.SHOW_END_GAME_NOTIFICATION, new UICameraEvent());
                    MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS,
                        CameraModeNormalTriggerEvent.CAMERA_GAME_ENDED, null);
                }

                GameOver();
                m_TempSimulateGameTimeDecrease = false;
            }
        }

        /// <summary>
        /// Setting POST_GAME is what makes CheckFilmEnded and the timer's end branch skip their
        /// notifications on later calls.
        /// </summary>
        private void GameOver()
        {
            m_CurrentState = AIController.AIGameState.POST_GAME;
        }
    }
}
