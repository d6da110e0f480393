using System.Collections.Generic;
using Inventory;
using InteractiveObjects;
using UISystem;
using UISystem.Screens;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	// What the camera game's modes look up besides the level every mode shares: the round game's two screens, the royale's
	// films (their manager, spawners and prefab), its score bar's slots and the Yeti's film-grabbing AI
	public static partial class Scenes
	{
		public const string RoundStartScreenPath = "UI/RoundStartScreen";
		public const string RoundEndingScreenPath = "UI/RoundEndingScreen";
		const string RoyaleSlotPrefabPath = "UI/RoyaleCollectibleItemSlot";
		const string FilmPrefabPath = "Inventory/Film";
		const string FilmDescriptorPath = "Inventory/CollectableFilm";
		const string YetiRoyaleAIPath = "AI/Yeti/YetiRoyaleAI";

		// The film spawners stand in front of the camera, behind the Yeti to its left and right, out of the monster's avoid
		// radius round its place (FilmManager.MONSTER_CLOUD_RADIUS): wherever it stands, some are free
		static readonly Vector3[] FilmSpawnerPositions = { new Vector3( -9f, 0f, 18f ), new Vector3( 9f, 0f, 18f ), new Vector3( -4f, 0f, 22f ), new Vector3( 4f, 0f, 22f ) };

		static void RegisterModes()
		{
			StandIn.RegisterPrefab( RoundStartScreenPath, () => RoundScreen( "RoundStartScreen", false ) );
			StandIn.RegisterPrefab( RoundEndingScreenPath, () => RoundScreen( "RoundEndingScreen", true ) );
			StandIn.RegisterPrefab( RoyaleSlotPrefabPath, BuildRoyaleSlot );
			StandIn.RegisterPrefab( FilmPrefabPath, BuildFilm );
		}

		// A royale level: the films the player taps and the Yeti grabs
		static void BuildModes( LevelDescriptor level )
		{
			if( !level.m_GameMode.m_Rules.Exists( rule => rule.m_GameType == GameModeRule.GameType.ROYALE ) )
			{
				return;
			}

			GameObject.Find( "Yeti" ).GetComponent<AIController>().m_MonsterAi = Resources.Load<AIDescriptor>( YetiRoyaleAIPath );

			GameObject go = new GameObject( "FilmManager" );
			FilmManager manager = go.AddComponent<FilmManager>();
			List<FilmSpawnerController> spawners = new List<FilmSpawnerController>();
			foreach( Vector3 position in FilmSpawnerPositions )
			{
				FilmSpawnerController spawner = Child( go, "FilmSpawner", position ).AddComponent<FilmSpawnerController>();
				StandIn.SetField( spawner, "m_Film", Resources.Load<CollectableFilmDescriptor>( FilmDescriptorPath ) );
				spawners.Add( spawner );
			}
			StandIn.SetField( manager, "m_FilmSpawners", spawners );
		}

		// A film: a tap target (its sphere) the Yeti reaches too, and the reel that hides once it is taken
		static GameObject BuildFilm()
		{
			GameObject go = new GameObject( "Film" );
			go.AddComponent<SphereCollider>().radius = 0.8f;
			InteractiveObjectFilm film = go.AddComponent<InteractiveObjectFilm>();
			film.mTriggerType = TriggerObject.TriggerType.FILM_HIT;
			film.m_InteractionObject = Child( go, "Reel", Vector3.zero );
			film.m_InteractionObject.AddComponent<MeshRenderer>();
			return go;
		}

		// The royale's score bar, on the camera screen: one slot a film, the player's from the left, the Yeti's from the right
		static RoyaleCollectibleItemController RoyaleItems( GameObject screen )
		{
			RoyaleCollectibleItemController items = Child( screen, "RoyaleItems", Vector3.zero ).AddComponent<RoyaleCollectibleItemController>();
			items.m_CollectibleItemSlotPrefab = Resources.Load<GameObject>( RoyaleSlotPrefabPath );
			return items;
		}

		static GameObject BuildRoyaleSlot()
		{
			GameObject go = new GameObject( "RoyaleSlot" );
			RoyaleCollectibleItemSlot slot = go.AddComponent<RoyaleCollectibleItemSlot>();
			slot.m_Empty = UI<Image>( go, "Empty" );
			slot.m_Player = UI<Image>( go, "Player" );
			slot.m_Player.enabled = false;
			slot.m_Monster = UI<Image>( go, "Monster" );
			slot.m_Monster.enabled = false;
			return go;
		}

		// The round game's screen before a round and after it: the round's number; its button is wired to ContinueClick in the prefab
		static GameObject RoundScreen( string name, bool ending )
		{
			GameObject go = new GameObject( name );
			RoundScreenView screen = go.AddComponent<RoundScreenView>();
			StandIn.SetField( screen, "m_RoundText", UI<Text>( go, "Round" ) );
			StandIn.SetField( screen, "m_EndingScreen", ending );
			return go;
		}
	}

	public static partial class Boot
	{
		static void SetRoundScreens( UIManager ui )
		{
			ui.roundStartPrefab = AssetPath( Scenes.RoundStartScreenPath );
			ui.roundEndingPrefab = AssetPath( Scenes.RoundEndingScreenPath );
		}
	}
}
