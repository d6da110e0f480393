using System;
using UnityEngine;

using FindingMonstersSaveManager;

using Achievements;

namespace FindingMonstersSaveManager
{
	/// <summary>
	/// Wraps PlayerPrefs with per-slot keys, tracks play time and raises SaveData, LoadData and
	/// ResetData for subscribers.
	/// </summary>
	public class SaveManager : MonoBehaviour {
		private float m_GameSessionTime = 0;
		private bool m_LoadedGame;

        public int mSelectedSlot = 0;
        public int mSaveSlots = 3;
        public TimeSpan m_TotalTimePlayed;

        //Set of actions to perform new data loaded from Save. Such as restoring device graphic or handle properties.
        public System.Action SaveData;
        public System.Action LoadData;
        public System.Action ResetData;

        public static SaveManager mInstance;

        public enum SaveType
        {
            SLOT,
            GLOBAL
        }

        public enum EncryptType
        {
            NONE
        }


        /// <summary>
        /// Lazy scene search that returns null when no SaveManager is in the loaded scenes.
        /// </summary>
        public static SaveManager Instance{
			get {
				if(mInstance==null) {
					mInstance = FindObjectOfType<SaveManager>();
				}
				return mInstance;
			}
		}

        public void Awake () {
		}


        public void StartCountingPlaytime() {
            this.m_GameSessionTime = 0;
        }

        /// <summary>
        /// Reads the given slot directly, so slots can be listed without changing mSelectedSlot.
        /// With no stored value, the default "00:00:00" parses back to zero.
        /// </summary>
        public TimeSpan PeekTimePlayed(int slot)
        {
            string key = SaveTokensSlotSelection.TOTAL_PLAY_TIME;
            TimeSpan ts = TimeSpan.Zero;
            return TimeSpan.Parse(LoadString(key, ts.ToString(), SaveManager.SaveType.SLOT, slot));
        }

        public void PerformReset(int selectedIndice)
        {
            // Must be set before the reset, because subscribers delete SLOT keys for
            // mSelectedSlot.
            mSelectedSlot = selectedIndice;
            PerformReset();

            //References Saving Tokens
            Instance.DeleteKey (SaveTokensSlotSelection.LAST_PLAY_DAY, SaveManager.SaveType.SLOT);
            Instance.DeleteKey (SaveTokensSlotSelection.TOTAL_PLAY_TIME, SaveManager.SaveType.SLOT);
			// The slot number appears in both the token and the SLOT prefix, so slot 1 gives
			// "SaveSlot1SaveSlot1IsSlotUsed". IsSlotUsed and SelectSlot build the same key.
			Instance.DeleteKey (SaveTokensPrefixes.SAVE_SLOT + mSelectedSlot + SaveManagerTokens.IS_SLOT_USED, SaveManager.SaveType.SLOT);
			Instance.DeleteKey (SaveTokensSlotSelection.CHARACTER_SELECTED, SaveManager.SaveType.SLOT);
			Instance.DeleteKey (SaveTokensLevels.LEVEL_LAST_VISITED, SaveManager.SaveType.SLOT);
			Instance.DeleteKey (SaveTokensMap.CURRENT_MAP_SELECTED, SaveManager.SaveType.SLOT);
			Instance.DeleteKey (SaveTokensLevels.LEVEL_LAST_UNLOCKED, SaveManager.SaveType.SLOT);
			Instance.DeleteKey (SaveTokensMap.LEVEL_LAST_UNLOCKED_MAP, SaveManager.SaveType.SLOT);
        }
        
        public void SelectSlot(int selectedIndice)  {
            mSelectedSlot = selectedIndice;

            // mSelectedSlot is already set here, so the SLOT prefix uses the same slot as the
            // token.
            Instance.SaveInt(SaveTokensPrefixes.SAVE_SLOT + selectedIndice + SaveManagerTokens.IS_SLOT_USED, 1, SaveManager.SaveType.SLOT);

            // Loads play time and subscriber data before the day check.
            PerformLoad();
			ProcessPlayInARow ();
        }

		/// <summary>
		/// Stores DateTime.Today as ticks per slot and compares it with the stored day. One day
		/// later continues the streak, the same day does nothing, and anything else resets the
		/// streak and counts today as its first day. Example: stored Monday, opened Tuesday
		/// dispatches; opened Thursday resets, then dispatches.
		/// </summary>
		private void ProcessPlayInARow() { //Process save and checks on Player Sequencial Play Days Achievement
			//OBJECTIVE -> need to support already saved DateTimes.Today that way having something like
			// current == today -> 2 == 2 && DateTime.Today == DateTime.Today, obviously equal
			// current == today+1 -> !(3 == 8) && DateTime.Today != DateTime.Today
			// current == today+2, etc and so on
			DateTime current = DateTime.Today;
			DateTime last = current; //As Today

			string lastSave = Instance.LoadString (SaveTokensSlotSelection.LAST_PLAY_DAY, string.Empty, SaveManager.SaveType.SLOT);
			if (!lastSave.Equals (string.Empty)) { //If we have a previous save, otherwise we open for the first time
				// long.Parse throws if the stored value is not a tick count.
				last = new DateTime (long.Parse (lastSave)); //Ticks to Date format
			} else {
				// The first opening of a slot counts as day one. last stays today, so the checks
				// below fall into the same-day case.
				AchievementsManager.Instance.DispatchTrigger(Triggers.PLAY_IN_A_ROW);
			}

			if (last.AddDays (1).Equals (current)) { //If last time opened is equal to yesterday. Means that today we are in a sequence
				AchievementsManager.Instance.DispatchTrigger(Triggers.PLAY_IN_A_ROW);
			} else if (!last.Equals (current)) { //If last time opened is equal to today, do nothing. We don't have nothing to check or reset
				//IF not in sequence, break. Given last is different than today, and today is not last + 1
				AchievementsManager.Instance.ResetTrigger(Triggers.PLAY_IN_A_ROW);
				AchievementsManager.Instance.DispatchTrigger(Triggers.PLAY_IN_A_ROW);
			}

			Instance.SaveString (SaveTokensSlotSelection.LAST_PLAY_DAY, current.Ticks.ToString(), SaveManager.SaveType.SLOT);
		}

        public bool IsSlotUsed(int slot)
        {
			return Instance.LoadInt(SaveTokensPrefixes.SAVE_SLOT + slot + SaveManagerTokens.IS_SLOT_USED, 0, SaveManager.SaveType.SLOT, slot) == 0 ? false : true;
        }

 		public void QuitGame() {
            PerformSave();
            // Cleared after saving so that a later OnDestroy or pause does not save this session
            // again.
            m_LoadedGame = false;
		}


        public void UpdateTimePlayed()
        {
            SaveTimePlayed();
        }

		/**************** Performing Regular Actions ****************/
		private void PerformLoad() {
			// A new session starts at zero seconds, while the stored total is kept separately.
			m_GameSessionTime = 0;
			m_LoadedGame = true;

            if (this.LoadString(SaveTokensSlotSelection.TOTAL_PLAY_TIME, string.Empty).Equals(string.Empty))
            {
                m_TotalTimePlayed = TimeSpan.Zero;
            }
            else
            {
                // TimeSpan.Parse reads the format that TimeSpan.ToString wrote, such as
                // "1.02:03:04" for one day and 2:03:04.
                m_TotalTimePlayed = TimeSpan.Parse(LoadString(SaveTokensSlotSelection.TOTAL_PLAY_TIME, string.Empty));
            }


            // Subscribers restore their data only after the slot's play time is loaded.
            if (LoadData != null) { LoadData() ; }
		}

		private void PerformSave() {
			SaveTimePlayed ();

			//Ask for subscribers to save their data
			if (SaveData != null) { SaveData(); }
		}

        //PRIVATE TO SAVE USED TIME - ONLY TO BE CALLED DURING SAVING
        private void SaveTimePlayed() {
            // Before a slot is loaded there is no total to add to, so nothing is written.
            if (m_LoadedGame) {
                // Adds the session seconds to the total and zeroes the session, so repeated saves
                // do not count the same time twice. Example: a total of 01:00:00 plus 90 seconds
                // stores "01:01:30".
                double timeInGame = m_TotalTimePlayed.TotalSeconds + m_GameSessionTime;
                SaveString(SaveTokensSlotSelection.TOTAL_PLAY_TIME, TimeSpan.FromSeconds(timeInGame).ToString());
                m_TotalTimePlayed = TimeSpan.Parse (TimeSpan.FromSeconds(timeInGame).ToString ());
                m_GameSessionTime = 0;
            }
        }

        private void PerformReset() {
            //We ask the subscribers to reset their data
            if (ResetData != null) { ResetData(); }
        }

        private string SaveSlotToken()
        {
            return SaveTokensPrefixes.SAVE_SLOT + mSelectedSlot;
        }

        private string SaveSlotToken(int slot)
        {
            return SaveTokensPrefixes.SAVE_SLOT + slot;
        }

		/**************** Used to calculate the in game time spent ****************/
		void Update() {
			if(m_LoadedGame) {
				// Unscaled time, so play time keeps counting while Time.timeScale is 0.
				m_GameSessionTime += Time.unscaledDeltaTime;
			}
		}


        //Get the save key for slot or global, based on type argument
        public string GetSaveKeyByType(SaveType type, string token, int specificSlot = -1) 
        {
            // SLOT keys are "SaveSlot", then the slot number, then the token, while GLOBAL keys
            // are the token alone. Slot 2 and "MaskSelected" give "SaveSlot2MaskSelected", and -1
            // means the selected slot.
            string keyToken = token;
            if (type.Equals(SaveManager.SaveType.SLOT)) {
                if (specificSlot == -1) { //No specific slot identified, so we use current one
                    keyToken = SaveSlotToken() + keyToken;
                }
                else { //Specific slot identified, ignoring active slot, and using this one instead!
                    keyToken = SaveSlotToken(specificSlot) + keyToken;
                }
            }
            return keyToken;
        }


        //Save an INT in key specified
        public void SaveInt(string token, int value, SaveType type = SaveType.SLOT, int specificSlot = -1) {
            string keyToken = GetSaveKeyByType(type, token, specificSlot);

            PlayerPrefs.SetInt(keyToken, value);
			
			SaveManagerEditorUtils.Instance.RecordSave(keyToken, value.ToString(), ValueInfo.ValueType.INT);
        }

        //Save a STRING in key specified
        public void SaveString(string token, string value, SaveType type = SaveType.SLOT, int specificSlot = -1) {
			string keyToken = GetSaveKeyByType(type, token, specificSlot);

            PlayerPrefs.SetString(keyToken, value);
			
			SaveManagerEditorUtils.Instance.RecordSave(keyToken, value.ToString(), ValueInfo.ValueType.STRING);
        }

        
        //Save a FLOAT in key specified
        public void SaveFloat(string token, float value, SaveType type = SaveType.SLOT, int specificSlot = -1) {
			string keyToken = GetSaveKeyByType(type, token, specificSlot);

            PlayerPrefs.SetFloat(keyToken, value);
			
			SaveManagerEditorUtils.Instance.RecordSave(keyToken, value.ToString(), ValueInfo.ValueType.FLOAT);
        }

        //Load an INT from key specified
        public int LoadInt(string token, int defaultValue = 0, SaveType type = SaveType.SLOT, int specificSlot = -1) {
            return PlayerPrefs.GetInt(GetSaveKeyByType(type, token, specificSlot), defaultValue);
        }

        //Load an INT from key specified, stored with the encryption given (NONE: as SaveInt wrote it)
        public int LoadInt(string token, int defaultValue, SaveType type, EncryptType encrypt) {
            // The encryption argument is not used, and the value is read from the selected slot.
            return LoadInt(token, defaultValue, type);
        }

        //Load a STRING from key specified
        public string LoadString(string token, string defaultValue = "", SaveType type = SaveType.SLOT, int specificSlot = -1) {
			return PlayerPrefs.GetString(GetSaveKeyByType(type, token, specificSlot), defaultValue);
        }

        //Load a FLOAT from key specified
        public float LoadFloat(string token, float defaultValue = 0, SaveType type = SaveType.SLOT, int specificSlot = -1) {
			return PlayerPrefs.GetFloat(GetSaveKeyByType(type, token, specificSlot), defaultValue);
        }

        /// <summary>
        /// Deletes a key in the internal data storage.
        /// </summary>
        /// <param name="token">Key to delete.</param>
        /// <param name="type">Type of the key. [SLOT for slot specific token or GLOBAL for game state in overall].</param>
        /// <param name="specificSlot">Specific slot for SLOT type tokens. [-1 for selected slot or 0++ for specific slot in game.].</param>
        public void DeleteKey(string token, SaveType type = SaveType.SLOT, int specificSlot = -1)
        {
			string keyToken = GetSaveKeyByType(type, token, specificSlot);

            PlayerPrefs.DeleteKey(keyToken);
			SaveManagerEditorUtils.Instance.DeleteSave(keyToken);
        }

        /// <summary>
        /// Trigger Load. It's necessary, as Unity executes multiple construct and start time calls before firing up the first Start().
        /// </summary>
        public void OnStart() {
            PerformLoad();
        }

        /// <summary>
        /// Trigger Save
        /// </summary>
        public void OnDestroy() {

            // Saves only if a slot was loaded and has not been quit since.
            if (m_LoadedGame){
                PerformSave();
            }
        }

        /// <summary>
        /// Trigger Save when the application is paused
        /// </summary>
        void OnApplicationPause(bool pauseStatus) {
            // Saves when the app goes to the background; resuming does not save.
            if (pauseStatus)
                if (m_LoadedGame)
                    PerformSave();
        }	
	}

    #region TOKENS DEFINITION

    public class SaveTokensPrefixes
    {
        /// <summary>
        /// Prefix for every SLOT key, so changing it leaves all existing slot data under keys that
        /// are no longer read.
        /// </summary>
        public const string SAVE_SLOT = "SaveSlot";
		public const string CAMERA_MODE_TOKEN = "CameraModeToken";
        public const string EXPLORATION_MODE_TOKEN = "ExplorationModeToken";
		public const string INVENTORY_SAVE_TOKEN = "InventorySaveToken";
    }

    public class SaveTokensSlotSelection
    {
        public const string CHARACTER_SELECTED = "CharacterSelected";
        public const string TOTAL_PLAY_TIME = "TotalPlayTime";
        public const string LAST_PLAY_DAY = "LastPlayDay";
    }

	public class SaveManagerTokens
	{
	    public const string IS_SLOT_USED = "IsSlotUsed";
	}

	/// <summary>
	/// Save tokens achievements.
	/// </summary>
	public class SaveTokensAchievements
	{
		public const string ACHIEVEMENT = "Achievement";
		public const string ACHIEVEMENT_PROGRESS = "AchievementProgress";
		public const string ACHIEVEMENT_COMPLETE = "AchievementComplete";
		public const string ACHIEVEMENT_TRIGGERED_ARGUMENTS = "AchievementTriggeredArguments";
        public const string ACHIEVEMENT_NOTIFIED = "LoreAchievementNotified";
	}

    public class SaveTokensDareList {
        public const string DARE_LIST_ACHIEVEMENT = "DareListAchievementComplete";
        public const string DARE_LIST = "DareListComplete";
        public const string FOUR_STAR = "FourStarComplete";

        //3.x Monsters Star Notified
        public const string DARE_LIST_STAR_NOTIFIED_SUFIX = "_star_notified";
    }

	/// <summary>
	/// MaskManager tokens.
	/// </summary>
	public class SaveTokensMask {
		public const string MASK_SELECTED = "MaskSelected";
		public const string MASK_IN_USE_DURATION = "MaskInUseDuration";

		public const string MASK_POPUP_VIEWED = "MaskPopupViewed";
		public const string MASK_ACHIEVEMENT_TRIGGER = "MaskAchievementTrigger";
	}


    public class SaveTokensProgress
    {
        public const string NOTIFICATION_VIEWED = "NotificationViewed";
		//That we wont use anymore!
        public const string NOTIFICATOIN_ITEM = "NotificationItem";
    }

    public class SaveTokensMap
    {
        public const string CURRENT_MAP_SELECTED = "CurrentMapSelected";
        public const string LEVEL_LAST_UNLOCKED_MAP = "LevelLastUnlockedMap";
    }

    public class SaveTokensLevels
    {
        public const string LEVEL_STATE = "LevelCurrentState";
        public const string LEVEL_SCORE = "LevelScore";
        public const string LEVEL_LAST_VISITED = "LevelLastVisited";
        public const string LEVEL_LAST_UNLOCKED = "LevelLastUnlocked";
        public const string LEVEL_PLAYABLE_NOTIFIED = "LevelPlayableNotified";
		public const string LEVEL_WHOOPSIE_CAUGHT = "LevelWhoopsieCaught";
    }


    public class SaveTokensSettings {
		public const string SOUND_SETTING = "SoundSetting";
		public const string MUSIC_SETTING = "MusicSetting";
		public const string VIBRATION_SETTING = "VibrationSetting";
		public const string CAMERA_SETTING = "CameraSetting";
		public const string INVERT_SWIPE = "InvertSwipe";
		public const string AUTO_SAVE_PHOTOS = "AutoSavePhotosSetting";
        public const string POLICY_SETTING = "PolicySetting";
	}

    public class SaveTokensStory {
        public const string GAME_INTRO = "GameIntro";

        public const string WORLD_1_INTRO = "World1Intro";
        public const string WORLD_1_MID = "World1Mid";
        public const string WORLD_1_OUTRO = "World1Outro";

        public const string WORLD_2_INTRO = "World2Intro";
        public const string WORLD_2_MID = "World2Mid";
        public const string WORLD_2_OUTRO = "World2Outro";

        public const string WORLD_3_INTRO = "World3Intro";
        public const string WORLD_3_MID = "World3Mid";
        public const string WORLD_3_OUTRO = "World3Outro";

        public const string GAME_FINAL_MOVIE = "GameFinalMovie";
    }

    public class SaveTokensLore {
        public const string WORLD = "World";
        public const string LEVEL = "Level";
		/// <summary>
		/// Same string as LEVEL, so keys built from either constant coincide.
		/// </summary>
		public const string CHARACTER = "Level";
        public const string STORY = "Story";
        public const string MONSTER = "Monster";
        public const string ITEM = "Item";
		public const string CAST = "Cast";
    }

	/// <summary>
	/// Save RateMe manager tokens.
	/// </summary>
    public class SaveRateMeStatusTokens {
        public const string ITERATION = "Iteration";
        public const string RATE_TURN = "rateturn";
        public const string RATED = "Rated";
        public const string SHARED = "Shared";
        /// <summary>
        /// Same string as SHARED, so both constants name one stored value.
        /// </summary>
        public const string STOP_ASKING_SHARE = "Shared";
	}


    #endregion TOKENS
}
