/*
 * Forwards analytics events from the ANALYTICS messaging channel to a GoogleAnalyticsV3 component
 * created from a prefab. Start reads the PolicySetting opt-in from global save data, starts the
 * session and registers handlers for hit, screen and timing events. Each handler retries
 * StartSession, so a session begins with the first event after analytics is enabled. A handler
 * drops the event if analytics is off, there is no collection or session, or the event's key is
 * missing or disabled. The session is stopped on application quit.
 */
using UnityEngine;
using Messaging.EventSystem;
using Messaging;
using FindingMonstersSaveManager;

namespace AnalyticsModule
{
	public class Analytics : MonoBehaviour
	{
		public AnalyticsEventCollection eventCollection;
		public GameObject analyticsPrefab;
		private GoogleAnalyticsV3 analyticsObject;
		private bool m_IsAnalyticsEnable;
		/// <summary>
		/// Set in Awake to the most recently awoken instance; null before any Awake runs.
		/// </summary>
		private static Analytics instance;
		
		/// <summary>
		/// Setting this to false does not stop a running session; the handlers just skip events.
		/// </summary>
		public bool IsAnalyticsEnable
		{
			get {return m_IsAnalyticsEnable;}
			set {m_IsAnalyticsEnable = value;}
		}

		public static Analytics Instance 
		{
			get {
				return instance;
			}

		}

		private void Awake()
		{
			instance = this;
		}

		private void Start()
		{
			//AnalyticsHelper sets this value on the MM start method
			m_IsAnalyticsEnable = IntToBool(SaveManager.Instance.LoadInt("PolicySetting", 1, SaveManager.SaveType.GLOBAL));

			//Init serves to start system and report system starts
			//before settings would be set, that's why is called here
			//and not on the Awake
			StartSession();
			// Handlers are registered even when analytics is disabled, since each one checks the
			// flag and can start a session later.
			RegisterEvents();

			AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.ENTER_GAME, string.Empty);
		}
		
		private void StartSession()
		{
			// Creates the session object at most once; once analyticsObject is set, later calls do
			// nothing.
			if(analyticsPrefab != null && analyticsObject == null && m_IsAnalyticsEnable)
			{
				GameObject go = Instantiate(analyticsPrefab);
				// Parented under this object, so it is destroyed along with it.
				go.transform.parent = this.transform;
				
				analyticsObject = go.GetComponent<GoogleAnalyticsV3>();
				analyticsObject.bundleVersion = BuildInfoController.Instance.GetBuildVersion();
				
				analyticsObject.StartSession();
			}
		}

		private bool IntToBool(int value)
		{ 
			return value == 0 ? false : true;
		}

		private void RegisterEvents()
		{
			MessagingManager.Instance.RegisterEvent(DefaultChannels.ANALYTICS, AnalyticsTypeEvent.HIT, SendHitEvents);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.ANALYTICS, AnalyticsTypeEvent.SCREEN, SendScreenEvents);
			MessagingManager.Instance.RegisterEvent(DefaultChannels.ANALYTICS, AnalyticsTypeEvent.TIME, SendTimeEvents);
		}

		private void SendScreenEvents(SimpleEvent sevt)
		{
			// The cast assumes SCREEN events arrive as AnalyticsScreenEvent, as the hit and time
			// handlers assume for their own types.
			AnalyticsScreenEvent analyticsMessage = (AnalyticsScreenEvent)sevt;
			
			StartSession();
			
			if(eventCollection == null || !m_IsAnalyticsEnable || analyticsObject == null)
			{
				return;
			}
			
			AnalyticsEventInfo evInfo = GetEventInfo(analyticsMessage.mEventType);
			if(evInfo == null)
			{
				Debug.LogWarning("[Analytics] Oops, seems like your '" + analyticsMessage.mEventType + "' is not defined on the descriptor!");
				return;
			}
			
			if(!evInfo.enabled)
			{
				return;
			}

			analyticsObject.LogScreen(analyticsMessage.GetEventName());
		}
		private void SendHitEvents(SimpleEvent sevt)
		{
			AnalyticsHitEvent analyticsMessage = (AnalyticsHitEvent)sevt;

			StartSession();
			
			if(eventCollection == null || !m_IsAnalyticsEnable || analyticsObject == null)
			{
				return;
			}
			
			AnalyticsEventInfo evInfo = GetEventInfo(analyticsMessage.mEventType);
			if(evInfo == null)
			{
				Debug.LogWarning("[Analytics] Oops, seems like your '" + analyticsMessage.mEventType + "' is not defined on the descriptor!");
				return;
			}
			
			if(!evInfo.enabled)
			{
				return;
			}
			
			string category = evInfo.category;
			// A category shorter than two characters, for example an empty one, is replaced by
			// "Default"; a short label falls back to the event key.
			category = category.Length < 2 ? "Default" : category;

			string label = evInfo.label;
			label = label.Length < 2 ? evInfo.key : label;

			EventHitBuilder eventHit = new EventHitBuilder();
								eventHit.SetEventCategory(category);
								eventHit.SetEventAction(analyticsMessage.GetEventName());
								eventHit.SetEventLabel(label);
								eventHit.SetEventValue(analyticsMessage.eventValue);

			analyticsObject.LogEvent(eventHit);
		}


		private void SendTimeEvents(SimpleEvent sevt)
		{
			AnalyticsTimeEvent analyticsMessage = (AnalyticsTimeEvent)sevt;

			StartSession();
			
			if(eventCollection == null || !m_IsAnalyticsEnable || analyticsObject == null)
			{
				return;
			}
			
			AnalyticsEventInfo evInfo = GetEventInfo(analyticsMessage.mEventType);
			if(evInfo == null)
			{
				Debug.LogWarning("[Analytics] Oops, seems like your '" + analyticsMessage.mEventType + "' is not defined on the descriptor!");
				return;
			}
			
			if(!evInfo.enabled)
			{
				return;
			}
			
			string category = evInfo.category;
			category = category.Length < 2 ? "Default" : category;

			string label = evInfo.label;
			label = label.Length < 2 ? evInfo.key : label;

			TimingHitBuilder eventHit = new TimingHitBuilder();
									eventHit.SetTimingCategory(category);
									eventHit.SetTimingName(analyticsMessage.GetEventName());
									eventHit.SetTimingLabel(label);
									eventHit.SetTimingInterval(analyticsMessage.timingInterval);

			analyticsObject.LogTiming(eventHit);
		}

		/// <summary>
		/// Linear search that returns the first entry whose key equals eventType, or null if none
		/// does.
		/// </summary>
		private AnalyticsEventInfo GetEventInfo(string eventType)
		{
			foreach(AnalyticsEventInfo item in eventCollection.collection)
			{
				if (item.key == eventType)
				{
					return item; 
				}
			}
			
			return null;
		}

		private void OnApplicationQuit()
		{
			// No session was started, so there is nothing to stop.
			if(analyticsObject == null)
			{
				return;
			}
						
			analyticsObject.StopSession();
		}
	}

}
