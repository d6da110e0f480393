using Messaging.EventSystem;
using UnityEngine;
using InteractiveObjects;

namespace Messaging.EventSystem
{
/// <summary>
/// Event dispached when an interactive 
/// trigger object is interacted with;
/// </summary>
public class CameraModeInteractiveTriggerEvent : SimpleEvent
{

    public static readonly int INTERACTIVE_OBJECT_EVENT = Messaging.MessagingManager.Hash("interactiveObjectEvent");
    /// <summary>
    /// Interacted object reference;
    /// </summary>
    public InteractiveTriggerObject m_InteractedObject;

    /// <summary>
    /// Initializes a new instance of the <see cref="CameraModeInteractiveTriggerEvent"/> class.
    /// </summary>
    /// <param name="trigger">Interacted trigger object.</param>
    public CameraModeInteractiveTriggerEvent(InteractiveTriggerObject trigger)
    {
        // Stores the reference only, with no null check. Later changes to the trigger object are
        // seen through the event.
        m_InteractedObject = trigger;
    }

}
}
