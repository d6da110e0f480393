using System;
using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The scenes the game loads by name, built in code with blank art: only the objects the game's scripts look up or hold
	public static class Scenes
	{
		// The areas in world order (MapManager's m_AreaDescriptors); ICE and MOON hold no levels (the slot and pause views count their cogs)
		public static readonly string[] AreaPaths = { "World/Forest/Area_Forest", "World/Ice/Area_Ice", "World/Moon/Area_Moon" };

		// CameraModeConfigs (a level scene object) holds the shutter that CameraController puts under the main camera
		public const string ShutterPrefabPath = "Camera/Shutter";

		const string YetiAIPath = "AI/Yeti/YetiAI";

		// Map: the tokens stand on a line, 10 units apart, in the order of the area's levels
		const float TokenSpacing = 10f;

		public static void RegisterAll()
		{
			StandIn.RegisterPrefab( ShutterPrefabPath, typeof( ShutterController ) );

			foreach( string path in AreaPaths )
			{
				AreaDescriptor area = Resources.Load<AreaDescriptor>( path );
				if( !string.IsNullOrEmpty( area.m_MapSceneName ) )
				{
					StandIn.RegisterScene( area.m_MapSceneName, () => BuildMap( area ) );
				}

				foreach( LevelDescriptor level in area.m_LevelsOnArea )
				{
					LevelDescriptor current = level;
					StandIn.RegisterScene( level.m_LevelName, () => BuildLevel( current ) );

					CutsceneDescriptor cutscene = level.m_TiedCutscene;
					if( cutscene != null )
					{
						StandIn.RegisterScene( cutscene.m_CutsceneName, BuildCutscene );
					}
				}
			}
		}

		#region Map
		static void BuildMap( AreaDescriptor area )
		{
			GameObject areaObject = new GameObject( "AreaController" );
			AreaController areaController = areaObject.AddComponent<AreaController>();
			areaController.m_MapType = area.m_MapType;
			areaController.m_MainCharacterStartPosition = Child( areaObject, "MainCharacterStart", new Vector3( 0f, 0f, -5f ) ).transform;
			areaController.m_SecondCharacterStartPosition = Child( areaObject, "SecondCharacterStart", new Vector3( 1.5f, 0f, -5f ) ).transform;

			new GameObject( "SceneController" ).AddComponent<SceneController>();

			OverworldCharacterManager characterManager = new GameObject( "OverworldCharacterManager" ).AddComponent<OverworldCharacterManager>();
			characterManager.m_Characters = new List<OverworldCharacterController>
			{
				Character( "Boy", OverworldCharacterManager.CharacterType.BOY, characterManager, new Vector3( 0f, 0f, -5f ) ),
				Character( "Girl", OverworldCharacterManager.CharacterType.GIRL, characterManager, new Vector3( 1.5f, 0f, -5f ) )
			};

			GameObject cameraObject = new GameObject( "MapCamera" );
			cameraObject.tag = Tags.MainCamera;
			cameraObject.AddComponent<Camera>();
			CameraControllerOverworld cameraController = cameraObject.AddComponent<CameraControllerOverworld>();
			cameraController.m_CharacterManager = characterManager;
			cameraController.m_Distance = 12f;
			cameraController.m_RotationVertical = 40f;
			cameraController.m_AudioListenerHolder = Child( cameraObject, "AudioListenerHolder", Vector3.zero );

			for( int i = 0; i < area.m_LevelsOnArea.Count; i++ )
			{
				Token( area.m_LevelsOnArea[i], new Vector3( i * TokenSpacing, 0f, 0f ) );
			}
		}

		static OverworldCharacterController Character( string name, OverworldCharacterManager.CharacterType type, OverworldCharacterManager manager, Vector3 position )
		{
			GameObject go = new GameObject( name );
			go.tag = Tags.Character;
			go.transform.position = position;

			Animation animation = go.AddComponent<Animation>();
			foreach( OverworldCharacterAnimationController.DefaultAnimation clip in Enum.GetValues( typeof( OverworldCharacterAnimationController.DefaultAnimation ) ) )
			{
				animation.AddClip( new AnimationClip { name = name + "_" + clip }, name + "_" + clip );
			}

			NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
			agent.speed = 5f;
			agent.stoppingDistance = 0.1f;

			CapsuleCollider body = go.AddComponent<CapsuleCollider>();
			body.radius = 0.4f;
			body.height = 1.8f;
			body.center = new Vector3( 0f, 0.9f, 0f );

			OverworldCharacterAnimationController animationController = go.AddComponent<OverworldCharacterAnimationController>();
			animationController.m_RootBone = Child( go, "RootBone", new Vector3( 0f, 1f, 0f ) ).transform;
			animationController.m_TraverseAnimation = new List<OverworldCharacterAnimationController.TraverseAnimation>();

			OverworldCharacterController character = go.AddComponent<OverworldCharacterController>();
			character.m_CharacterType = type;
			character.m_CharacterManager = manager;
			character.m_NavmeshAgent = agent;
			character.m_AnimationController = animationController;
			return character;
		}

		// A level's token: a trigger the main character stands in, its respawn points and its info popup (hidden until the character arrives)
		static void Token( LevelDescriptor level, Vector3 position )
		{
			GameObject go = new GameObject( "Token_" + level.m_TokenNumberOnScene );
			go.tag = Tags.Token;
			go.transform.position = position;
			BoxCollider trigger = go.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3( 4f, 2f, 4f );
			trigger.center = new Vector3( 0f, 1f, 0f );

			TokenController token = go.AddComponent<TokenController>();
			token.m_TokenNumber = level.m_TokenNumberOnScene;
			token.m_MainRespawnPoint = Child( go, "MainRespawnPoint", new Vector3( 0f, 0f, -1f ) );
			token.m_SecondaryRespawnPoint = Child( go, "SecondaryRespawnPoint", new Vector3( 1.5f, 0f, -1f ) );
			token.m_InfoPopupController = LevelPopup( go );
		}

		static LevelInfoPopupController LevelPopup( GameObject token )
		{
			GameObject go = Child( token, "LevelInfoPopup", new Vector3( 0f, 3f, 0f ) );
			go.SetActive( false );
			go.AddComponent<Animator>();
			LevelInfoPopupController popup = go.AddComponent<LevelInfoPopupController>();
			StandIn.SetField( popup, "m_Animator", go.GetComponent<Animator>() );
			StandIn.SetField( popup, "m_LevelNumber", Child( go, "LevelNumber", Vector3.zero ).AddComponent<Text>() );
			StandIn.SetField( popup, "m_LevelPhoto", Child( go, "LevelPhoto", Vector3.zero ).AddComponent<Image>() );
			StandIn.SetField( popup, "m_MonsterIcon", Child( go, "MonsterIcon", Vector3.zero ).AddComponent<Image>() );
			StandIn.SetField( popup, "m_Cogs", new[] { Child( go, "Cog1", Vector3.zero ).AddComponent<Image>(), Child( go, "Cog2", Vector3.zero ).AddComponent<Image>(), Child( go, "Cog3", Vector3.zero ).AddComponent<Image>() } );
			StandIn.SetField( popup, "m_DarelistCog", Child( go, "DareListCog", Vector3.zero ).AddComponent<Image>() );

			// the popup's play button, wired to StartLevel as in the popup's prefab
			Button start = Child( go, "Button", Vector3.zero ).AddComponent<Button>();
			start.onClick.AddListener( popup.StartLevel );
			Child( Child( go, "Locked", Vector3.zero ), "LockedText", Vector3.zero ).AddComponent<Text>();
			return popup;
		}
		#endregion

		#region Level
		// The camera stands at the origin looking along +z; the monster stands in front of it
		static void BuildLevel( LevelDescriptor level )
		{
			CameraModeConfigs configs = new GameObject( "CameraModeConfigs" ).AddComponent<CameraModeConfigs>();
			configs.m_ShutterPrefab = Resources.Load<GameObject>( ShutterPrefabPath );

			GameObject rigParent = new GameObject( "CameraRig" );
			rigParent.transform.position = new Vector3( 0f, 1.5f, 0f );
			GameObject pivot = Child( rigParent, "CameraPivot", Vector3.zero );
			GameObject cameraObject = Child( pivot, "MainCamera", Vector3.zero );
			cameraObject.tag = Tags.MainCamera;
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.fieldOfView = 60f;
			cameraObject.AddComponent<CameraController>();
			cameraObject.AddComponent<PhotoScoreController>();

			new GameObject( "CameraGameManager" ).AddComponent<CameraGameManager>();
			new GameObject( "MonsterManager" ).AddComponent<MonsterManager>();

			Monster( "Yeti", Resources.Load<AIDescriptor>( YetiAIPath ), new Vector3( 0f, 0f, 8f ) );
		}

		static void Monster( string name, AIDescriptor ai, Vector3 position )
		{
			GameObject go = new GameObject( name );
			go.transform.position = position;
			go.transform.rotation = Quaternion.LookRotation( Vector3.back );

			go.AddComponent<Animation>();
			NavMeshAgent agent = go.AddComponent<NavMeshAgent>();

			Child( go, "Mesh", Vector3.zero ).AddComponent<SkinnedMeshRenderer>();
			ScoreCollider( go, "Head", CameraMode.ElementScoreType.HEAD, new Vector3( 0f, 2.2f, 0f ), new Vector3( 0.8f, 0.8f, 0.8f ) );
			ScoreCollider( go, "Body", CameraMode.ElementScoreType.BODY, new Vector3( 0f, 1.2f, 0f ), new Vector3( 1.2f, 1.2f, 0.8f ) );
			ScoreCollider( go, "ArmRight", CameraMode.ElementScoreType.ARM_RIGHT, new Vector3( -0.9f, 1.5f, 0f ), new Vector3( 0.4f, 1f, 0.4f ) );
			ScoreCollider( go, "ArmLeft", CameraMode.ElementScoreType.ARM_LEFT, new Vector3( 0.9f, 1.5f, 0f ), new Vector3( 0.4f, 1f, 0.4f ) );

			List<Transform> waypoints = new List<Transform>();
			foreach( AIStateDescriptor.Destination destination in Enum.GetValues( typeof( AIStateDescriptor.Destination ) ) )
			{
				waypoints.Add( Child( go, "Waypoint_" + destination, Vector3.zero ).transform );
			}

			MonsterController monster = go.AddComponent<MonsterController>();
			monster.mMonsterNavmeshAgent = agent;

			AIController controller = go.AddComponent<AIController>();
			controller.m_MonsterAi = ai;
			controller.m_MainAI = true;
			StandIn.SetField( controller, "mAiWaypoints", waypoints );

			go.AddComponent<MonsterAnimationController>();
		}

		static void ScoreCollider( GameObject monster, string name, CameraMode.ElementScoreType type, Vector3 localPosition, Vector3 size )
		{
			GameObject go = Child( monster, name, localPosition );
			go.layer = LayerMask.NameToLayer( Layers.ScoreCollider );
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			ElementScoreInfo info = go.AddComponent<ElementScoreInfo>();
			info.elementType = type;
			StandIn.SetField( info, "mScoreValue", 10 );
		}
		#endregion

		#region Cutscene
		// The intro: the lighthouse, then the kids' room (the clip's events call SwitchToKidsRoom and EndCutscene)
		static void BuildCutscene()
		{
			GameObject go = new GameObject( "FirstCutsceneController" );
			FirstCutsceneController controller = go.AddComponent<FirstCutsceneController>();
			StandIn.SetField( controller, "m_LightHouseObject", Child( go, "LightHouse", Vector3.zero ) );
			StandIn.SetField( controller, "m_KidsRoomObject", Child( go, "KidsRoom", Vector3.zero ) );
			StandIn.SetField( controller, "m_AnimationsToTurnOnTransition", new Animation[0] );
			StandIn.SetField( controller, "m_AnimatorsToTurnOnTransition", new Animator[0] );
		}
		#endregion

		static GameObject Child( GameObject parent, string name, Vector3 localPosition )
		{
			GameObject go = new GameObject( name );
			go.transform.SetParent( parent.transform, false );
			go.transform.localPosition = localPosition;
			return go;
		}
	}
}
