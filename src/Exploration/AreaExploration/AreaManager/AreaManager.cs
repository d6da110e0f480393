/*
 * Tracks the per-level progress records for one area and answers which neighbouring level a player
 * can move to. The constructor builds one LevelInfo per descriptor in the area and subscribes to
 * explorer and camera-game messages. Entering an explorer state runs ResolveLockedLevels, which
 * unlocks levels and rebuilds the navigation links from the unlocked set. The Get*Platform methods
 * read those links for the level MapManager reports as active. A finished camera game updates the
 * played level's score and state and writes every record back to storage through the
 * Load/Save/Reset family, which all use the same per-index file names.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaManager
{
    public AreaController m_AreaController;
    public AreaDescriptor m_AreaDescriptor;

    /// <summary>
    /// One record per entry of m_AreaDescriptor.m_LevelsOnArea, in the same order; that index is
    /// part of each record's save file name.
    /// </summary>
    public List<LevelInfo> m_AreaLevelInfos;

    /// <summary>
    /// Only the links of levels that are not LOCKED, rebuilt by LinkLevels.
    /// </summary>
    private List<LevelLinks> m_LevelLinks;
    private Dictionary<LevelInfo, LevelLinks> m_LevelLinkByInfo;
    public Dictionary<LevelDescriptor, LevelInfo> m_LevelInfoByDescriptor;

    public AreaManager(AreaDescriptor area)
    {
        m_AreaDescriptor = area;

        m_AreaLevelInfos = new List<LevelInfo>();
        m_LevelLinks = new List<LevelLinks>();
        m_LevelLinkByInfo = new Dictionary<LevelInfo, LevelLinks>();
        m_LevelInfoByDescriptor = new Dictionary<LevelDescriptor, LevelInfo>();

        // The three handlers are registered here, before Init fills the level records.
        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, PlatformLevelActivated);

        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.SimpleEvent.ENTER_STATE, LevelLoaded);

        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.CameraResultEvent.PHOTO_RESULT, CameraGameEnded);

        Init();
    }

    /// <summary>
    /// Rebuilds the link tables from the area's ordering, keeping only levels whose state is not
    /// LOCKED, so navigation never lands on a locked level. The descriptor lookup throws if a link
    /// names a level missing from m_LevelsOnArea, and Add throws if the same level appears twice in
    /// m_LevelOrders.
    /// </summary>
    private void LinkLevels()
    {
        {
            m_LevelLinks.Clear();
            m_LevelLinks = new List<LevelLinks>();
            m_LevelLinkByInfo.Clear();
            m_LevelLinkByInfo = new Dictionary<LevelInfo, LevelLinks>();

            foreach(LevelLinks link in m_AreaDescriptor.m_LevelOrders)
            {
                LevelInfo currentLevelInfo = m_LevelInfoByDescriptor[link.m_LevelInfo];

                if(!currentLevelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
                {
                    m_LevelLinks.Add(link);
                    m_LevelLinkByInfo.Add(currentLevelInfo, link);
                }
            }
        }
    }

    /// <summary>
    /// Returns null when MapManager has no active token or when the active level is locked or
    /// belongs to another area.
    /// </summary>
    public LevelLinks GetCurrentLevelLink()
    {
        LevelInfo currentLevelInfo = MapManager.Instance.GetCurrentActiveTokenInfo();

        if (currentLevelInfo != null && m_LevelLinkByInfo.ContainsKey(currentLevelInfo))
        {
            return m_LevelLinkByInfo[currentLevelInfo];
        }

        return null;
    }

    /// <summary>
    /// Follows only the first entry of m_NextLevels, and returns null if that level is still
    /// locked, even when later entries are unlocked.
    /// </summary>
    public LevelLinks GetNextPlatform()
    {
        LevelLinks currentLevelLinks = GetCurrentLevelLink();

        if (currentLevelLinks != null && currentLevelLinks.m_NextLevels.Count > 0)
        {
            LevelInfo nextLevelInfo = m_LevelInfoByDescriptor[currentLevelLinks.m_NextLevels[0]];
            if (m_LevelLinkByInfo.ContainsKey(nextLevelInfo))
            {
                return m_LevelLinkByInfo[nextLevelInfo];
            }
        }

        return null;
    }

    /// <summary>
    /// Mirrors GetNextPlatform but uses the last entry of m_PreviousLevels.
    /// </summary>
    public LevelLinks GetPreviousPlatform()
    {
        LevelLinks currentLevelLinks = GetCurrentLevelLink();

        if (currentLevelLinks != null && currentLevelLinks.m_PreviousLevels.Count > 0)
        {
            LevelInfo previousLevelInfo = m_LevelInfoByDescriptor[currentLevelLinks.m_PreviousLevels[currentLevelLinks.m_PreviousLevels.Count - 1]];
            if (m_LevelLinkByInfo.ContainsKey(previousLevelInfo))
            {
                return m_LevelLinkByInfo[previousLevelInfo];
            }
        }

        return null;
    }

    public bool HasNextPlatform()
    {
        return GetNextPlatform() != null;
    }

    /// <summary>
    /// True whenever the current link lists any previous level, without checking that the level is
    /// unlocked, unlike GetPreviousPlatform.
    /// </summary>
    public bool HasPreviousPlatform()
    {
        LevelLinks link = GetCurrentLevelLink();
        if (link != null && link.m_PreviousLevels.Count > 0)
        {
            return true;
        }

        return false;

    }
    
    /// <summary>
    /// Looks the token up by LevelInfo in the area controller, so AreaControllerLoaded must have
    /// run first.
    /// </summary>
    public TokenController GetNextPlatformPosition()
    {
        bool hasNextPlatform = HasNextPlatform();

        if (hasNextPlatform)
        {
            LevelInfo nextLevelInfo = m_LevelInfoByDescriptor[GetCurrentLevelLink().m_NextLevels[0]];
            return m_AreaController.m_TokensByInfo[nextLevelInfo];

        }
        return null;
    }

    public TokenController GetPreviousPlatformPosition()
    {
        bool hasPreviousPlatform = HasPreviousPlatform();

        if (hasPreviousPlatform)
        {
            LevelInfo previousLevelInfo = m_LevelInfoByDescriptor[GetCurrentLevelLink().m_PreviousLevels[GetCurrentLevelLink().m_PreviousLevels.Count - 1]];
            return m_AreaController.m_TokensByInfo[previousLevelInfo];

        }
        return null;
    }

    void OnDestroy()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.EXPLORER, Messaging.EventSystem.SimpleEvent.ENTER_STATE, LevelLoaded);
    }

    #region Messaging
    /// <summary>
    /// Records which level is being launched, so CameraGameEnded later knows which record to
    /// update.
    /// </summary>
    private void PlatformLevelActivated(Messaging.EventSystem.SimpleEvent evt)
    {
        Messaging.EventSystem.LoadLevelEvent levelEvent = evt as Messaging.EventSystem.LoadLevelEvent;
        MapManager.Instance.m_CurrentLevelPlayed = levelEvent.m_LevelInfo;
    }

    /// <summary>
    /// Drops one pending camera-game message, if any, before recomputing lock states and links.
    /// </summary>
    private void LevelLoaded(Messaging.EventSystem.SimpleEvent evt)
    {
        if (Messaging.MessagingManager.Instance.HasQueueItems(Messaging.DefaultChannels.CAMERA_GAME))
        {
            Messaging.MessagingManager.Instance.DequeueMessage(Messaging.DefaultChannels.CAMERA_GAME);
        }

        ResolveLockedLevels();
    }

    /// <summary>
    /// A null result leaves progress untouched. The score only rises: with a stored 120, a valid
    /// score of 150 stores and posts 150, while 100 changes nothing.
    /// </summary>
    private void CameraGameEnded(Messaging.EventSystem.SimpleEvent evt)
    {
        Messaging.EventSystem.CameraResultEvent cameraEvt = evt as Messaging.EventSystem.CameraResultEvent;
        if (cameraEvt.m_GameResult == null)
        { 
            return;
        }

        LevelInfo currentLevelInfo = MapManager.Instance.m_CurrentLevelPlayed;

        if (cameraEvt.m_GameResult.m_ValidPhotoScore > currentLevelInfo.m_Score)
        {
            currentLevelInfo.m_Score = cameraEvt.m_GameResult.m_ValidPhotoScore;
            FMGooglePlayServicesManager.Instance.PostOnLeaderboard(currentLevelInfo.LvlDescriptor.m_LeaderboardID, currentLevelInfo.m_Score);
        }

        // Only the first completion marks FINISHED and queues the level's dialogue, and tutorial
        // levels never queue it. The save below runs on every non-null result.
        if(currentLevelInfo.m_LevelState != LevelInfo.LevelState.FINISHED)
        {
            currentLevelInfo.m_LevelState = LevelInfo.LevelState.FINISHED;
            if(currentLevelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL && currentLevelInfo.LvlDescriptor.m_Dialogues != null)
            {
                Messaging.MessagingManager.Instance.QueueMessage(Messaging.DefaultChannels.LEVEL_FINISHED, new Messaging.QueuedMessage.LevelFinishedMessage(currentLevelInfo.LvlDescriptor));
            }
        }
        SaveLevelInfos();
    }
    #endregion

    /// <summary>
    /// Dispatches the playable-level achievement trigger at most once per level, guarded by
    /// m_PlaybleNotified.
    /// </summary>
    void NotifyLevelPlayable(LevelInfo level)
    {
        if (!level.m_LevelState.Equals(LevelInfo.LevelState.LOCKED) && !level.m_PlaybleNotified && UnlockableManager.RequirementsMet(level.LvlDescriptor))
        {
            Achievements.AchievementsManager.Instance.DispatchTrigger(Achievements.Triggers.PLAYABLE_LEVEL, level.LvlDescriptor);
            level.m_PlaybleNotified = true;
        }
    }

    /// <summary>
    /// Adding a descriptor that appears twice in m_LevelsOnArea throws.
    /// </summary>
    void Init()
    {
        foreach (LevelDescriptor lvlDescriptor in m_AreaDescriptor.m_LevelsOnArea)
        {
            LevelInfo currentLevelInfo = new LevelInfo();
            currentLevelInfo.LvlDescriptor = lvlDescriptor;
            currentLevelInfo.m_DareListManager.Init(lvlDescriptor.m_DareListSet);
            m_AreaLevelInfos.Add(currentLevelInfo);
            m_LevelInfoByDescriptor.Add(lvlDescriptor, currentLevelInfo);
        }
    }

    // Controller
    public void AreaControllerLoaded(AreaController areaController)
    {
        m_AreaController = areaController;
    }

    public void InitCurrentAreaController()
    {
        m_AreaController.Init(m_AreaLevelInfos);
    }


    /// <summary>
    /// The file name is the map type's text followed by the list index, so index 2 reads the map
    /// type plus "2". Reordering m_LevelsOnArea changes which file each level reads.
    /// </summary>
    public void LoadLevelInfos()
    {
        for (int i = 0; i < m_AreaLevelInfos.Count; i++)
        {
            string currentLevelInfoFilename = m_AreaDescriptor.m_MapType.ToString() + i.ToString();

            m_AreaLevelInfos[i].LoadLevelInfo(currentLevelInfoFilename);
        }
    }

    /// <summary>
    /// Builds fresh records loaded from the given save slot, leaving the live records in
    /// m_AreaLevelInfos unchanged.
    /// </summary>
    public List<LevelInfo> PeekLevelInfos(int slot)
    {
        List<LevelInfo> previewInfos = new List<LevelInfo>();

        for (int i = 0; i < m_AreaLevelInfos.Count; i++)
        {
            string currentLevelInfoFilename = m_AreaDescriptor.m_MapType.ToString() + i.ToString();
            LevelInfo previewInfo = new LevelInfo();
            previewInfo.LvlDescriptor = m_AreaLevelInfos[i].LvlDescriptor;
            previewInfo.m_DareListManager.Init(previewInfo.LvlDescriptor.m_DareListSet);
            previewInfo.LoadLevelInfo(currentLevelInfoFilename, slot);
            previewInfos.Add(previewInfo);
        }

        return previewInfos;
    }

    public void SaveLevelInfos()
    {
        for (int i = 0; i < m_AreaLevelInfos.Count; i++)
        {
            string currentLevelInfoFilename = m_AreaDescriptor.m_MapType.ToString() + i.ToString();

            m_AreaLevelInfos[i].SaveLevelInfo(currentLevelInfoFilename);
        }
    }

    public void ResetLevelInfos()
    {
        for (int i = 0; i < m_AreaLevelInfos.Count; i++)
        {
            string currentLevelInfoFilename = m_AreaDescriptor.m_MapType.ToString() + i.ToString();
            m_AreaLevelInfos[i].DeleteLevelInfo(currentLevelInfoFilename);
        }
    }

    /// <summary>
    /// States must be updated before LinkLevels, because linking filters on the LOCKED state.
    /// </summary>
    public void ResolveLockedLevels(bool announceUnlockedLevels = true)
    {
        UpdateLevelStates();

        LinkLevels();
    }

    /// <summary>
    /// NotifyLevelPlayable runs before the unlock check, so a level unlocked in this pass triggers
    /// its achievement on the next call.
    /// </summary>
    public void UpdateLevelStates()
    {
        foreach (LevelInfo levelInfo in m_AreaLevelInfos)
        {
            NotifyLevelPlayable(levelInfo);

            bool hasRequiredInputPrev = MapManager.Instance.CheckLevelPathRestriction(levelInfo);
            
            if (levelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED) && hasRequiredInputPrev)
            {
                levelInfo.m_LevelState = LevelInfo.LevelState.NOT_ANIMATED;
            }

            if(levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL && 
                levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_NEXT && 
                levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_PREV &&
                !levelInfo.m_NotificationViewed && levelInfo.m_LevelState > LevelInfo.LevelState.LOCKED)
            {
                Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.EncyclopediaNotificationEvent.NEW_NOTIFICATION,
                    new Messaging.EventSystem.EncyclopediaNotificationEvent(Encyclopedia.EncyclopediaNotificationType.PROGRESS, levelInfo.LvlDescriptor.m_LevelName));
            }
        }
    }

    /// <summary>
    /// Tutorial and transition tokens are left out of the sum.
    /// </summary>
    public int GetAreaCogsCount()
    {
        int cogsCounter = 0;
        foreach (LevelInfo level in m_AreaLevelInfos)
        {
            if (level.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL &&
                level.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_NEXT &&
                level.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_PREV)
            {
                cogsCounter += level.CheckCogsOnLevel();
            }
        }
        return cogsCounter;
    }

    /// <summary>
    /// Reads MapManager's global table rather than this area's, so it also finds levels of other
    /// areas.
    /// </summary>
    public LevelInfo GetLevelInfo(LevelDescriptor descriptor)
    {
        return MapManager.Instance.m_AllLevelInfosByDescriptor[descriptor];
    }
}
