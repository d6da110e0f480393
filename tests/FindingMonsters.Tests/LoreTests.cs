using System.Collections.Generic;
using Achievements;
using Encyclopedia;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class LoreTests : EngineTest
	{
		[Fact]
		public void LoreUnlockPostsItsNotification()
		{
			ProgressWorld.Boot();
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );
			List<string> lore = EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.LORE );

			// Twice, so that an item already notified is not listed a second time.
			LoreManager.Instance.CheckLoreUnlock();
			LoreManager.Instance.CheckLoreUnlock();

			// The Yeti is open; the Kraken waits for a cog on Forest1. "Lore Keeper" counts each item once: two are needed
			Assert.Equal( new[] { "Monsters1" }, lore );
			// Its line on the lore screen shows the badge while the item is unseen.
			Assert.True( ListItem( 0 ).IsShowingNotification() );
			Assert.Empty( shown );

			// Forest1's score of 100 gives the cog the Kraken waits for.
			ProgressWorld.Play( ProgressWorld.Level( "Progress/Map/Forest1" ), 100 );
			LoreManager.Instance.CheckLoreUnlock();

			Assert.Equal( new[] { "Monsters1", "Monsters2" }, lore );
			// The second item completes "Lore Keeper": one notification.
			Assert.Single( shown );
			Assert.Empty( ProgressWorld.Errors );
		}

		[Fact]
		public void ASeenLoreItemIsNotReportedAgainAfterARestart()
		{
			ProgressWorld.Boot();
			LoreManager.Instance.CheckLoreUnlock();
			// What the lore screen's line does once selected (LoreListItem.Select)
			LoreManager.Instance.GetLore()[0].m_LoreCategoryInfo.m_LoreItens[0].m_NotificationViewed = true;
			// Saved before the restart, or the seen flag would go with the old managers.
			LoreManager.Instance.SaveLoreInfos();

			ProgressWorld.Restart();
			// Recorded only from the new boot on.
			List<SimpleEvent> shown = ProgressWorld.Record( DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION );
			LoreManager.Instance.CheckLoreUnlock();

			// Neither its notification nor its second count for "Lore Keeper"
			Assert.Empty( EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.LORE ) );
			Assert.Empty( shown );
		}

		// The lore screen's line for the first category's item, as LoreListCategory fills it
		static LoreListItem ListItem( int index )
		{
			// Registered so that Resources.Load below finds both prefabs.
			StandIn.RegisterPrefab( "LoreListCategory", typeof( LoreListCategory ) );
			StandIn.RegisterPrefab( "LoreListItem", typeof( LoreListItem ) );
			LoreListCategory category = Object.Instantiate( Resources.Load<GameObject>( "LoreListCategory" ) ).GetComponent<LoreListCategory>();
			category.m_LoreItem = LoreManager.Instance.GetLore()[0];
			LoreListItem item = Object.Instantiate( Resources.Load<GameObject>( "LoreListItem" ) ).GetComponent<LoreListItem>();
			item.Initialize( category, category.m_LoreItem.m_LoreCategoryInfo.m_LoreItens[index] );
			return item;
		}
	}
}
