/*
 * Builds the game's scenes and prefabs in code and registers their builders with StandIn.
 * RegisterAll loads the AreaDescriptor assets at AreaPaths from Resources. For each area it
 * registers a map scene, a scene per level and a scene for each level's tied cutscene, each as a
 * lambda bound to that area or level. It also registers the shutter prefab and the camera-mode and
 * end-game screens. Each builder creates GameObjects, adds components and fills their fields,
 * either directly or by name through StandIn.SetField. Child and UI make every named child object,
 * so the hierarchy the game's scripts walk is set by those calls.
 */
using System;
using System.Collections.Generic;
using CameraGame;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The scenes the game loads by name, built in code with blank art: only the objects the game's scripts look up or hold
	public static partial class Scenes
	{
		// The areas in world order (MapManager's m_AreaDescriptors); MOON holds no levels (the slot and pause views count its cogs)
		public static readonly string[] AreaPaths = { "World/Forest/Area_Forest", "World/Ice/Area_Ice", "World/Moon/Area_Moon" };

		// CameraModeConfigs (a level scene object) holds the shutter that CameraController puts under the main camera
		public const string ShutterPrefabPath = "Camera/Shutter";

		/// <summary>
		/// Resources path of the AIDescriptor that BuildLevel hands to the one monster it places,
		/// whatever the level.
		/// </summary>
		const string YetiAIPath = "AI/Yeti/YetiAI";

		// Map: the tokens stand on a line, 10 units apart, in the order of the area's levels
		const float TokenSpacing = 10f;

		/// <summary>
		/// Registers the event prefabs, then the shutter prefab by component type and the two
		/// screens by builder method, then the modes, then each area's scenes. A path with no asset
		/// makes Resources.Load return null, and the next line throws.
		/// </summary>
		public static void RegisterAll()
		{
			RegisterEventPrefabs();
			StandIn.RegisterPrefab( ShutterPrefabPath, typeof( ShutterController ) );
			StandIn.RegisterPrefab( Boot.CameraModeScreenPath, BuildCameraModeScreen );
			StandIn.RegisterPrefab( Boot.EndGameScreenPath, BuildEndGameScreen );
			RegisterModes();

			foreach( string path in AreaPaths )
			{
				AreaDescriptor area = Resources.Load<AreaDescriptor>( path );
				// A null or empty map scene name skips only the map; the area's levels and
				// cutscenes are still registered below.
				if( !string.IsNullOrEmpty( area.m_MapSceneName ) )
				{
					// Since C# 5 a foreach variable is fresh on each pass, so each map's lambda
					// builds with its own area, not the last one.
					StandIn.RegisterScene( area.m_MapSceneName, () => BuildMap( area ) );
				}

				foreach( LevelDescriptor level in area.m_LevelsOnArea )
				{
					StandIn.RegisterScene( level.m_LevelName, () => BuildLevel( level ) );

					// Only levels with a tied cutscene register a third scene, named by the
					// cutscene's m_CutsceneName rather than by the level.
					CutsceneDescriptor cutscene = level.m_TiedCutscene;
					if( cutscene != null )
					{
						StandIn.RegisterScene( cutscene.m_CutsceneName, CutsceneBuilder( level ) );
					}
				}
			}
		}

		#region Map
		/// <summary>
		/// Lays out an area's map: the AreaController with the two start points, the
		/// SceneController, the two characters, the orbiting camera, one token per level and the
		/// area's story objects. The start points and the characters use the same positions, so the
		/// characters begin where the controller expects them.
		/// </summary>
		static void BuildMap( AreaDescriptor area )
		{
			GameObject areaObject = new GameObject( "AreaController" );
			AreaController areaController = areaObject.AddComponent<AreaController>();
			areaController.m_MapType = area.m_MapType;
			// (0, 0, -5) and (1.5, 0, -5) match the Boy's and Girl's positions passed to Character
			// below.
			areaController.m_MainCharacterStartPosition = Child( areaObject, "MainCharacterStart", new Vector3( 0f, 0f, -5f ) ).transform;
			areaController.m_SecondCharacterStartPosition = Child( areaObject, "SecondCharacterStart", new Vector3( 1.5f, 0f, -5f ) ).transform;

			new GameObject( "SceneController" ).AddComponent<SceneController>();

			OverworldCharacterManager characterManager = new GameObject( "OverworldCharacterManager" ).AddComponent<OverworldCharacterManager>();
			// The list holds the Boy first and the Girl second; both are given this manager as
			// their m_CharacterManager.
			characterManager.m_Characters = new List<OverworldCharacterController>
			{
				Character( "Boy", OverworldCharacterManager.CharacterType.BOY, characterManager, new Vector3( 0f, 0f, -5f ) ),
				Character( "Girl", OverworldCharacterManager.CharacterType.GIRL, characterManager, new Vector3( 1.5f, 0f, -5f ) )
			};

			GameObject cameraObject = new GameObject( "MapCamera" );
			cameraObject.tag = Tags.MainCamera;
			cameraObject.AddComponent<Camera>();
			// The overworld camera follows the character manager at a distance of 12, tilted 40 on
			// its vertical rotation.
			CameraControllerOverworld cameraController = cameraObject.AddComponent<CameraControllerOverworld>();
			cameraController.m_CharacterManager = characterManager;
			cameraController.m_Distance = 12f;
			cameraController.m_RotationVertical = 40f;
			// The audio listener holder sits at the camera's own origin.
			cameraController.m_AudioListenerHolder = Child( cameraObject, "AudioListenerHolder", Vector3.zero );
			MapSounds( cameraController );

			for( int i = 0; i < area.m_LevelsOnArea.Count; i++ )
			{
				// The level at index i stands at x = i * 10, so a three-level area has tokens at x
				// 0, 10 and 20, in the order of m_LevelsOnArea.
				Token( area.m_LevelsOnArea[i], new Vector3( i * TokenSpacing, 0f, 0f ) );
			}
			BuildStory( area, characterManager );
		}

		/// <summary>
		/// Builds one walking character: an Animation holding an empty clip per DefaultAnimation
		/// value, a NavMesh agent, a capsule body, the animation controller with its root bone, and
		/// the OverworldCharacterController that links them to the manager.
		/// </summary>
		static OverworldCharacterController Character( string name, OverworldCharacterManager.CharacterType type, OverworldCharacterManager manager, Vector3 position )
		{
			GameObject go = new GameObject( name );
			go.tag = Tags.Character;
			go.transform.position = position;

			Animation animation = go.AddComponent<Animation>();
			foreach( OverworldCharacterAnimationController.DefaultAnimation clip in Enum.GetValues( typeof( OverworldCharacterAnimationController.DefaultAnimation ) ) )
			{
				// Each clip is keyed by the character's name, an underscore and the enum value's
				// name. The same string is used as the clip's own name and as its key in the
				// Animation.
				animation.AddClip( new AnimationClip { name = name + "_" + clip }, name + "_" + clip );
			}

			NavMeshAgent agent = go.AddComponent<NavMeshAgent>();
			// The agent moves at 5 units per second and stops within 0.1 of its target.
			agent.speed = 5f;
			agent.stoppingDistance = 0.1f;

			CapsuleCollider body = go.AddComponent<CapsuleCollider>();
			body.radius = 0.4f;
			body.height = 1.8f;
			// The centre at 0.9 with height 1.8 puts the capsule's bottom at y 0 and its top at
			// 1.8, so it stands on the object's origin.
			body.center = new Vector3( 0f, 0.9f, 0f );

			OverworldCharacterAnimationController animationController = go.AddComponent<OverworldCharacterAnimationController>();
			animationController.m_RootBone = Child( go, "RootBone", new Vector3( 0f, 1f, 0f ) ).transform;
			// An empty list, not null, so code that walks the traverse animations finds none.
			animationController.m_TraverseAnimation = new List<OverworldCharacterAnimationController.TraverseAnimation>();

			OverworldCharacterController character = go.AddComponent<OverworldCharacterController>();
			character.m_CharacterType = type;
			character.m_CharacterManager = manager;
			character.m_NavmeshAgent = agent;
			character.m_AnimationController = animationController;
			CharacterSounds( go, animation );
			return character;
		}

		// A level's token: a trigger the main character stands in, its respawn points and its info popup, shown when the character
		// arrives; when it leaves, the popup plays its outro, whose clip's event hides it (the host calls InfoPopupController.DisablePopup)
		static void Token( LevelDescriptor level, Vector3 position )
		{
			// The object's name carries the level's token number, e.g. "Token_3".
			GameObject go = new GameObject( "Token_" + level.m_TokenNumberOnScene );
			go.tag = Tags.Token;
			go.transform.position = position;
			BoxCollider trigger = go.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			// Size 4 by 2 by 4 with its centre at y 1 makes a trigger from the ground to y 2,
			// reaching 2 units each way in x and z.
			trigger.size = new Vector3( 4f, 2f, 4f );
			trigger.center = new Vector3( 0f, 1f, 0f );

			TokenController token = go.AddComponent<TokenController>();
			token.m_TokenNumber = level.m_TokenNumberOnScene;
			// The respawn points sit 1 unit behind the token, 1.5 apart in x, the same spacing as
			// the map's start points.
			token.m_MainRespawnPoint = Child( go, "MainRespawnPoint", new Vector3( 0f, 0f, -1f ) );
			token.m_SecondaryRespawnPoint = Child( go, "SecondaryRespawnPoint", new Vector3( 1.5f, 0f, -1f ) );
			// A non-null popup from TransitionPopup wins; otherwise the level's own info popup is
			// built.
			token.m_InfoPopupController = TransitionPopup( go, level ) ?? LevelPopup( go );
			TokenSounds( token );
		}

		/// <summary>
		/// Builds a level's info popup under its token. It reads the token number from the
		/// TokenController, so Token must have added that controller and set m_TokenNumber first,
		/// as it does before calling this.
		/// </summary>
		static LevelInfoPopupController LevelPopup( GameObject token )
		{
			GameObject go = Child( token, "LevelInfoPopup_" + token.GetComponent<TokenController>().m_TokenNumber, new Vector3( 0f, 3f, 0f ) );
			// The popup starts hidden and is shown only when the character arrives at the token.
			go.SetActive( false );
			go.AddComponent<Animator>();
			LevelInfoPopupController popup = go.AddComponent<LevelInfoPopupController>();
			// SetField assigns by field name, so each string here must match the popup's field
			// name exactly.
			StandIn.SetField( popup, "m_Animator", go.GetComponent<Animator>() );
			StandIn.SetField( popup, "m_LevelNumber", Child( go, "LevelNumber", Vector3.zero ).AddComponent<Text>() );
			StandIn.SetField( popup, "m_LevelPhoto", Child( go, "LevelPhoto", Vector3.zero ).AddComponent<Image>() );
			StandIn.SetField( popup, "m_MonsterIcon", Child( go, "MonsterIcon", Vector3.zero ).AddComponent<Image>() );
			// Three cog images, in the order Cog1, Cog2, Cog3.
			StandIn.SetField( popup, "m_Cogs", new[] { Child( go, "Cog1", Vector3.zero ).AddComponent<Image>(), Child( go, "Cog2", Vector3.zero ).AddComponent<Image>(), Child( go, "Cog3", Vector3.zero ).AddComponent<Image>() } );
			StandIn.SetField( popup, "m_DarelistCog", Child( go, "DareListCog", Vector3.zero ).AddComponent<Image>() );

			// the popup's play button, wired to StartLevel as in the popup's prefab
			Button start = Child( go, "Button", Vector3.zero ).AddComponent<Button>();
			start.onClick.AddListener( popup.StartLevel );
			// The locked label is nested two deep under the popup and no field holds it.
			Child( Child( go, "Locked", Vector3.zero ), "LockedText", Vector3.zero ).AddComponent<Text>();
			return popup;
		}
		#endregion

		#region Level
		// The camera stands on a rise at the origin, looking along +z and down (the rest pose the gyro gives it) at the monster,
		// which stands 8 units in front of it in the middle of the screen. Every level of the data is played with the Yeti here.
		static void BuildLevel( LevelDescriptor level )
		{
			// CameraModeConfigs takes the shutter from the same Resources path that RegisterAll
			// registers with ShutterController.
			CameraModeConfigs configs = new GameObject( "CameraModeConfigs" ).AddComponent<CameraModeConfigs>();
			configs.m_ShutterPrefab = Resources.Load<GameObject>( ShutterPrefabPath );

			GameObject rigParent = new GameObject( "CameraRig" );
			// The rig stands at y 5, and the pivot and the camera sit at its origin. The camera is
			// therefore at (0, 5, 0), and the monster at (0, 0, 8) lies 8 ahead and 5 below, about
			// 32 degrees under the horizon.
			rigParent.transform.position = new Vector3( 0f, 5f, 0f );
			GameObject pivot = Child( rigParent, "CameraPivot", Vector3.zero );
			GameObject cameraObject = Child( pivot, "MainCamera", Vector3.zero );
			cameraObject.tag = Tags.MainCamera;
			Camera camera = cameraObject.AddComponent<Camera>();
			camera.fieldOfView = 50f;   // the game's unzoomed view (CameraController's zoom out)
			cameraObject.AddComponent<CameraController>();
			// PhotoScoreController shares the camera's object.
			cameraObject.AddComponent<PhotoScoreController>();

			new GameObject( "CameraGameManager" ).AddComponent<CameraGameManager>();
			new GameObject( "MonsterManager" ).AddComponent<MonsterManager>();

			Monster( "Yeti", Resources.Load<AIDescriptor>( YetiAIPath ), new Vector3( 0f, 0f, 8f ) );
			LevelSounds( level );
			BuildModes( level );
			BuildLevelEvents( level );
		}

		/// <summary>
		/// Builds a monster: a NavMesh agent, a height pivot carrying the mesh and four score
		/// colliders, ground waypoints for its AI, and the height, monster, AI and animation
		/// controllers. A tap detector then goes on each scored body part.
		/// </summary>
		static void Monster( string name, AIDescriptor ai, Vector3 position )
		{
			GameObject go = new GameObject( name );
			go.transform.position = position;
			// LookRotation(Vector3.back) turns the monster 180 degrees to face -z, towards the
			// camera at the origin.
			go.transform.rotation = Quaternion.LookRotation( Vector3.back );

			go.AddComponent<Animation>();
			NavMeshAgent agent = go.AddComponent<NavMeshAgent>();

			// the body moves up and down on its height pivot
			GameObject pivot = Child( go, "HeightPivot", Vector3.zero );
			Child( pivot, "Mesh", Vector3.zero ).AddComponent<SkinnedMeshRenderer>();
			// The head box spans y 1.8 to 2.6 and the body box spans 0.6 to 1.8, so they meet at
			// 1.8.
			ScoreCollider( pivot, "Head", CameraMode.ElementScoreType.HEAD, new Vector3( 0f, 2.2f, 0f ), new Vector3( 0.8f, 0.8f, 0.8f ) );
			ScoreCollider( pivot, "Body", CameraMode.ElementScoreType.BODY, new Vector3( 0f, 1.2f, 0f ), new Vector3( 1.2f, 1.2f, 0.8f ) );
			// The arm boxes span y 1.0 to 2.0. Because the monster is turned 180 degrees,
			// ArmRight's local x of -0.9 ends up at world x +0.9, on the camera's right.
			ScoreCollider( pivot, "ArmRight", CameraMode.ElementScoreType.ARM_RIGHT, new Vector3( -0.9f, 1.5f, 0f ), new Vector3( 0.4f, 1f, 0.4f ) );
			ScoreCollider( pivot, "ArmLeft", CameraMode.ElementScoreType.ARM_LEFT, new Vector3( 0.9f, 1.5f, 0f ), new Vector3( 0.4f, 1f, 0.4f ) );

			// the AI's waypoints: spots on the ground round the monster's place, 3 units from it (scene objects: they stay as it walks)
			GameObject spots = new GameObject( name + "_Waypoints" );
			List<Transform> waypoints = new List<Transform>();
			foreach( AIStateDescriptor.Destination destination in Enum.GetValues( typeof( AIStateDescriptor.Destination ) ) )
			{
				// Each waypoint lies 3 units from the monster, turned 36 degrees per enum value.
				// For the monster at (0, 0, 8), value 0 gives (0, 0, 11) and value 1 gives about
				// (1.76, 0, 10.43). The list keeps the enum's order.
				waypoints.Add( Child( spots, "Waypoint_" + destination, position + Quaternion.Euler( 0f, 36f * (int)destination, 0f ) * Vector3.forward * 3f ).transform );
			}

			MonsterHeightController height = go.AddComponent<MonsterHeightController>();
			// The height pivot is given a maximum height of 3.
			height.m_MaxHeight = 3f;
			height.m_MonsterHeightPivot = pivot.transform;

			MonsterController monster = go.AddComponent<MonsterController>();
			monster.mMonsterNavmeshAgent = agent;
			monster.m_HeightController = height;

			AIController controller = go.AddComponent<AIController>();
			controller.m_MonsterAi = ai;
			// This AI is marked as the main AI, and it gets the waypoint list by name through
			// SetField.
			controller.m_MainAI = true;
			StandIn.SetField( controller, "mAiWaypoints", waypoints );

			go.AddComponent<MonsterAnimationController>();
			MonsterSounds( go );

			// a tap on the monster's body (the tutorial's "tap to wake it up")
			foreach( ElementScoreInfo part in go.GetComponentsInChildren<ElementScoreInfo>() )
			{
				StandIn.SetField( part.gameObject.AddComponent<TapDetector>(), "monster", monster );
			}
		}

		/// <summary>
		/// A box on the score-collider layer, a child of the height pivot, tagged with its element
		/// type and given a score value of 10.
		/// </summary>
		static void ScoreCollider( GameObject monster, string name, CameraMode.ElementScoreType type, Vector3 localPosition, Vector3 size )
		{
			GameObject go = Child( monster, name, localPosition );
			// LayerMask.NameToLayer looks the layer up by name, so that name must exist in the
			// project's layers.
			go.layer = LayerMask.NameToLayer( Layers.ScoreCollider );
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = size;
			ElementScoreInfo info = go.AddComponent<ElementScoreInfo>();
			info.elementType = type;
			StandIn.SetField( info, "mScoreValue", 10 );
		}
		#endregion

		#region Level screens
		// The level's HUD: the start popup and its countdown, the shutter, the film counter, the timer, the photo preview with its
		// tags, the end notification and the pause panel. The buttons' clicks and the clips' events are wired in the prefab: the
		// host calls them (StartPopupView.ClosePopup, CountDownController.CountDownEnded, CameraModeScreen.ShutterClick, ...)
		static GameObject BuildCameraModeScreen()
		{
			// The whole screen is one GameObject, with each HUD part as a named child and handed
			// to the screen by field name. The pause panel is created under it by Boot.PausePanel.
			GameObject go = new GameObject( "CameraModeScreen" );
			CameraModeScreen screen = go.AddComponent<CameraModeScreen>();
			StandIn.SetField( screen, "m_Hud", Child( go, "Hud", Vector3.zero ) );
			StandIn.SetField( screen, "m_panelPause", Boot.PausePanel( "PanelPause", go.transform ).gameObject );
			// The true argument includes inactive children, so this finds the PauseScreenView even
			// inside a hidden pause panel. It must follow the panel's creation.
			Boot.PauseDareList( go.GetComponentInChildren<PauseScreenView>( true ) );

			// The countdown is built hidden before the start popup, because both the popup and its
			// help view hold it.
			GameObject countDown = Child( go, "CountDownPopup", Vector3.zero );
			countDown.AddComponent<CountDownController>();
			countDown.SetActive( false );
			StandIn.SetField( screen, "m_StartPopup", StartPopup( go, countDown ) );

			NormalScoreController score = Child( go, "NormalScore", Vector3.zero ).AddComponent<NormalScoreController>();
			// The score cogs are children of the NormalScore object, in the order Cog1 to Cog3.
			StandIn.SetField( score, "m_StarImages", new List<Image> { UI<Image>( score.gameObject, "Cog1" ), UI<Image>( score.gameObject, "Cog2" ), UI<Image>( score.gameObject, "Cog3" ) } );
			StandIn.SetField( screen, "normalScoreController", score );
			StandIn.SetField( screen, "royaleCollectibleItemController", RoyaleItems( go ) );

			StandIn.SetField( screen, "m_ButtonPause", Child( go, "ButtonPause", Vector3.zero ) );
			StandIn.SetField( screen, "m_Timer", Child( go, "Timer", Vector3.zero ) );
			StandIn.SetField( screen, "m_ButtonShutter", Child( go, "ButtonShutter", Vector3.zero ) );
			StandIn.SetField( screen, "m_FilmeCounter", Child( go, "FilmCounter", Vector3.zero ) );
			StandIn.SetField( screen, "m_CameraChanger", UI<Image>( go, "CameraChanger" ) );
			StandIn.SetField( screen, "m_ZoomIcon", UI<Image>( go, "ZoomIcon" ) );
			StandIn.SetField( screen, "m_zoomFeedbackText", UI<Text>( go, "ZoomFeedback" ) );
			StandIn.SetField( screen, "_filmRemainingText", UI<Text>( go, "FilmRemaining" ) );
			StandIn.SetField( screen, "m_DirectionHolder", Child( go, "DirectionHolder", Vector3.zero ) );
			StandIn.SetField( screen, "m_NewMonsterIndicator", UI<Image>( go, "NewMonsterIndicator" ).gameObject );
			StandIn.SetField( screen, "m_SelfieButton", UI<Button>( go, "SelfieButton" ).gameObject );
			StandIn.SetField( screen, "m_ButtonShutterParticleSystem", Child( go, "ShutterParticles", Vector3.zero ).AddComponent<ParticleSystem>() );
			StandIn.SetField( screen, "m_ButtonShutterParticleSystemIdle", Child( go, "ShutterParticlesIdle", Vector3.zero ).AddComponent<ParticleSystem>() );
			StandIn.SetField( screen, "m_ButtonZoomParticleSystem", Child( go, "ZoomParticles", Vector3.zero ).AddComponent<ParticleSystem>() );

			// the HUD's animator holds the film counter
			GameObject hud = Child( go, "CameraHUD", Vector3.zero );
			Animator hudAnimator = hud.AddComponent<Animator>();
			// its show states go back to Idle, the state in which it takes a pinch (CameraModeScreen.IsHudVisible)
			foreach( string show in new[] { "ShowDefault", "ShowZoomFeedback", "ShowZoomOutFeedback" } ) hudAnimator.m_ExitTransitions.Add( new AnimatorExitTransition { from = show, to = "Idle" } );
			// The film counter shares the HUD's animator with the screen and holds a link back to
			// the screen.
			FilmCounterView films = hud.AddComponent<FilmCounterView>();
			StandIn.SetField( films, "m_Animator", hudAnimator );
			StandIn.SetField( films, "m_filmAmountText", UI<Text>( hud, "FilmAmount" ) );
			StandIn.SetField( films, "m_CameraModeScreen", screen );
			StandIn.SetField( screen, "m_CameraHUDAnimator", hudAnimator );

			GameObject timer = Child( go, "GameTime", Vector3.zero );
			CameraModeScreen.GameTimeStruct time = new CameraModeScreen.GameTimeStruct();
			time.seconds = UI<Text>( timer, "Seconds" );
			time.normal = new CameraModeScreen.GameTimeIndicator { fill = UI<Image>( timer, "Normal" ) };
			time.low = new CameraModeScreen.GameTimeIndicator { fill = UI<Image>( timer, "Low" ) };
			time.critical = new CameraModeScreen.GameTimeIndicator { fill = UI<Image>( timer, "Critical" ) };
			// The low and critical bounds are 0.5 and 0.2, so the critical bound lies below the
			// low one.
			time.lowBelowValue = 0.5f;
			time.criticalBelowValue = 0.2f;
			StandIn.SetField( screen, "m_GameTimeSlider", time );

			GameObject spindle = Child( go, "SpindleDialogue", Vector3.zero );
			// SpindleDialogue is a plain object made with new and filled in place; its field names
			// are kept as the type spells them.
			SpindleDialogue dialogue = new SpindleDialogue();
			dialogue.m_SpingleHead = Child( spindle, "Head", Vector3.zero );
			dialogue.m_SpingleBalloon = Child( spindle, "Balloon", Vector3.zero );
			dialogue.m_SpindleText = UI<Text>( spindle, "Text" );
			dialogue.m_SpindleAnimator = spindle.AddComponent<Animator>();
			StandIn.SetField( screen, "m_SpindleDialogue", dialogue );

			// the photo preview: its root is the picture's grandparent
			GameObject preview = Child( go, "PhotoPreviewRoot", Vector3.zero );
			GameObject frame = Child( preview, "PhotoFrame", Vector3.zero );
			// Adding a RectTransform gives the frame a UI transform before the preview image and
			// the frame image are made under it.
			frame.AddComponent<RectTransform>();
			StandIn.SetField( screen, "m_PhotoPreviewRoot", preview );
			StandIn.SetField( screen, "m_PhotoPreview", UI<RawImage>( frame, "PhotoPreview" ) );
			StandIn.SetField( screen, "_photoFrame", UI<Image>( frame, "Frame" ) );
			// The tags sit under the preview root, beside the frame rather than inside it.
			StandIn.SetField( screen, "m_PhotoTagsController", PhotoTags( preview ) );

			// the end notification: its text's grandparent shows
			GameObject notification = Child( go, "Notification", Vector3.zero );
			notification.SetActive( false );
			StandIn.SetField( screen, "_notificationText", UI<Text>( Child( notification, "Panel", Vector3.zero ), "NotificationText" ) );
			// Both notifications are stored as plain strings.
			StandIn.SetField( screen, "m_TimeOverNotification", "Camera_Mode_Time_Over" );
			StandIn.SetField( screen, "m_FilmOverNotification", "Camera_Mode_Film_Over" );
			return go;
		}

		/// <summary>
		/// Builds the start popup: its countdown, a hidden help popup also given the countdown, its
		/// animator, texts, three cog images, score and dare list. The dare list items are an empty
		/// array, not null.
		/// </summary>
		static GameObject StartPopup( GameObject screen, GameObject countDown )
		{
			GameObject go = Child( screen, "StartPopup", Vector3.zero );
			StartPopupView popup = go.AddComponent<StartPopupView>();
			StandIn.SetField( popup, "m_CountDownPopup", countDown );
			GameObject help = Child( go, "HelpPopup", Vector3.zero );
			help.SetActive( false );
			StandIn.SetField( popup, "m_HelpPopupView", Boot.HelpView( help.AddComponent<HelpPopupView>(), countDown ) );
			StandIn.SetField( popup, "m_animator", go.AddComponent<Animator>() );
			StandIn.SetField( popup, "m_gameModeName", UI<Text>( go, "GameModeName" ) );
			StandIn.SetField( popup, "m_gameModeDescription", UI<Text>( go, "GameModeDescription" ) );
			StandIn.SetField( popup, "m_oneStarScore", UI<Text>( go, "OneCogScore" ) );
			StandIn.SetField( popup, "m_twoStarScore", UI<Text>( go, "TwoCogsScore" ) );
			StandIn.SetField( popup, "m_threeStarScore", UI<Text>( go, "ThreeCogsScore" ) );
			StandIn.SetField( popup, "m_Stars", new[] { UI<Image>( go, "Cog1" ), UI<Image>( go, "Cog2" ), UI<Image>( go, "Cog3" ) } );
			StandIn.SetField( popup, "m_Score", Child( go, "Score", Vector3.zero ) );
			StandIn.SetField( popup, "m_DareList", Child( go, "DareList", Vector3.zero ) );
			StandIn.SetField( popup, "m_DareListItems", new StartPopupView.DareListItem[0] );
			return go;
		}

		// A photo's tags: its pose, environment and bonus points, the medal of each and the repeated marks
		static PhotoTagsController PhotoTags( GameObject parent )
		{
			GameObject go = Child( parent, "PhotoTags", Vector3.zero );
			PhotoTagsController tags = go.AddComponent<PhotoTagsController>();
			StandIn.SetField( tags, "m_PoseMedalIcons", Medals( go, "Pose" ) );
			StandIn.SetField( tags, "m_EnvironmentMedalIcons", Medals( go, "Environment" ) );
			StandIn.SetField( tags, "m_BonusMedalIcons", Medals( go, "Bonus" ) );
			tags.m_PosePointText = UI<Text>( go, "PosePoints" );
			tags.m_EnvironmentPointText = UI<Text>( go, "EnvironmentPoints" );
			tags.m_BonusPointText = UI<Text>( go, "BonusPoints" );
			tags.m_BonusLockIcon = Child( go, "BonusLock", Vector3.zero );
			tags.m_RepeatedPose = Child( go, "RepeatedPose", Vector3.zero );
			tags.m_RepeatedEnvironment = Child( go, "RepeatedEnvironment", Vector3.zero );
			return tags;
		}

		/// <summary>
		/// Makes three hidden medal icons per kind, in bronze, silver and gold order, named from
		/// the kind and the enum name, e.g. "Pose" with GOLD gives "PoseMedal_GOLD".
		/// </summary>
		static List<MedalIcon> Medals( GameObject parent, string kind )
		{
			List<MedalIcon> medals = new List<MedalIcon>();
			foreach( ScoreManager.MedalType type in new[] { ScoreManager.MedalType.BRONZE, ScoreManager.MedalType.SILVER, ScoreManager.MedalType.GOLD } )
			{
				GameObject icon = UI<Image>( parent, kind + "Medal_" + type ).gameObject;
				icon.SetActive( false );
				medals.Add( new MedalIcon { m_Icon = icon, m_MedalType = type } );
			}
			return medals;
		}

		// The result: the score counted up, the cogs won, the pictures taken with their scores and the first one's tags
		static GameObject BuildEndGameScreen()
		{
			GameObject go = new GameObject( "EndGameScreen" );
			EndGameScreen screen = go.AddComponent<EndGameScreen>();

			// The score view is set directly on the screen, while its own private fields are
			// filled by name.
			GameObject view = Child( go, "ScoreScreen", Vector3.zero );
			ScoreScreenView score = view.AddComponent<ScoreScreenView>();
			screen.m_ScoreScreen = score;
			StandIn.SetField( score, "m_screenAnimator", view.AddComponent<Animator>() );
			StandIn.SetField( score, "m_scoreText", UI<Text>( view, "Score" ) );
			StandIn.SetField( score, "m_scoreTitleText", UI<Text>( view, "ScoreTitle" ) );
			StandIn.SetField( score, "m_totalPhotosText", UI<Text>( view, "TotalPhotos" ) );
			StandIn.SetField( score, "m_qualifiedPhotosText", UI<Text>( view, "QualifiedPhotos" ) );
			StandIn.SetField( score, "m_NoPictureText", UI<Text>( view, "NoPicture" ) );
			StandIn.SetField( score, "m_ScoreScreenLevelComplete", "Score_Screen_Level_Complete" );
			StandIn.SetField( score, "m_NoScoreText", Child( view, "NoScoreText", Vector3.zero ) );
			StandIn.SetField( score, "m_GaleryText", Child( view, "GaleryText", Vector3.zero ) );
			StandIn.SetField( score, "m_PhotoInfo", Child( view, "PhotoInfo", Vector3.zero ) );
			score.m_CenterPicture = Child( view, "CenterPicture", Vector3.zero );
			score.m_CenterNoPicture = Child( view, "CenterNoPicture", Vector3.zero );
			// One display image, the best photo, under the centre picture panel.
			StandIn.SetField( score, "m_DisplayImages", new List<RawImage> { UI<RawImage>( score.m_CenterPicture, "BestPhoto" ) } );
			// the photo arrows, on the picture panel: a result with no photo shows neither
			StandIn.SetField( score, "m_nextButton", Child( score.m_CenterPicture, "NextPhoto", Vector3.zero ).AddComponent<Button>() );
			StandIn.SetField( score, "m_prevButton", Child( score.m_CenterPicture, "PrevPhoto", Vector3.zero ).AddComponent<Button>() );

			List<Image> cogs = new List<Image>();
			List<GameObject> cogEffects = new List<GameObject>();
			// i runs 1 to 3 for the names and i - 1 for the list index, giving CogSlot1 with its
			// Cog and CogEffect1 at index 0, and so on.
			for( int i = 1; i <= 3; i++ )
			{
				cogs.Add( UI<Image>( Child( view, "CogSlot" + i, Vector3.zero ), "Cog" ) );
				cogEffects.Add( Child( view, "CogEffect" + i, Vector3.zero ) );
				cogEffects[i - 1].AddComponent<ParticleSystem>();
			}
			StandIn.SetField( score, "m_DisplayCogs", cogs );
			StandIn.SetField( score, "m_SlotCogs", cogEffects );

			GameObject pictures = Child( view, "PicturesTaken", Vector3.zero );
			PicturesTakenController taken = pictures.AddComponent<PicturesTakenController>();
			// Three picture slots, Picture1 to Picture3, each with its own picture and score text.
			PicturesTakenController.PictureItem[] items = new PicturesTakenController.PictureItem[3];
			for( int i = 0; i < items.Length; i++ )
			{
				GameObject item = Child( pictures, "Picture" + ( i + 1 ), Vector3.zero );
				items[i] = new PicturesTakenController.PictureItem { Item = item, Picture = UI<RawImage>( item, "Picture" ), ScoreText = UI<Text>( item, "Score" ) };
			}
			StandIn.SetField( taken, "m_Pictures", items );
			// A second, separate PhotoTags, under the pictures panel; the camera-mode screen has
			// its own.
			StandIn.SetField( taken, "m_PhotoTagsController", PhotoTags( pictures ) );
			GameObject prizes = Child( pictures, "Prizes", Vector3.zero );
			// m_PrizesView is assigned before the SetField calls below, which read it as their
			// target.
			taken.m_PrizesView = prizes.AddComponent<ScoreScreenPrizesView>();
			StandIn.SetField( taken.m_PrizesView, "m_SelfieCheckMark", Child( prizes, "SelfieCheck", Vector3.zero ) );
			StandIn.SetField( taken.m_PrizesView, "m_SelfieText", UI<Text>( prizes, "Selfie" ) );
			StandIn.SetField( taken.m_PrizesView, "m_FireworksCheckMark", Child( prizes, "FireworksCheck", Vector3.zero ) );
			StandIn.SetField( taken.m_PrizesView, "m_FireworksText", UI<Text>( prizes, "Fireworks" ) );
			StandIn.SetField( taken.m_PrizesView, "m_BonusLockedNote", Child( prizes, "BonusLocked", Vector3.zero ) );
			StandIn.SetField( score, "m_PicturesTakenController", taken );
			ScoreScreenMenus( score );   // its tooltip and dare list: Scenes.Menus.cs
			return go;
		}
		#endregion

		#region Cutscene
		// The intro: the lighthouse, then the kids' room (the clip's events call SwitchToKidsRoom and EndCutscene)
		static void BuildCutscene()
		{
			// Builds the intro's controller with its lighthouse and kids' room children. The
			// animation and animator lists to turn on at the transition are empty arrays, not
			// null.
			GameObject go = new GameObject( "FirstCutsceneController" );
			FirstCutsceneController controller = go.AddComponent<FirstCutsceneController>();
			StandIn.SetField( controller, "m_LightHouseObject", Child( go, "LightHouse", Vector3.zero ) );
			StandIn.SetField( controller, "m_KidsRoomObject", Child( go, "KidsRoom", Vector3.zero ) );
			StandIn.SetField( controller, "m_AnimationsToTurnOnTransition", new Animation[0] );
			StandIn.SetField( controller, "m_AnimatorsToTurnOnTransition", new Animator[0] );
		}
		#endregion

		/// <summary>
		/// Makes a named child at the parent's origin and returns the component added to it;
		/// callers that need the object take its gameObject.
		/// </summary>
		static T UI<T>( GameObject parent, string name ) where T : Component
		{
			return Child( parent, name, Vector3.zero ).AddComponent<T>();
		}

		static GameObject Child( GameObject parent, string name, Vector3 localPosition )
		{
			GameObject go = new GameObject( name );
			// Passing false to SetParent keeps the new object's identity local transform. The next
			// line then places it by local position, so the parent's pose carries over to it.
			go.transform.SetParent( parent.transform, false );
			go.transform.localPosition = localPosition;
			return go;
		}
	}
}
