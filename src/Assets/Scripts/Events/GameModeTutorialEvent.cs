/*
 * Payload-free tutorial event that supplies hashed IDs for setup, the popups, the picture UI and
 * hiding popups; its constructor stores nothing.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class GameModeTutorialEvent : SimpleEvent 
	{
		public static readonly int SETUP = MessagingManager.Hash( "gamemodetutorialsetup" );
		public static readonly int SHOW_LOOK_TO_MONSTER_POPUP = MessagingManager.Hash( "showlooktomonsterpopup" );
		public static readonly int SHOW_TAP_MONSTER_POPUP = MessagingManager.Hash( "showtapmonsterpopup" );
		public static readonly int SHOW_TAKE_PICTURE_POPUP = MessagingManager.Hash( "showtakepicturepopup" );
		public static readonly int SHOW_TAKE_PICTURE_UI = MessagingManager.Hash( "showtakepictureui" );
		/// <summary>
		/// Hashed from the plain string "showui", so any other constant hashed from that string
		/// gets the same ID.
		/// </summary>
		public static readonly int SHOW_UI = MessagingManager.Hash( "showui" );
		public static readonly int HIDE_POPUP = MessagingManager.Hash( "hidepopup" );
	
		public GameModeTutorialEvent(){}
	}
}
