/*
 * Drives a settings panel that loads sound, music, photo auto-save and camera-control choices from
 * global save storage, shows them through toggles and localized labels, and writes them back
 * whenever an option cycles and when the panel is disabled. A SettingState value records which
 * sub-panel is open: click handlers set it and fire Animator triggers, and the back-button handler
 * reads it to decide which sub-panel to close or, from Main, to play the outro. Init must run
 * before the panel is first shown, since it loads settings and subscribes to language changes.
 * BeforeShow subscribes to the back button each time the panel opens, and BackClick unsubscribes
 * it.
 */
using System;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using UnityEngine.UI;
using Audio;

namespace UISystem.Screens
{
    public class SettingsScreen : BaseScreen
    {
        /// <summary>
        /// BeforeHide sets Hidden; while it holds, the sound and music handlers skip their
        /// analytics events, and the sound handler also skips updating its toggle.
        /// </summary>
        public enum SettingState
        {
            Hidden,
            Main,
            About,
            Help,
            Language,
            Credits,
            Policy,
        }

        /// <summary>
        /// COUNT is not a selectable mode but the modulus that wraps cycling; values are saved as
        /// their int, so reordering members changes what stored settings mean.
        /// </summary>
        public enum CameraControl
        {
            GYRO,
            SWIPE,
            BOTH,
            COUNT
        }

        /// <summary>
        /// COUNT is only the wrap modulus for cycling; members are persisted as ints, so their
        /// order must stay fixed.
        /// </summary>
        public enum SavePhotos
        {
            ALL,
            BEST,
            NONE,
            COUNT
        }

        /// <summary>
        /// Opened in the platform browser by SendToPrivacyPolicy.
        /// </summary>
        public string m_PrivacyPolicyURL;

        /// <summary>
        /// LoadSettings initializes this toggle and SaveSettings reads its isOn, so it must be
        /// assigned before Init runs.
        /// </summary>
        [HideInInspector]
        public CustomToggle m_SoundToggle;

        [HideInInspector]
        public CustomToggle m_MusicToggle;


        public CameraControl m_CameraControl = CameraControl.BOTH;
        public Text m_SelectedCameraText;
        public SavePhotos m_SavePhotos = SavePhotos.NONE;
        public Text m_SelectedSavePhotosText;
        /// <summary>
        /// Localization term keys indexed by the enum's int value, so each array needs an entry for
        /// every mode in enum order; for example SWIPE (1) reads m_CameraControlText[1].
        /// </summary>
        public string[] m_CameraControlText, m_AutoSaveText;

        /// <summary>
        /// Set through SetStartScreenViewReference and may stay null; DisableSettingsScreen checks
        /// it before returning to the title.
        /// </summary>
        private StartScreenView m_Parent;
        public SettingState m_CurrentState;

        [SerializeField]
        private HelpScreenView m_helpScreen;

        [SerializeField]
        private CreditsScreenView m_CreditsScreen;

        /// <summary>
        /// Wraps m_CurrentState; OnBackPressed switches on it to pick which sub-panel to close.
        /// </summary>
        private SettingState CurrentState
        {
            get { return m_CurrentState; }
            set { m_CurrentState = value; }
        }

        /// <summary>
        /// One-shot: DisableSettingsScreen invokes it and then clears it, so it fires once per
        /// assignment.
        /// </summary>
        public Action m_CloseCallback;

        public override void Init()
        {
            base.Init();
            
            LoadSettings();

            // Lets the credits view close itself through HideCredits, so state, animation and
            // analytics stay in step with the back-button path.
            m_CreditsScreen.HideScreen = HideCredits;

            MessagingManager.Instance.RegisterEvent(DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, LanguageChanged);
        }

        public override void BeforeShow()
        {
            // Subscribed on every show; only BackClick unsubscribes, so a show that is not
            // followed by BackClick leaves this handler registered.
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);

            base.BeforeShow();

            // Each open starts on the main page regardless of which sub-panel was open when it
            // last closed.
            CurrentState = SettingState.Main;
            m_CurrentState = SettingState.Main;

            AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS);
        }
        
        public void SetStartScreenViewReference(StartScreenView parent)
        {
            m_Parent = parent;
        }

        public override void BeforeHide()
        {
            base.BeforeHide();
            // Marks the panel hidden so toggle callbacks fired while it is not visible skip
            // analytics and the sound toggle update.
            m_CurrentState = SettingState.Hidden;
        }

        #region Settings related methods

        public bool IntToBool(int value)
        {
            return value != 0;
        }

        public int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        public void LanguageChanged(SimpleEvent evt = null)
        {
            SetSettingToggleText();
        }

        /// <summary>
        /// Reads each stored value with a default: sound and music on (1), auto-save NONE, camera
        /// BOTH; sound and music are pushed to AudioManager immediately through the Init button
        /// methods.
        /// </summary>
        public void LoadSettings()
        {
            //sound setting
            var soundOn = IntToBool(SaveManager.Instance.LoadInt("SoundSetting", 1, SaveManager.SaveType.GLOBAL));
            InitSoundButton(soundOn);

            //music setting
            var musicOn = IntToBool(SaveManager.Instance.LoadInt("MusicSetting", 1, SaveManager.SaveType.GLOBAL));
            InitMusicButton(musicOn);

            //Camera setting
            m_SavePhotos = (SavePhotos)SaveManager.Instance.LoadInt("AutoSavePhotosSetting", (int)SavePhotos.NONE, SaveManager.SaveType.GLOBAL);
            SetSettingToggleText();

            //Gyro setting
            m_CameraControl = (CameraControl)SaveManager.Instance.LoadInt("CameraSetting", (int)CameraControl.BOTH, SaveManager.SaveType.GLOBAL);
            SetSettingToggleText();
        }

        /// <summary>
        /// Looks up each option's term key by its enum index and shows the translation; also run by
        /// LanguageChanged so labels follow the current language.
        /// </summary>
        private void SetSettingToggleText()
        {
            m_SelectedCameraText.text = FMLocalizationManager.Instance.GetTermTranslation(m_CameraControlText[(int)m_CameraControl]);
            m_SelectedSavePhotosText.text = FMLocalizationManager.Instance.GetTermTranslation(m_AutoSaveText[(int)m_SavePhotos]);
        }

        public void SelectNextCameraControl()
        {
            // Wraps forward with modulo COUNT: BOTH (2) + 1 = 3, 3 % 3 = 0, giving GYRO.
            m_CameraControl = (CameraControl)(((int)m_CameraControl + 1) % (int)CameraControl.COUNT);
            SetSettingToggleText();
            SaveSettings();
        }

        public void SelectPreviousCameraControl()
        {
            // Stepping back from GYRO (0) gives -1, which is replaced by 2, the last selectable
            // mode (BOTH).
            int index = (int)m_CameraControl - 1;

            if (index < 0)
            {
                index = 2;
            }

            m_CameraControl = (CameraControl)index;
            SetSettingToggleText();
            SaveSettings();
        }

        public void SelectNextAutoSave()
        {
            // Wraps forward the same way: NONE (2) + 1 = 3 % 3 = 0, giving ALL.
            m_SavePhotos = (SavePhotos)(((int)m_SavePhotos + 1) % (int)SavePhotos.COUNT);
            SetSettingToggleText();
            SaveSettings();
        }

        public void SelectPreviousAutoSave()
        {
            // Stepping back from ALL (0) gives -1, which wraps to NONE (2).
            int index = (int)m_SavePhotos - 1;

            if (index < 0)
            {
                index = 2;
            }

            m_SavePhotos = (SavePhotos)index;
            SetSettingToggleText();
            SaveSettings();
        }

        /// <summary>
        /// Writes all four values on every call, so cycling one option also persists the current
        /// sound and music toggle states.
        /// </summary>
        public void SaveSettings()
        {
            //Sound setting
            SaveManager.Instance.SaveInt("SoundSetting", BoolToInt(m_SoundToggle.isOn), SaveManager.SaveType.GLOBAL);

            //Music setting
            SaveManager.Instance.SaveInt("MusicSetting", BoolToInt(m_MusicToggle.isOn), SaveManager.SaveType.GLOBAL);

            //Camera setting
            SaveManager.Instance.SaveInt("AutoSavePhotosSetting", (int)m_SavePhotos, SaveManager.SaveType.GLOBAL);

            //Gyro setting
            SaveManager.Instance.SaveInt("CameraSetting", (int)m_CameraControl, SaveManager.SaveType.GLOBAL);
        }

        /// <summary>
        /// The click sound is gated on AudioManager.Instance.SfxIsOn, which is read after
        /// SetSoundButton has already passed the new state to AudioManager.
        /// </summary>
        public void SoundToggled(bool isOn)
        {
            if (m_CurrentState != SettingState.Hidden)
            {
                SetSoundButton(isOn);

                if (!isOn)
                {
                    AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TURN_SOUND_OFF);
                }
            }

            if (AudioManager.Instance.SfxIsOn)
            {
                SettingSmallButtonSound();
            }            
        }

        public void SetSoundButton(bool isOn)
        {            
            //Set the setting
            m_SoundToggle.SetIsOn(isOn, true);
   
            //Call Audio Manager and set the toggle
            AudioManager.Instance.SfxToggle(isOn);
        }

        /// <summary>
        /// Used at load time; calls the toggle's Init instead of SetIsOn, then applies the state to
        /// AudioManager.
        /// </summary>
        public void InitSoundButton(bool isOn)
        {
            //Init the setting
            m_SoundToggle.Init(isOn);
            
            //Call Audio Manager and set the toggle
            AudioManager.Instance.SfxToggle(isOn);
        }

        /// <summary>
        /// Unlike SoundToggled, the button and AudioManager are updated even while Hidden; only the
        /// click sound and analytics are skipped then.
        /// </summary>
        public void MusicToggled(bool isOn)
        {
            if (m_CurrentState != SettingState.Hidden)
            {
                SettingSmallButtonSound();

                if (!isOn)
                {
                    AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.TURN_MUSIC_OFF);
                }
            }

            SetMusicButton(isOn);
        }

        /// <summary>
        /// Passes false as SetIsOn's second argument, whereas SetSoundButton passes true.
        /// </summary>
        public void SetMusicButton(bool isOn)
        {
            //Set the setting
            m_MusicToggle.SetIsOn(isOn, false);

            //Call Audio Manager and set the toggle
            AudioManager.Instance.MusicToggle(isOn);
        }

        public void InitMusicButton(bool isOn)
        {
            //Init the setting
            m_MusicToggle.Init(isOn);
            
            //Call Audio Manager and set the toggle
            AudioManager.Instance.MusicToggle(isOn);
        }

        public void VibrationToggled(bool isOn)
        {
            SettingSmallButtonSound();
        }

        /// <summary>
        /// Removes the back-button subscription so later presses are ignored until BeforeShow
        /// subscribes again.
        /// </summary>
        public void BackClick()
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed);

            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.BACK_BUTTON);
        }
        
        /// <summary>
        /// Presses during an Animator transition on layer 0 are ignored. From Main the outro plays
        /// only when an Animator exists; About returns to Main with no animation.
        /// </summary>
        public void OnBackPressed(SimpleEvent evt)
        {
            Animator animator = GetComponent<Animator>();

            if (animator == null || !animator.IsInTransition(0))
            {
                switch (CurrentState)
                {
                    case SettingState.Main:
                        if (animator != null && !animator.IsInTransition(0))
                        {
                            animator.SetTrigger("PlayOutro");
                            BackClick();
                        }
                        break;

                    case SettingState.About:
                        CurrentState = SettingState.Main;
                        break;
                    case SettingState.Help:
                        HideHelp();
                        break;
                    case SettingState.Language:
                        HideLanguage();
                        break;
                    case SettingState.Credits:
                        HideCredits();
                        break;
                    case SettingState.Policy:
                        HidePolicy();
                        break;
                    default:
                        break;
                }
            }
        }

        private void TickBoxButtonSound()
        {
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.TICKBOX_BUTTON);
        }

        private void SettingSmallButtonSound()
        {
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SETTINGS_MINI_BUTTONS);
        }

        #endregion

        #region Button Commands

        public void HelpClick()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null && !animator.IsInTransition(0))
            {
                PlayButtonClickSound();

                CurrentState = SettingState.Help;
                animator.SetTrigger("ShowHelp");

                AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS_HELP);
            }
        }

        public void PolicyClick()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null && !animator.IsInTransition(0))
            {
                PlayButtonClickSound();

                CurrentState = SettingState.Policy;
                animator.SetTrigger("ShowPolicy");

                AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS_POLICY);
            }
        }

        public void AboutClick()
        {
            PlayButtonClickSound();
            CurrentState = SettingState.About;
        }

        public void LanguageClick()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null && !animator.IsInTransition(0))
            {
                PlayButtonClickSound();

                CurrentState = SettingState.Language;
                animator.SetTrigger("ShowLanguageSelection");
            }
        }

        public void CreditsClick()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null && !animator.IsInTransition(0))
            {
                PlayButtonClickSound();

                CurrentState = SettingState.Credits;
                animator.SetTrigger("ShowCredits");

                AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS_CREDITS);
            }
        }

        /// <summary>
        /// Dispatches an audio-channel event instead of playing a sound directly.
        /// </summary>
        private void PlayButtonClickSound()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
        }

        public void TransitionRightToLeft()
        {
            AudioManager.Instance.TransitionRightToLeft();
        }

        public void TransitionLeftToRight()
        {
            AudioManager.Instance.TransitionLeftToRight();
        }

        public void SettingsSlidingRight()
        {
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SETTINGS_OUT_SLIDING_RIGHT);
        }

        public void SettingsSlidingLeft()
        {
            AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.SETTINGS_OUT_SLIDING_LEFT);
        }

        /// <summary>
        /// Returns to the title unless there is no parent or the parent is on the slot screen, runs
        /// and clears the close callback, saves all settings, and deactivates the panel.
        /// </summary>
        public void DisableSettingsScreen()
        {
            if (m_Parent != null && !m_Parent.m_IsOnSlotScreen)
            {
                m_Parent.TitleScreenShow();
            }

            if (m_CloseCallback != null)
            {
                m_CloseCallback();
                m_CloseCallback = null;
            }

            SaveSettings();
            gameObject.SetActive(false);
        }

        public void ShowCredits()
        {
            m_CreditsScreen.PopulateCredits();
        }

        /// <summary>
        /// Closes only when the current layer-0 state's normalizedTime exceeds 1 and no transition
        /// is running, so a back press while the selection is still animating in is ignored.
        /// </summary>
        public void HideLanguage()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !animator.IsInTransition(0))
                {
                    CurrentState = SettingState.Main;
                    animator.SetTrigger("HideLanguageSelection");
                    MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED);
                }
            }
        }

        /// <summary>
        /// Checks the help view's own Animator rather than this screen's before closing it and
        /// restoring the Main state.
        /// </summary>
        public void HideHelp()
        {
            if (m_helpScreen.m_Animator != null)
            {
                if (m_helpScreen.m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !m_helpScreen.m_Animator.IsInTransition(0))
                {
                    CurrentState = SettingState.Main;
                    m_helpScreen.HideHelp();

                    AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS);
                }
            }
        }

        /// <summary>
        /// Unlike HideLanguage, there is no animation-time or transition check here; only an
        /// Animator is required.
        /// </summary>
        public void HidePolicy()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null)
            {
                CurrentState = SettingState.Main;
                animator.SetTrigger("HidePolicy");
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.BACK_BUTTON);

                AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS);
            }
        }

        public void SendToPrivacyPolicy()
        {
            Application.OpenURL(m_PrivacyPolicyURL);
        }

        /// <summary>
        /// Also reached from the credits view through HideScreen; the credits are populated again
        /// after the view is hidden.
        /// </summary>
        public void HideCredits()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null)
            {
                CurrentState = SettingState.Main;
                m_CreditsScreen.Hide();
                animator.SetTrigger("HideCredits");
                m_CreditsScreen.PopulateCredits();
                AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.BACK_BUTTON);

                AnalyticsHelper.Instance.ScreenEvent(AnalyticsEvent.SCREEN_SETTINGS);
            }
        }

        #endregion

        /// <summary>
        /// Balances the localization subscription made in Init.
        /// </summary>
        public void OnDestroy()
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.LOCALIZATION, FMLocalizationManager.LANGUAGE_CHANGED, LanguageChanged);
        }
    }
}
