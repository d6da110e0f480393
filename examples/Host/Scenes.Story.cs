using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// The map's story: the objects a map scene holds for its intro, its ending, its links and its transition popups, and the
	// cutscenes tied to levels (the intro's lighthouse, the timelines of the other levels, the ending with its credits)
	public static partial class Scenes
	{
		// The ending's credits, as its scene holds them: each company's roles (terms of the language source) and their names
		static readonly EndingCreditsScreenView.Company[] EndingCreditsCompanies =
		{
			new EndingCreditsScreenView.Company
			{
				m_Company = "Finding Monsters",
				m_Roles = new[]
				{
					new EndingCreditsScreenView.Roles { m_Role = "Ending_Credits_Game_Design", m_Names = new[] { "The design team" } },
					new EndingCreditsScreenView.Roles { m_Role = "Ending_Credits_Programming", m_Names = new[] { "The programming team" } },
					new EndingCreditsScreenView.Roles { m_Role = "Ending_Credits_Art", m_Names = new[] { "The art team" } }
				}
			},
			new EndingCreditsScreenView.Company
			{
				m_Company = "Thanks",
				m_Roles = new[] { new EndingCreditsScreenView.Roles { m_Role = "Ending_Credits_Special_Thanks", m_Names = new[] { "Our families and friends", "Everyone who played" } } }
			}
		};

		#region Map
		// After BuildMap: the root of the scripted animations, the intro in the area of the tutorial, a link on the Ice map's path
		// to its last token and the ending on the way out that ties the ending cutscene
		static void BuildStory( AreaDescriptor area, OverworldCharacterManager characters )
		{
			// the reactions hold their last pose until the animation controller sees them end
			foreach( OverworldCharacterController character in characters.m_Characters )
			{
				Animation animation = character.GetComponent<Animation>();
				animation[character.name + "_" + OverworldCharacterAnimationController.DefaultAnimation.LevelSuccess].wrapMode = WrapMode.ClampForever;
				animation[character.name + "_" + OverworldCharacterAnimationController.DefaultAnimation.LevelFail].wrapMode = WrapMode.ClampForever;
			}

			// the scripted animations play from the first token (the intro's place) or from the link
			GameObject root = new GameObject( "GlobalAnimRoot" );
			root.transform.position = TokenObject( area.m_LevelsOnArea[0].m_TokenNumberOnScene ).transform.position;
			characters.m_RootGlobalAnimReference = root.transform;

			foreach( LevelDescriptor level in area.m_LevelsOnArea )
			{
				if( level.m_TokenNumberOnScene == TokenController.TokenNumber.TUTORIAL )
				{
					Intro( root, characters );
				}
				else if( level.m_TokenNumberOnScene == TokenController.TokenNumber.TRANSITION_NEXT && level.m_TiedCutscene != null )
				{
					Ending( TokenObject( level.m_TokenNumberOnScene ), level, characters );
				}
			}

			if( area.m_MapType == AreaDescriptor.AreaType.ICE )
			{
				int last = area.m_LevelsOnArea.Count - 1;
				TokenController from = TokenObject( area.m_LevelsOnArea[last - 1].m_TokenNumberOnScene ).GetComponent<TokenController>();
				TokenController to = TokenObject( area.m_LevelsOnArea[last].m_TokenNumberOnScene ).GetComponent<TokenController>();
				root.transform.position = ( from.m_MainRespawnPoint.transform.position + to.m_MainRespawnPoint.transform.position ) / 2f;
				Link( root.transform.position, characters );
			}
		}

		static GameObject TokenObject( TokenController.TokenNumber number )
		{
			return GameObject.Find( "Token_" + number );
		}

		// The map intro after the tutorial: the kids and Spindle play three clips each, with three camera shots
		static void Intro( GameObject root, OverworldCharacterManager characters )
		{
			OverworldCharacterIntro intro = Child( root, "OverworldCharacterIntro", Vector3.zero ).AddComponent<OverworldCharacterIntro>();
			string[] clips = { "Intro_Arrive", "Intro_Look", "Intro_Cheer" };
			intro.m_BoyAnimController = CharacterAnimation( characters, OverworldCharacterManager.CharacterType.BOY, clips, out intro.m_BoyAnimations );
			intro.m_GirlAnimController = CharacterAnimation( characters, OverworldCharacterManager.CharacterType.GIRL, clips, out intro.m_GirlAnimations );
			intro.m_SpindleAnimController = Spindle( root, clips, out intro.m_SpindleAnimations );
			SoundEvents( new[] { intro.m_BoyAnimations, intro.m_GirlAnimations }, "PlayAnimationIntroStart", "PlayAnimationIntroLoop", "PlayAnimationIntroEnd" );
			intro.m_CameraTrigger = CameraShots( intro.gameObject, root.transform, 3 );
		}

		// The ending on the last way out: the kids and Spindle step on the rug, the portal opens and the rug flies off
		static void Ending( GameObject token, LevelDescriptor level, OverworldCharacterManager characters )
		{
			OverworldCharacterEnding ending = token.AddComponent<OverworldCharacterEnding>();
			ending.m_LastLevelDescriptor = level;
			ending.m_PortalAnimator = Child( token, "Portal", Vector3.zero ).AddComponent<Animator>();
			string[] clips = { "Ending_Board", "Ending_Fly" };
			ending.m_RugAnimController = Child( token, "Rug", Vector3.zero ).AddComponent<Animation>();
			ending.m_RugAnimations = new[] { new AnimationClip { name = "Rug_Fly" } };
			ending.m_BoyAnimController = CharacterAnimation( characters, OverworldCharacterManager.CharacterType.BOY, clips, out ending.m_BoyAnimations );
			ending.m_GirlAnimController = CharacterAnimation( characters, OverworldCharacterManager.CharacterType.GIRL, clips, out ending.m_GirlAnimations );
			ending.m_SpindleAnimController = Spindle( token, clips, out ending.m_SpindleAnimations );
			SoundEvents( new[] { ending.m_BoyAnimations, ending.m_GirlAnimations }, "PlayAnimationEndingLoop", "PlayAnimationEndingExit" );
			ending.m_CameraTrigger = CameraShots( token, token.transform, 2 );
		}

		static Animation CharacterAnimation( OverworldCharacterManager characters, OverworldCharacterManager.CharacterType type, string[] names, out AnimationClip[] clips )
		{
			OverworldCharacterController character = characters.m_Characters.Find( item => item.m_CharacterType == type );
			clips = Array.ConvertAll( names, clip => new AnimationClip { name = character.name + "_" + clip } );
			return character.GetComponent<Animation>();
		}

		// The kids' clips' events that play their sounds of the story (CharacterSoundController), a clip each
		static void SoundEvents( AnimationClip[][] kids, params string[] functions )
		{
			foreach( AnimationClip[] clips in kids )
			{
				for( int i = 0; i < functions.Length; i++ ) clips[i].AddEvent( new AnimationEvent { functionName = functions[i] } );
			}
		}

		// Spindle shows only in the scripted sequences
		static Animation Spindle( GameObject parent, string[] names, out AnimationClip[] clips )
		{
			GameObject spindle = Child( parent, "Spindle", Vector3.zero );
			spindle.SetActive( false );
			clips = Array.ConvertAll( names, clip => new AnimationClip { name = "Spindle_" + clip } );
			return spindle.AddComponent<Animation>();
		}

		// Camera shots an animation starts (CameraTrigger.Init), each looking at the target from further away
		static List<CameraTrigger> CameraShots( GameObject parent, Transform target, int count )
		{
			List<CameraTrigger> shots = new List<CameraTrigger>();
			for( int i = 0; i < count; i++ )
			{
				CameraTrigger shot = Child( parent, "CameraShot" + i, Vector3.zero ).AddComponent<CameraTrigger>();
				shot.triggerType = CameraTrigger.CameraTriggerType.Animation;
				shot.m_IgnoreTriggers = new List<CameraTrigger>();
				shot.m_CameraFollow = shot.m_CameraLookAt = target;
				shot.m_Distance = 8f + 4f * i;
				shot.m_RotationVertical = 30f;
				shot.m_Disposable = true;
				shots.Add( shot );
			}
			return shots;
		}

		// A link across the path (a gap the kids jump): its traverse collider, and each character's jump clip for it
		static void Link( Vector3 center, OverworldCharacterManager characters )
		{
			GameObject go = new GameObject( "Link" );
			go.transform.position = center;
			OffMeshLink link = go.AddComponent<OffMeshLink>();
			link.startTransform = Child( go, "LinkStart", new Vector3( -2f, 0f, 0f ) ).transform;
			link.endTransform = Child( go, "LinkEnd", new Vector3( 2f, 0f, 0f ) ).transform;

			GameObject traverse = Child( go, "TraverseCollider", Vector3.zero );
			traverse.tag = Tags.NavMeshLink;
			BoxCollider trigger = traverse.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			trigger.size = new Vector3( 3f, 2f, 3f );
			trigger.center = new Vector3( 0f, 1f, 0f );

			FMODAsset jump = Resources.Load<FMODAsset>( "Audio/FMODAssets/SFX/characters_jump" );
			foreach( OverworldCharacterController character in characters.m_Characters )
			{
				StandIn.SetField( character.m_AnimationController, "m_RootRefence", character.gameObject );
				character.m_AnimationController.m_TraverseAnimation.Add( new OverworldCharacterAnimationController.TraverseAnimation
				{
					traverseCollider = trigger,
					animationClip = new AnimationClip { name = character.name + "_Jump", length = 1.5f, wrapMode = WrapMode.ClampForever },
					accessories = new Animation[0],
					animationSound = jump
				} );
			}
		}

		// A transition token's popup: its travel button goes to the next or the previous area, or replays the ending on the last
		// way out; null for a level's token
		static InfoPopupController TransitionPopup( GameObject token, LevelDescriptor level )
		{
			TokenController.TokenNumber number = level.m_TokenNumberOnScene;
			if( number != TokenController.TokenNumber.TRANSITION_NEXT && number != TokenController.TokenNumber.TRANSITION_PREV )
			{
				return null;
			}

			GameObject go = Child( token, "TransitionPopup_" + number, new Vector3( 0f, 3f, 0f ) );
			go.SetActive( false );
			TransitionInfoPopupController popup = go.AddComponent<TransitionInfoPopupController>();
			StandIn.SetField( popup, "m_Animator", go.AddComponent<Animator>() );
			StandIn.SetField( popup, "m_UnlockedWorld", true );
			popup.m_CommingSoonButton = Child( go, "ComingSoonButton", Vector3.zero );
			Button travel = Child( go, "TravelButton", Vector3.zero ).AddComponent<Button>();
			popup.m_TravelButton = travel.gameObject;
			UnityEngine.Events.UnityAction click = popup.TravelToNextArea;
			if( number == TokenController.TokenNumber.TRANSITION_PREV )
			{
				click = popup.TravelToPreviousArea;
			}
			else if( level.m_TiedCutscene != null )
			{
				click = popup.LoadLightHouseScene;
			}
			travel.onClick.AddListener( click );
			return popup;
		}
		#endregion

		#region Cutscenes
		// The builder of a level's tied cutscene: the tutorial's intro, the ending of a way out, or a timeline
		static Action CutsceneBuilder( LevelDescriptor level )
		{
			switch( level.m_TokenNumberOnScene )
			{
				case TokenController.TokenNumber.TUTORIAL:
					return BuildCutscene;
				case TokenController.TokenNumber.TRANSITION_NEXT:
					return BuildEndingCutscene;
				default:
					return BuildTimelineCutscene;
			}
		}

		// A monster met on the way: it appears with its sound while Spindle talks (its chat bubble's sound on the clip's event),
		// then the kids wave, then the cutscene ends
		static void BuildTimelineCutscene()
		{
			GameObject go = new GameObject( "Timeline" );
			CutsceneAnimationClipPair monster = Shot( go, "Yeti", "Yeti_Appear", 3f, WrapMode.Once );
			monster.m_AudioClip = Resources.Load<FMODAsset>( "Audio/FMODAssets/SFX/cutscene_yeti" );
			CutsceneAnimationClipPair spindle = Shot( go, "Spindle", "Spindle_Talk", 3f, WrapMode.Once );
			spindle.m_Animation.gameObject.AddComponent<ChatBubbleSound>();
			spindle.m_Clip.AddEvent( new AnimationEvent { time = 0.5f, functionName = "PlayChatSound" } );
			Timeline( go, "Audio/FMODAssets/Ambience/ambience_forest", null,
				Act( "Meeting", monster, spindle ),
				Act( "Wave", Shot( go, "Kids", "Kids_Wave", 3f, WrapMode.Once ) ),
				Act( "End", new CutsceneAnimationClipPair { m_Name = "End", m_EndCutscene = true } ) );
		}

		// The ending: the kids back home, then the credits rolling a role every two seconds (the clip's event calls ChangeCredits),
		// which end the cutscene after the last one
		static void BuildEndingCutscene()
		{
			GameObject go = new GameObject( "Timeline" );
			CutsceneAnimationClipPair roll = Shot( go, "EndingCredits", "Credits_Roll", 2f, WrapMode.Loop );
			roll.m_Clip.AddEvent( new AnimationEvent { time = 0f, functionName = "ChangeCredits" } );
			EndingCreditsScreenView credits = roll.m_Animation.gameObject.AddComponent<EndingCreditsScreenView>();
			StandIn.SetField( credits, "m_CompaniesList", EndingCreditsCompanies );
			StandIn.SetField( credits, "m_TextRole", UI<Text>( credits.gameObject, "Role" ) );
			StandIn.SetField( credits, "m_TextNames", UI<Text>( credits.gameObject, "Names" ) );
			Timeline( go, "Audio/FMODAssets/Ambience/ambience_ice", "Audio/FMODAssets/Music/fm_intro_whole_audio",
				Act( "Home", Shot( go, "Kids", "Kids_Home", 3f, WrapMode.Once ) ),
				Act( "Credits", roll ) );
		}

		// The timeline and its emitters: the ambience loop, and the special music (of the first act) and sfx
		static void Timeline( GameObject go, string ambience, string music, params CutsceneAct[] acts )
		{
			acts[0].m_MusicEvent = Resources.Load<FMODAsset>( music );
			CutsceneTimelineController timeline = go.AddComponent<CutsceneTimelineController>();
			timeline.m_SpecialMusicEmitter = Child( go, "SpecialMusic", Vector3.zero );
			timeline.m_SpecialSfxEmitter = Child( go, "SpecialSfx", Vector3.zero );
			timeline.m_AmbienceLoop = Child( go, "AmbienceLoop", Vector3.zero );
			FMOD_StudioEventEmitter loop = timeline.m_AmbienceLoop.AddComponent<FMOD_StudioEventEmitter>();
			loop.startEventOnAwake = false;   // the timeline plays it, if the sound is on
			loop.asset = Resources.Load<FMODAsset>( ambience );
			timeline.m_Acts = new List<CutsceneAct>( acts );
		}

		static CutsceneAct Act( string name, params CutsceneAnimationClipPair[] clips )
		{
			return new CutsceneAct { m_ActName = name, m_ClipsToPlay = new List<CutsceneAnimationClipPair>( clips ) };
		}

		// A clip of the cutscene on its animated object
		static CutsceneAnimationClipPair Shot( GameObject parent, string objectName, string clipName, float length, WrapMode wrapMode )
		{
			Animation animation = Child( parent, objectName, Vector3.zero ).AddComponent<Animation>();
			AnimationClip clip = new AnimationClip { name = clipName, length = length, wrapMode = wrapMode };
			animation.AddClip( clip, clipName );
			return new CutsceneAnimationClipPair { m_Name = clipName, m_Animation = animation, m_Clip = clip };
		}
		#endregion
	}
}
