/*
 * Runs the start screen: Init instantiates the settings panel under this screen, initializes it,
 * hides it and hands it to the start screen view. Before showing, it lowers two large native
 * resolutions. While the title view is up, it counts idle time and starts the idle video once the
 * limit passes. Any touch or held left mouse button resets the count.
 */
using UnityEngine;

using UISystem.Screens;

namespace UISystem.Screens
{
    public class StartScreen : BaseScreen
    {
        [SerializeField]
        private GameObject m_SettingsScreenPrefab;
        [SerializeField]
        private SlotSelectionScreenView slotScreenView = null;
        [SerializeField]
        private StartScreenView m_StartScreenView = null;
        [SerializeField]
        private TitleScreenView m_TitleScreenView = null;

        //Video idle
        [Range(3, 60)]
        public float m_IdleDuration = 20f;
        private bool playingVideo;
        private float m_IdleTime;

        public override void Init()
        {
            base.Init();

            //Create the Settings Screen
            GameObject settings = GameObject.Instantiate(m_SettingsScreenPrefab);
            settings.transform.parent = this.transform;

            SettingsScreen settingsScreen = settings.GetComponent<SettingsScreen>();
            settingsScreen.Init();
            settingsScreen.gameObject.SetActive(false);

            m_StartScreenView.SetSettingsScreen(settingsScreen);
        }

        public override void BeforeShow()
        {
            Resolution resolution = Screen.currentResolution;

            // Both mappings keep the aspect ratio: 2560x1440 (16:9) becomes 1920x1080, and
            // 2560x1600 (16:10) becomes 1440x900; other resolutions are left unchanged.
            if (resolution.height == 1440 && resolution.width == 2560)
            {
                Screen.SetResolution(1920, 1080, true);
            }
            else if (resolution.height == 1600 && resolution.width == 2560)
            {
                Screen.SetResolution(1440, 900, true);
            }
        }

        public override void OnShow()
        {
            base.OnShow();
            // Reset so that time spent before the screen appeared does not count toward the idle
            // video.
            m_IdleTime = 0;
            RegisterBackButton();
        }

        private void RegisterBackButton()
        {
            if (m_TitleScreenView != null)
            {
                m_TitleScreenView.RegisterBackButton();
            }
        }

        /// <summary>
        /// Index 0 maps to Jute; every other value, including negatives, maps to Taffeta.
        /// </summary>
        private SlotSelectionScreenView.Character GetCharacter(int charIndex)
        {
            switch (charIndex)
            {
                case 0:
                    return SlotSelectionScreenView.Character.Jute;
                default:
                    return SlotSelectionScreenView.Character.Taffeta;
            }
        }
         
        private void PlayVideo()
        {
            playingVideo = true;
            CutsceneManager.Instance.PlayIdleVideo();
            playingVideo = false;
            m_IdleTime = 0;
        }
        
        /// <summary>
        /// With m_IdleDuration 20, more than 20 seconds on the title screen without input triggers
        /// PlayVideo, which resets the count. The input check runs after accumulation, so input in
        /// that frame clears it.
        /// </summary>
        void Update()
        {
            if (!playingVideo && m_StartScreenView.m_onTitleScreen)
            {
                m_IdleTime += Time.deltaTime;

                if (m_IdleTime > m_IdleDuration)
                {
                    PlayVideo();
                }
            }

            if (Input.touchCount > 0 || Input.GetMouseButton(0))
            {
                m_IdleTime = 0;
            }
        }
    }
}
