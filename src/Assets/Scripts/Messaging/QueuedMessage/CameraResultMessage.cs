namespace Messaging.QueuedMessage
{
	// Queued on CAMERA_RESULT by the result screen: whether the level was passed (cogs earned)
	public class CameraResultMessage : SimpleMessage
	{
		public bool m_LevelPassed;

		public CameraResultMessage(bool levelPassed)
		{
			m_LevelPassed = levelPassed;
		}
	}
}
