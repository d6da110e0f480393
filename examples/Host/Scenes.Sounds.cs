using System.Collections.Generic;
using Audio;
using UnityEngine;

namespace Host
{
	// The sounds the scenes' objects hold, as their prefabs would: the monster's animation and ground sounds, the level's
	// environment sounds, the characters' footsteps and reactions (their clips' events call them), the tokens' arrival sound
	// and the map's audio listener
	public static partial class Scenes
	{
		const string FMODAssetsPath = "Audio/FMODAssets/";

		// A monster whose sounds the data holds gets its sound controller (it looks for its emitter under the monster's parent,
		// so the monsters stand under one) and the ground sound its walking plays
		static void MonsterSounds( GameObject monster )
		{
			MonsterSoundDescriptor sounds = Resources.Load<MonsterSoundDescriptor>( "Audio/Monsters/" + monster.name + "/" + monster.name + "_Sounds" );
			if( sounds == null )
			{
				return;
			}

			GameObject holder = GameObject.Find( "Monsters" ) ?? new GameObject( "Monsters" );
			monster.transform.SetParent( holder.transform, true );
			MonsterSoundController controller = monster.AddComponent<MonsterSoundController>();
			StandIn.SetField( controller, "m_MonsterSounds", sounds );
			controller.m_GroundSoundAsset = Resources.Load<FMODAsset>( FMODAssetsPath + "Monsters/" + monster.name.ToLowerInvariant() + "_ground" );
			monster.AddComponent<GroundSoundController>();
		}

		// The level's environment sounds (its area's), which the camera game plays and the sound setting switches
		static void LevelSounds( LevelDescriptor level )
		{
			foreach( string path in AreaPaths )
			{
				AreaDescriptor area = Resources.Load<AreaDescriptor>( path );
				if( area.m_LevelsOnArea.Contains( level ) )
				{
					GameObject go = new GameObject( "AudioEnvironment" );
					AudioEnvironmentController environment = go.AddComponent<AudioEnvironmentController>();
					environment.m_EnvironmentEvents = new List<FMOD_StudioEventEmitter>
					{
						Emitter( go, "Environment", "Environment/environment_" + area.m_MapType.ToString().ToLowerInvariant() )
					};
				}
			}
		}

		// A character's sounds: the footsteps its walk clip's events play, the token reactions of its success and fail clips,
		// the intro and ending sounds (their clips are the story's), and the footstep emitters on its feet, which play as a foot
		// comes down (the stand-in poses no bones, so they stay still)
		static void CharacterSounds( GameObject character, Animation animation )
		{
			ClipEvents( animation, character.name + "_" + OverworldCharacterAnimationController.DefaultAnimation.Walk, "PlayFootStep", 0.5f );
			ClipEvents( animation, character.name + "_" + OverworldCharacterAnimationController.DefaultAnimation.LevelSuccess, "PlayTokenDiscoveryAudio", 0.1f );
			ClipEvents( animation, character.name + "_" + OverworldCharacterAnimationController.DefaultAnimation.LevelFail, "PlayTokenFailAudio", 0.1f );

			GameObject sounds = Child( character, "Sounds", Vector3.zero );
			CharacterSoundController controller = character.AddComponent<CharacterSoundController>();
			string[,] emitters =
			{
				{ "m_FootSoundEmitter", "SFX/characters_footsteps" }, { "m_TokenCheerEmitter", "Characters/characters_token_cheer" },
				{ "m_TokenFailEmitter", "Characters/characters_token_fail" }, { "m_IntroEmitterStart", "Characters/characters_intro_start" },
				{ "m_IntroEmitterLoop", "Characters/characters_intro_loop" }, { "m_IntroEmitterEnd", "Characters/characters_intro_end" },
				{ "m_EndingEmitterExit", "Characters/characters_ending_exit" }, { "m_EndingEmitterLoop", "Characters/characters_ending_loop" }
			};
			for( int i = 0; i < emitters.GetLength( 0 ); i++ )
			{
				StandIn.SetField( controller, emitters[i, 0], Emitter( sounds, emitters[i, 0].Substring( 2 ), emitters[i, 1] ) );
			}

			Transform root = character.GetComponent<OverworldCharacterAnimationController>().m_RootBone;
			foreach( string foot in new[] { "FootLeft", "FootRight" } )
			{
				FootSoundEmitter emitter = Child( root.gameObject, foot, new Vector3( 0f, -0.9f, 0f ) ).AddComponent<FootSoundEmitter>();
				StandIn.SetField( emitter, "asset", Resources.Load<FMODAsset>( FMODAssetsPath + "SFX/characters_footsteps" ) );
			}
		}

		// The token's sound as the main character arrives on it
		static void TokenSounds( TokenController token )
		{
			token.m_TokenStartAsset = Resources.Load<FMODAsset>( FMODAssetsPath + "SFX/token_start" );
		}

		// The audio listener's holder under the map camera keeps between the camera and what it looks at
		static void MapSounds( CameraControllerOverworld camera )
		{
			camera.m_AudioListenerHolder.AddComponent<OverworldAudioListenerDistance>();
		}

		static FMOD_StudioEventEmitter Emitter( GameObject parent, string name, string asset )
		{
			FMOD_StudioEventEmitter emitter = Child( parent, name, Vector3.zero ).AddComponent<FMOD_StudioEventEmitter>();
			emitter.startEventOnAwake = false;
			emitter.asset = Resources.Load<FMODAsset>( FMODAssetsPath + asset );
			return emitter;
		}

		static void ClipEvents( Animation animation, string clip, string function, params float[] times )
		{
			foreach( float time in times )
			{
				animation.GetClip( clip ).AddEvent( new AnimationEvent { time = time, functionName = function } );
			}
		}
	}
}
