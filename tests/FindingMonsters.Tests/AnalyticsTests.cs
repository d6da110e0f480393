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
		// The host's boot scene and the settings' policy page (closed), which the host's settings don't hold
		private static PolicyScreenView Build()
		{
			Host.Boot.Create();
			PolicyScreenView policy = null;
			StandIn.Build( () =>
			{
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

			// the page shows the switch on; a tap slides it off, and the choice is kept when the page closes
			policy.gameObject.SetActive( true );
			Assert.True( policy.m_PolicyToggle.isOn );
			policy.m_PolicyToggle.OnPointerClick( null );
			Assert.True( policy.m_PolicyToggle.GetComponent<Animator>().GetBool( "Off" ) );
			policy.gameObject.SetActive( false );
			Assert.Equal( 0, SaveManager.Instance.LoadInt( "PolicySetting", -1, SaveManager.SaveType.GLOBAL ) );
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
