/*
 * Holds the overworld characters and forwards explorer-channel navigation events to them. Awake
 * reads the saved character selection to decide which character is main, subscribes five handlers
 * and publishes the static instance. The handlers place, warp, move, celebrate or script the
 * characters. Main and secondary are found by the m_MainCharacter flag rather than by list
 * position, so Awake must set that flag before any handler runs. OnDestroy removes the same five
 * subscriptions.
 */
using UnityEngine;
using GenericStateMachine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using AssemblyCSharp;

public class OverworldCharacterManager : MonoBehaviour
{
	/// <summary>
	/// Values are cast from the saved integer, so a stored 0 means BOY and 2 means SPINDLE.
	/// </summary>
	public enum CharacterType
	{
		BOY,
		GIRL,
		SPINDLE
	}
	
	public List<OverworldCharacterController> m_Characters;
	public Transform m_RootGlobalAnimReference;
	
	/// <summary>
	/// Assigned at the end of Awake, so it holds whichever manager ran Awake last.
	/// </summary>
	public static OverworldCharacterManager instance;

	public void Awake()
	{
		// LoadInt falls back to 0 when no selection is saved, so the default main character is
		// BOY.
		CharacterType mainChar = (CharacterType) FindingMonstersSaveManager.SaveManager.Instance.LoadInt( "CharacterSelected", 0, FindingMonstersSaveManager.SaveManager.SaveType.SLOT );
		// Find returns null when no character has the selected type, and setting the flag then
		// throws.
		m_Characters.Find( Item=>Item.m_CharacterType == mainChar ).m_MainCharacter = true;
		// Only the first character in list order with a different type is explicitly made
		// secondary. Any further characters keep their serialized flag.
		m_Characters.Find( Item=>Item.m_CharacterType != mainChar ).m_MainCharacter = false;
		
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_START, CelebrationAnimationStart );
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.WARP_CHARACTERS, WarpCharacters );
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.MOVE_TOKEN_BUTTON_PRESSED, MoveToTokenButtonPressed );
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_INITIAL_CHAR_POSITIONS, SetInitialCharactersPosition );
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_SCRIPTED_CHAR_STATE, SetScriptedCharacterState );
		
		instance = this;
	}
	
	public void CelebrationAnimationStart( SimpleEvent evt )
	{
		// The as-cast yields null for other event types, so those events are ignored.
		OverworldNavigationEvent navEvt = evt as OverworldNavigationEvent;
		if( navEvt != null )
		{
			foreach( OverworldCharacterController character in m_Characters )
			{
				// Inactive characters are skipped, so only the characters shown in the scene
				// celebrate.
				if( character.gameObject.activeInHierarchy )
				{
					character.Celebrate( navEvt.m_WonGame );
				}
			}
		}
	}
	
	public void SetInitialCharactersPosition( SimpleEvent evt )
	{
		// TUTORIAL is used when no level has been saved yet.
		string lastLevel = FindingMonstersSaveManager.SaveManager.Instance.LoadString( "LevelLastVisited", TokenController.TokenNumber.TUTORIAL.ToString(), FindingMonstersSaveManager.SaveManager.SaveType.SLOT );
		
		// Enum.Parse throws ArgumentException when the saved string is not a TokenNumber name.
		TokenController.TokenNumber tokenNumber = ( TokenController.TokenNumber )System.Enum.Parse( typeof( TokenController.TokenNumber ), lastLevel );
		
		Vector3 main = Vector3.zero;
		Vector3 second = Vector3.zero;
		
		// NONE means there is no token to respawn at, so the area's own start transforms are used.
		// Any other token asks MapManager for respawn points, with true selecting the main
		// character's point.
		if( tokenNumber == TokenController.TokenNumber.NONE )
		{
			main = MapManager.Instance.GetCurrentAreaManager().m_AreaController.m_MainCharacterStartPosition.position;
			second = MapManager.Instance.GetCurrentAreaManager().m_AreaController.m_SecondCharacterStartPosition.position;
		}
		else
		{
			main = MapManager.Instance.GetLevelRespawnPosition( tokenNumber, true );
			second = MapManager.Instance.GetLevelRespawnPosition( tokenNumber, false );
		}
	
		GetMainCharacter().transform.position = main;
		// Setting the transform alone does not move the character's navigation; WarpToTarget is
		// called with the same point as well.
		GetMainCharacter().WarpToTarget( main );
		
		GetSecondaryCharacter().transform.position = second;
		GetSecondaryCharacter().WarpToTarget( second );
		
		// The default camera is created only after both characters are placed, so it starts from
		// their final positions.
		CameraControllerOverworld.instance.CreateCameraDefault(); 
	}
	
	public void SetScriptedCharacterState( SimpleEvent evt )
	{
		foreach( OverworldCharacterController character in m_Characters )
		{
			// Every character is activated first, including any that were hidden. The scripted
			// state later deactivates SPINDLE when the intro ends.
			character.gameObject.SetActive( true );
			character.SetState( new OverworldCharacterStateScripted() );
		}
	}
	
	public void WarpCharacters( SimpleEvent evt )
	{
		OverworldNavigationEvent navEvt = evt as OverworldNavigationEvent;
		if( navEvt != null )
		{
			// Each character first jumps to its own respawn point on the token and then receives
			// the move call for the same token.
			GetMainCharacter().WarpToTarget( navEvt.m_TokenController.m_MainRespawnPoint.transform.position );
			GetMainCharacter().MoveCharacterToRespawnPosition( navEvt.m_TokenController );
			
			GetSecondaryCharacter().WarpToTarget( navEvt.m_TokenController.m_SecondaryRespawnPoint.transform.position );
			GetSecondaryCharacter().MoveCharacterToRespawnPosition( navEvt.m_TokenController );
		}
	}
	
	void MoveToTokenButtonPressed( SimpleEvent evt )
	{
		// This is a direct cast, unlike the as-casts in the other handlers, so any other event
		// type throws InvalidCastException.
		OverworldNavigationEvent evtNav = (OverworldNavigationEvent)evt;
		foreach( OverworldCharacterController character in m_Characters )
		{
			if( character.gameObject.activeInHierarchy )
			{
				character.GoToNewToken( evtNav.m_TokenController );
			}
		}
	}
	
	public OverworldCharacterController GetMainCharacter()
	{
		// Returns the first flagged character, or null if none is flagged.
		return m_Characters.Find( Item=>Item.m_MainCharacter==true );
	}

	public OverworldCharacterController GetSecondaryCharacter()
	{
		// Returns the first unflagged character, or null if every character is flagged as main.
		return m_Characters.Find( Item=>Item.m_MainCharacter == false );
	}
	
	public Vector3 GetRootGlobalAnimPosition()
	{
		// Falls back to the world origin when no reference transform is assigned.
		return m_RootGlobalAnimReference != null ? m_RootGlobalAnimReference.position : Vector3.zero;
	}

	void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.MOVE_TOKEN_BUTTON_PRESSED, MoveToTokenButtonPressed );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.CELEBRATION_ANIMATION_START, CelebrationAnimationStart );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.WARP_CHARACTERS, WarpCharacters );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_INITIAL_CHAR_POSITIONS, SetInitialCharactersPosition );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_SCRIPTED_CHAR_STATE, SetScriptedCharacterState );
	}
	
}
