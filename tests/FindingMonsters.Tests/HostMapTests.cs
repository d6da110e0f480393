/*
 * Checks the map's walks between tokens and its camera through the host. xUnit builds a new
 * instance for each test, so the constructor's BootToMap puts each test on a booted map before it
 * starts. The walking test moves with ExplorerScreen's NextLvl and PrevtLvl calls, waits four
 * seconds per walk, and uses AssertStandsOn to check where both characters stopped.
 */
using FindingMonstersSaveManager;
using OverGame;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	public class HostMapTests : HostTest
	{
		public HostMapTests()
		{
			BootToMap();
		}

		/// <summary>
		/// Half a unit from a respawn point counts as standing on it: the main character is checked
		/// against the main point, the secondary against the secondary.
		/// </summary>
		static void AssertStandsOn( TokenController token )
		{
			OverworldCharacterManager characters = OverworldCharacterManager.instance;
			Assert.True( Vector3.Distance( token.m_MainRespawnPoint.transform.position, characters.GetMainCharacter().transform.position ) < 0.5f );
			Assert.True( Vector3.Distance( token.m_SecondaryRespawnPoint.transform.position, characters.GetSecondaryCharacter().transform.position ) < 0.5f );
		}

		[Fact]
		public void TheCharactersWalkToTheNextAndPreviousTokenWhosePopupStartsTheLevel()
		{
			Assert.IsType<ExplorerGameState>( GameManager.Instance.GetCurrentState() );
			TokenController tutorial = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TUTORIAL );
			TokenController first = MapManager.Instance.GetPlatformOfType( TokenController.TokenNumber.TOKEN_1 );
			// A fresh boot to the map stands on the tutorial token.
			AssertStandsOn( tutorial );

			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4", "call LevelInfoPopup_TUTORIAL InfoPopupController.DisablePopup" );
			AssertStandsOn( first );
			Assert.Same( first, MapManager.Instance.m_CurrentActiveToken );
			Assert.True( first.m_InfoPopupController.gameObject.activeSelf );
			// The slot save keeps the last visited token under its enum name.
			Assert.Equal( "TOKEN_1", SaveManager.Instance.LoadString( SaveTokensLevels.LEVEL_LAST_VISITED, "", SaveManager.SaveType.SLOT ) );

			// the next level is still locked (its path wants a cog of this one): no way on
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4" );
			AssertStandsOn( first );

			Run( "call ExplorerScreen ExplorerScreen.PrevtLvl", "wait 4", "call LevelInfoPopup_TOKEN_1 InfoPopupController.DisablePopup" );
			AssertStandsOn( tutorial );
			Assert.Same( tutorial, MapManager.Instance.m_CurrentActiveToken );

			// "click Button" presses the play button of token 1's popup, which loads that token's
			// level.
			Run( "call ExplorerScreen ExplorerScreen.NextLvl", "wait 4", "call LevelInfoPopup_TUTORIAL InfoPopupController.DisablePopup", "click Button", "wait 2" );
			Assert.IsType<CameraGameState>( GameManager.Instance.GetCurrentState() );
			Assert.Equal( "Forest_Level_01", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
			Assert.Same( first.m_LevelInfo, MapManager.Instance.m_CurrentLevelPlayed );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheMapCameraStartsAtItsAngleBehindTheMainCharacter()
		{
			Run( "call ExplorerScreen ExplorerScreen.QuitGameClick", "wait 1", "call StartScreen StartScreenView.StartHandler", "call StartScreen StartScreenView.StartHandler",
				"call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0" );
			// The reload takes an unknown number of frames, so the test waits until the overworld
			// camera exists and has reached its default state.
			Until( () => CameraControllerOverworld.instance != null && CameraControllerOverworld.instance.CameraStateIsDefault() );

			// 12 units back from the character along its view, 40 degrees down
			CameraControllerOverworld camera = CameraControllerOverworld.instance;
			// Euler(40, 0, 0) turns forward into about (0, -0.64, 0.77). Times 12 and subtracted,
			// that puts the camera near the root bone plus (0, 7.71, -9.19).
			Vector3 expected = OverworldCharacterManager.instance.GetMainCharacter().m_AnimationController.m_RootBone.position - Quaternion.Euler( 40f, 0f, 0f ) * Vector3.forward * 12f;
			Assert.True( Vector3.Distance( expected, camera.transform.position ) < 0.1f, camera.transform.position.ToString() );
		}
	}
}
