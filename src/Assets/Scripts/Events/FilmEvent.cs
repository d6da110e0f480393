/*
 * Carries a film object under one of two hashed IDs, one for capture by the player and one for
 * capture by a monster.
 */
using Messaging;

namespace Messaging.EventSystem
{
	public class FilmEvent : SimpleEvent 
	{
		public static readonly int PLAYER_CAPTURE_FILM = MessagingManager.Hash( "playercapturefruit" );
		public static readonly int MONSTER_CAPTURE_FILM = MessagingManager.Hash( "monstercapturefruit" );
		
		public InteractiveObjects.InteractiveObjectFilm m_Film;
		
		public FilmEvent( InteractiveObjects.InteractiveObjectFilm film)
		{
			m_Film = film;
		}
	}
}
