/*
 * Carries the outcome of a camera shot as either a whole GameResult or a single Photo; each is set
 * by its own constructor and the other stays null.
 */
using CameraGame;
using Messaging;

namespace Messaging.EventSystem
{
	public class CameraResultEvent : SimpleEvent 
	{
		public static readonly int PHOTO_TAKEN = MessagingManager.Hash( "phototaken" );
		public static readonly int PHOTO_RESULT = MessagingManager.Hash( "photoresult" );

		public GameResult m_GameResult;
		public Photo m_Photo;
		
		public CameraResultEvent( GameResult gameResult )
		{
			m_GameResult = gameResult;
		}
		public CameraResultEvent( Photo photo )
		{
			m_Photo = photo;
		}
	}
}
