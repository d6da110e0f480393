using System;
using System.Collections.Generic;
using Achievements;
using Encyclopedia;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using Xunit;

namespace FindingMonsters.Tests
{
	public class AchievementsTests : EngineTest
	{
		[Fact]
		public void TriggerCompletesAnAchievementSavesItAndShowsItsNotification()
		{
			ProgressWorld.Boot();
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );

			// "New Monsters": two pictures of a monster not seen before, the argument EQUAL to 0
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 1 );
			// The argument 1 above does not count; this is the first of the two.
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			// One picture of two, so nothing is shown yet.
			Assert.Empty( shown );
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );

			Assert.Equal( "New Monsters", Assert.IsType<UIEventAchievementNotification>( Assert.Single( shown ) ).achievement.m_Title );
			Assert.Contains( "New Monsters", EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.ACHIEVEMENT ) );

			// Saved complete: after a restart it is still in the encyclopedia's notifications and doesn't complete again
			ProgressWorld.Restart();
			// Recording starts again on the restarted game, so only what it shows from here on is
			// counted.
			shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );
			Assert.Contains( "New Monsters", EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.ACHIEVEMENT ) );
			// Two more qualifying pictures would complete it again if it had not been saved
			// complete.
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			AchievementsManager.Instance.DispatchTrigger( Triggers.TAKE_PICTURE, 0 );
			Assert.Empty( shown );
		}

		[Fact]
		public void DaysInARowCountUntilADayIsMissed()
		{
			// "Loyal": three days in a row; the first day is counted when the slot is first loaded
			ProgressWorld.Boot();
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );

			// Day 2 of the run. Three days away drops it back to day 1, the same day again adds
			// nothing, and the next day makes day 2.
			PlayAgainAfterDays( 1 );
			PlayAgainAfterDays( 3 );
			PlayAgainAfterDays( 0 );
			PlayAgainAfterDays( 1 );
			Assert.Empty( shown );

			// The third day in a row completes Loyal.
			PlayAgainAfterDays( 1 );
			Assert.Equal( "Loyal", ( (UIEventAchievementNotification)Assert.Single( shown ) ).achievement.m_Title );
		}

		[Fact]
		public void ANewGameStartsTheAchievementsAgain()
		{
			ProgressWorld.Boot();
			AchievementsManager.Instance.DispatchTrigger( Triggers.COMPLETE_DARE_SET );

			// Resetting slot 0 drops the achievement completed above, so after the restart it
			// completes and shows once more.
			SaveManager.Instance.PerformReset( 0 );
			ProgressWorld.Restart();
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );

			AchievementsManager.Instance.DispatchTrigger( Triggers.COMPLETE_DARE_SET );
			Assert.Single( shown );
		}

		// The slot was last played the given number of days ago and is loaded again today
		static void PlayAgainAfterDays( int days )
		{
			// The last play day is stored as the ticks of local midnight that many days back; 0
			// means today.
			SaveManager.Instance.SaveString( SaveTokensSlotSelection.LAST_PLAY_DAY, DateTime.Today.AddDays( -days ).Ticks.ToString() );
			// Loading the slot compares that day with today and counts the run.
			SaveManager.Instance.SelectSlot( 0 );
		}
	}
}
