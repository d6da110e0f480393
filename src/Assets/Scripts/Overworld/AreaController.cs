/*
 * Binds level data to the tokens placed in the scene and reports this area to the map manager.
 * Awake subscribes to the explorer ENTER_STATE event and creates both collections. Init then pairs
 * each LevelInfo with the scene TokenController that has the same token number. When the event
 * fires, LevelLoaded hands this controller to MapManager, and OnDestroy removes the subscription.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using System;
using System.Collections.Generic;

public class AreaController : MonoBehaviour
{
	public AreaDescriptor.AreaType m_MapType;
	
	public Transform m_MainCharacterStartPosition;
	public Transform m_SecondCharacterStartPosition;
	
	private List<TokenController> m_TokenControllers;
	public Dictionary<LevelInfo,TokenController> m_TokensByInfo; 
	
	void Awake()
	{
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, SimpleEvent.ENTER_STATE, LevelLoaded );
		
		m_TokenControllers = new List<TokenController>();
		m_TokensByInfo = new Dictionary<LevelInfo, TokenController>();
	}
	
	public void Init( List<LevelInfo> levels )
	{
		List<TokenController> auxTokens = new List<TokenController>( FindObjectsOfType<TokenController>() );
		
		foreach( LevelInfo level in levels )
		{
			// Find returns the first token whose number matches. A level with no matching token in
			// the scene is skipped and stays out of both collections.
			TokenController tokenController = auxTokens.Find( delegate (TokenController item){ return item.m_TokenNumber.Equals( level.LvlDescriptor.m_TokenNumberOnScene ); } );
			if( tokenController != null )
			{
				tokenController.InitTokenController( level );
				m_TokenControllers.Add( tokenController );
				// The collections are not cleared in Init, so calling it again with a LevelInfo
				// that was already added makes Dictionary.Add throw.
				m_TokensByInfo.Add( level, tokenController );
			}
		}
	}
	
	private void LevelLoaded( SimpleEvent evt )
	{
		MapManager.Instance.NewAreaControllerLoaded( this );
	}
	
	private void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, SimpleEvent.ENTER_STATE, LevelLoaded );
	}
	
}
