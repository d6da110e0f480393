/*
 * Tests how MessagingManager dispatches: handlers are kept per channel and per message and run in
 * the order they were registered. A handler may unregister itself while a dispatch is running, and
 * RegisterSingleEvent replaces the handlers already there. Each channel has its own first-in,
 * first-out message queue, and ClearChannel drops both the channel's handlers and its queue.
 */
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class MessagingTests : EngineTest
	{
		[Fact]
		public void DispatchCallsHandlersInOrderAndKeepsChannelsApart()
		{
			List<string> calls = new List<string>();
			MessagingManager.Instance.RegisterEvent( DefaultChannels.LOGO, SimpleEvent.ENTER_STATE, e => calls.Add( "logo1" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.LOGO, SimpleEvent.ENTER_STATE, e => calls.Add( "logo2" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.MAIN_MENU, SimpleEvent.ENTER_STATE, e => calls.Add( "menu" ) );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.LOGO, SimpleEvent.EXIT_STATE, e => calls.Add( "exit" ) );

			MessagingManager.Instance.DispatchEvent( DefaultChannels.LOGO, SimpleEvent.ENTER_STATE );

			// Neither "menu" (another channel) nor "exit" (another message) runs.
			Assert.Equal( new[] { "logo1", "logo2" }, calls );
		}

		[Fact]
		public void HandlersMayUnregisterDuringDispatchAndSingleEventReplaces()
		{
			List<string> calls = new List<string>();
			System.Action<SimpleEvent> first = null;
			// first is declared as null before it is assigned, so the lambda can pass itself to
			// UnregisterEvent.
			first = e => { calls.Add( "first" ); MessagingManager.Instance.UnregisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, first ); };
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, first );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, e => calls.Add( "second" ) );

			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN );
			// The first dispatch still reaches "second" after "first" unregisters, and the second
			// dispatch runs "second" alone.
			Assert.Equal( new[] { "first", "second", "second" }, calls );

			MessagingManager.Instance.RegisterSingleEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, e => calls.Add( "single" ) );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UIEvent.SHOW_START_SCREEN, new SimpleEvent( 3 ) );
			Assert.Equal( "single", calls[calls.Count - 1] );
			// The 4 calls are "first", "second", "second" and "single". So "second" did not run on
			// the third dispatch: the single handler replaced it.
			Assert.Equal( 4, calls.Count );
		}

		[Fact]
		public void QueuesArePerChannelAndClearedWithTheirChannel()
		{
			SimpleEvent a = new SimpleEvent( "a" );
			SimpleEvent b = new SimpleEvent( "b" );
			MessagingManager.Instance.QueueMessage( DefaultChannels.LOADING, a );
			MessagingManager.Instance.QueueMessage( DefaultChannels.LOADING, b );
			MessagingManager.Instance.QueueMessage( DefaultChannels.POPUP_CHANNEL, new SimpleEvent() );

			// The LOADING queue hands back a, then b, in the order they were queued. The
			// POPUP_CHANNEL message stays in its own queue.
			Assert.Same( a, MessagingManager.Instance.DequeueMessage( DefaultChannels.LOADING ) );
			Assert.True( MessagingManager.Instance.HasQueueItems( DefaultChannels.LOADING ) );
			Assert.Same( b, MessagingManager.Instance.DequeueMessage( DefaultChannels.LOADING ) );
			Assert.False( MessagingManager.Instance.HasQueueItems( DefaultChannels.LOADING ) );

			bool called = false;
			MessagingManager.Instance.RegisterEvent( DefaultChannels.POPUP_CHANNEL, SimpleEvent.ENTER_STATE, e => called = true );
			MessagingManager.Instance.ClearChannel( DefaultChannels.POPUP_CHANNEL );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.POPUP_CHANNEL, SimpleEvent.ENTER_STATE );
			Assert.False( called );
			// ClearChannel also emptied the message queued on POPUP_CHANNEL at the start.
			Assert.False( MessagingManager.Instance.HasQueueItems( DefaultChannels.POPUP_CHANNEL ) );
		}
	}
}
