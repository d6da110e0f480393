/*
 * Royale-mode event holding collectible counts. The one-int constructor sets only the total, and
 * the two-int constructor sets the player and monster counts.
 */
using Messaging;

namespace Messaging.EventSystem
{
	public class GameModeRoyaleEvent : SimpleEvent 
	{
		public static readonly int SETUP = MessagingManager.Hash( "gamemoderoyalesetup" );
		public static readonly int UPDATE = MessagingManager.Hash( "gamemoderoyaleupdate" );
		
		public int m_TotalCollectibleItems;
		public int m_PlayerCollectibleItems;
		public int m_MonsterCollectibleItems;

		public GameModeRoyaleEvent( int totalCollectibleItems )
		{
			m_TotalCollectibleItems = totalCollectibleItems;
		}

		/// <summary>
		/// Leaves m_TotalCollectibleItems at 0; for example, (3, 5) records 3 for the player and 5
		/// for the monster.
		/// </summary>
		public GameModeRoyaleEvent( int playerCollectibleItems, int monsterCollectibleItems )
		{
			m_PlayerCollectibleItems = playerCollectibleItems;
			m_MonsterCollectibleItems = monsterCollectibleItems;
		}

	}
}
