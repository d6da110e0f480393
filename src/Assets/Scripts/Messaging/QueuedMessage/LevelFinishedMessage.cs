namespace Messaging.QueuedMessage
{
	// Queued on LEVEL_FINISHED when a level with dialogues is finished: the explorer shows the dialogue
	public class LevelFinishedMessage : SimpleMessage
	{
		public LevelDescriptor m_LevelDescriptor;

		public LevelFinishedMessage(LevelDescriptor levelDescriptor)
		{
			m_LevelDescriptor = levelDescriptor;
		}
	}
}
