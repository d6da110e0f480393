using Messaging.EventSystem;
using UnityEngine;

namespace Messaging.EventSystem
{
/// <summary>
/// Event dispached by the camera mode 
/// triggers;
/// </summary>
public class CameraModeNormalTriggerEvent : SimpleEvent {

    public static readonly int CAMERA_MODE_TRIGGER_EVENT = Messaging.MessagingManager.Hash("cameraModeTriggerEvent");
	public static readonly string CAMERA_MODE_BALLON_POP_TRIGGER_EVENT_NAME = "cameraModeBallonPopTriggerEvent";
    /// <summary>
    /// Static initializers run in textual order, so the name field must stay declared above this
    /// line. If it were declared below, it would still be null when hashed.
    /// </summary>
    public static readonly int CAMERA_MODE_BALLON_POP_TRIGGER_EVENT = Messaging.MessagingManager.Hash(CAMERA_MODE_BALLON_POP_TRIGGER_EVENT_NAME);

public static readonly int CAMERA_GAME_STARTED = Messaging.MessagingManager.Hash("cameraGameStarted");
	public static readonly int CAMERA_GAME_ENDED = Messaging.MessagingManager.Hash("cameraGameEnded");
	public static readonly int AI_PLAYER_COLLECTED_FILM = Messaging.MessagingManager.Hash("aiPlayerCollectedFilm");
	public static readonly int AI_PLAYER_RELEASED_FILM = Messaging.MessagingManager.Hash("aiPlayerReleasedFilm");
    /// <summary>
    /// Event Type;
    /// </summary>
    public TriggerObject.TriggerType m_TriggerType;

    /// <summary>
    /// Event MonsterController;
    /// </summary>
    public MonsterController m_TargetMonster;

    /// <summary>
    /// Initializes a new instance of the <see cref="CameraModeNormalTriggerEvent"/> class.
    /// </summary>
    /// <param name="type">Trigger type.</param>
    /// <param name="targetMonster">Target monster.</param>
    public CameraModeNormalTriggerEvent(TriggerObject.TriggerType type, MonsterController targetMonster = null)
    {
        // targetMonster defaults to null, so listeners must allow events that have no monster.
        m_TriggerType = type;
        m_TargetMonster = targetMonster;
    }
}
}
