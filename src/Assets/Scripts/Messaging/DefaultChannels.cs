/*
 * Gives the game's messaging channels as int ids, each hashed from its lowercase name by
 * MessagingManager.Hash, so senders and listeners meet on the same id without sharing strings. The
 * ids are static readonly and not constants, so they are set when the class is first used and
 * cannot serve as switch case labels.
 */
namespace Messaging
{
	public static class DefaultChannels
	{
		public static readonly int UI_EVENTS = MessagingManager.Hash( "uievents" );
		public static readonly int CAMERA_GAME = MessagingManager.Hash( "cameragame" );
		public static readonly int EXPLORER = MessagingManager.Hash( "explorer" );
		public static readonly int AUDIO = MessagingManager.Hash( "audio" );
		public static readonly int CAMERA_MODE_TRIGGERS = MessagingManager.Hash( "cameramodetriggers" );
		public static readonly int MONSTER_ANIMATION_EVENTS = MessagingManager.Hash( "monsteranimationevents" );
		public static readonly int GAME_MODE = MessagingManager.Hash( "gamemode" );
		public static readonly int LOCALIZATION = MessagingManager.Hash( "localization" );
		public static readonly int AI = MessagingManager.Hash( "ai" );
		public static readonly int MAIN_MENU = MessagingManager.Hash( "mainmenu" );
		public static readonly int TRAVERSE = MessagingManager.Hash( "traverse" );
		public static readonly int POPUP_CHANNEL = MessagingManager.Hash( "popupchannel" );
		/// <summary>
		/// Used as a queue: on entering the map, MapManager dispatches CHECK_DIALOGUES when it
		/// holds items and OVERWORLD_ENTERED_IDLE otherwise.
		/// </summary>
		public static readonly int LEVEL_FINISHED = MessagingManager.Hash( "levelfinished" );
		public static readonly int SNOWMAN_GAME = MessagingManager.Hash( "snowmangame" );
		public static readonly int ENCYCLOPEDIA_PREVIOUS_SCREEN = MessagingManager.Hash( "encyclopediapreviousscreen" );
		/// <summary>
		/// AnalyticsHelper dispatches HIT and SCREEN events here only while analytics is enabled.
		/// </summary>
		public static readonly int ANALYTICS = MessagingManager.Hash( "analytics" );
		public static readonly int LOGO = MessagingManager.Hash( "logo" );
		public static readonly int LOADING = MessagingManager.Hash( "loading" );
		public static readonly int INVENTORY = MessagingManager.Hash( "inventory" );
		/// <summary>
		/// Takes queued DareAchievementMessage and DareListCompletedMessage items.
		/// </summary>
		public static readonly int DARE_LIST = MessagingManager.Hash( "darelist" );
		/// <summary>
		/// Used as a queue; on entering the map, MapManager drains it and reacts only to the last
		/// result.
		/// </summary>
		public static readonly int CAMERA_RESULT = MessagingManager.Hash( "cameraresult" );
		public static readonly int ENCYCLOPEDIA = MessagingManager.Hash( "encyclopedia" );
		/// <summary>
		/// Carries AchievementEvent.ACHIEVEMENT_COMPLETE, which AchievementsManager listens to.
		/// </summary>
		public static readonly int ACHIEVEMENTS = MessagingManager.Hash( "achievements" );
	}
}
