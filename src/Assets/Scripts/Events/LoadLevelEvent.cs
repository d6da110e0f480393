/*
 * Carries the LevelInfo to load; the parameterless constructor leaves it null.
 */
using Messaging;

namespace Messaging.EventSystem
{
	public class LoadLevelEvent : SimpleEvent 
	{
		public LevelInfo m_LevelInfo;
		
		public LoadLevelEvent() {}
		public LoadLevelEvent( LevelInfo levelInfo )
		{
			m_LevelInfo = levelInfo;
		} 
	}
}
