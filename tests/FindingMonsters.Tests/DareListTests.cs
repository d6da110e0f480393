/*
 * Checks that a level's dare list completes from the picture triggers that CameraGameManager
 * sends. The completion is reported as an achievement notification and as queued dare-list
 * messages, and it is still set after a restart.
 */
using System.Collections.Generic;
using Achievements;
using Messaging;
using Messaging.EventSystem;
using Messaging.QueuedMessage;
using Xunit;

namespace FindingMonsters.Tests
{
	public class DareListTests : EngineTest
	{
		[Fact]
		public void ADareListCompletes()
		{
			ProgressWorld.Boot();
			LevelInfo forest1 = ProgressWorld.Level( "Progress/Map/Forest1" );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, new LoadLevelEvent( forest1 ) );
			// Recording starts after the load message, so the list holds only notifications raised
			// from here on.
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );

			// As CameraGameManager reports each picture: "High Score" (300 or more), "Two Pictures"
			forest1.m_DareListManager.DispatchTrigger( Triggers.TAKE_PICTURE_WITH_X_POINTS_OR_MORE, 120 );
			forest1.m_DareListManager.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			// The 120 fell short of 300; this 350 completes High Score, but the list still waits
			// for the second picture.
			forest1.m_DareListManager.DispatchTrigger( Triggers.TAKE_PICTURE_WITH_X_POINTS_OR_MORE, 350 );
			Assert.False( forest1.m_DareListManager.m_DareListCompleted );
			forest1.m_DareListManager.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );

			Assert.True( forest1.m_DareListManager.m_DareListCompleted );
			// One cog is counted for the level once its list is complete.
			Assert.Equal( 1, forest1.CheckCogsOnLevel() );
			Assert.Equal( "Dare Master", ( (UIEventAchievementNotification)Assert.Single( shown ) ).achievement.m_Title );
			// The DARE_LIST queue holds one message per dare, in completion order, then the list's
			// completed message carrying the level's dare-list set.
			Assert.Equal( "High Score", Assert.IsType<DareAchievementMessage>( MessagingManager.Instance.DequeueMessage( DefaultChannels.DARE_LIST ) ).m_DareListController.m_Descriptor.m_Title );
			Assert.Equal( "Two Pictures", Assert.IsType<DareAchievementMessage>( MessagingManager.Instance.DequeueMessage( DefaultChannels.DARE_LIST ) ).m_DareListController.m_Descriptor.m_Title );
			Assert.Same( forest1.LvlDescriptor.m_DareListSet, Assert.IsType<DareListCompletedMessage>( MessagingManager.Instance.DequeueMessage( DefaultChannels.DARE_LIST ) ).m_DareListSet );

			// Each dare saved itself: the list is complete after a restart
			ProgressWorld.Restart();
			// The level is looked up again rather than reusing forest1, so the flag comes from
			// what was loaded back after the restart.
			Assert.True( ProgressWorld.Level( "Progress/Map/Forest1" ).m_DareListManager.m_DareListCompleted );
		}
	}
}
