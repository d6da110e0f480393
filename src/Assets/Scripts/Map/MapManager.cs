using UnityEngine;
using System;
using System.Collections.Generic;

using Messaging;
using Messaging.EventSystem;

using FindingMonstersSaveManager;
using OverGame;

/**
 * The Map manager holds the game's areas (worlds) through every scene load.
 * On Awake it builds one AreaManager per area descriptor (editor-time info), and keeps every level's
 * runtime info by its descriptor: the very LevelInfo objects the areas hold, so whatever changes a
 * level through the map is what its area saves.
 * When a slot is loaded (SaveManager's LoadData) it loads the areas' LevelInfos and reads the current map;
 * when the map scene is up (NewAreaControllerLoaded) it binds the scene to the current area, plays the
 * unlock of the levels just unlocked and tells the UI, the characters and the dialogues the map is up.
 *
 ***/
public class MapManager : MonoBehaviour
{
	[SerializeField]
	private List<AreaDescriptor> m_AreaDescriptors; //Data container of editor-time areas, in world order: the first one holds the tutorial and starts the game

	private List<AreaManager> m_AreaManagers; //Runtime areas, one per descriptor
	private AreaManager m_CurrentAreaManager;

	public LevelInfo m_CurrentLevelPlayed;
	public TokenController m_CurrentActiveToken; //The token the main character stands on
	public List<LevelInfo> m_UnlockedCutscenes;
	public Dictionary<LevelDescriptor, LevelInfo> m_AllLevelInfosByDescriptor;

	#region Awake Functions
	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
		SaveManager.Instance.LoadData += this.InitMapManager;
		Init();
	}

	/**
	 * Creates the areas once: an AreaManager listens to the map and camera game for its whole life,
	 * so the same ones serve every slot (the slot screens peek at them before any slot is loaded).
	 **/
	void Init()
	{
		m_AreaManagers = new List<AreaManager>();
		m_UnlockedCutscenes = new List<LevelInfo>();
		m_AllLevelInfosByDescriptor = new Dictionary<LevelDescriptor, LevelInfo>();

		foreach (AreaDescriptor area in m_AreaDescriptors)
		{
			AreaManager areaManager = new AreaManager(area);
			m_AreaManagers.Add(areaManager);

			foreach (KeyValuePair<LevelDescriptor, LevelInfo> level in areaManager.m_LevelInfoByDescriptor)
			{
				m_AllLevelInfosByDescriptor.Add(level.Key, level.Value);
			}
		}

		m_CurrentAreaManager = m_AreaManagers[0];
	}
	#endregion Awake Functions

	#region Slots and Start
	public void InitMapManager()
	{
		foreach (AreaManager areaManager in m_AreaManagers)
		{
			areaManager.LoadLevelInfos();
		}

		m_CurrentAreaManager = GetAreaManagerOfType(LoadAreaType(SaveTokensMap.CURRENT_MAP_SELECTED));
	}

	/**
	 * New game: every level back to its first state, in the first area, with the tutorial open and not played yet
	 **/
	public void ResetMapManager()
	{
		foreach (AreaManager areaManager in m_AreaManagers)
		{
			areaManager.ResetLevelInfos();
			areaManager.LoadLevelInfos();
		}

		m_CurrentAreaManager = m_AreaManagers[0];
		m_CurrentActiveToken = null;
		m_CurrentLevelPlayed = GetTutorialLevel();
		m_CurrentLevelPlayed.m_LevelState = LevelInfo.LevelState.NOT_ANIMATED;
		m_CurrentAreaManager.SaveLevelInfos();
	}

	public void LoadCurrentMap()
	{
		GameManager.Instance.ChangeState(new ExplorerGameState());
	}

	// The tutorial's and the transitions' cutscenes are not played on unlock (ExplorerGameState): the intro is the tutorial's, then the tutorial is played
	public void LoadCutscene()
	{
		LevelDescriptor tutorial = GetTutorialLevel().LvlDescriptor;
		CutsceneManager.Instance.PlayCutscene(tutorial.m_TiedCutscene, tutorial);
	}

	// The ending is the cutscene of the area's way out, back to the map when it ends
	public void LoadCutsceneEnding()
	{
		CutsceneManager.Instance.PlayCutscene(FindLevelOfToken(m_CurrentAreaManager, TokenController.TokenNumber.TRANSITION_NEXT).LvlDescriptor.m_TiedCutscene, null);
	}
	#endregion Slots and Start

	#region Areas and Levels
	public AreaManager GetCurrentAreaManager()
	{
		return m_CurrentAreaManager;
	}

	public List<AreaManager> GetAllAreaManagers()
	{
		return m_AreaManagers;
	}

	public LevelInfo GetCurrentActiveTokenInfo()
	{
		if (m_CurrentActiveToken != null)
		{
			return m_CurrentActiveToken.m_LevelInfo;
		}
		return null;
	}

	public void SetCurrentActiveToken(TokenController.TokenNumber tokenNumber)
	{
		m_CurrentActiveToken = GetPlatformOfType(tokenNumber);
	}

	public TokenController GetPlatformOfType(TokenController.TokenNumber tokenNumber)
	{
		foreach (TokenController token in m_CurrentAreaManager.m_AreaController.m_TokensByInfo.Values)
		{
			if (token.m_TokenNumber.Equals(tokenNumber))
			{
				return token;
			}
		}
		return null;
	}

	public Vector3 GetLevelRespawnPosition(TokenController.TokenNumber tokenNumber, bool mainCharacter)
	{
		TokenController token = GetPlatformOfType(tokenNumber);
		return mainCharacter ? token.m_MainRespawnPoint.transform.position : token.m_SecondaryRespawnPoint.transform.position;
	}

	public void EnableTokenColliders(bool enable)
	{
		foreach (TokenController token in m_CurrentAreaManager.m_AreaController.m_TokensByInfo.Values)
		{
			token.collider.enabled = enable;
		}
	}

	/**
	 * The map scene is up: bind its AreaController to the current area, stand on the last visited token,
	 * play the unlock of the levels just unlocked, then show the explorer, place the characters (who react
	 * to the level just played, or play the intro after the tutorial) and check the dialogues of the level
	 * just finished (or let the map go idle)
	 **/
	public void NewAreaControllerLoaded(AreaController areaController)
	{
		m_CurrentAreaManager.AreaControllerLoaded(areaController);
		m_CurrentAreaManager.InitCurrentAreaController();
		SetCurrentActiveToken(LoadTokenNumber(SaveTokensLevels.LEVEL_LAST_VISITED));

		// a dare is done within one camera game: the next visit of a level starts its unfinished dares again
		foreach (LevelInfo level in m_CurrentAreaManager.m_AreaLevelInfos)
		{
			if (level.LvlDescriptor.m_DareListSet != null)
			{
				level.m_DareListManager.ResetIncompleteDare();
			}
		}

		foreach (KeyValuePair<LevelInfo, TokenController> token in areaController.m_TokensByInfo)
		{
			LevelInfo level = token.Key;
			if (level.m_LevelState.Equals(LevelInfo.LevelState.NOT_ANIMATED))
			{
				token.Value.m_AnimationCompleteCallback = delegate
				{
					level.m_LevelState = LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED;
					m_CurrentAreaManager.SaveLevelInfos();
				};
				token.Value.PlayActivate();
			}
			else if (!level.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
			{
				token.Value.PlayLoop();
			}
		}

		MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.SHOW_EXPLORING_GAME);
		MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_INITIAL_CHAR_POSITIONS);

		// back from a level's result screen: the characters, on its token, react to the last result
		if (MessagingManager.Instance.HasQueueItems(DefaultChannels.CAMERA_RESULT))
		{
			QueuedMessage.CameraResultMessage result = null;
			while (MessagingManager.Instance.HasQueueItems(DefaultChannels.CAMERA_RESULT))
			{
				result = (QueuedMessage.CameraResultMessage)MessagingManager.Instance.DequeueMessage(DefaultChannels.CAMERA_RESULT);
			}
			MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.WARP_CHARACTERS, new OverworldNavigationEvent(m_CurrentActiveToken));
			MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_START, new OverworldNavigationEvent(result.m_LevelPassed));
		}

		// the first entry after the tutorial plays the map's intro, once
		if (IsInTutorialLvl() && GetTutorialLevel().m_LevelState.Equals(LevelInfo.LevelState.FINISHED))
		{
			m_CurrentLevelPlayed = null;
			MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_START_SEQUENCE);
		}

		if (MessagingManager.Instance.HasQueueItems(DefaultChannels.LEVEL_FINISHED))
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES);
		}
		else
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE);
		}
	}

	public LevelInfo GetTutorialLevel()
	{
		return FindLevelOfToken(m_AreaManagers[0], TokenController.TokenNumber.TUTORIAL);
	}

	public bool IsInTutorialLvl()
	{
		return m_CurrentLevelPlayed == GetTutorialLevel();
	}

	// The photo's bonus (selfie, fireworks) counts once the selfie is unlocked
	public bool IsBonusUnlocked()
	{
		return !MaskManager.Instance.IsSelfieLocked();
	}

	public LevelInfo FindLevelByDescriptor(LevelDescriptor levelDescriptor)
	{
		return m_AllLevelInfosByDescriptor[levelDescriptor];
	}

	public AreaDescriptor.AreaType FindAreaByDescriptor(LevelDescriptor levelDescriptor)
	{
		return FindAreaManagerOfLevel(levelDescriptor).m_AreaDescriptor.m_MapType;
	}
	#endregion Areas and Levels

	#region Rules
	// The path to the level is open: the level shows on the map
	public bool CheckLevelPathRestriction(LevelInfo levelInfo)
	{
		return UnlockableManager.RequirementsMet(levelInfo.LvlDescriptor.m_PathUnlock);
	}

	// The level's own requirements are met: the level can be played
	public bool CheckLevelRestriction(LevelInfo levelInfo)
	{
		return UnlockableManager.RequirementsMet(levelInfo.LvlDescriptor);
	}

	public int GetCogsCountByArea(AreaDescriptor.AreaType areaType)
	{
		return GetAreaManagerOfType(areaType).GetAreaCogsCount();
	}

	public int GetTotalCogsDone(List<LevelInfo> levelInfos)
	{
		int cogsCounter = 0;
		foreach (LevelInfo level in levelInfos)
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

	public List<LevelInfo> PeekLevelInfosOfType(int slot, AreaDescriptor.AreaType areaType)
	{
		return GetAreaManagerOfType(areaType).PeekLevelInfos(slot);
	}
	#endregion Rules

	#region Travel
	// a fast travel, as the map's own walk, never reaches a locked level: the kids stay where they are
	public void FastTravelToDescriptorArea(LevelDescriptor levelDescriptor)
	{
		if (FindLevelByDescriptor(levelDescriptor).m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
		{
			return;
		}
		TravelToArea(FindAreaManagerOfLevel(levelDescriptor), levelDescriptor.m_TokenNumberOnScene);
	}

	public void FastTravelToDescriptorToken(LevelDescriptor levelDescriptor)
	{
		if (FindLevelByDescriptor(levelDescriptor).m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
		{
			return;
		}
		SetCurrentActiveToken(levelDescriptor.m_TokenNumberOnScene);
		MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, OverworldNavigationEvent.WARP_CHARACTERS, new OverworldNavigationEvent(m_CurrentActiveToken));
		MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.CHECK_NAVIGATION_BUTTONS);
	}

	// A new area is entered on its way back to the area left: the map starts on that token, with its ambience
	public void TravelToNextArea()
	{
		TravelToArea(GetAreaManagerOfType(m_CurrentAreaManager.m_AreaDescriptor.m_NextMap.m_MapType), TokenController.TokenNumber.TRANSITION_PREV);
	}

	public void TravelToPreviousArea()
	{
		// the first area leads nowhere back
		if (m_CurrentAreaManager.m_AreaDescriptor.m_PreviousMap != null)
		{
			TravelToArea(GetAreaManagerOfType(m_CurrentAreaManager.m_AreaDescriptor.m_PreviousMap.m_MapType), TokenController.TokenNumber.TRANSITION_NEXT);
		}
	}

	private void TravelToArea(AreaManager areaManager, TokenController.TokenNumber tokenNumber)
	{
		m_CurrentAreaManager = areaManager;
		m_CurrentActiveToken = null; // the area left keeps its token: the new map sets its own once loaded
		SaveLastVisitedToken(tokenNumber, areaManager.m_AreaDescriptor.m_MapType);
		GameManager.Instance.ChangeState(new ExplorerGameState(true)); // the new area's music
	}
	#endregion Travel

	#region Saved Places
	public void SaveLastVisitedToken(TokenController.TokenNumber tokenNumber, AreaDescriptor.AreaType areaType)
	{
		SaveManager.Instance.SaveString(SaveTokensLevels.LEVEL_LAST_VISITED, tokenNumber.ToString(), SaveManager.SaveType.SLOT);
		SaveManager.Instance.SaveString(SaveTokensMap.CURRENT_MAP_SELECTED, areaType.ToString(), SaveManager.SaveType.SLOT);
	}

	public LevelInfo GetLastVisitedLevel()
	{
		return FindLevelOfToken(m_CurrentAreaManager, LoadTokenNumber(SaveTokensLevels.LEVEL_LAST_VISITED));
	}

	public void SaveLastUnlockedToken(TokenController.TokenNumber tokenNumber, AreaDescriptor.AreaType areaType)
	{
		SaveManager.Instance.SaveString(SaveTokensLevels.LEVEL_LAST_UNLOCKED, tokenNumber.ToString(), SaveManager.SaveType.SLOT);
		SaveManager.Instance.SaveString(SaveTokensMap.LEVEL_LAST_UNLOCKED_MAP, areaType.ToString(), SaveManager.SaveType.SLOT);
	}

	public LevelInfo GetLastUnlockedLevel()
	{
		return FindLevelOfToken(GetAreaManagerOfType(LoadAreaType(SaveTokensMap.LEVEL_LAST_UNLOCKED_MAP)), LoadTokenNumber(SaveTokensLevels.LEVEL_LAST_UNLOCKED));
	}

	public AreaDescriptor GetLastUnlockedLevelArea()
	{
		return GetAreaManagerOfType(LoadAreaType(SaveTokensMap.LEVEL_LAST_UNLOCKED_MAP)).m_AreaDescriptor;
	}

	// Nothing saved yet: the game starts on the tutorial's token, as OverworldCharacterManager reads it
	private TokenController.TokenNumber LoadTokenNumber(string token)
	{
		return (TokenController.TokenNumber)Enum.Parse(typeof(TokenController.TokenNumber), SaveManager.Instance.LoadString(token, TokenController.TokenNumber.TUTORIAL.ToString(), SaveManager.SaveType.SLOT));
	}

	// Nothing saved yet: the game starts in the first area
	private AreaDescriptor.AreaType LoadAreaType(string token)
	{
		return (AreaDescriptor.AreaType)Enum.Parse(typeof(AreaDescriptor.AreaType), SaveManager.Instance.LoadString(token, m_AreaDescriptors[0].m_MapType.ToString(), SaveManager.SaveType.SLOT));
	}
	#endregion Saved Places

	#region Lookups
	private AreaManager GetAreaManagerOfType(AreaDescriptor.AreaType areaType)
	{
		return m_AreaManagers.Find(item => item.m_AreaDescriptor.m_MapType.Equals(areaType));
	}

	private AreaManager FindAreaManagerOfLevel(LevelDescriptor levelDescriptor)
	{
		return m_AreaManagers.Find(item => item.m_LevelInfoByDescriptor.ContainsKey(levelDescriptor));
	}

	private LevelInfo FindLevelOfToken(AreaManager areaManager, TokenController.TokenNumber tokenNumber)
	{
		return areaManager.m_AreaLevelInfos.Find(item => item.LvlDescriptor.m_TokenNumberOnScene.Equals(tokenNumber));
	}
	#endregion Lookups

	#region Singleton
	private static MapManager m_Instance;
	public static MapManager Instance { get { return m_Instance; } }
	#endregion Singleton
}

// Imported by MasksScreenView and OverworldCharacterManager; they hold none of their classes
namespace MapSystem
{
}

namespace AssemblyCSharp
{
}
