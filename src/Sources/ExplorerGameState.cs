/*
 * Game state for the overworld map. Enter first records the last unlocked level. It then turns
 * LOCKED levels of the current area whose requirements are now met into NOT_ANIMATED and queues
 * their tied cutscenes. If a cutscene was queued, it plays the first one and does nothing more.
 * Otherwise it loads the area scene, sets music and audio, preloads screens, and refreshes masks
 * and lore. When loading ends, OnFinishLoad sends ENTER_STATE and then LATE_ENTER_STATE; the
 * second runs OnPostLevelLoaded, which clears the static firstTime flag. Exit undoes the listener,
 * sound, screen and sleep changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Messaging;
using FindingMonstersSaveManager;
using Audio;

using Loading;
using AchievementEventSystem;

namespace OverGame
{
	public class ExplorerGameState : GenericStateMachine.State
	{
		private GameManager m_Manager = null;
		private LevelInfo   m_LastLevelVisited;
		/// <summary>
		/// Shared by all instances. It stays true until the first explorer scene finishes loading,
		/// and becomes true again in MainMenuGameState.Enter or when reset is passed as true.
		/// </summary>
		public static bool  firstTime = true;

		public ExplorerGameState(bool reset = false)
        {
			// The OR can only set the flag, never clear it, so new ExplorerGameState(false) leaves
			// it as it was.
			firstTime |= reset;
		}

		public LevelInfo GetLastLevelVisited()
		{
			return m_LastLevelVisited;
		}
		
		public override void Enter(GenericStateMachine.GameEntity entity)
		{
			m_Manager = (GameManager)entity;
			// Registered before any scene load so that the LATE_ENTER_STATE sent from OnFinishLoad
			// reaches OnPostLevelLoaded; Exit removes it.
			MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, EventSystem.SimpleEvent.LATE_ENTER_STATE, OnPostLevelLoaded );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, EventSystem.UIEvent.SHOW_LOADING_SCREEN );

			// Cleared so the list holds only the levels unlocked during this entry.
			MapManager.Instance.m_UnlockedCutscenes.Clear();
		
			// Runs before the unlock loop, so levels that are still LOCKED here are not
			// considered, including the ones the loop is about to unlock.
			SaveLastUnlockedLevel();
			
			// loop for levelState Locked to check if now they can be displayed
			foreach(LevelInfo levelInfo in MapManager.Instance.GetCurrentAreaManager().m_AreaLevelInfos)
			{
				if (levelInfo.m_LevelState.Equals(LevelInfo.LevelState.LOCKED))
				{
					// A LOCKED level whose requirements now pass becomes NOT_ANIMATED. It is
					// queued only if it has a tied cutscene and its token is not a tutorial or
					// transition one, so an unlocked TUTORIAL level is never queued.
					if (UnlockableManager.RequirementsMet(levelInfo.LvlDescriptor))
					{
						levelInfo.m_LevelState = LevelInfo.LevelState.NOT_ANIMATED;
						// queue unlocked cutscenes from levels
						if (levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL &&
							levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_NEXT &&
							levelInfo.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_PREV &&
							levelInfo.LvlDescriptor.m_TiedCutscene != null )
						{
							MapManager.Instance.m_UnlockedCutscenes.Add(levelInfo);
						}
					}
				}
			}

			if (MapManager.Instance.m_UnlockedCutscenes.Count > 0)
			{
				// Only the first queued cutscene is played, with no callback. The map scene is not
				// loaded in this branch, so OnFinishLoad and OnPostLevelLoaded do not run from
				// this Enter.
				CutsceneManager.Instance.PlayCutscene(  MapManager.Instance.m_UnlockedCutscenes[0].LvlDescriptor.m_TiedCutscene, null );
			}
			else
			{
				// OnFinishLoad runs once the area scene has loaded.
				m_Manager.LoadLevelCallback(MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_MapSceneName, OnFinishLoad);

				// On the first entry the last visited level is not restored.
				if (firstTime == false && MapManager.Instance.GetLastVisitedLevel() != null )
				{
					m_LastLevelVisited = MapManager.Instance.GetLastVisitedLevel();
				}

				// Music for explorer scene
				SetExplorerMusic();

				// Exit unloads these same two screens.
				UISystem.UIManager.Instance.PreloadScreens( 
				                                           UISystem.UIManager.UIView.ENCYCLOPEDIA_UI,
				                                           UISystem.UIManager.UIView.DIALOGUE_UI);

				FindingMonstersSaveManager.SaveManager.Instance.UpdateTimePlayed();
				LevelInfo levelInfo = MapManager.Instance.GetCurrentActiveTokenInfo();
				// Audio parameters are set now and set again by OnPostLevelLoaded after the scene
				// has loaded.
				CheckForCurrentActiveTokenToPlayMusic(levelInfo);

				MaskManager.Instance.LoadMaskInfos();

				LoreManager.Instance.CheckLoreUnlock();

				MessagingManager.Instance.ClearChannel( DefaultChannels.TRAVERSE );
			}

			// Set in both branches; Exit restores the system setting.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
	    }

		private void SetExplorerMusic()
		{
			AreaManager areaManager = MapManager.Instance.GetCurrentAreaManager();

			// Area music starts only on the first entry; on later entries this method leaves music
			// unchanged.
			if ( firstTime == true )
			{
				AudioManager.Instance.PlayMusic( areaManager.m_AreaDescriptor.m_MusicAssetName );
			}
		}

		public void OnPostLevelLoaded(EventSystem.SimpleEvent evt)
		{
			ResolveAudioForExplorerState();
			// Cleared after the first loaded scene, so later entries skip the area music and
			// restore the last visited level.
			firstTime = false;
		}

		private void ResolveAudioForExplorerState()
		{
			AreaManager areaManager = MapManager.Instance.GetCurrentAreaManager();

			// A null area manager or active token leaves all audio parameters unchanged.
			if (areaManager != null)
			{
				LevelInfo levelInfo = MapManager.Instance.GetCurrentActiveTokenInfo();

				if (levelInfo != null)
				{
					CheckForCurrentActiveTokenToPlayMusic(levelInfo);
				}
			}
		}

		/// <summary>
		/// Applies the explorer audio infos as MP3 and the ambience infos as SFX. The ambience loop
		/// is inside the check on the explorer list, so a level with ambience entries but no
		/// explorer entries gets neither. For example, two explorer entries and one ambience entry
		/// give three SetAudioParameters calls.
		/// </summary>
		private void CheckForCurrentActiveTokenToPlayMusic(LevelInfo l_xLevelInfo)
		{
			if (l_xLevelInfo != null)
			{
				if (l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor != null && 
					l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos.Length > 0)
				{
					for (int i = 0; i < l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos.Length; i++)
					{
						LevelAudioInfo l_xLevelAudioInfo = l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor.m_LevelAudioExplorerInfos[i];
						AudioManager.Instance.SetAudioParameters(l_xLevelAudioInfo, Audio.AudioManager.AudioType.MP3);
					}

					for (int i = 0; i < l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor.m_AmbienceAudioExplorerInfos.Length; i++)
					{
						LevelAudioInfo l_xAmbienceAudioInfo = l_xLevelInfo.LvlDescriptor.m_LevelAudioInfoDescriptor.m_AmbienceAudioExplorerInfos[i];
						AudioManager.Instance.SetAudioParameters(l_xAmbienceAudioInfo, Audio.AudioManager.AudioType.SFX);
					}
				}
			}
		}

		private void OnFinishLoad()
		{
			// Sent in this order; the late event triggers OnPostLevelLoaded.
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, EventSystem.SimpleEvent.ENTER_STATE, new EventSystem.SimpleEvent() );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, EventSystem.SimpleEvent.LATE_ENTER_STATE, new EventSystem.SimpleEvent() );	
            // The audio listener follows the overworld camera until Exit moves it back under
            // AudioManager.
            AudioManager.Instance.ChangeAudioListenerParent( CameraControllerOverworld.instance.m_AudioListenerHolder.transform );
            AudioManager.Instance.PlayAllCurrentAudioEnvironmentSounds(); 
		}

		/// <summary>
		/// Walks every area and level in list order. It keeps the last level that is NOT_ANIMATED
		/// or ANIMATED_AND_NOT_PLAYED, passes both MapManager restriction checks, and has no
		/// tutorial or transition token. Later matches overwrite earlier ones: a qualifying forest
		/// level followed by a qualifying ice level saves the ice token with ICE. With no match
		/// both values stay NONE and nothing is saved.
		/// </summary>
		public void SaveLastUnlockedLevel()
		{
			TokenController.TokenNumber l_xLastUnlockedToken = TokenController.TokenNumber.NONE;
			AreaDescriptor.AreaType		l_xLastUnlockedArea	 = AreaDescriptor.AreaType.NONE;			

			List<AreaManager> l_xAreaManagers = MapManager.Instance.GetAllAreaManagers();
			
			foreach(AreaManager l_xAreaInList in l_xAreaManagers)
			{
				foreach(LevelInfo l_xTokenInList in l_xAreaInList.m_AreaLevelInfos)
				{
					// Only test the path on allowed statuses
					if (l_xTokenInList.m_LevelState != LevelInfo.LevelState.NOT_ANIMATED &&
					    l_xTokenInList.m_LevelState != LevelInfo.LevelState.ANIMATED_AND_NOT_PLAYED)
					{
						continue;
					}

					if (MapManager.Instance.CheckLevelPathRestriction(l_xTokenInList) && 
					    MapManager.Instance.CheckLevelRestriction(l_xTokenInList) &&
					    l_xTokenInList.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TUTORIAL 			&&
					    l_xTokenInList.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_NEXT 	&&
					    l_xTokenInList.LvlDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_PREV)
					{
						l_xLastUnlockedToken = l_xTokenInList.LvlDescriptor.m_TokenNumberOnScene;
						l_xLastUnlockedArea  = l_xAreaInList.m_AreaDescriptor.m_MapType;
					}	
				}
			}

			if ( !l_xLastUnlockedToken.Equals(TokenController.TokenNumber.NONE) )
			{
				MapManager.Instance.SaveLastUnlockedToken(l_xLastUnlockedToken, l_xLastUnlockedArea);
			}
		}

		public override void Update(GenericStateMachine.GameEntity entity)
		{
		}

		public override void Exit(GenericStateMachine.GameEntity entity)
		{
			// EXIT_STATE goes out before the handler is removed and the audio is torn down.
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, EventSystem.SimpleEvent.EXIT_STATE, new EventSystem.SimpleEvent() );
			MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, EventSystem.SimpleEvent.LATE_ENTER_STATE, OnPostLevelLoaded );
			UISystem.UIManager.Instance.UnloadScreens( UISystem.UIManager.UIView.ENCYCLOPEDIA_UI, 
														UISystem.UIManager.UIView.DIALOGUE_UI);

			// Stop ambience
			AudioManager.Instance.StopAmbience( FMOD.Studio.STOP_MODE.ALLOWFADEOUT );
            AudioManager.Instance.DestroyAllCurrentAudioEnvironmentSounds();
            AudioManager.Instance.ChangeAudioListenerParent( AudioManager.Instance.transform ); 
            // Undoes the NeverSleep setting applied in Enter.
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
