using Messaging.EventSystem;
using UnityEngine;

namespace Messaging.EventSystem
{
/// <summary>
/// Event dispached when the AI communication 
/// was collected;
/// </summary>
public class CameraModeCommunicationTriggerEvent : SimpleEvent {

    public static readonly int AI_COMMUNICATION_EVENT = Messaging.MessagingManager.Hash("aiCommunicationEvent");
    /// <summary>
    /// Source monster controller that emitted the message;
    /// </summary>
    public MonsterController m_SourceMonsterController;

    /// <summary>
    /// Communication type of the state;
    /// </summary>
    public AIStateDescriptor.AICommunicationType m_AICommunicationType;

    /// <summary>
    /// Radius distance of the communication;
    /// </summary>
    public float m_CommunicationDistance;

    /// <summary>
    /// Initializes a new instance of the <see cref="CameraModeCommunicationTriggerEvent"/> class.
    /// </summary>
    /// <param name="sourceMonster">Monster that emitted the communication.</param>
    /// <param name="stateDescriptor">State holding the communication type and radius distance.</param>
    public CameraModeCommunicationTriggerEvent(MonsterController sourceMonster, AIStateDescriptor stateDescriptor)
    {
        // A null stateDescriptor throws on the next lines. The type and distance are copied when
        // the event is built, so later edits to the descriptor do not reach an event already sent.
        m_SourceMonsterController = sourceMonster;
        m_AICommunicationType = stateDescriptor.m_StateCommunicationEmission;
        m_CommunicationDistance = stateDescriptor.m_CommunicationDistance;
    }
}
}
