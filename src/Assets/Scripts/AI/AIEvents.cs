using Messaging;

namespace Messaging.EventSystem
{
	/// <summary>
	/// Events of the monsters' AI, on the AI channel.
	/// </summary>
	public class AIEvents : SimpleEvent
	{
		public static readonly int TELEPORT = MessagingManager.Hash( "aiteleport" );
	}
}
