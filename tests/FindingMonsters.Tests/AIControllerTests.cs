using System;
using System.Collections.Generic;
using CameraGame;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using Xunit;

namespace FindingMonsters.Tests
{
	// The objects of a camera level that a monster's AI leans on, as the level scene holds them: the camera rig,
	// the camera game, map, mask and score managers, and the Yeti with its AI data and scored body parts;
	// the monster stands 10 units before or behind the camera.
	public class YetiLevel : IDisposable
	{
		public AIController m_AI;
		public MonsterController m_Monster;
		public MonsterAnimationController m_Animation;
		public CameraGameManager m_CameraGame;
		public readonly PhotoListController m_Photos = new PhotoListController();
		public readonly List<string> m_Errors = new List<string>();

		public YetiLevel()
		{
			Application.logMessageReceived += OnLog;
			StandIn.RegisterPrefab( "Camera/Shutter", typeof( ShutterController ) );
			StandIn.Build( () =>
			{
				new GameObject( "SaveManager" ).AddComponent<SaveManager>();
				CameraModeConfigs configs = new GameObject( "CameraModeConfigs" ).AddComponent<CameraModeConfigs>();
				configs.m_ShutterPrefab = Resources.Load<GameObject>( "Camera/Shutter" );
				MapManager map = new GameObject( "MapManager" ).AddComponent<MapManager>();
				StandIn.SetField( map, "m_AreaDescriptors", new List<AreaDescriptor>() );
				StandIn.SetField( new GameObject( "MaskManager" ).AddComponent<MaskManager>(), "m_MaskUnlockableDescriptors", new List<MaskUnlockableDescriptor>() );
				m_CameraGame = new GameObject( "CameraGameManager" ).AddComponent<CameraGameManager>();

				Transform rig = new GameObject( "CameraRig" ).transform;
				Transform pivot = new GameObject( "Pivot" ).transform;
				pivot.SetParent( rig, false );
				GameObject camera = new GameObject( "MainCamera" );
				camera.transform.SetParent( pivot, false );
				camera.AddComponent<Camera>();
				camera.AddComponent<CameraController>();
				camera.AddComponent<PhotoScoreController>();
				new GameObject( "ScoreManager" ).AddComponent<ScoreManager>();

				GameObject yeti = new GameObject( "Yeti" );
				yeti.AddComponent<Animation>();
				NavMeshAgent agent = yeti.AddComponent<NavMeshAgent>();
				MonsterHeightController height = yeti.AddComponent<MonsterHeightController>();
				height.m_MonsterHeightPivot = new GameObject( "HeightPivot" ).transform;
				height.m_MonsterHeightPivot.SetParent( yeti.transform, false );
				height.m_MaxHeight = 1f;
				m_Monster = yeti.AddComponent<MonsterController>();
				m_Monster.mMonsterNavmeshAgent = agent;
				m_Monster.m_HeightController = height;
				m_Animation = yeti.AddComponent<MonsterAnimationController>();
				AddBodyPart( yeti, CameraMode.ElementScoreType.HEAD );
				AddBodyPart( yeti, CameraMode.ElementScoreType.BODY );
				m_AI = yeti.AddComponent<AIController>();
				m_AI.m_MainAI = true;
				m_AI.m_MonsterAi = Resources.Load<AIDescriptor>( "AI/Yeti/YetiAI" );
				StandIn.SetField( m_AI, "mAiWaypoints", new List<Transform>() );

				new GameObject( "MonsterManager" ).AddComponent<MonsterManager>();
			} );
			MapManager.Instance.m_CurrentLevelPlayed = new LevelInfo();
			m_CameraGame.m_LevelDescriptor = new LevelDescriptor();
			StandIn.SetField( m_CameraGame, "m_PhotoListController", m_Photos );
			Look( false );
			StandIn.Frame( 0.1f );
		}

		// The round has started (the countdown is over) and the level is up: the AI picks its first group
		public void StartGame()
		{
			m_CameraGame.m_CurrentState = AIController.AIGameState.GAME;
			MessagingManager.Instance.DispatchEvent( DefaultChannels.CAMERA_GAME, SimpleEvent.LATE_ENTER_STATE );
		}

		static void AddBodyPart( GameObject monster, CameraMode.ElementScoreType type )
		{
			GameObject part = new GameObject( type.ToString() );
			part.layer = LayerMask.NameToLayer( Layers.ScoreCollider );
			part.transform.SetParent( monster.transform, false );
			part.AddComponent<BoxCollider>().size = Vector3.one;
			ElementScoreInfo info = part.AddComponent<ElementScoreInfo>();
			info.elementType = type;
			StandIn.SetField( info, "mScoreValue", 10 );
		}

		// A shot as CameraGameManager.DoTakePicture takes it: the photo is scored and joins the level's photos
		public Photo TakePhoto()
		{
			PhotoScoreController.Instance.TakePhoto();
			Photo photo = PhotoScoreController.Instance.GetPhoto();
			m_Photos.Add( photo );
			return photo;
		}

		public void Look( bool atMonster )
		{
			Transform cam = CameraController.Instance.mainCamera.transform;
			m_Monster.transform.position = cam.position + cam.forward * ( atMonster ? 10f : -10f );
		}

		public string StateName
		{
			get { return m_AI.CurrentState == null ? null : m_AI.CurrentState.name; }
		}

		void OnLog( string condition, string stackTrace, LogType type )
		{
			if( type == LogType.Exception || type == LogType.Error || type == LogType.Assert )
			{
				m_Errors.Add( condition );
			}
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
		}
	}

	public class AIControllerTests : EngineTest, IDisposable
	{
		readonly YetiLevel m_Level;

		public AIControllerTests()
		{
			m_Level = new YetiLevel();
		}

		public void Dispose()
		{
			m_Level.Dispose();
		}

		[Fact]
		public void CameraTriggerMovesTheMonsterFromItsGroupStreamToTheTriggeredState()
		{
			m_Level.StartGame();
			Frames( 2 );
			Assert.Equal( "Yeti_Idle", m_Level.StateName );
			Assert.Equal( "yeti_idle", m_Level.m_Animation.CurrentAnimationClip.name );

			m_Level.Look( true );
			Frames( 2 );
			Assert.Equal( "Yeti_Wave", m_Level.StateName );
			Assert.Equal( "yeti_wave", m_Level.m_Animation.CurrentAnimationClip.name );

			// The wave ends with its animation; the stream is over and the default group takes the monster back
			Frames( 12 );
			Assert.Equal( "Yeti_Idle", m_Level.StateName );
			Assert.Contains( m_Level.m_AI.GetDoneStates(), s => s.name == "Yeti_Wave" );
			Assert.Empty( m_Level.m_Errors );
		}

		[Fact]
		public void APlayedStreamRestsItsCooldownBeforeATriggerPicksItAgain()
		{
			m_Level.StartGame();
			m_Level.Look( true );
			Frames( 14 );
			Assert.Equal( "Yeti_Idle", m_Level.StateName );

			// The wave stream rests 10 seconds: looking away and back again at once leaves the monster idle
			m_Level.Look( false );
			Frames( 1 );
			m_Level.Look( true );
			Frames( 2 );
			Assert.NotEqual( "Yeti_Wave", m_Level.StateName );

			m_Level.Look( false );
			Frames( 100 );
			m_Level.Look( true );
			Frames( 2 );
			Assert.Equal( "Yeti_Wave", m_Level.StateName );
			Assert.Empty( m_Level.m_Errors );
		}
	}
}
