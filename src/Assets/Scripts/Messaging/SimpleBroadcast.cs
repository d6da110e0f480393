/*
 * The item type held by MessagingManager's channel queues, carrying one untyped data field.
 */
namespace Messaging
{
	public class SimpleBroadcast
	{
		public object data;
	}
}
