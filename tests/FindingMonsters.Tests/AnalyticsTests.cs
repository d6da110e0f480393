using System.Collections.Generic;
using System.Linq;
using AnalyticsModule;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class AnalyticsTests : EngineTest
	{
		// The save, the build info and the analytics of the boot scene, and the settings' policy screen (closed)
		private static PolicyScreenView Build()
		{
			StandIn.RegisterPrefab( "Analytics/GAv3", typeof( GoogleAnalyticsV3 ) );
			PolicyScreenView policy = null;
			StandIn.Build( () =>
			{
				new GameObject( "SaveManager" ).AddComponent<SaveManager>();
				new GameObject( "BuildInfoController" ).AddComponent<BuildInfoController>();
				Analytics analytics = new GameObject( "Analytics" ).AddComponent<Analytics>();
				analytics.eventCollection = Resources.Load<AnalyticsEventCollection>( "Analytics/AnalyticsEventCollection" );
				analytics.analyticsPrefab = Resources.Load<GameObject>( "Analytics/GAv3" );
				GameObject screen = new GameObject( "PolicyScreen" );
				screen.SetActive( false );
				policy = screen.AddComponent<PolicyScreenView>();
				policy.m_PolicyToggle = screen.AddComponent<CustomToggle>();
				StandIn.SetField( policy.m_PolicyToggle, "m_Animator", screen.AddComponent<Animator>() );
			} );
			return policy;
		}

		private static string[] Recorded()
		{
			return GoogleAnalyticsV3.Recorded.Select( h => h.Kind + " " + h.Category + " " + h.Name ).ToArray();
		}

		[Fact]
		public void EventsReachGoogleAnalyticsUntilThePlayerSwitchesThePolicyOff()
		{
			PolicyScreenView policy = Build();
			Frames( 1 );
			AnalyticsHelper.Instance.HitEvent( AnalyticsEvent.SAVE_LOAD );
			AnalyticsHelper.Instance.ScreenEvent( AnalyticsEvent.SCREEN_SETTINGS, "Main" );
			Assert.Equal( new[] { "StartSession  1.0", "Event Initial EnterGame", "Event StoryMode SaveLoad", "Screen  ScreenSettings-Main" }, Recorded() );

			policy.gameObject.SetActive( true );
			policy.m_PolicyToggle.OnPointerClick( null );
			policy.gameObject.SetActive( false );
			List<SimpleEvent> dispatched = new List<SimpleEvent>();
			MessagingManager.Instance.RegisterEvent( DefaultChannels.ANALYTICS, AnalyticsTypeEvent.HIT, dispatched.Add );
			MessagingManager.Instance.RegisterEvent( DefaultChannels.ANALYTICS, AnalyticsTypeEvent.SCREEN, dispatched.Add );
			AnalyticsHelper.Instance.HitEvent( AnalyticsEvent.SAVE_LOAD );
			AnalyticsHelper.Instance.ScreenEvent( AnalyticsEvent.SCREEN_SETTINGS );
			Assert.Empty( dispatched );
			Assert.Equal( 4, GoogleAnalyticsV3.Recorded.Count );

			StandIn.Reset();
			Build();
			Frames( 1 );
			AnalyticsHelper.Instance.HitEvent( AnalyticsEvent.SAVE_LOAD );
			Assert.Empty( GoogleAnalyticsV3.Recorded );
		}
	}
}
