/*
 * Holds per-level progress in memory and moves it to and from the slot-scoped save store, plus
 * small records for masks, cutscenes and unlockables. LevelInfo needs its descriptor set through
 * LvlDescriptor before any save, load, delete or cog count, because all of those methods read it.
 * State and score keys are built from the caller's saveKey, while notification, playable and
 * whoopsie keys come from the descriptor's level name. Dare-list keys use the dare-list set's
 * name, and they and DareListManager are handled only when a set is assigned.
 */
using UnityEngine;
using FindingMonstersSaveManager;
using Achievements;
using Encyclopedia;
using Messaging.EventSystem;
using Messaging;


public class LevelInfo
{
    private LevelDescriptor m_LevelDescriptor;

    /// <summary>
    /// Setting the descriptor also caches its translated display name, so that name follows the
    /// language active at assignment time. FMLocalizationManager.Instance must already exist, and
    /// assigning null throws when the name is read.
    /// </summary>
    public LevelDescriptor LvlDescriptor
    {
        get { return m_LevelDescriptor; }
        set {
            m_LevelDescriptor = value;
            m_LocalizedLevelName = FMLocalizationManager.Instance.GetTermTranslation(m_LevelDescriptor.m_LevelDisplayName);
        }
    }

    /// <summary>
    /// Other code compares these values by order (the popup tests &gt;= PLAYED_NOT_FINISHED), so
    /// declaration order matters. The member name is what gets saved, so renaming a member breaks
    /// parsing of existing saves.
    /// </summary>
    public enum LevelState
    {
        LOCKED,
        NOT_ANIMATED,
        ANIMATED_AND_NOT_PLAYED,
        PLAYED_NOT_FINISHED,
        FINISHED,
        COUNT,
        NONE
    }

    // Field format

    public LevelState m_LevelState;
    public float m_Score;
    public bool m_NotificationViewed;
    public bool m_PlaybleNotified;

    public bool m_DareListStartNotified;
    public bool m_FourStartNotified;
    public Achievements.DareListManager m_DareListManager;
    public bool m_WhoopsieCaught;

    public string m_LocalizedLevelName;    

    public LevelInfo()
	{
        m_DareListManager = new DareListManager();
	}

    /// <summary>
    /// Saved flags are stored as ints, and any nonzero value reads as true.
    /// </summary>
    public bool IntToBool(int value){
        if(value == 0){
            return false;
        }else{
            return true;
        }
    }

    public int BoolToInt(bool value){
        if(value){
        return 1;        
        }else{
            return 0;
        }
    }

    /// <summary>
    /// Writes state and flags into the current slot. The score is written only when it beats the
    /// stored value (default 0), so a stored 1200 with m_Score 900 keeps 1200.
    /// </summary>
    public void SaveLevelInfo(string saveKey)
	{
		string saveString = "LevelCurrentState" + saveKey;
		SaveManager.Instance.SaveString(saveString, m_LevelState.ToString(), SaveManager.SaveType.SLOT);

		string scoreString = "LevelScore" + saveKey;
		float currentHighScore = SaveManager.Instance.LoadFloat(scoreString, 0, SaveManager.SaveType.SLOT, -1);

		string notificationString = EncyclopediaNotificationType.PROGRESS + m_LevelDescriptor.m_LevelName;
		SaveManager.Instance.SaveInt(notificationString, BoolToInt(m_NotificationViewed), SaveManager.SaveType.SLOT);

        string playableNotificationString = "LevelPlayableNotified" + m_LevelDescriptor.m_LevelName;
        SaveManager.Instance.SaveInt(playableNotificationString, BoolToInt(m_PlaybleNotified), SaveManager.SaveType.SLOT);

        string whoopsieCaughtString = "LevelWhoopsieCaught" + m_LevelDescriptor.m_LevelName;
        SaveManager.Instance.SaveInt(whoopsieCaughtString, BoolToInt(m_WhoopsieCaught), SaveManager.SaveType.SLOT);

		if (m_Score > currentHighScore)
		{
			SaveManager.Instance.SaveFloat(scoreString, m_Score, SaveManager.SaveType.SLOT);
		}

        
        // A UnityEngine.Object used as a condition is false when it is unassigned, so levels
        // without a dare-list set skip those keys.
        if (m_LevelDescriptor.m_DareListSet){
            SaveDareListInfos();
        }
	}

    public void SaveDareListInfos(){

        // Spaces are stripped from the asset name, so a set named 'Dare Set A' gives
        // 'DareListCompleteDareSetA_star_notified'. Renaming the asset leaves previously saved
        // values under the old key.
        string starString1 = "DareListComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        SaveManager.Instance.SaveInt(starString1, System.Convert.ToInt32(m_DareListStartNotified), SaveManager.SaveType.SLOT);

        string starString2 = "FourStarComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        SaveManager.Instance.SaveInt(starString2, System.Convert.ToInt32(m_FourStartNotified), SaveManager.SaveType.SLOT);

        m_DareListManager.Save();
    }

	/// <summary>
	/// Reads each field from the slot chosen by specificSlot. Missing keys fall back to LOCKED, a
	/// score of 0 and false flags.
	/// </summary>
	public void LoadLevelInfo(string saveKey, int specificSlot = -1)
	{
		string saveString = "LevelCurrentState" + saveKey;
		// Enum.Parse throws when the stored text is not a LevelState name.
		m_LevelState = (LevelState)System.Enum.Parse(typeof(LevelState), SaveManager.Instance.LoadString(saveString, LevelState.LOCKED.ToString(), SaveManager.SaveType.SLOT, specificSlot));

		string notificationString = EncyclopediaNotificationType.PROGRESS + m_LevelDescriptor.m_LevelName;
		m_NotificationViewed = IntToBool(SaveManager.Instance.LoadInt(notificationString, 0, SaveManager.SaveType.SLOT, specificSlot));

		string scoreString = "LevelScore" + saveKey;
		m_Score = SaveManager.Instance.LoadFloat(scoreString, 0, SaveManager.SaveType.SLOT, specificSlot);

        string playableNotificationString = "LevelPlayableNotified" + m_LevelDescriptor.m_LevelName;
        m_PlaybleNotified = IntToBool(SaveManager.Instance.LoadInt(playableNotificationString, 0, SaveManager.SaveType.SLOT, specificSlot));

        string whoopsieCaughtString = "LevelWhoopsieCaught" + m_LevelDescriptor.m_LevelName;
        m_WhoopsieCaught = IntToBool(SaveManager.Instance.LoadInt(whoopsieCaughtString, 0, SaveManager.SaveType.SLOT, specificSlot));

        if (m_LevelDescriptor.m_DareListSet){
            LoadDareListInfos(specificSlot);
        }
	}

    /// <summary>
    /// Convert.ToBoolean maps 0 to false and any other int to true, the same rule as IntToBool.
    /// </summary>
    private void LoadDareListInfos(int specificSlot = -1){
        string starString1 = "DareListComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        m_DareListStartNotified = System.Convert.ToBoolean(SaveManager.Instance.LoadInt(starString1, 0, SaveManager.SaveType.SLOT, specificSlot));

        string starString2 = "FourStarComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        m_FourStartNotified = System.Convert.ToBoolean(SaveManager.Instance.LoadInt(starString2, 0, SaveManager.SaveType.SLOT, specificSlot));
        
        m_DareListManager.Load(specificSlot);
    }

    /// <summary>
    /// Removes the state, score, notification, playable and whoopsie keys that SaveLevelInfo
    /// writes. Dare-list keys are cleared as well when a set is assigned.
    /// </summary>
    public void DeleteLevelInfo(string saveKey)
	{
		string stateString = "LevelCurrentState" + saveKey;
		SaveManager.Instance.DeleteKey(stateString, SaveManager.SaveType.SLOT);

		string scoreString = "LevelScore" + saveKey;
		SaveManager.Instance.DeleteKey(scoreString, SaveManager.SaveType.SLOT);

		string notificationString = EncyclopediaNotificationType.PROGRESS + m_LevelDescriptor.m_LevelName;
		SaveManager.Instance.DeleteKey(notificationString, SaveManager.SaveType.SLOT);

		string saveString = "LevelCurrentState" + saveKey;
		SaveManager.Instance.DeleteKey(saveString, SaveManager.SaveType.SLOT);

        string playableNotificationString = "LevelPlayableNotified" + m_LevelDescriptor.m_LevelName;
        SaveManager.Instance.DeleteKey(playableNotificationString, SaveManager.SaveType.SLOT);

        string whoopsieCaughtString = "LevelWhoopsieCaught" + m_LevelDescriptor.m_LevelName;
        SaveManager.Instance.DeleteKey(whoopsieCaughtString, SaveManager.SaveType.SLOT);

        if(m_LevelDescriptor.m_DareListSet != null){
            ResetDareListInfos();
        }
	}

    /// <summary>
    /// Besides the two notified flags, this also removes the completion key without the suffix,
    /// then resets the manager's own data.
    /// </summary>
    private void ResetDareListInfos(){
        string starString1 = "DareListComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty);
        SaveManager.Instance.DeleteKey(starString1, SaveManager.SaveType.SLOT);

        starString1 = "DareListComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        SaveManager.Instance.DeleteKey(starString1, SaveManager.SaveType.SLOT);

        starString1 = "FourStarComplete" + m_LevelDescriptor.m_DareListSet.name.Replace(" ", string.Empty) + "_star_notified";
        SaveManager.Instance.DeleteKey(starString1, SaveManager.SaveType.SLOT);

        m_DareListManager.Reset();
    }

    /// <summary>
    /// Score cogs are counted by walking m_CogMinimumScores in order and stopping at the first
    /// threshold not reached, so the thresholds work as ascending steps. For example, thresholds
    /// [100, 300, 600] with a score of 350 give 2. Special levels skip this part. A completed dare
    /// list adds one more cog unless includingDare is false.
    /// </summary>
    public int CheckCogsOnLevel(bool includingDare = true){
        int currentCogs = 0;

        if(!m_LevelDescriptor.m_SpecialLevel){
            for (int i = 0; i < m_LevelDescriptor.m_CogMinimumScores.Count; ++i){
                if(m_Score >= m_LevelDescriptor.m_CogMinimumScores[i]){
                    currentCogs++;
                }else{
                    break;
                }
            }
        }
        
        if (m_DareListManager.m_DareListCompleted && includingDare){
            currentCogs++;
        }

        return currentCogs;
    }
}

/// <summary>
/// Plain records pairing a descriptor with its unlock or notification flags, with no behaviour of
/// their own.
/// </summary>
public class MaskUnlockableInfo
{
    public MaskUnlockableDescriptor m_MaskUnlockableDescriptor;
    public bool m_NotificationViewed;
    public bool m_AchievementTriggered;
    public bool m_PopupViewed;
}

public class VideoInfo
{
    public CutsceneDescriptor m_CutsceneDescriptor;
    public bool m_Locked;
}

public class UnlockableInfo
{
    public UnlockableDescriptor m_UnlockableDescriptor;
    public bool m_Locked;
}
