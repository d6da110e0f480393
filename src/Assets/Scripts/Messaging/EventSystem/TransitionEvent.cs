/*
 * Overworld transition event carrying an optional list of LevelInfo. Its IDs cover navigation
 * buttons, level-unlock animations and dialogues, entering idle and a newly unlocked level.
 */
using System.Collections.Generic;

using Messaging;
using Messaging.EventSystem;


namespace Messaging.EventSystem
{
public class TransitionEvent : SimpleEvent 
{
	public static readonly int HIDE_NAVIGATION_BUTTONS = MessagingManager.Hash( "startcameramovementlevelunlock" );
	public static readonly int SHOW_NAVIGATION_BUTTONS = MessagingManager.Hash( "finishcameramovementlevelunlock" );
	public static readonly int START_LEVEL_UNLOCK_ANIMATION = MessagingManager.Hash( "startlevelunlockanimation" );
	public static readonly int FINISH_LEVEL_UNLOCK_ANIMATION = MessagingManager.Hash( "finishlevelunlockanimation" );
	public static readonly int CHECK_DIALOGUES = MessagingManager.Hash( "checkdialogues" );
	public static readonly int FINISH_TUTORIAL_UNLOCK_DIALOGUE = MessagingManager.Hash( "finishtutorialunlockdialogue" );
	public static readonly int FINISH_LEVEL_UNLOCK_DIALOGUE = MessagingManager.Hash( "finishlevelunlockdialogue" );
	public static readonly int OVERWORLD_ENTERED_IDLE = MessagingManager.Hash( "overworldenteredidle" );
	public static readonly int CHECK_NAVIGATION_BUTTONS = MessagingManager.Hash( "fasttravelclicked" );
	public static readonly int NEW_LEVEL_UNLOCKED = MessagingManager.Hash( "newlevelunlocked" );
	

	/// <summary>
	/// Null when the event is built with the parameterless constructor, so receivers must check it
	/// before reading.
	/// </summary>
	public List<LevelInfo> m_LevelInfo;
	
	public TransitionEvent() {}
	/// <summary>
	/// Keeps the caller's list reference rather than a copy, so later changes to that list show
	/// through the event.
	/// </summary>
	public TransitionEvent( List<LevelInfo> levelInfo )
	{
		m_LevelInfo = levelInfo;
	}
}
}
