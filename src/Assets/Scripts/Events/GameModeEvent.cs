/*
 * Game-mode event whose payload is either a GameResult or an AIStateDescriptor; each is set by its
 * own constructor and the other stays null.
 */
using Messaging;
using CameraGame;

namespace Messaging.EventSystem
{
	public class GameModeEvent : SimpleEvent 
	{
		/// <summary>
		/// Built from the same "updatefilmcount" string as UICameraEvent.UPDATE_FILM_COUNT.
		/// </summary>
		public static readonly int UPDATE_FILME_COUNT = MessagingManager.Hash( "updatefilmcount" );
		public static readonly int ALL_RULES_ACCOMPLISHED = MessagingManager.Hash( "allrulesaccomplished" );
		public static readonly int PLAYER_OBJECT_COLLECTED = MessagingManager.Hash( "playerobjectcollected" );
		public static readonly int MONSTER_OBJECT_COLLECTED = MessagingManager.Hash( "monsterobjectcollected" );
		public static readonly int PHOTO_TAKEN_RESULT = MessagingManager.Hash( "phototakenresult" );
		public static readonly int MATCH_ANIMATION = MessagingManager.Hash( "matchanimation" );
	
		public GameResult m_Result;
		public AIStateDescriptor m_MonsterAnimation;

		public GameModeEvent( GameResult result )
		{
			m_Result = result;
		}
		/// <summary>
		/// Sets only the descriptor, so m_Result stays null for events built here.
		/// </summary>
		public GameModeEvent( AIStateDescriptor monsterAnimation  )
		{
			m_MonsterAnimation = monsterAnimation;
		}
		
	}
}
