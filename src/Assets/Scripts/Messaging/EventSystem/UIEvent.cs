/*
 * General UI event covering the logo, exploring, camera game, result, tutorial, loading, start and
 * ending screens. It also covers round screens, countdowns, mask selection, social status and rate
 * or share prompts. Its single payload is a MaskUnlockableInfo, which the parameterless
 * constructor leaves null.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class UIEvent : SimpleEvent 
	{
		public static readonly int SHOW_LOGO_SCREEN = MessagingManager.Hash( "showlogoscreen" );
		public static readonly int SHOW_EXPLORING_GAME = MessagingManager.Hash( "showexploringgame" );
		public static readonly int SHOW_CAMERA_GAME_SCREEN = MessagingManager.Hash( "showcameramode" );
		public static readonly int SHOW_CAMERA_GAME_PHOTO_RESULT = MessagingManager.Hash( "showcameraresult" );
		public static readonly int SHOW_CAMERA_TUTORIAL = MessagingManager.Hash( "showcameratutorial" );
		/// <summary>
		/// Hashed from "showsplashscreen", so senders must use this constant rather than a string
		/// built from its name.
		/// </summary>
		public static readonly int SHOW_LOADING_SCREEN = MessagingManager.Hash( "showsplashscreen" );
		public static readonly int SHOW_START_SCREEN = MessagingManager.Hash( "showstartscreen" );
		public static readonly int SHOW_CUTSCENE_OVERLAY = MessagingManager.Hash( "showcutsceneoverlay" );
		public static readonly int SHOW_ENDING_SCREEN = MessagingManager.Hash( "showendingscreen" );
		public static readonly int HIDE_ENDING_SCREEN = MessagingManager.Hash( "hideendingscreen" );
		/// <summary>
		/// These two are built from the same strings as UIGameMenuEvent.OPEN_GAME_MENU and
		/// HIDE_GAME_MENU.
		/// </summary>
		public static readonly int OPEN_GAME_MENU = MessagingManager.Hash( "opengamemenu" );
		public static readonly int HIDE_GAME_MENU = MessagingManager.Hash( "hidegamemenu" );
		/// <summary>
		/// The round-screen IDs are hashed from show and hide strings that differ from the constant
		/// names, so match on the constants.
		/// </summary>
		public static readonly int START_ROUND_SCREEN = MessagingManager.Hash( "showroundstartscreen" );
		public static readonly int EXIT_START_ROUND_SCREEN = MessagingManager.Hash( "hideroundstartscreen" );
		public static readonly int ENDING_ROUNDS_SCREEN = MessagingManager.Hash( "showendingroundscreen" );
		public static readonly int EXIT_END_ROUND_SCREEN = MessagingManager.Hash( "hideendingroundscreen" );
		public static readonly int COUNTDOWN_ENDED = MessagingManager.Hash( "countdownended" );
		public static readonly int COUNTDOWN_STARTED = MessagingManager.Hash( "countdownstarted" );
		public static readonly int MASK_SELECTED = MessagingManager.Hash( "maskselected" );
		public static readonly int SHOW_SOCIAL_LOADING = MessagingManager.Hash( "showsocialloading" );
		public static readonly int SHOW_SOCIAL_SUCCESS = MessagingManager.Hash( "showsocialsuccess" );
		public static readonly int SHOW_SOCIAL_FAIL = MessagingManager.Hash( "showsocialfail" );
		public static readonly int HIDE_SOCIAL_LOADING = MessagingManager.Hash( "hidesocialloading" );
		public static readonly int SHOW_RATE_ME = MessagingManager.Hash( "showrateme" );
		public static readonly int SHOW_SHARE_ME = MessagingManager.Hash( "showshareme" );
		
		public MaskUnlockableInfo m_MaskUnlockableInfo;
		
		public UIEvent() {}
		/// <summary>
		/// Stores the mask info as passed, including null.
		/// </summary>
		public UIEvent( MaskUnlockableInfo mui)
		{
			m_MaskUnlockableInfo = mui;
		}
	}
}
