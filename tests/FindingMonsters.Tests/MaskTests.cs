/*
 * Tests that the frog mask's encyclopedia notification clears when the frog is chosen on the masks
 * screen and stays cleared after a restart. ProgressWorld boots with the BareFace and Frog mask
 * descriptors, and LoadMaskInfos fills the MASK notification list. ShowMasksScreen builds an
 * AudioManager with empty audio lists and a masks screen holding a single item, then brings the
 * screen up the way the encyclopedia does.
 */
using System.Collections.Generic;
using Audio;
using Encyclopedia;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	public class MaskTests : EngineTest
	{
		[Fact]
		public void AMaskNotificationClearsOnceSeen()
		{
			ProgressWorld.Boot();
			// The list returned is the manager's own: LoadMaskInfos fills it afterwards, and it is
			// checked again as empty without being fetched anew.
			List<string> masks = EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.MASK );
			MaskManager.Instance.LoadMaskInfos();
			Assert.Equal( new[] { "FROG" }, masks );

			// The masks screen shows the frog's badge; choosing the frog clears it
			MasksScreenItemView frog = ShowMasksScreen( out MasksScreenView screen );
			Assert.True( frog.transform.Find( "m_NotificationAlert" ).gameObject.activeSelf );
			screen.SelectItem( frog );

			Assert.Empty( masks );
			Assert.False( frog.transform.Find( "m_NotificationAlert" ).gameObject.activeSelf );
			Assert.Empty( ProgressWorld.Errors );

			// Seen for good: not notified again after a restart
			ProgressWorld.Restart();
			// LoadMaskInfos is run again after the restart, so the notifications are rebuilt from
			// the save alone.
			MaskManager.Instance.LoadMaskInfos();
			Assert.Empty( EncyclopediaNotificationManager.Instance.GetNotificationList( EncyclopediaNotificationType.MASK ) );
		}

		// The encyclopedia's masks screen with one mask item, shown as EncyclopediaController shows it
		static MasksScreenItemView ShowMasksScreen( out MasksScreenView screen )
		{
			// One empty audio list serves all four of the AudioManager's descriptor fields.
			AudioListDescriptor noSounds = ProgressWorld.Load<AudioListDescriptor>( "Progress/Audio/Empty" );
			StandIn.RegisterPrefab( "MasksScreenItemView", typeof( MasksScreenItemView ) );
			MasksScreenView view = null;
			MasksScreenItemView item = null;
			StandIn.Build( () =>
			{
				AudioManager audio = new GameObject( "AudioManager" ).AddComponent<AudioManager>();
				foreach( string field in new[] { "m_BackgroundMusicDescriptor", "m_SfxAudioDescriptor", "m_AmbienceAudioDescriptor", "m_SnapshotAudioDescriptor" } )
				{
					StandIn.SetField( audio, field, noSounds );
				}
				item = Object.Instantiate( Resources.Load<GameObject>( "MasksScreenItemView" ) ).GetComponent<MasksScreenItemView>();
				new GameObject( "Star" ).AddComponent<Image>().transform.SetParent( item.transform, false );
				view = new GameObject( "MasksScreen" ).AddComponent<MasksScreenView>();
				StandIn.SetField( view, "m_Masks", new[] { item } );
				// With an empty star sprite array, the screen has no star sprites to show.
				StandIn.SetField( view, "m_StarSprites", new Sprite[0] );
			} );
			// The screen is brought up in this order: its setup before showing, then the end of
			// its intro.
			view.BeforeShowScreen();
			view.IntroAnimationFinished();
			screen = view;
			return item;
		}
	}
}
