namespace Audio
{
    using System;
    using System.Collections.Generic;
    using FindingMonstersSaveManager;
    using MainMenu;
    using Messaging;
    using Messaging.EventSystem;
    using OverGame;
    using UnityEngine;
    using static AudioFMODEvents;

    /// <summary>
    /// Class to hadnle all audio instances in the game.
    /// </summary>
    public class AudioManager : MonoBehaviour
    {
        #region Enum

        /// <summary>
        /// Enum to store audio types
        /// </summary>
        public enum AudioType
        {
            /// <summary>
            /// COUNT is the number of real types, not a type of its own; SetAudioParameters ignores
            /// it.
            /// </summary>
            MP3,
            SFX,
            COUNT
        }

        #endregion

        #region Static Variables

        /// <summary>
        /// Static reference to the FMOD_STUDIO Prefab.
        /// </summary>
        private const string FMOD_STUDIO_SYSTEM = "FMOD_StudioSystem";

        #endregion

        #region Static Members

        /// <summary>
        /// Static singleton instance.
        /// </summary>
        private static AudioManager instance;

        #endregion

        /// <summary>
        /// Toggle for Music.
        /// </summary>
        private bool m_MusicIsOn;

        /// <summary>
        /// Toggle for Sfx.
        /// </summary>
        private bool m_SfxIsOn;

        #region Unity Inspector Variables

        /// <summary>
        /// Sound game object.
        /// </summary>
        [SerializeField]
        private GameObject m_AudioListener;

        /// <summary>
        /// Inspector background music descriptor.
        /// </summary>
        [SerializeField]
        private AudioListDescriptor m_BackgroundMusicDescriptor;

        /// <summary>
        /// Inspector SFX audio descriptor.
        /// </summary>
        [SerializeField]
        private AudioListDescriptor m_SfxAudioDescriptor;

        /// <summary>
        /// Inspector ambience audio descriptor.
        /// </summary>
        [SerializeField]
        private AudioListDescriptor m_AmbienceAudioDescriptor;

        /// <summary>
        /// Inspector snapshot descriptor.
        /// </summary>
        [SerializeField]
        private AudioListDescriptor m_SnapshotAudioDescriptor;

        /// <summary>
        /// Audio enviroment contoller.
        /// </summary>
        [HideInInspector]
        public AudioEnvironmentController m_CurrentAudioEnvironmentController;
        #endregion

        #region Members

        /// <summary>
        /// List of background musics.
        /// </summary>
        private List<FMODAsset> m_BackgroundMusics;

        /// <summary>
        /// List of SFX sounds.
        /// </summary>
        private List<FMODAsset> m_SfxSounds;

        /// <summary>
        /// Mp3 music emitter for main menu background music.
        /// </summary>
        private FMOD_StudioEventEmitter mMusicEmitter;

        /// <summary>
        /// Ambience emitter.
        /// </summary>
        private FMOD_StudioEventEmitter m_AmbienceEmitter;

        /// <summary>
        /// Sfx sounds being played.
        /// </summary>
        private List<FMOD_StudioEventEmitter> m_SfxEmitters;

        /// <summary>
        /// List of snapshots.
        /// </summary>
        private Dictionary<string, FMOD.Studio.EventInstance> m_SnapshotsEventInstance;

        /// <summary>
        /// List of snapshot parameter instances.
        /// </summary>
        private Dictionary<string, FMOD.Studio.ParameterInstance> m_SnapshotParameterInstance;

        #endregion

        #region Methods

        #region UNITY Methods

        /// <summary>
        /// Called when the instance is being used.
        /// </summary>
        private void Awake()
        {
            instance = this;

            m_BackgroundMusics = new List<FMODAsset>();
            m_SfxSounds = new List<FMODAsset>();
            m_SfxEmitters = new List<FMOD_StudioEventEmitter>();

            MessagingManager.Instance.RegisterEvent(
                    DefaultChannels.AUDIO,
                    AudioEvent.RED_BUTTON_CLICKED,
                    OnRedButtonClicked);

            InitSnapshot();
            InitAmbience();

            // Setup runs inside this call and uses the lists and both emitters made above, so
            // InitAmbience and the three list allocations must come before it.
            ChangeFMODParent();
        }

        /// <summary>
        /// Stop all sounds when app is paused and resumes them when its resume.
        /// </summary>
        /// <param name="pauseStatus"></param>
        void OnApplicationPause(bool pauseStatus)
        {
            // True on pause and false on resume, so each pause is paired with the resume that
            // follows it.
            if (pauseStatus)
            {
                PauseAllSounds();
            }
            else
            {
                ResumeAllSounds();
            }
        }

        /// <summary>
        /// Initializes ambinece emitter component.
        /// </summary>
        void InitAmbience()
        {
            m_AmbienceEmitter = gameObject.AddComponent<FMOD_StudioEventEmitter>();
            m_AmbienceEmitter.enabled = false;
            m_AmbienceEmitter.startEventOnAwake = false;
        }

        #endregion

        /// <summary>
        /// Initialize snapshot parameters.
        /// </summary>
        void InitSnapshot()
        {
            m_SnapshotsEventInstance = new Dictionary<string, FMOD.Studio.EventInstance>();
            m_SnapshotParameterInstance = new Dictionary<string, FMOD.Studio.ParameterInstance>();

            for (int i = 0; i < m_SnapshotAudioDescriptor.m_FMODAssets.Count; i++)
            {
                // This local 'instance' hides the static singleton field inside the loop.
                FMOD.Studio.EventInstance instance = FMOD_StudioSystem.instance.GetEvent(m_SnapshotAudioDescriptor.m_FMODAssets[i]);
                // Every snapshot is started at once with INTENSITY at 0, and is later driven only
                // through that parameter.
                instance.start();

                FMOD.Studio.ParameterInstance parameterInstance;
                instance.getParameter(Snapshot.SnapshotParameter.INTENSITY, out parameterInstance);
                parameterInstance.setValue(0);

                // Keys are asset names, so two snapshot assets with the same name make
                // Dictionary.Add throw and stop Awake partway through.
                m_SnapshotsEventInstance.Add(m_SnapshotAudioDescriptor.m_FMODAssets[i].name, instance);
                m_SnapshotParameterInstance.Add(m_SnapshotAudioDescriptor.m_FMODAssets[i].name, parameterInstance);
            }

            MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.SNAPSHOT, OnSnapshot);
        }

        /// <summary>
        /// Make the FMOD game object child of AudioManager for easy on/off of all sounds.
        /// </summary>
        void ChangeFMODParent()
        {
            if (null != GameManager.Instance)
            {
                gameObject.transform.parent = GameManager.Instance.gameObject.transform;
                // When a GameManager exists, an object named FMOD_StudioSystem must also be active
                // in the scene, or this lookup returns null.
                GameObject fmodStudioSystem = GameObject.Find(FMOD_STUDIO_SYSTEM);
                fmodStudioSystem.transform.parent = GameManager.Instance.gameObject.transform;
            }

            Setup();
        }

        /// <summary>
        /// Converts an integer to a bool.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IntToBool(int value)
        {
            return value != 0;
        }

        /// <summary>
        /// Converts a bool to a integer.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public int BoolToInt(bool value)
        {
            return value ? 1 : 0;
        }

        /// <summary>
        /// Initializes sounds settings and lists.
        /// </summary>
        void Setup()
        {
            // A missing saved value reads as 1, so sound and music both default to on; any nonzero
            // stored value also counts as on.
            bool isSoundOn = IntToBool(SaveManager.Instance.LoadInt(
                                           "SoundSetting",
                                           1,
                                           SaveManager.SaveType.GLOBAL));

            bool isMusicOn = IntToBool(SaveManager.Instance.LoadInt(
                                           "MusicSetting",
                                           1,
                                           SaveManager.SaveType.GLOBAL));

            // SfxToggle already calls AmbienceToggle; at this point the music emitter is still
            // null, so MusicToggle only stores the flag.
            SfxToggle(isSoundOn);
            MusicToggle(isMusicOn);

            AmbienceToggle();

            // PlayMusic and PlaySfx search only these copies, so assets added to the descriptors
            // after Setup cannot be played by name.
            foreach (FMODAsset fmodAsset in m_BackgroundMusicDescriptor.m_FMODAssets)
            {
                m_BackgroundMusics.Add(fmodAsset);
            }

            foreach (FMODAsset fmodAsset in m_SfxAudioDescriptor.m_FMODAssets)
            {
                m_SfxSounds.Add(fmodAsset);
            }
        }

        /// <summary>
        /// Sets value for snapshot parameter.
        /// </summary>
        /// <param name="obj"></param>
        void OnSnapshot(Messaging.EventSystem.SimpleEvent obj)
        {
            AudioEvent audioEvent = (AudioEvent)obj;
            SetSnapshotParameter(audioEvent.m_Value, audioEvent.m_snapshotName, audioEvent.m_snapShotParameter);
        }

        /// <summary>
        /// Get the parameter level for the Loaded sound
        /// </summary>
        /// <param name="levelAudioInfo"></param>
        /// <param name="audioType"></param>
        public void SetAudioParameters(LevelAudioInfo levelAudioInfo, AudioType audioType)
        {
            string parameterName = levelAudioInfo.m_ParameterName;
            string assetName = levelAudioInfo.m_AssetName;
            float value = levelAudioInfo.m_ParameterValue;

            // Returns only when both names are empty; if just one is empty the call still goes
            // through and simply matches nothing.
            if (parameterName.Equals(string.Empty) &&
                assetName.Equals(string.Empty))
            {
                return;
            }

            switch (audioType)
            {
                case AudioType.MP3:
                    SetMusicParameter(parameterName, assetName, value);
                    break;
                // SFX routes to the ambience emitter, not to the one-shot SFX list; COUNT and any
                // other value do nothing.
                case AudioType.SFX:
                    SetAmbienceParameter(parameterName, assetName, value);
                    break;
            }
        }

        /// <summary>
        /// Play background music by name.
        /// </summary>
        /// <param name="musicName"></param>
        public void PlayMusic(string musicName)
        {
            foreach (FMODAsset fmodAsset in m_BackgroundMusics)
            {
                // The match is exact and case-sensitive, unlike PlaySfx, which lowercases its
                // argument.
                if (fmodAsset.name == musicName)
                {
                    if (null != mMusicEmitter)
                    {
                        // Only one music emitter exists at a time, and the old one is destroyed
                        // without being stopped first; a name that matches nothing leaves the
                        // current music playing.
                        Destroy(mMusicEmitter);
                    }

                    mMusicEmitter = gameObject.AddComponent<FMOD_StudioEventEmitter>();
                    // Kept disabled while the asset is assigned, so the emitter never starts
                    // without an asset.
                    mMusicEmitter.enabled = false;
                    mMusicEmitter.startEventOnAwake = false;
                    mMusicEmitter.asset = fmodAsset;
                    mMusicEmitter.asset.path = fmodAsset.path;
                    mMusicEmitter.enabled = true;
                    mMusicEmitter.StartEvent();
                    mMusicEmitter.Play();
                    // With music off this stops the track that was just started, so PlayMusic
                    // still swaps the asset while the music setting is off.
                    MusicVolumeToggle();

                    // During a call everything starts at volume 0 instead of being skipped, so it
                    // becomes audible once the volume is raised.
                    float volume = GameManager.Instance.m_CallOngoing ? 0 : 1;
                    mMusicEmitter.SetVolume(volume);
                    break;
                }
            }
        }

        /// <summary>
        /// Play sfx sound by emitter.
        /// </summary>
        /// <param name="emitter"></param>
        public void PlaySfx(FMOD_StudioEventEmitter emitter)
        {
            // Only blocks new sounds; emitters already playing keep going when SFX is turned off.
            if (!m_SfxIsOn)
            {
                return;
            }

            if (null != emitter && null != emitter.asset)
            {
                emitter.enabled = true;
                emitter.StartEvent();
                emitter.Play();
                // Ownership passes to the manager: once this emitter reports HasFinished, Update
                // releases its event and destroys the component, even if the caller still holds
                // it.
                m_SfxEmitters.Add(emitter);

                float volume = GameManager.Instance.m_CallOngoing ? 0 : 1;
                emitter.SetVolume(volume);
            }
        }

        /// <summary>
        /// Play sfx sound by name.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PlaySfx(string sfxName)
        {
            if (!m_SfxIsOn)
            {
                return;
            }

            foreach (FMODAsset fmodAsset in m_SfxSounds)
            {
                if (null != fmodAsset)
                {
                    // Only the argument is lowercased, so SFX asset names must be all lowercase to
                    // be found.
                    if (fmodAsset.name == sfxName.ToLower())
                    {
                        if (null != m_SfxEmitters)
                        {
                            // Each call adds a new emitter component, so the same SFX can overlap
                            // itself; Update removes each one when it finishes.
                            FMOD_StudioEventEmitter emitter = gameObject.AddComponent<FMOD_StudioEventEmitter>();
                            emitter.enabled = false;
                            emitter.startEventOnAwake = false;
                            emitter.asset = fmodAsset;
                            emitter.asset.path = fmodAsset.path;
                            emitter.enabled = true;
                            emitter.StartEvent();
                            emitter.Play();
                            m_SfxEmitters.Add(emitter);

                            float volume = GameManager.Instance.m_CallOngoing ? 0 : 1;
                            emitter.SetVolume(volume);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Update routine.
        /// </summary>
        void Update()
        {
            List<int> aIndexToRemove = new List<int>();

            for (int i = 0; i < m_SfxEmitters.Count; i++)
            {
                FMOD_StudioEventEmitter emitter = m_SfxEmitters[i];

                if (null != emitter)
                {
                    if (emitter.HasFinished())
                    {
                        FMOD.Studio.EventInstance instance = FMOD_StudioSystem.instance.GetEvent(emitter.asset);
                        instance.release();
                        // Remove shifts only the entries after i, so i-- keeps the next entry from
                        // being skipped, and null indices recorded earlier in this pass stay valid
                        // for the rebuild below.
                        m_SfxEmitters.Remove(emitter);
                        Destroy(emitter);
                        i--;
                    }
                }
                else
                {
                    // Unity's overloaded null test is also true for components that were destroyed
                    // elsewhere, so these entries are dropped by index instead of being destroyed
                    // again.
                    aIndexToRemove.Add(i);
                }
            }

            if (aIndexToRemove.Count > 0)
            {
                List<FMOD_StudioEventEmitter> newList = new List<FMOD_StudioEventEmitter>();

                for (int i = 0; i < m_SfxEmitters.Count; i++)
                {
                    if (!aIndexToRemove.Contains(i))
                    {
                        newList.Add(m_SfxEmitters[i]);
                    }
                }

                m_SfxEmitters = newList;
            }
        }

        /// <summary>
        /// When called toggles on/off the background music.
        /// </summary>
        public void MusicVolumeToggle()
        {
            if (mMusicEmitter != null)
            {
                // Music on resumes or restarts the current track; off stops it, so turning it back
                // on restarts it through LoopedEmitterVolumeToggle.
                if (m_MusicIsOn)
                {
                    LoopedEmitterVolumeToggle(mMusicEmitter);
                }
                else
                {
                    mMusicEmitter.Stop();
                }
            }
        }

        /// <summary>
        /// Loop/Unloop emmiters.
        /// </summary>
        /// <param name="emitter"></param>
        void LoopedEmitterVolumeToggle(FMOD_StudioEventEmitter emitter)
        {
            float volume;
            FMOD.Studio.EventInstance instance = FMOD_StudioSystem.instance.GetEvent(emitter.asset);

            bool paused;
            instance.getPaused(out paused);

            FMOD.Studio.PLAYBACK_STATE state = emitter.getPlaybackState();
            // The volume is read and written back unchanged, so a volume of 0 set during a call is
            // kept.
            instance.getVolume(out volume);
            instance.setVolume(volume);
            
            // A stopped emitter is restarted, and so is one that is playing but paused; one that
            // is already playing unpaused is left alone.
            if(state == FMOD.Studio.PLAYBACK_STATE.STOPPED)
            {
                emitter.Play();
            }
            else if(state == FMOD.Studio.PLAYBACK_STATE.PLAYING && paused)
            {
                emitter.Play();
            }

            // The event handle fetched above is released once the state checks are done.
            instance.release();
        }

        /// <summary>
        /// Mutes all sounds.
        /// </summary>
        public void MuteAllSounds()
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                // Only enabled emitters are touched, and the stored music and SFX flags are not
                // changed, so muting is separate from the user settings.
                if (null != emitter && emitter.enabled)
                {
                    emitter.SetVolume(0);
                }
            }

            if (mMusicEmitter != null && mMusicEmitter.enabled)
            {
                mMusicEmitter.SetVolume(0);
            }

            if (m_AmbienceEmitter != null && m_AmbienceEmitter.enabled)
            {
                m_AmbienceEmitter.SetVolume(0);
            }

            // Other listeners on the AUDIO channel mute their own sounds from this event.
            MessagingManager.Instance.DispatchEvent(
                DefaultChannels.AUDIO,
                AudioEvent.MUTE);
        }

        /// <summary>
        /// Unmutes all sounds.
        /// </summary>
        public void UnmuteAllSounds()
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                if (null != emitter && emitter.enabled)
                {
                    emitter.SetVolume(1);
                }
            }

            if (mMusicEmitter != null && mMusicEmitter.enabled)
            {
                mMusicEmitter.SetVolume(1);
            }

            if (m_AmbienceEmitter != null && m_AmbienceEmitter.enabled)
            {
                m_AmbienceEmitter.SetVolume(1);
            }

            MessagingManager.Instance.DispatchEvent(
                    DefaultChannels.AUDIO,
                    AudioEvent.UNMUTE);
        }

        /// <summary>
        /// Toggles music on/off based on a bool param.
        /// </summary>
        /// <param name="isOn"></param>
        public void MusicToggle(bool isOn)
        {
            m_MusicIsOn = isOn;
            MusicVolumeToggle();
        }

        /// <summary>
        /// Toggles sfx on/off based on a bool param.
        /// </summary>
        /// <param name="isOn"></param>
        public void SfxToggle(bool isOn)
        {
            m_SfxIsOn = isOn;
            MessagingManager.Instance.DispatchEvent(
                DefaultChannels.AUDIO,
                AudioEvent.SFX_TOGGLE,
                new AudioEvent(m_SfxIsOn));

            // Ambience is started or stopped along with the new SFX setting.
            AmbienceToggle();
        }

        /// <summary>
        /// When called stops all sfx sounds.
        /// </summary>
        public void StopAllSfx(FMOD.Studio.STOP_MODE mode = FMOD.Studio.STOP_MODE.IMMEDIATE)
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                if (null != emitter && emitter.enabled)
                {
                    Stop(emitter, mode);
                }
            }
        }

        // An emitter stopped as asked: faded out, or at once
        static void Stop(FMOD_StudioEventEmitter emitter, FMOD.Studio.STOP_MODE mode)
        {
            // Any mode other than ALLOWFADEOUT stops at once.
            if (mode == FMOD.Studio.STOP_MODE.ALLOWFADEOUT)
            {
                emitter.StopWithFade();
            }
            else
            {
                emitter.Stop();
            }
        }

        /// <summary>
        /// Stops a specific sfx sound by name.
        /// </summary>
        /// <param name="sfxName"></param>
        public void StopSfx(string sfxName)
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                // The argument is lowercased before the compare, and every emitter with that asset
                // name is stopped, not just the first.
                if (emitter.asset.name == sfxName.ToLower())
                {
                    if (null != emitter && emitter.enabled)
                    {
                        emitter.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Stops a specific sfx sound by emitter.
        /// </summary>
        /// <param name="emitter"></param>
        public void StopSfx(FMOD_StudioEventEmitter emitter)
        {

            if (null != emitter && emitter.enabled)
            {
                emitter.Stop();
            }
        }

        /// <summary>
        /// Pauses a specific sfx sound by name, or all of them.
        /// </summary>
        /// <param name="sfxName"></param>
        public void PauseSfx(string sfxName = "all")
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                if (null != emitter)
                {
                    // "all" is a sentinel, so an asset actually named "all" cannot be paused
                    // alone; the "all" branch also pauses disabled emitters, while a single name
                    // needs an enabled one.
                    if (sfxName == "all")
                    {
                        emitter.SetPaused(true);
                    }
                    else if (emitter.asset.name == sfxName)
                    {
                        if (null != emitter && emitter.enabled)
                        {
                            emitter.SetPaused(true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resumes a specific sfx sound by name, or all of them.
        /// </summary>
        /// <param name="sfxName"></param>
        public void ResumeSfx(string sfxName = "all")
        {
            foreach (FMOD_StudioEventEmitter emitter in m_SfxEmitters)
            {
                if (null == emitter)
                {
                    continue;
                }

                // Same "all" rule as PauseSfx; single-name matching here is case-sensitive, unlike
                // StopSfx.
                if (sfxName == "all")
                {
                    emitter.SetPaused(false);
                }
                else if (emitter.asset.name == sfxName)
                {
                    if (null != emitter && emitter.enabled)
                    {
                        emitter.SetPaused(false);
                    }
                }
            }
        }

        /// <summary>
        /// When called stops the music.
        /// </summary>
        public void StopMusic(FMOD.Studio.STOP_MODE mode = FMOD.Studio.STOP_MODE.IMMEDIATE)
        {
            if (mMusicEmitter != null && mMusicEmitter.enabled)
            {
                Stop(mMusicEmitter, mode);
            }
        }

        /// <summary>
        /// Pauses the main menu background music.
        /// </summary>
        public void PauseMusic()
        {
            if (mMusicEmitter != null && mMusicEmitter.enabled)
            {
                mMusicEmitter.SetPaused(true);
            }
        }

        /// <summary>
        /// Resumes the main menu background music
        /// </summary>
        public void ResumeMusic()
        {
            if (mMusicEmitter != null && mMusicEmitter.enabled)
            {
                mMusicEmitter.SetPaused(false);
            }
        }

        /// <summary>
        /// When called stops the actual ambience audio.
        /// </summary>
        public void StopAmbience(FMOD.Studio.STOP_MODE mode = FMOD.Studio.STOP_MODE.IMMEDIATE)
        {
            if (m_AmbienceEmitter != null && m_AmbienceEmitter.enabled)
            {
                Stop(m_AmbienceEmitter, mode);
            }
        }

        /// <summary>
        /// Pauses the gameplay ambience.
        /// </summary>
        public void PauseAmbience()
        {
            if (m_AmbienceEmitter != null && m_AmbienceEmitter.enabled)
            {
                m_AmbienceEmitter.SetPaused(true);
            }
        }

        /// <summary>
        /// Resumes the gplay ambience.
        /// </summary>
        public void ResumeAmbience()
        {
            if (m_AmbienceEmitter != null && m_AmbienceEmitter.enabled)
            {
                m_AmbienceEmitter.SetPaused(false);
            }
        }

        /// <summary>
        /// Stops all sounds
        /// </summary>
        public void StopAllSounds()
        {
            StopMusic();
            StopAllSfx();
            // Monster audio always fades out, whatever mode the other stops use.
            StopMonsterAudio();
            StopAmbience();
        }

        /// <summary>
        /// Pause all sounds
        /// </summary>
        public void PauseAllSounds()
        {
            // Order is SFX, monster audio, ambience, then music; ResumeAllSounds uses the same
            // order.
            PauseSfx();
            PauseMonsterAudio();
            PauseAmbience();
            PauseMusic();
        }

        /// <summary>
        /// Resume all sounds.
        /// </summary>
        public void ResumeAllSounds()
        {
            ResumeSfx();
            ResumeMonsterAudio();
            ResumeAmbience();
            ResumeMusic();
        }

        /// <summary>
        /// Stop all monster audio
        /// </summary>
        public void StopMonsterAudio()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO,
                                                            AudioEvent.STOP_MONSTER_AUDIO,
                                                    new AudioEvent(FMOD.Studio.STOP_MODE.ALLOWFADEOUT));
        }

        /// <summary>
        /// Pause all monster audio
        /// </summary>
        public void PauseMonsterAudio()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO,
                                                            AudioEvent.PAUSE_MONSTER_AUDIO);
        }

        /// <summary>
        /// Resume all monster audio
        /// </summary>
        public void ResumeMonsterAudio()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.AUDIO,
                                                            AudioEvent.RESUME_MONSTER_AUDIO);
        }

        /// <summary>
        /// Set value for snapshot parameters.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="snapshotName"></param>
        /// <param name="snapshotParameter"></param>
        void SetSnapshotParameter(float value, string snapshotName, string snapshotParameter)
        {
            foreach (KeyValuePair<string, FMOD.Studio.ParameterInstance> item in m_SnapshotParameterInstance)
            {
                // The value goes to the INTENSITY parameter cached in InitSnapshot for this
                // snapshot; a name that was never registered changes nothing.
                if (item.Key.Equals(snapshotName))
                {
                    item.Value.setValue(value);
                    break;
                }
            }
        }

        /// <summary>
        /// Set the music parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="assetName"></param>
        /// <param name="value"></param>
        public void SetMusicParameter(string parameterName, string assetName, float value)
        {
            if (null != mMusicEmitter && null != mMusicEmitter.asset && mMusicEmitter.asset.name == assetName &&
                mMusicEmitter.enabled)
            {
                FMOD.Studio.ParameterInstance instance = mMusicEmitter.getParameter(parameterName);
                if (instance != null)
                {
                    instance.setValue(value);
                }
            }
        }

        /// <summary>
        /// Set the ambience parameter
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="assetName"></param>
        /// <param name="value"></param>
        public void SetAmbienceParameter(string parameterName, string assetName, float value)
        {
            FMODAsset fmodAsset = m_AmbienceAudioDescriptor.m_FMODAssets.Find(item => item.name == assetName);
            if (null == fmodAsset)
            {
                return;
            }

            // Switching to a different ambience asset replaces the whole emitter component; the
            // same asset reuses the running emitter, so its parameter changes without a restart.
            if(null != m_AmbienceEmitter.asset && !m_AmbienceEmitter.asset.name.Equals(assetName))
            {
                m_AmbienceEmitter.Stop();
                Destroy(m_AmbienceEmitter);

                m_AmbienceEmitter = gameObject.AddComponent<FMOD_StudioEventEmitter>();
                m_AmbienceEmitter.enabled = false;
                m_AmbienceEmitter.startEventOnAwake = false;
            }

            m_AmbienceEmitter.asset = fmodAsset;
            m_AmbienceEmitter.asset.path = fmodAsset.path;
            m_AmbienceEmitter.enabled = true;
            FMOD.Studio.PLAYBACK_STATE playbackState = m_AmbienceEmitter.getPlaybackState();

            // Starting only when not already playing keeps repeated parameter updates from
            // restarting the loop.
            if (playbackState != FMOD.Studio.PLAYBACK_STATE.PLAYING)
            {
                m_AmbienceEmitter.StartEvent();
                m_AmbienceEmitter.Play();

                float volume = GameManager.Instance.m_CallOngoing ? 0 : 1;
                m_AmbienceEmitter.SetVolume(volume);
            }

            // With SFX off this stops the ambience that may have just been started; the parameter
            // is still written below.
            AmbienceToggle();           

            FMOD.Studio.ParameterInstance instance = m_AmbienceEmitter.getParameter(parameterName);
            if (instance != null)
            {
                instance.setValue(value);
            }
        }

        /// <summary>
        /// Toggles the ambience on/off
        /// </summary>
        void AmbienceToggle()
        {
            // Ambience follows the SFX setting, not the music setting.
            if (null != m_AmbienceEmitter && null != m_AmbienceEmitter.asset)
            {
                if (m_SfxIsOn)
                {
                    LoopedEmitterVolumeToggle(m_AmbienceEmitter);
                }
                else
                {
                    m_AmbienceEmitter.Stop();
                }
            }
        }

        /// <summary>
        /// Plays sound on red buttons click.
        /// </summary>
        /// <param name="evt"></param>
        private void OnRedButtonClicked(SimpleEvent evt)
        {
            PlaySfx(SFX.MENU_RED_BUTTONS);
        }

        /// <summary>
        /// When called plays transition right to left sound.
        /// </summary>
        public void TransitionRightToLeft()
        {
            PlaySfx(SFX.TRANSITION_SCREEN_R_TO_L);
        }

        /// <summary>
        /// When called plays transition left to right sound.
        /// </summary>
        public void TransitionLeftToRight()
        {
            PlaySfx(SFX.TRANSITION_SCREEN_L_TO_R);
        }

        /// <summary>
        /// Change audio listener parent which is a dronie.
        /// </summary>
        /// <param name="parent"></param>
        public void ChangeAudioListenerParent(Transform parent)
        {
            // Snaps the listener to the new parent's origin and orientation, so it hears from
            // exactly that object.
            m_AudioListener.transform.parent = parent;
            m_AudioListener.transform.localPosition = Vector3.zero;
            m_AudioListener.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// When called sets the current environment sounds.
        /// </summary>
        /// <param name="audioEnvironment"></param>
        public void SetCurrentAudioEnvironment(AudioEnvironmentController audioEnvironment)
        {
            // Unity's bool conversion treats a destroyed controller as absent; passing the current
            // controller again clears its own event list.
            if(m_CurrentAudioEnvironmentController)
            {
                m_CurrentAudioEnvironmentController.m_EnvironmentEvents.Clear();
            }

            m_CurrentAudioEnvironmentController = audioEnvironment;
        }

        /// <summary>
        /// When called plays all sounds from current audio environment.
        /// </summary>
        public void PlayAllCurrentAudioEnvironmentSounds()
        {
            if (null != m_CurrentAudioEnvironmentController)
            {
                m_CurrentAudioEnvironmentController.PlayAllSounds();
            }
        }

        /// <summary>
        /// When called stops all sounds from current audio environment.
        /// </summary>
        public void StopAllCurrentAudioEnvironmentSounds()
        {
            if (null != m_CurrentAudioEnvironmentController)
            {
                m_CurrentAudioEnvironmentController.StopAllSounds();
            }
        }

        /// <summary>
        /// When called destroying all sounds from current audio environment.
        /// </summary>
        public void DestroyAllCurrentAudioEnvironmentSounds()
        {
            if (null != m_CurrentAudioEnvironmentController)
            {
                m_CurrentAudioEnvironmentController.DestroyAllSounds();
            }
        }

        /// <summary>
        /// Static function to create a FMOD emitter and associate it with gameobject.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="assetToCreateFrom"></param>
        public static FMOD_StudioEventEmitter CreateEmitter(GameObject obj, FMODAsset assetToCreateFrom)
        {
            FMOD_StudioEventEmitter emitter = obj.AddComponent<FMOD_StudioEventEmitter>();
            // The emitter is returned disabled and not started; a caller must enable it, for
            // example through PlaySfx.
            emitter.startEventOnAwake = false;
            emitter.enabled = false;
            emitter.asset = assetToCreateFrom;

            // A null asset is allowed and leaves the path unset.
            if (assetToCreateFrom != null)
            {
                emitter.asset.id = assetToCreateFrom.id;
                emitter.path = assetToCreateFrom.path;
            }

            return emitter;
        }

        /// <summary>
        /// Mutes a specific emitter.
        /// </summary>
        /// <param name="emitter"></param>
        public static void MuteEmitter(FMOD_StudioEventEmitter emitter)
        {
            // Static and untracked: this does not add the emitter to the manager's lists or change
            // any on/off flag.
            if (null != emitter && null != emitter.asset)
            {
                emitter.SetVolume(0);
            }
        }

        /// <summary>
        /// Unmutes a specific emitter.
        /// </summary>
        /// <param name="emitter"></param>
        public static void UnmuteEmitter(FMOD_StudioEventEmitter emitter)
        {
            if (null != emitter && null != emitter.asset)
            {
                emitter.SetVolume(1);
            }
        }

        # region Getters and Setter

        /// <summary>
        /// Getter for singleton instance.
        /// </summary>
        public static AudioManager Instance
        {
            get
            {
                // Null until some AudioManager has run Awake; a later instance replaces the
                // earlier one.
                return instance;
            }
        }

        /// <summary>
        /// Getter/Setter for music toggle.
        /// </summary>
        public bool MusicIsOn
        {
            get
            {
                return m_MusicIsOn;
            }
            set
            {
                // Sets the flag only; nothing is stopped or restarted and no event is sent, so use
                // MusicToggle to apply a change.
                m_MusicIsOn = value;
            }
        }

        /// <summary>
        /// Getter/Setter for Sfx toggle.
        /// </summary>
        public bool SfxIsOn
        {
            get
            {
                return m_SfxIsOn;
            }
            set
            {
                // Sets the flag only; no SFX_TOGGLE event is sent and ambience is not updated, so
                // use SfxToggle to apply a change.
                m_SfxIsOn = value;
            }
        }

        #endregion
    }

    #endregion
}
