/*
 * The SimpleBroadcast subtype the queued messages derive from; it adds no members.
 */
namespace Messaging.QueuedMessage
{
	public class SimpleMessage : SimpleBroadcast
	{
	}
}
