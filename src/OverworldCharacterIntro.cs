/*
 * Plays the scripted game intro on the boy, girl and spindle Animation components with three
 * camera shots. PlayGameStartScript starts an Invoke chain: first camera, then 2 s later each
 * actor plays clip 0 with clip 1 queued, 5 s later the second camera, and 3 s later a
 * level-finished message for the area's first level and a dialogue check. When the tutorial unlock
 * dialogue finishes, the IntroSequenceFinal coroutine plays clip 2 on the third camera. After 5 s
 * it hides the spindle, enables token colliders and announces completion.
 */
using UnityEngine;
using System.Collections;
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using Audio;


public class OverworldCharacterIntro : MonoBehaviour {

	[Header("Boy Animations")]
	public Animation m_BoyAnimController;
	/// <summary>
	/// Each actor needs three clips: 0 and 1 play back to back in the first stage, and 2 in the
	/// final stage.
	/// </summary>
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
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_START_SEQUENCE, PlayGameStartScript );
		// Registered from Awake, so a tutorial dialogue finish is handled whenever it arrives.
		MessagingManager.Instance.RegisterEvent( DefaultChannels.EXPLORER, TransitionEvent.FINISH_TUTORIAL_UNLOCK_DIALOGUE, FinishTutorialUnlockDialogue );
		MessagingManager.Instance.RegisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, CancelInvokes );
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
	}


	void PlayGameStartScript(SimpleEvent evt)
	{
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_SCRIPTED_CHAR_STATE, null );
		m_CameraTrigger[0].Init( null );
		// The step is named by string, and CancelInvokes cancels it by the same name.
		Invoke( "PlayAnimation1", 2f );
	}

	private void PlayAnimation1()
	{
		m_BoyAnimController.gameObject.SetActive( true );
		// Stop rewinds each actor so clip 0 starts from its first frame.
		m_BoyAnimController.Stop();
		m_BoyAnimController.Play( m_BoyAnimations[0].name );
		// PlayQueued starts clip 1 when clip 0 ends, so no extra timer is needed between them.
		m_BoyAnimController.PlayQueued( m_BoyAnimations[1].name );
		m_GirlAnimController.gameObject.SetActive( true );
		m_GirlAnimController.Stop();
		m_GirlAnimController.Play( m_GirlAnimations[0].name );
		m_GirlAnimController.PlayQueued( m_GirlAnimations[1].name );
		m_SpindleAnimController.gameObject.SetActive( true );
		m_SpindleAnimController.Stop();
		m_SpindleAnimController.Play( m_SpindleAnimations[0].name );
		m_SpindleAnimController.PlayQueued( m_SpindleAnimations[1].name );
		// Five seconds after the actors start, PlayAnimation2 switches to the second camera.
		Invoke( "PlayAnimation2", 5f );
	}

	private void PlayAnimation2()
	{
		m_CameraTrigger[1].Init( null );
		Invoke( "PlayAnimation3", 3f );
	}

	private void PlayAnimation3()
	{
		// Queues a LevelFinishedMessage for the current area's first level, so m_AreaLevelInfos
		// must have at least one entry.
		MessagingManager.Instance.QueueMessage( DefaultChannels.LEVEL_FINISHED,
													  new QueuedMessage.LevelFinishedMessage(
															  MapManager.Instance.GetCurrentAreaManager().m_AreaLevelInfos[0].LvlDescriptor
														  )
													  );
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES, null );
	}

	/// <summary>
	/// The same steps and timings as the chain from PlayGameStartScript to PlayAnimation3, written
	/// as one coroutine.
	/// </summary>
	IEnumerator IntroSequence()
	{
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, OverworldNavigationEvent.SET_SCRIPTED_CHAR_STATE, null );
		m_CameraTrigger[0].Init( null );
		yield return new WaitForSeconds( 2f );
		m_BoyAnimController.gameObject.SetActive( true );
		m_BoyAnimController.Stop();
		m_BoyAnimController.Play( m_BoyAnimations[0].name );
		m_BoyAnimController.PlayQueued( m_BoyAnimations[1].name );
		m_GirlAnimController.gameObject.SetActive( true );
		m_GirlAnimController.Stop();
		m_GirlAnimController.Play( m_GirlAnimations[0].name );
		m_GirlAnimController.PlayQueued( m_GirlAnimations[1].name );
		m_SpindleAnimController.gameObject.SetActive( true );
		m_SpindleAnimController.Stop();
		m_SpindleAnimController.Play( m_SpindleAnimations[0].name );
		m_SpindleAnimController.PlayQueued( m_SpindleAnimations[1].name );
		yield return new WaitForSeconds( 5f );
		m_CameraTrigger[1].Init( null );
		yield return new WaitForSeconds( 3f );
		MessagingManager.Instance.QueueMessage( DefaultChannels.LEVEL_FINISHED,
																  new QueuedMessage.LevelFinishedMessage(
																		  MapManager.Instance.GetCurrentAreaManager().m_AreaLevelInfos[0].LvlDescriptor
																	  )
																  );
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TransitionEvent.CHECK_DIALOGUES, null ); 
    }

	void FinishTutorialUnlockDialogue(SimpleEvent evt)
	{
		// Started from an IEnumerator, so the final stage runs as a coroutine rather than through
		// Invoke.
		StartCoroutine( IntroSequenceFinal() );
	}

	IEnumerator IntroSequenceFinal()
	{
		m_CameraTrigger[2].Init( null );
		m_BoyAnimController.Play( m_BoyAnimations[2].name );
		m_GirlAnimController.Play( m_GirlAnimations[2].name );
		m_SpindleAnimController.Play( m_SpindleAnimations[2].name );
		yield return new WaitForSeconds( 5f );
		// Only the spindle is hidden; boy and girl stay active.
		m_SpindleAnimController.gameObject.SetActive( false );
		// Token colliders come on only now, and OverworldCharacterController reacts to token
		// triggers through them.
		MapManager.Instance.EnableTokenColliders( true );
		// Both completion events are dispatched, in this order.
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.INTRO_ANIMATION_COMPLETE, null );
		MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_START_SEQUENCE_COMPLETE, null );
	}

	/// <summary>
	/// Cancels pending Invoke steps only; a running IntroSequenceFinal coroutine keeps going.
	/// </summary>
	void CancelInvokes(SimpleEvent evt)
	{
		CancelInvoke( "PlayAnimation1" );
		CancelInvoke( "PlayAnimation2" );
		CancelInvoke( "PlayAnimation3" );
		CancelInvoke( "PlayAnimation4" );
	}

	void OnDestroy()
	{
		StopCoroutine( "IntroSequenceFinal" );
		StopCoroutine( "IntroSequence" );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, ScriptedSequenceEvent.GAME_START_SEQUENCE, PlayGameStartScript );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.EXPLORER, TransitionEvent.FINISH_TUTORIAL_UNLOCK_DIALOGUE, FinishTutorialUnlockDialogue );
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, CancelInvokes );
	}
}
