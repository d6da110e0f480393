/*
 * Plays a level's dialogue script one line per Next call, taking lines from the front of a copied
 * list. Each line goes to the left or right content view through DialogueView. m_SideSwitchCounter
 * and m_LastSpeaker together keep one speaker on the same side and flip sides when the speaker
 * changes. Init shows the first line, raises the dialogue audio snapshot and makes the back button
 * advance. When the list is empty, Next closes the dialogue, sends the finish events and sets the
 * snapshot intensity back to zero.
 */
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using UISystem;

public class DialogueController : UnityEngine.MonoBehaviour 
{
	public DialogueView m_DialogView;

	private List<DialogueDescriptor.Dialogue> m_DialogScript;
	private LevelDescriptor m_LevelDescriptor;

	private int  m_SideSwitchCounter;
	private DialogueContentView.Character m_LastSpeaker;

	public void Init(LevelDescriptor descriptor)
	{
		m_LevelDescriptor = descriptor;

		// RemoveAt in Next consumes this copy, so the descriptor's own script keeps every line.
		m_DialogScript = new List<DialogueDescriptor.Dialogue>(descriptor.m_Dialogues.m_DialogScript);
		
		if (m_DialogScript != null )
		{
			Next();

			var snapshotEvent = new AudioEvent(1.0f, Audio.AudioFMODEvents.Snapshot.DIALOGUE, Audio.AudioFMODEvents.Snapshot.SnapshotParameter.INTENSITY);
			MessagingManager.Instance.DispatchEvent( DefaultChannels.AUDIO, AudioEvent.SNAPSHOT, snapshotEvent );	
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed );
		}
	}

	private DialogueContentView.DialoguePosition GetDialoguePosition(DialogueContentView.Character character)
	{
		// For the same speaker, this decrement and the increment at the end of Next cancel out, so
		// the side holds. Example: Liam at 0 gives Left and the counter becomes 1; Tess at 1 gives
		// Right and it becomes 2; Tess again drops it to 1, gives Right and it goes back to 2;
		// Liam at 2 gives Left.
		if( m_SideSwitchCounter > 0 && m_LastSpeaker.Equals( m_DialogScript[0].m_Type) )
			m_SideSwitchCounter--;
		
		return (m_SideSwitchCounter % 2 == 0) ? DialogueContentView.DialoguePosition.Left : DialogueContentView.DialoguePosition.Right; 
	}

	public void OnBackPressed( SimpleEvent evt )
	{
		Next();
	}

	public void Next()
	{
		if( m_DialogScript == null )
			return;

		if ( m_DialogScript.Count > 0 )
		{
			// A line by the previous speaker is shown without hiding the views first.
			// m_LastSpeaker starts at the enum's first value, so an opening line by Liam also
			// takes this branch.
			if( m_LastSpeaker == m_DialogScript[0].m_Type )
			{
				m_DialogView.ShowDialogue (GetDialoguePosition (m_DialogScript [0].m_Type), 
				                          m_DialogScript[0].m_Expression, 
				                          m_DialogScript[0].m_Type, 
				                          m_DialogScript[0].m_Text);
			}
			else 
			{
				m_DialogView.HideDialogues();

				m_DialogView.ShowDialogue (GetDialoguePosition (m_DialogScript [0].m_Type), 
				                          m_DialogScript[0].m_Expression, 
				                          m_DialogScript[0].m_Type, 
				                          m_DialogScript[0].m_Text);
			}

			AnalyticsHelper.Instance.ScreenEvent( AnalyticsEvent.SCREEN_DIALOG, m_DialogScript [0].m_Text );
			Audio.AudioManager.Instance.PlaySfx( Audio.AudioFMODEvents.SFX.CHAT_POPUP );

			m_LastSpeaker = m_DialogScript[0].m_Type;

			m_DialogScript.RemoveAt (0);
			m_SideSwitchCounter++;
		}
		else
		{
			m_DialogView.HideDialogues();
			UISystem.UIManager.Instance.ExitDialogue();

			AnalyticsHelper.Instance.ScreenEvent( AnalyticsEvent.SCREEN_DIALOG, string.Format("{0}-Finish", m_LevelDescriptor.m_Dialogues.name ));

			if (m_LevelDescriptor.m_TokenNumberOnScene.Equals(TokenController.TokenNumber.TUTORIAL))
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.FINISH_TUTORIAL_UNLOCK_DIALOGUE);
			}
			else
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.FINISH_LEVEL_UNLOCK_DIALOGUE);
				// after a played level's dialogue the map is idle; a way out's goes on with the ending
				if (m_LevelDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_NEXT && m_LevelDescriptor.m_TokenNumberOnScene != TokenController.TokenNumber.TRANSITION_PREV)
				{
					MessagingManager.Instance.DispatchEvent(DefaultChannels.EXPLORER, TransitionEvent.OVERWORLD_ENTERED_IDLE);
				}
			}

			var snapshotEvent = new AudioEvent(0.0f, Audio.AudioFMODEvents.Snapshot.DIALOGUE, Audio.AudioFMODEvents.Snapshot.SnapshotParameter.INTENSITY);
			MessagingManager.Instance.DispatchEvent( DefaultChannels.AUDIO, AudioEvent.SNAPSHOT, snapshotEvent );	
		}
	}

	public void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent( DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, OnBackPressed );
	}
}
