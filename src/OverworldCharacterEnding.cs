/*
 * Plays the scripted end-of-game sequence on the rug, boy, girl and spindle Animation components,
 * advanced by messages and Invoke timers. Awake registers all clips by name and listens for the
 * end-sequence message. PlayGameEndScript then starts the first clips and the first camera, and 2
 * s later asks for dialogue checks. When the unlock dialogue finishes, the second camera starts,
 * and 2 s later the portal and the second clips play. After 14 s more, the ending cutscene loads.
 * Entering the main menu state cancels any pending Invoke step.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using Audio;


public class OverworldCharacterEnding : MonoBehaviour {

	public LevelDescriptor m_LastLevelDescriptor;
	public Animator m_PortalAnimator;

	[Header("Rug Animations")]
	public Animation m_RugAnimController;
	/// <summary>
	/// Index 0 is the first stage and index 1 the final stage; boy, girl and spindle need two clips
	/// each, the rug at least one.
	/// </summary>
	public AnimationClip[] m_RugAnimations;
	[Header("Boy Animations")]
	public Animation m_BoyAnimController;
	public AnimationClip[] m_BoyAnimations;
	[Header("Girl Animations")]
	public Animation m_GirlAnimController;
	public AnimationClip[] m_GirlAnimations;
	[Header("Spindle Animations")]
	public Animation m_SpindleAnimController;
	public AnimationClip[] m_SpindleAnimations;
	[Header("Cameras")]
	public List<CameraTrigger> m_CameraTrigger;


	void Awake()
	{
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_END_SEQUENCE, PlayGameEndScript );

		foreach (AnimationClip anim in m_RugAnimations)
		{
			// Each clip is registered under its own name so later Play calls by clip name find it.
			m_RugAnimController.AddClip( anim, anim.name );
		}
		foreach (AnimationClip anim in m_BoyAnimations)
		{
			m_BoyAnimController.AddClip( anim, anim.name );
		}
		foreach (AnimationClip anim in m_GirlAnimations)
		{
			m_GirlAnimController.AddClip( anim, anim.name );
		}
		foreach (AnimationClip anim in m_SpindleAnimations)
		{
			m_SpindleAnimController.AddClip( anim, anim.name );
		}

		MessagingManager.Instance.RegisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, CancelInvokes );
	}


	void PlayGameEndScript(SimpleEvent evt)
	{
		// Requires a TokenController on the same GameObject.
		GetComponent<TokenController>().m_IsRug = false;
		// Registered only once the end sequence begins, so a dialogue finish before that is not
		// handled here.
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, TransitionEvent.FINISH_LEVEL_UNLOCK_DIALOGUE, FinishLevelUnlockDialogue );
		PlayAnimation1();
	}

	private void PlayAnimation1()
	{
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_SCRIPTED_CHAR_STATE, null );
		m_BoyAnimController.gameObject.SetActive( true );
		// Stop rewinds the legacy Animation, so the Play below starts the clip from its beginning.
		m_BoyAnimController.Stop();
		m_BoyAnimController.Play( m_BoyAnimations[0].name );
        m_GirlAnimController.gameObject.SetActive( true );
		m_GirlAnimController.Stop();
		m_GirlAnimController.Play( m_GirlAnimations[0].name );
        m_SpindleAnimController.gameObject.SetActive( true );
		m_SpindleAnimController.Stop();
		m_SpindleAnimController.Play( m_SpindleAnimations[0].name );
        m_CameraTrigger[0].Init( null );
		// Invoke and CancelInvokes locate steps by method name string, so renaming a step method
		// breaks the chain and its cancellation.
		Invoke( "PlayAnimation2", 2f );
	}

	private void PlayAnimation2()
	{
		// The sequence goes on only when FINISH_LEVEL_UNLOCK_DIALOGUE arrives in
		// FinishLevelUnlockDialogue.
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES, null ); 
	}

	void FinishLevelUnlockDialogue(SimpleEvent evt)
	{
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TransitionEvent.HIDE_NAVIGATION_BUTTONS, null );
		IntroSequenceFinal();
	}

	void IntroSequenceFinal()
	{
		m_CameraTrigger[1].Init( null );
		Invoke( "IntroSequenceFinal2", 2f );
	}

	void IntroSequenceFinal2()
	{
		// The trigger name must match a parameter on the portal's Animator.
		m_PortalAnimator.SetTrigger( "PortalTrigger" );
		m_RugAnimController.Play( m_RugAnimations[0].name );
		m_BoyAnimController.Play( m_BoyAnimations[1].name );
		m_GirlAnimController.Play( m_GirlAnimations[1].name );
		m_SpindleAnimController.Play( m_SpindleAnimations[1].name );
		Invoke( "IntroSequenceFinal3", 14f );
	}

	void IntroSequenceFinal3()
	{
		PlayLastCutscene();
	}

	/// <summary>
	/// Only pending Invoke steps stop here; the message handlers stay registered until OnDestroy.
	/// </summary>
	void CancelInvokes(SimpleEvent evt)
	{
		CancelInvoke( "PlayAnimation1" );
		CancelInvoke( "PlayAnimation2" );
		CancelInvoke( "IntroSequenceFinal" );
		CancelInvoke( "IntroSequenceFinal2" );
		CancelInvoke( "IntroSequenceFinal3" );
	}

	public void PlayLastCutscene()
	{
		MapManager.Instance.LoadCutsceneEnding();		
	}


	void OnDestroy()
	{
		StopCoroutine( "IntroSequenceFinal" );
		StopCoroutine( "EndSequence" ); 
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_END_SEQUENCE, PlayGameEndScript );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, TransitionEvent.FINISH_LEVEL_UNLOCK_DIALOGUE, FinishLevelUnlockDialogue );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, CancelInvokes );
	}
}
