/*
 * Audio control event with IDs for SFX and music toggles, muting, monster audio stop, pause and
 * resume, firework stages, snapshots and movement end. Each constructor fills one part of the
 * payload: a flag, an FMOD stop mode, a value, a value with a snapshot name and parameter, or a
 * LevelInfo.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;
using FMOD.Studio;
using FMODUnity;

namespace Messaging.EventSystem
{
public class AudioEvent : SimpleEvent
{

	public bool m_IsOn;
	public float m_Value;
	public string m_snapshotName;
	public string m_snapShotParameter;
	/// <summary>
	/// This initializer runs before every constructor, so only the STOP_MODE overload changes the
	/// value from ALLOWFADEOUT.
	/// </summary>
	public FMOD.Studio.STOP_MODE m_StopMode = FMOD.Studio.STOP_MODE.ALLOWFADEOUT;
	public LevelInfo m_LevelInfo;

	public static readonly int SFX_TOGGLE = MessagingManager.Hash( "sfxtoggle" );
	public static readonly int MUSIC_TOGGLE = MessagingManager.Hash( "musictoggle" );
	public static readonly int MUTE = MessagingManager.Hash( "mute" );
	public static readonly int UNMUTE = MessagingManager.Hash( "unmute" );
	public static readonly int RED_BUTTON_CLICKED = MessagingManager.Hash( "redbuttonclicked" );
	public static readonly int STOP_MONSTER_AUDIO = MessagingManager.Hash( "stopmonsteraudio" );
	public static readonly int PAUSE_MONSTER_AUDIO = MessagingManager.Hash( "pausemonsteraudio" );
	public static readonly int RESUME_MONSTER_AUDIO = MessagingManager.Hash( "resumemonsteraudio" );
	public static readonly int FIREWORK_COUNTDOWN_STATE_START = MessagingManager.Hash( "fireworkcoutdownstatestart" );
	public static readonly int FIREWORK_COUNTDOWN_STATE_ENDED = MessagingManager.Hash( "fireworkcoutdownstateended" );
	public static readonly int FIREWORK_LAUNCH_STATE_START = MessagingManager.Hash( "fireworklaunchstatestart" );
	public static readonly int FIREWORK_EXPLOSION_STATE_START = MessagingManager.Hash( "fireworkexplosionstatestart" );
	public static readonly int FIREWORK_EXPLOSION_STATE_ENDED = MessagingManager.Hash( "fireworkexplosionstateended" );
	public static readonly int SNAPSHOT = MessagingManager.Hash( "snapshot" );
	/// <summary>
	/// Hashed from the same string as CharacterMovementEvent.CHARACTER_MOVEMENT_ENDED.
	/// </summary>
	public static readonly int CHARACTER_MOVEMENT_ENDED = MessagingManager.Hash( "charactermovementended" );

	public AudioEvent (bool IsOn)
	{
		m_IsOn = IsOn;
	}

	public AudioEvent(FMOD.Studio.STOP_MODE mode)
	{
		m_StopMode = mode;
	}

	public AudioEvent (float value)
	{
		m_Value = value;
	}

	/// <summary>
	/// Sets the value together with the snapshot name and parameter; for example, (0.5f, name,
	/// param) stores 0.5 in m_Value and leaves m_IsOn false.
	/// </summary>
	public AudioEvent (float value, string snapshotName, string snapshotParameter)
	{
		m_Value = value;
		m_snapshotName = snapshotName;
		m_snapShotParameter = snapshotParameter;
	}

	public AudioEvent(LevelInfo levelInfo)
	{
		m_LevelInfo = levelInfo;
	}
}
}
