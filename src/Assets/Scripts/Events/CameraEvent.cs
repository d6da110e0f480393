/*
 * Defines the camera-game event type. It holds a set of integer event IDs, each hashed from a
 * fixed string through MessagingManager.Hash, and payload fields for photos, a skin index, a game
 * flag and level or environment descriptors. Each constructor fills exactly one payload field. The
 * others keep their defaults (null, 0 or false), so a receiver must read the field that matches
 * the ID it handles.
 */
using System.Collections.Generic;
using CameraGame;
using UnityEngine;
using Messaging;

namespace Messaging.EventSystem
{
	public class CameraEvent : SimpleEvent
	{
		/// <summary>
		/// Set only by the list constructor; it is null for events built any other way.
		/// </summary>
		public List<Photo> m_PhotoList;
		public Photo m_BestPhoto;
		public int m_PogoSkin;
		public bool m_normalGame;

		public LevelDescriptor m_LevelDescriptor;
		public EnvironmentDescriptor m_EnvironmentDescriptor;

		public static readonly int END_ENVIRONMENT = MessagingManager.Hash( "endenvironment" );
		public static readonly int START_ENVIRONMENT = MessagingManager.Hash( "startenvironment" );
		public static readonly int EFFECT_ANIMATION_END = MessagingManager.Hash( "effectanimationend" );
		public static readonly int MAKE_SCREEN_DIRTY = MessagingManager.Hash( "makescreendirty" );
		public static readonly int MONSTER_TAP_INTERACTION = MessagingManager.Hash( "monstertapinteraction" );
		public static readonly int FIREWORK_EXPLOSION_ENDED = MessagingManager.Hash( "fireworkExplosionEnded" );
		public static readonly int START_ROUND = MessagingManager.Hash( "startround" );
		public static readonly int POST_START_ROUND = MessagingManager.Hash("poststartround");
		public static readonly int INIT_CAMERA_SCREEN = MessagingManager.Hash( "initcamerascreen" );
		public static readonly int END_ROUND = MessagingManager.Hash( "endround" );
		public static readonly int SELFIE_CLICK = MessagingManager.Hash( "selfieclick" );
		public static readonly int HIDE_BALLOON = MessagingManager.Hash( "hideballoon" );
		public static readonly int SHOW_BALLOON = MessagingManager.Hash( "showballoon" );
		public static readonly int SELFIE_ANIMATION_ENDED = MessagingManager.Hash( "selfieanimationended" );
		
		public CameraEvent( List<Photo> photoList )
		{
			m_PhotoList = photoList;
		}

		/// <summary>
		/// A bool argument selects this overload. An int argument selects the skin overload below,
		/// which leaves m_normalGame false.
		/// </summary>
		public CameraEvent( bool normalGame )
		{
			m_normalGame = normalGame;
		}

		public CameraEvent( Photo bestPhoto )
		{
			m_BestPhoto = bestPhoto;
		}

		/// <summary>
		/// Stores a skin index; m_PhotoList, m_BestPhoto and both descriptors stay null.
		/// </summary>
		public CameraEvent( int pogoSkin )
		{
			m_PogoSkin = pogoSkin;
		}

		public CameraEvent( LevelDescriptor levelDescriptor )
		{
			m_LevelDescriptor = levelDescriptor;
		}

		public CameraEvent ( EnvironmentDescriptor environmentDescriptor )
		{
			m_EnvironmentDescriptor = environmentDescriptor;
		}
	}
}
