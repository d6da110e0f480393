/*
 * Routes events and queued messages by integer channel, with names turned into ints by Hash.
 * Handlers are stored per channel and per event hash, and DispatchEvent calls them at once, in
 * order. Queued SimpleBroadcast objects wait per channel, first in first out, until a reader
 * dequeues them. Lookups create empty handler lists and queues on demand, so every call works on a
 * channel never seen before. One instance lives on a GameObject created on first access and kept
 * across scene loads; ClearChannel drops both a channel's handlers and its queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Messaging
{
	public class MessagingManager : MonoBehaviour
	{
		/// <summary>
		/// Created lazily by Instance rather than placed in a scene.
		/// </summary>
		private static MessagingManager m_Instance;

		/// <summary>
		/// Maps channel, then event hash, to its handlers in registration order; a handler added
		/// twice runs twice.
		/// </summary>
		private Dictionary<int, Dictionary<int, List<Action<EventSystem.SimpleEvent>>>> m_Handlers = new Dictionary<int, Dictionary<int, List<Action<EventSystem.SimpleEvent>>>>();
		/// <summary>
		/// One FIFO queue per channel.
		/// </summary>
		private Dictionary<int, Queue<SimpleBroadcast>> m_Queues = new Dictionary<int, Queue<SimpleBroadcast>>();

		public static MessagingManager Instance
		{
			get
			{
				// Unity's null check is also true once the held component is destroyed, so a new
				// holder is then made.
				if( m_Instance == null )
				{
					GameObject holder = new GameObject( "MessagingManager" );
					DontDestroyOnLoad( holder );
					m_Instance = holder.AddComponent<MessagingManager>();
				}
				return m_Instance;
			}
		}

		// FNV-1a: the same name gives the same hash on every run, with no instance needed
		public static int Hash( string name )
		{
			uint hash = 2166136261;
			foreach( char c in name )
			{
				// Unsigned arithmetic wraps on overflow, and the cast to int keeps the bits, so
				// hashes can be negative.
				hash = ( hash ^ c ) * 16777619;
			}
			return (int)hash;
		}

		private List<Action<EventSystem.SimpleEvent>> GetHandlers( int channel, int eventHash )
		{
			Dictionary<int, List<Action<EventSystem.SimpleEvent>>> channelHandlers;
			// Creates the missing levels, so even an unregister or a dispatch on an unknown pair
			// leaves empty entries behind.
			if( !m_Handlers.TryGetValue( channel, out channelHandlers ) )
			{
				channelHandlers = new Dictionary<int, List<Action<EventSystem.SimpleEvent>>>();
				m_Handlers[channel] = channelHandlers;
			}

			List<Action<EventSystem.SimpleEvent>> handlers;
			if( !channelHandlers.TryGetValue( eventHash, out handlers ) )
			{
				handlers = new List<Action<EventSystem.SimpleEvent>>();
				channelHandlers[eventHash] = handlers;
			}
			return handlers;
		}

		public void RegisterEvent( int channel, int eventHash, Action<EventSystem.SimpleEvent> handler )
		{
			GetHandlers( channel, eventHash ).Add( handler );
		}

		public void RegisterSingleEvent( int channel, int eventHash, Action<EventSystem.SimpleEvent> handler )
		{
			List<Action<EventSystem.SimpleEvent>> handlers = GetHandlers( channel, eventHash );
			// Drops every earlier handler on the pair, so afterwards only this one runs.
			handlers.Clear();
			handlers.Add( handler );
		}

		public void UnregisterEvent( int channel, int eventHash, Action<EventSystem.SimpleEvent> handler )
		{
			// Removes only the first matching handler; a handler that was never added is ignored.
			GetHandlers( channel, eventHash ).Remove( handler );
		}

		public void DispatchEvent( int channel, int eventHash, EventSystem.SimpleEvent evt = null )
		{
			// a copy: handlers register and unregister while the event runs
			foreach( Action<EventSystem.SimpleEvent> handler in GetHandlers( channel, eventHash ).ToArray() )
			{
				// evt is null unless the caller passes one; a handler that throws stops the
				// remaining handlers.
				handler( evt );
			}
		}

		private Queue<SimpleBroadcast> GetQueue( int channel )
		{
			Queue<SimpleBroadcast> queue;
			if( !m_Queues.TryGetValue( channel, out queue ) )
			{
				queue = new Queue<SimpleBroadcast>();
				m_Queues[channel] = queue;
			}
			return queue;
		}

		public void QueueMessage( int channel, SimpleBroadcast message )
		{
			GetQueue( channel ).Enqueue( message );
		}

		public SimpleBroadcast DequeueMessage( int channel )
		{
			Queue<SimpleBroadcast> queue = GetQueue( channel );
			// Returns null on an empty queue where Dequeue alone would throw.
			return queue.Count > 0 ? queue.Dequeue() : null;
		}

		public bool HasQueueItems( int channel )
		{
			return GetQueue( channel ).Count > 0;
		}

		// Drops the channel's handlers and its queued messages
		public void ClearChannel( int channel )
		{
			// Later calls on this channel start again from empty entries.
			m_Handlers.Remove( channel );
			m_Queues.Remove( channel );
		}
	}
}

// Imported by MaskManager; it holds no hash list of its own
namespace Messaging.EventHash.FindingMonstersHashList
{
}
