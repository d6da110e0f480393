using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// A level's events and the things they play with, for a level whose data holds an environment (the storm): the storm and
	// the dirty lens, the snowmen the monster hides in, a firework, the selfie, the camera's shakes, the monster's feedback
	// balloon, the photo's grade feedback, a hiding place and the monster's AI that uses them all
	public static partial class Scenes
	{
		// prefabs the level's data names (the environment's dirty lens effect, the AI's throw item) and the level's objects hold
		const string DirtyLensPath = "World/Forest/Environments/DirtyLens";
		const string SnowballPath = "AI/YetiStorm/Snowball";
		const string SnowmanFxPath = "Snowman/SnowmanFx";
		const string SelfieBoyPath = "Selfie/SelfieBoy";
		const string SelfieGirlPath = "Selfie/SelfieGirl";
		const string BalloonPath = "Monster/FeedbackBalloon";
		const string PhotoFeedbackPath = "UI/PhotoScoreFeedback";
		const string StormAIPath = "AI/YetiStorm/YetiStormAI";

		static readonly string[] SelfieAnimations = { "Idle", "PoseA", "PoseB", "PoseC", "Walk" };

		static void RegisterEventPrefabs()
		{
			StandIn.RegisterPrefab( DirtyLensPath, DirtyLens );
			StandIn.RegisterPrefab( SnowballPath, () => Blank( "Snowball" ) );
			StandIn.RegisterPrefab( SnowmanFxPath, () => new GameObject( "SnowmanFx" ).AddComponent<ParticleSystem>().gameObject );
			StandIn.RegisterPrefab( SelfieBoyPath, () => SelfieCharacter( "SelfieBoy" ) );
			StandIn.RegisterPrefab( SelfieGirlPath, () => SelfieCharacter( "SelfieGirl" ) );
			StandIn.RegisterPrefab( BalloonPath, Balloon );
			StandIn.RegisterPrefab( PhotoFeedbackPath, PhotoFeedback );
		}

		// The camera looks along +z from (0, 5, 0); the monster stands 8 units in front of it
		static void BuildLevelEvents( LevelDescriptor level )
		{
			if( level.m_Environment == null )
			{
				return;
			}

			// the storm's cloud hangs in front of the camera, its alpha raised and lowered by the environment
			EnvironmentManager environment = new GameObject( "EnvironmentManager" ).AddComponent<EnvironmentManager>();
			environment.m_CurrentEnvironment = Child( environment.gameObject, "Storm", Vector3.zero ).AddComponent<EnvironmentController>();
			environment.m_CurrentEnvironment.m_EnvironmentEffect = Blank( "StormCloud" );
			environment.m_CurrentEnvironment.m_EnvironmentEffect.transform.position = new Vector3( 0f, 4f, 10f );
			// its snow (the environment's particles, not played on awake): with them, the storm's reset tells the camera game it ended
			environment.m_CurrentEnvironment.m_EnvironmentEffect.AddComponent<ParticleSystem>().Stop();

			GameObject cameraObject = GameObject.Find( "MainCamera" );
			cameraObject.AddComponent<CameraShakeManager>();
			SelfieController selfie = cameraObject.AddComponent<SelfieController>();
			selfie.m_ModelBoy = Resources.Load<GameObject>( SelfieBoyPath );
			selfie.m_ModelGirl = Resources.Load<GameObject>( SelfieGirlPath );

			// the monster: its AI, its feedback balloon over its head
			GameObject monster = GameObject.Find( "Yeti" );
			monster.GetComponent<AIController>().m_MonsterAi = Resources.Load<AIDescriptor>( StormAIPath );
			Child( monster, "pos_balloon", new Vector3( 0f, 3.2f, 0f ) );
			StandIn.SetField( monster.AddComponent<MonsterFeedbackController>(), "m_MonsterFeedbacksPrefab", Resources.Load<GameObject>( BalloonPath ) );
			GameObject.Find( "Waypoint_WAYPOINT_0" ).transform.position = new Vector3( -3f, 0f, 9f );
			GameObject.Find( "Waypoint_WAYPOINT_1" ).transform.position = new Vector3( 3f, 0f, 9f );
			new GameObject( "HidingPlace" ) { tag = Tags.HidingPlace }.transform.position = new Vector3( 9f, 0f, 14f );

			// two waves of snowmen, in front of the camera
			SnowmanManager snowmen = new GameObject( "SnowmanManager" ).AddComponent<SnowmanManager>();
			StandIn.SetField( snowmen, "m_MonsterPlaying", monster.GetComponent<MonsterController>() );
			StandIn.SetField( snowmen, "m_Waves", new List<SnowmanWave>
			{
				new SnowmanWave { m_SnowmansInWave = new List<SnowmanController> { Snowman( "Snowman1", -3f, 10f ), Snowman( "Snowman2", 0f, 10f ), Snowman( "Snowman3", 3f, 10f ) } },
				new SnowmanWave { m_SnowmansInWave = new List<SnowmanController> { Snowman( "Snowman4", -1.5f, 13f ), Snowman( "Snowman5", 1.5f, 13f ) } }
			} );

			Firework( new Vector3( 5f, 0f, 12f ) );

			// the photos' grades, over the screen
			GameObject feedback = new GameObject( "PhotoScoreFeedback" );
			feedback.AddComponent<RectTransform>();
			PhotoScoreFeedbackManager grades = feedback.AddComponent<PhotoScoreFeedbackManager>();
			grades.m_FeedbackPrefab = Resources.Load<GameObject>( PhotoFeedbackPath );
			StandIn.SetField( grades, "m_Monster", Grades( 0, 300, 350 ) );
			StandIn.SetField( grades, "m_Environment", Grades( 0, 20, 40 ) );
		}

		static List<FeedbackScores> Grades( int good, int great, int awesome )
		{
			return new List<FeedbackScores>
			{
				new FeedbackScores { m_ScoreValue = good, m_ScoreGrade = PhotoScoreFeedback.m_Grade.Good },
				new FeedbackScores { m_ScoreValue = great, m_ScoreGrade = PhotoScoreFeedback.m_Grade.Great },
				new FeedbackScores { m_ScoreValue = awesome, m_ScoreGrade = PhotoScoreFeedback.m_Grade.Awesome }
			};
		}

		static GameObject Blank( string name )
		{
			GameObject go = new GameObject( name );
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material( Shader.Find( "Standard" ) );
			return go;
		}

		static SnowmanController Snowman( string name, float x, float z )
		{
			GameObject go = Blank( name );
			go.transform.position = new Vector3( x, 0f, z );
			go.layer = LayerMask.NameToLayer( Layers.Snowman );
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3( 2.4f, 3f, 1.6f );   // it covers the monster it holds: head, arms and all (Scenes.Monster's score colliders)
			box.center = new Vector3( 0f, 1.5f, 0f );
			SnowmanController snowman = go.AddComponent<SnowmanController>();
			snowman.m_TapEffect = snowman.m_DestroyEffect = snowman.m_ShiverEffect = Resources.Load<GameObject>( SnowmanFxPath );
			return snowman;
		}

		// A firework: tapped, it counts down, its rocket climbs (the clip's event ends the climb) and bursts over it, and the burst
		// scores as a bonus while it lasts
		static void Firework( Vector3 position )
		{
			GameObject go = new GameObject( "Firework" );
			go.transform.position = position;
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.size = new Vector3( 1f, 2f, 1f );
			box.center = new Vector3( 0f, 1f, 0f );
			FireWorkController firework = go.AddComponent<FireWorkController>();
			firework.m_CoolDown = 3f;
			firework.m_CountDown = 1f;
			firework.m_CountDownParticles = Particles( go, "CountDownParticles", 1f );
			firework.m_ProjectileParticles = Particles( go, "ProjectileParticles", 1.5f );
			firework.m_ExplosionParticles = Particles( go, "ExplosionParticles", 2f );

			GameObject rocket = Blank( "Rocket" );
			rocket.transform.SetParent( go.transform, false );
			AnimationClip climb = new AnimationClip { name = "Rocket_Climb", length = 1.5f };
			climb.AddEvent( new AnimationEvent { time = 1.5f, functionName = "AscendEnded" } );
			rocket.AddComponent<Animation>().clip = climb;
			rocket.AddComponent<FireWorkProjectileController>();
			firework.m_FireWorkObject = rocket;
			firework.m_projectileRenderer = rocket.GetComponent<MeshRenderer>();

			GameObject burst = Child( go, "Burst", new Vector3( 0f, 4f, 0f ) );
			burst.layer = LayerMask.NameToLayer( Layers.ScoreCollider );
			burst.AddComponent<BoxCollider>().size = new Vector3( 3f, 3f, 3f );
			ElementScoreInfo bonus = burst.AddComponent<ElementScoreInfo>();
			bonus.m_Environment = true;
			bonus.elementType = CameraMode.ElementScoreType.BONUS_FIREWORKS;
			firework.m_PhotoScoreCollider = burst;

			FireworkSoundController sound = go.AddComponent<FireworkSoundController>();
			StandIn.SetField( sound, "m_SparkEmitter", Emitter( go, "fireworks_spark", "SFX/fireworks_spark" ) );
			StandIn.SetField( sound, "m_LaunchEmitter", Emitter( go, "fireworks_launch", "SFX/fireworks_launch" ) );
			StandIn.SetField( sound, "m_ExplosionEmitter", Emitter( go, "fireworks_explosion", "SFX/fireworks_explosion" ) );
		}

		static ParticleSystem Particles( GameObject parent, string name, float duration )
		{
			ParticleSystem particles = Child( parent, name, Vector3.zero ).AddComponent<ParticleSystem>();
			particles.loop = false;
			particles.duration = duration;
			return particles;
		}

		// The lens's dirt: its first clip dirties, its second wipes it off, ending (the clip's event) in FXControl.NotifyEnd
		static GameObject DirtyLens()
		{
			GameObject go = new GameObject( "DirtyLens" );
			Animation animation = go.AddComponent<Animation>();
			animation.AddClip( new AnimationClip { name = "DirtyLens_Dirty" }, "DirtyLens_Dirty" );
			AnimationClip wipe = new AnimationClip { name = "DirtyLens_Wipe", length = 1f };
			wipe.AddEvent( new AnimationEvent { time = 1f, functionName = "NotifyEnd" } );
			animation.AddClip( wipe, "DirtyLens_Wipe" );
			go.AddComponent<FXControl>().Emitter = new ParticleSystem[0];
			return go;
		}

		// The kid of the selfie: its camera holder stands behind and over it once it has turned to its final rotation
		static GameObject SelfieCharacter( string name )
		{
			GameObject go = new GameObject( name );
			Animation animation = go.AddComponent<Animation>();
			foreach( string clip in SelfieAnimations )
			{
				animation.AddClip( new AnimationClip { name = name + "_" + clip }, name + "_" + clip );
			}
			CharControllerSelfie selfie = go.AddComponent<CharControllerSelfie>();
			selfie.m_CameraHolder = Child( go, "CameraHolder", Quaternion.Euler( 0f, selfie.m_CharacterRotationFinal, 0f ) * new Vector3( 0f, 1.5f, -1.5f ) ).transform;
			selfie.m_ShoulderBone = Child( go, "Shoulder", new Vector3( 0.3f, 1.4f, 0f ) ).transform;
			selfie.m_FaceBone = Child( go, "Face", new Vector3( 0f, 1.6f, 0f ) ).transform;
			selfie.m_RendererBody = Child( go, "Body", Vector3.zero ).AddComponent<SkinnedMeshRenderer>();
			selfie.m_RendererAcessories = new Renderer[0];
			return go;
		}

		// The monster's feedback balloon: its animator plays the spawn, hit and timeout (its spawn clip's event calls
		// BalloonExpressions.OnFeedbackSpawned); the balloon's decal shows the expression
		static GameObject Balloon()
		{
			GameObject go = new GameObject( "FeedbackBalloon" );
			go.layer = LayerMask.NameToLayer( Layers.Balloon );
			go.AddComponent<Animator>();
			BalloonExpressions balloon = go.AddComponent<BalloonExpressions>();
			balloon.BalloonObject = Blank( "Balloon" );
			balloon.BalloonObject.transform.SetParent( go.transform, false );
			balloon.m_FeedbackList = new List<MonsterFeedback>();
			balloon.m_ExpressionList = new List<BalloonExpressions.Expression>();
			foreach( MonsterFeedback.Type type in new[] { MonsterFeedback.Type.EXCLAMATION, MonsterFeedback.Type.QUESTION } )
			{
				balloon.m_FeedbackList.Add( new MonsterFeedback { type = type, vfx = new MonsterFeedback.Vfx { type = MonsterFeedback.Vfx.Type.ANIMATOR, go = go } } );
				balloon.m_ExpressionList.Add( new BalloonExpressions.Expression( type, new Vector2( 0.25f * (int)type, 0f ) ) );
			}
			return go;
		}

		// A grade shown over a photographed part: its text, and the monster icon for the monster's
		static GameObject PhotoFeedback()
		{
			GameObject go = new GameObject( "Grade" );
			go.AddComponent<RectTransform>();
			PhotoScoreFeedback feedback = go.AddComponent<PhotoScoreFeedback>();
			List<PhotoScoreFeedback.GradeInfo> grades = new List<PhotoScoreFeedback.GradeInfo>();
			foreach( PhotoScoreFeedback.m_Grade grade in System.Enum.GetValues( typeof( PhotoScoreFeedback.m_Grade ) ) )
			{
				grades.Add( new PhotoScoreFeedback.GradeInfo { GradeType = grade, GradeText = "Photo_Feedback_" + grade, GradeColor = Color.white, GradeShadow = Color.black } );
			}
			StandIn.SetField( feedback, "m_GradeInfoList", grades.ToArray() );
			Text text = UI<Text>( go, "GradeText" );
			text.gameObject.AddComponent<Shadow>();
			text.gameObject.AddComponent<Outline>();
			StandIn.SetField( feedback, "m_GradeText", text );
			Image icon = UI<Image>( go, "MonsterIcon" );
			icon.gameObject.AddComponent<Shadow>();
			icon.gameObject.AddComponent<Outline>();
			icon.gameObject.SetActive( false );
			StandIn.SetField( feedback, "m_MonsterIcon", icon );
			return go;
		}
	}
}
