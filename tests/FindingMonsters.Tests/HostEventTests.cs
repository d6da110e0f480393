using System;
using System.Collections.Generic;
using System.Linq;
using CameraGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FindingMonsters.Tests
{
	// The level events, played through the host in the storm level (Forest TOKEN_9, the level whose data holds an environment)
	public class HostEventTests : HostTest
	{
		/// <summary>
		/// The storm level's descriptor; its m_Environment gives the timings the tests check
		/// against.
		/// </summary>
		const string StormLevelPath = "World/Forest/Levels/Level_09";

		readonly System.IO.StringWriter m_Seen = new System.IO.StringWriter();   // what the host reports

		// The levels before the storm level finished and the characters left on its token, as the game saves them; a new run
		// of the game on that save starts the level from its token's popup, up to the end of its countdown
		void StartStormLevel()
		{
			BootToMap();
			AreaManager area = MapManager.Instance.GetCurrentAreaManager();
			LevelInfo storm = Level( "Level_09" );
			// Every level before the storm level, in the area's order, is marked finished.
			foreach( LevelInfo level in area.m_AreaLevelInfos.TakeWhile( l => l != storm ) )
			{
				level.m_LevelState = LevelInfo.LevelState.FINISHED;
				level.m_Score = 100000;
			}
			// Saved before the reset: the reset drops the world, and the new boot reads only the
			// save.
			area.SaveLevelInfos();
			MapManager.Instance.SaveLastVisitedToken( storm.LvlDescriptor.m_TokenNumberOnScene, area.m_AreaDescriptor.m_MapType );
			StandIn.Reset();
			Host.Boot.Create();
			// Created after the boot, so m_Seen holds only this run's reports.
			m_Host = new Host.Commands( m_Seen );
			Run( "wait 8", "call SlotSelectionScreen SlotSelectionScreenView.LoadGame 0", "wait 3", "click Button", "wait 3" );
			KeepPhotosAndResult();
			StartRound();
			Assert.Equal( storm.LvlDescriptor.m_LevelName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name );
		}

		static GameObject Yeti
		{
			get { return GameObject.Find( "Yeti" ); }
		}

		static string AIState
		{
			get { return Yeti.GetComponent<AIController>().CurrentState.name; }
		}

		static string Storm
		{
			// The state is private: it is read by reflection and compared by its enum name, for
			// example "COOLDOWN".
			get { return PrivateField( Find<EnvironmentController>(), "m_EnvironmentState" ).ToString(); }
		}

		static bool LensDirty
		{
			get { return CameraController.Instance.m_CameraDirtyEffect != null; }
		}

		static object PrivateField( object target, string name )
		{
			// If the field is renamed, GetField returns null and this throws.
			return target.GetType().GetField( name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic ).GetValue( target );
		}

		// A tap where the camera sees that point
		void Tap( Vector3 world )
		{
			Vector3 p = CameraController.Instance.mainCamera.WorldToViewportPoint( world );
			// Viewport coordinates run from 0 to 1 and are scaled to pixels and truncated. For
			// example, 0.5 on a 1280-pixel width taps x 640.
			Run( "tap " + (int)( p.x * Screen.width ) + " " + (int)( p.y * Screen.height ) );
		}

		List<SnowmanController> ShownSnowmen()
		{
			// Hidden snowmen stay in the scene; only those with an enabled renderer count as
			// shown.
			return UnityEngine.Object.FindObjectsOfType<SnowmanController>().Where( s => s.renderer.enabled ).ToList();
		}

		bool MonsterShown
		{
			get { return Yeti.GetComponentInChildren<SkinnedMeshRenderer>().enabled; }
		}

		// A wipe's end (its clip's event) ends the storm's event: the lens clears, its penalty goes, the storm cools down
		[Fact]
		public void TheStormDirtiesTheLensAPhotoThroughItScoresNothingAndAShakeWipesItAndEndsTheStorm()
		{
			StartStormLevel();
			Until( () => LensDirty );
			// Kept to tell the wipe's end from the lens timer's.
			float dirtied = Time.time;
			Image icon = Find<UISystem.Screens.CameraModeScreen>().transform.Find( "CameraChanger" ).GetComponent<Image>();
			// While the lens is dirty, the camera changer shows the dirty lens icon.
			Assert.Equal( "DirtyLensIcon", icon.sprite.name );
			Assert.True( icon.gameObject.activeSelf );
			YetiBeforeTheCamera( 8f );   // in front of the snowmen
			ShutterClick();
			// A photo through the dirty lens scores 0.
			Assert.Equal( 0, m_Photos[0].m_PhotoScore );

			Run( "shake" );
			Assert.Contains( "[lens] being wiped", m_Seen.ToString() );
			Until( () => !LensDirty );
			// Cleared before a transition's time has passed: the shake ended it, not the timer.
			Assert.True( Time.time - dirtied < Resources.Load<LevelDescriptor>( StormLevelPath ).m_Environment.m_EventTransitionDuration );
			Assert.Equal( "COOLDOWN", Storm );
			Assert.False( icon.gameObject.activeSelf );
			YetiBeforeTheCamera( 8f );
			ShutterClick();
			Assert.True( m_Photos[1].m_PhotoScore > 0 );
			Assert.Empty( m_Errors );
		}

		// Unwiped, the storm ends on its own: its end reaches the camera game (its particles stop) while the lens is still
		// dirty, and the lens's own timer wipes it
		[Fact]
		public void TheStormEndsOnItsOwnAndTheLensTimerCleansTheLens()
		{
			StartStormLevel();
			Until( () => LensDirty );
			float dirtied = Time.time;
			// While the storm is on, the photo score sees its effect.
			Assert.True( PhotoScoreController.Instance.GetEnvironmentEffectActive() );
			Until( () => Storm == "COOLDOWN" );
			Assert.False( PhotoScoreController.Instance.GetEnvironmentEffectActive() );
			// The storm has ended, yet the lens is still dirty.
			Assert.True( LensDirty );

			Until( () => !LensDirty );
			// Only the lens timer cleans it now, so at least m_IntervalToCleanScreen has passed.
			Assert.True( Time.time - dirtied >= Resources.Load<LevelDescriptor>( StormLevelPath ).m_Environment.m_IntervalToCleanScreen );
			Assert.Empty( m_Errors );
		}

		// A storm whose effect is particles alone (no mesh to fade) rises over its transition all the same, and its event starts
		[Fact]
		public void AStormOfParticlesAloneRisesAndItsEventStarts()
		{
			EnvironmentDescriptor descriptor = Resources.Load<LevelDescriptor>( StormLevelPath ).m_Environment;
			EnvironmentController storm = new GameObject( "Storm" ).AddComponent<EnvironmentController>();
			storm.m_EnvironmentEffect = new GameObject( "Snow" );
			// A stopped particle system and no mesh: the particles-only case.
			storm.m_EnvironmentEffect.AddComponent<ParticleSystem>().Stop();
			storm.Setup( descriptor );
			storm.RoundStarded = true;
			// Frames of 0.1 s past the longest interval, so the storm must be rising. For example,
			// an interval of 5 s means 51 frames.
			Frames( (int)( descriptor.m_maxIntervalDuration / 0.1f ) + 1 );
			Assert.Equal( "INCREASING", Storm );
			float rising = Time.time;
			// Up to 50 frames, 5 s, to finish the transition.
			for( int i = 0; i < 50 && Storm == "INCREASING"; i++ ) Frames( 1 );
			Assert.Equal( "ENVIRONMENT_EVENT", Storm );
			// Within 0.2 s, two frames either way.
			Assert.InRange( Time.time - rising, descriptor.m_EventTransitionDuration - 0.2f, descriptor.m_EventTransitionDuration + 0.2f );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheSnowmenComeWithTheStormAndTappingTheShiveringOneFindsTheMonster()
		{
			StartStormLevel();
			Until( () => ShownSnowmen().Count > 0 );
			// While the snowmen are shown, the monster is hidden.
			Assert.False( MonsterShown );
			Run( "shake" );
			// Wiped first, so the dirty lens is not what zeroes the next photo.
			Until( () => !LensDirty );
			ShutterClick();   // through the wiped lens, the snowman covers the monster in it
			List<SnowmanController> shown = ShownSnowmen();
			// Exactly one shown snowman holds the monster.
			SnowmanController right = shown.Single( s => s.m_IsYetiHere );
			Assert.Equal( right.transform.position, Yeti.transform.position );   // the monster went into it as the storm rose
			Assert.Equal( 0, m_Photos[0].m_PhotoScore );

			for( int i = 0; i < right.m_TapsToBreak; i++ )
			{
				// Tapped one unit above the snowman's base, once per tap it takes to break.
				Tap( right.transform.position + Vector3.up );
			}
			Assert.True( MonsterShown );
			Assert.False( right.renderer.enabled );
			// Only the broken snowman is hidden.
			Assert.Equal( shown.Count - 1, ShownSnowmen().Count );
			Assert.Empty( m_Errors );
		}

		// The level left while its monster hides: on the level's next visit the monster's first sight is no change to report
		[Fact]
		public void TheMonsterHiddenWhenTheLevelIsLeftIsNotReportedShownOnTheNextVisit()
		{
			StartStormLevel();
			Until( () => ShownSnowmen().Count > 0 );
			Assert.Contains( "[monster] hidden", m_Seen.ToString() );
			Run( "back", "call CameraModeScreen CameraModeScreen.BackToWorldMapClick", "wait 4" );
			// The output length when the level was left: only what follows is checked.
			int left = m_Seen.GetStringBuilder().Length;
			Run( "call LevelInfoPopup_TOKEN_9 LevelInfoPopupController.StartLevel", "wait 3" );
			StartRound();
			Assert.True( MonsterShown );
			Assert.DoesNotContain( "[monster]", m_Seen.ToString().Substring( left ) );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ASnowmanTimeOutShowsTheMonsterAndTheNextStormHidesTheWaveLeftStanding()
		{
			StartStormLevel();
			Until( () => ShownSnowmen().Count > 0 );
			List<SnowmanController> first = ShownSnowmen();
			// Waits no longer than that snowman's timeout plus a second.
			Until( () => MonsterShown, first.Single( s => s.m_IsYetiHere ).m_Timeout + 1f );
			List<SnowmanController> wrong = ShownSnowmen();
			// Only the snowman holding the monster went away.
			Assert.Equal( first.Count - 1, wrong.Count );

			Until( () => !MonsterShown );
			// The next storm hides the old wrong snowmen and shows new ones.
			Assert.Empty( ShownSnowmen().Intersect( wrong ) );
			Assert.NotEmpty( ShownSnowmen() );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void ATappedFireworkLaunchesAndAPhotoOfItsBurstGetsTheFireworksBonus()
		{
			StartStormLevel();
			FireWorkController firework = Find<FireWorkController>();
			YetiInView( true );
			ShutterClick();
			Assert.False( m_Photos[0].m_Fireworks );   // before it is launched its burst does not count

			Tap( firework.transform.position + Vector3.up );
			// A tap starts the firework's countdown; it launches after it.
			Assert.IsType<CountDownState>( firework.GetCurrentState() );
			Until( () => firework.GetCurrentState() is LauchState );
			Assert.True( Playing( "event:/SFX/fireworks_launch" ) );
			Until( () => firework.GetCurrentState() is ExplodingState );
			YetiInView( true );
			ShutterClick();
			Assert.True( m_Photos[1].m_Fireworks );
			Assert.True( m_Photos[1].m_BonusScore > 0 );
			// After the burst it returns to ready.
			Until( () => firework.GetCurrentState() is ReadyState );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheSelfieButtonTurnsTheCameraOnTheKidAndBackAndASelfieGetsItsBonus()
		{
			StartStormLevel();
			Transform camera = CameraController.Instance.transform;
			SelfieController selfie = camera.GetComponent<SelfieController>();
			CharControllerSelfie kid = Find<CharControllerSelfie>();
			// 1.5 s lets the camera reach the kid.
			Run( "call CameraModeScreen CameraModeScreen.SelfieItemClick", "wait 1.5" );
			Assert.True( selfie.m_SelfieModeEnabled );
			Assert.True( kid.m_RendererBody.enabled );
			// In selfie mode the camera sits at the kid's camera holder.
			Assert.Equal( kid.m_CameraHolder.position, camera.position );
			Assert.True( MonsterManager.Instance.IsPlayerLookingAtMonster( kid.gameObject ) );
			YetiInView( true );
			ShutterClick();
			Assert.True( m_Photos[0].m_Selfie );
			Assert.True( m_Photos[0].m_BonusScore > 0 );

			Run( "call CameraModeScreen CameraModeScreen.SelfieItemClick", "wait 1.5" );
			Assert.False( selfie.m_SelfieModeEnabled );
			Assert.False( kid.m_RendererBody.enabled );
			// Back on its pivot.
			Assert.True( camera.localPosition.magnitude < 0.01f );
			Run( "call CameraModeScreen CameraModeScreen.ToggleZoom" );
			// Zoom works again after the selfie mode.
			Assert.True( Find<UISystem.Screens.CameraModeScreen>().IsZoomed() );
			Assert.Empty( m_Errors );
		}

		// The farthest the camera goes off its pivot over that time
		float CameraOffset( float seconds )
		{
			float offset = 0f;
			// Steps at the host's frame time, so t runs in game seconds.
			for( float t = 0f; t < seconds; t += Host.Commands.FrameTime )
			{
				m_Host.Frames( 1 );
				offset = Mathf.Max( offset, CameraController.Instance.transform.localPosition.magnitude );
			}
			return offset;
		}

		[Fact]
		public void AShakeOrPunchTriggerMovesTheCameraOnlyWhileTheMonsterIsInView()
		{
			StartStormLevel();
			foreach( string trigger in new[] { "CAMERA_SHAKE", "CAMERA_PUNCH" } )
			{
				Run( "call Yeti AIController.FireTrigger " + trigger );
				// It moves more than 0.05 units within a second, then settles back under 0.01.
				Assert.True( CameraOffset( 1f ) > 0.05f, trigger );
				Assert.True( CameraController.Instance.transform.localPosition.magnitude < 0.01f, trigger );
			}
			// Turned 180 degrees, the monster is out of view, so the shake must not move the
			// camera.
			Run( "gyro 180 0", "wait 1", "call Yeti AIController.FireTrigger CAMERA_SHAKE" );
			Assert.True( CameraOffset( 1f ) < 0.01f );
			Assert.Empty( m_Errors );
		}

		[Fact]
		public void TheBalloonOverTheMonsterIsHitByATapThatMakesItThrowItsItem()
		{
			StartStormLevel();
			Until( () => AIState == "YetiStorm_Question" );
			Until( () => m_Seen.ToString().Contains( "[balloon] Spawn" ), 1f );
			Run( "call FeedbackBalloon BalloonExpressions.OnFeedbackSpawned" );   // the spawn clip's event

			YetiInView( true );
			// 1.2 units above the Yeti's position, where the balloon is.
			Tap( Yeti.transform.position + Vector3.up * 1.2f );
			Assert.Contains( "[balloon] Hit", m_Seen.ToString() );
			Assert.Equal( "YetiStorm_Throw", AIState );
			Assert.True( Playing( "event:/Monsters/Yeti/yeti_throw" ) && !Playing( "event:/Monsters/Yeti/yeti_idle" ) );   // the throw's sound, not the question's
			Assert.NotNull( GameObject.Find( "Snowball(Clone)" ) );
			Assert.Empty( m_Errors );
		}

		// Facing the camera 10 units away as the round starts, the Yeti scores 420 (AWESOME: 350 or more, the level's grades);
		// then 8 units away, 300 (GREAT): only the awesome photo plays the perfect sound. The grades show after their panel is
		// hidden and shown again
		[Fact]
		public void APhotoShowsItsGradeAndOnlyAnAwesomeOnePlaysThePerfectSound()
		{
			StartStormLevel();
			GameObject panel = Find<PhotoScoreFeedbackManager>().gameObject;
			panel.SetActive( false );
			panel.SetActive( true );
			foreach( var (distance, score, shown) in new[] { ( 10f, 420, "AWESOME" ), ( 8f, 300, "GREAT" ) } )
			{
				YetiBeforeTheCamera( distance );
				ShutterClick();
				Assert.Equal( score, m_Photos[m_Photos.Count - 1].m_PhotoScore );
				Assert.Equal( shown, Find<PhotoScoreFeedbackManager>().GetComponentInChildren<Text>().text );
				// A single instance after both photos: the GREAT photo played no second one.
				Assert.Equal( 1, FMOD.Studio.EventInstance.Live.Count( e => e.Path == "event:/SFX/camera_perfect_shoot" ) );
				Run( "wait 3" );
			}
			Assert.Empty( m_Errors );
		}

		static float DistanceToTheCamerasFeet()
		{
			Vector3 camera = CameraController.Instance.transform.position;
			// Measured at ground level under the camera, y 0.
			return Vector3.Distance( new Vector3( camera.x, 0f, camera.z ), Yeti.transform.position );
		}

		[Fact]
		public void TheMonsterWalksItsWaypointsHidesWhenZoomedChasesTheCameraWhenLookedAwayAndWalksOffWhenTimeIsUp()
		{
			StartStormLevel();
			Until( () => AIState == "YetiStorm_Walk1" );
			// The first walk starts at waypoint 0.
			Assert.True( Vector3.Distance( GameObject.Find( "Waypoint_WAYPOINT_0" ).transform.position, Yeti.transform.position ) < 0.5f );

			// zoomed in on, it runs to the hiding place
			Run( "call CameraModeScreen CameraModeScreen.ToggleZoom" );
			Assert.Equal( "YetiStorm_Hide", AIState );
			// Up to 5 s to reach the hiding place and leave the hide state.
			Until( () => AIState != "YetiStorm_Hide", 5f );
			Assert.True( Vector3.Distance( GameObject.FindGameObjectsWithTag( Tags.HidingPlace )[0].transform.position, Yeti.transform.position ) < 1f );

			// looked away for 3 s, it chases the camera for its 3 s
			Run( "gyro 180 0" );
			Until( () => AIState == "YetiStorm_Chase", 5f );
			// The distance when the chase starts, to compare after it.
			float chased = Time.time, away = DistanceToTheCamerasFeet();
			Until( () => AIState != "YetiStorm_Chase", 5f );
			Assert.True( Time.time - chased > 2.9f );   // not half of them
			// The chase must at least halve the distance.
			Assert.True( DistanceToTheCamerasFeet() < away / 2f );

			// time up: it walks off
			Until( () => CameraGameManager.Instance.m_CurrentState == AIController.AIGameState.POST_GAME, 60f );
			Until( () => AIState == "YetiStorm_GameOver", 10f );
			Assert.Empty( m_Errors );
		}
	}
}
