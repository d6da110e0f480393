/*
 * Encyclopedia event with an optional LevelInfo; the parameterless constructor leaves m_LevelInfo
 * null.
 */
using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// SimpleEvent event;
	/// </summary>
	public class EncyclopediaEvent : SimpleEvent 
	{
		public static readonly int SHOW_POPUP_MONSTER = MessagingManager.Hash( "showpopupmonster" );
		public static readonly int ON_ENCYCLOPEDIA_SHOW = MessagingManager.Hash( "onencyclopediaclose" );
		
		public LevelInfo m_LevelInfo;

		public EncyclopediaEvent() {}
		public EncyclopediaEvent( LevelInfo levelInfo )
		{
			m_LevelInfo = levelInfo;
		}
	}
}
