/*
 * Tests slot saves: data written to a slot outlives a teardown of the host, PerformReset deletes
 * one slot's keys and leaves the others, time played is counted for the loaded slot, and a level's
 * save is deleted from a single slot. BuildSave boots the host's boot scene and returns its
 * SaveManager, so a second BuildSave after a reset reads back only what was saved.
 */
using System;
using Achievements;
using FindingMonstersSaveManager;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class SaveManagerTests : EngineTest
	{
		// The host's boot scene
		private static SaveManager BuildSave()
		{
			Host.Boot.Create();
			return SaveManager.Instance;
		}

		[Fact]
		public void SlotsOutliveTheRunAndResettingOneDeletesItsKeysAndKeepsTheOther()
		{
			SaveManager save = BuildSave();
			save.SelectSlot( 0 );
			// With no save type or slot given, the value goes to the selected slot.
			save.SaveInt( SaveTokensSlotSelection.CHARACTER_SELECTED, 1 );
			save.SelectSlot( 1 );
			save.SaveInt( SaveTokensSlotSelection.CHARACTER_SELECTED, 0 );

			StandIn.Reset();
			save = BuildSave();
			Assert.True( save.IsSlotUsed( 0 ) );
			Assert.True( save.IsSlotUsed( 1 ) );
			Assert.False( save.IsSlotUsed( 2 ) );
			save.SelectSlot( 0 );
			Assert.Equal( 1, save.LoadInt( SaveTokensSlotSelection.CHARACTER_SELECTED, -1 ) );
			// An explicit SLOT type and index read slot 1 while slot 0 stays selected.
			Assert.Equal( 0, save.LoadInt( SaveTokensSlotSelection.CHARACTER_SELECTED, -1, SaveManager.SaveType.SLOT, 1 ) );

			int resets = 0;
			// ResetData is raised once for each PerformReset.
			save.ResetData += () => resets++;
			save.PerformReset( 1 );

			Assert.Equal( 1, resets );
			Assert.False( save.IsSlotUsed( 1 ) );
			Assert.Equal( -1, save.LoadInt( SaveTokensSlotSelection.CHARACTER_SELECTED, -1, SaveManager.SaveType.SLOT, 1 ) );
			// LAST_PLAY_DAY, which the test never writes itself, is gone for slot 1, yet present
			// for the untouched slot 0.
			Assert.Equal( "", save.LoadString( SaveTokensSlotSelection.LAST_PLAY_DAY, "", SaveManager.SaveType.SLOT, 1 ) );
			Assert.True( save.IsSlotUsed( 0 ) );
			Assert.Equal( 1, save.LoadInt( SaveTokensSlotSelection.CHARACTER_SELECTED, -1, SaveManager.SaveType.SLOT, 0 ) );
			Assert.NotEqual( "", save.LoadString( SaveTokensSlotSelection.LAST_PLAY_DAY, "", SaveManager.SaveType.SLOT, 0 ) );
		}

		[Fact]
		public void TimePlayedCountsWhileASlotIsLoadedAndIsSavedToThatSlotOnQuit()
		{
			SaveManager save = BuildSave();
			save.SelectSlot( 1 );
			// 10 frames of 0.5 s each add 5 s. After QuitGame, the 4 more frames are not counted,
			// and slot 0 stays at zero.
			Frames( 10, 0.5f );
			save.QuitGame();
			Frames( 4, 0.5f );

			Assert.Equal( TimeSpan.FromSeconds( 5 ), save.PeekTimePlayed( 1 ) );
			Assert.Equal( TimeSpan.Zero, save.PeekTimePlayed( 0 ) );

			save.SelectSlot( 1 );
			Frames( 2, 0.5f );
			save.QuitGame();
			// Selecting slot 1 again resumes from its saved 5 s: 2 more frames of 0.5 s give 6 s.
			Assert.Equal( TimeSpan.FromSeconds( 6 ), save.PeekTimePlayed( 1 ) );
		}

		[Fact]
		public void ALevelsSaveIsDeletedWithItsSlotFourStarFlagIncludedAndOnlyThere()
		{
			SaveManager save = BuildSave();
			LevelInfo level = new LevelInfo();
			level.LvlDescriptor = new LevelDescriptor { m_LevelName = "Grasslands_1", m_DareListSet = new DareListSet { name = "Grasslands Dares" } };
			level.m_LevelState = LevelInfo.LevelState.FINISHED;
			level.m_FourStartNotified = true;
			level.m_DareListStartNotified = true;
			save.SelectSlot( 0 );
			// The same level is saved under the "Grasslands" area in slots 0 and 1.
			level.SaveLevelInfo( "Grasslands" );
			save.SelectSlot( 1 );
			level.SaveLevelInfo( "Grasslands" );

			// The delete acts on the selected slot, which is slot 1.
			level.DeleteLevelInfo( "Grasslands" );

			level.LoadLevelInfo( "Grasslands", 1 );
			// Slot 1 now loads the defaults: LOCKED, with both notified flags false. Slot 0 still
			// has everything it saved.
			Assert.Equal( LevelInfo.LevelState.LOCKED, level.m_LevelState );
			Assert.False( level.m_DareListStartNotified );
			Assert.False( level.m_FourStartNotified );
			level.LoadLevelInfo( "Grasslands", 0 );
			Assert.Equal( LevelInfo.LevelState.FINISHED, level.m_LevelState );
			Assert.True( level.m_DareListStartNotified );
			Assert.True( level.m_FourStartNotified );
		}
	}
}
