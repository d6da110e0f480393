using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A group of a monster's AI: the streams of states it may play, one picked at random among those off cooldown.
/// A group with no trigger type is a normal group, picked when a stream ends; a group with trigger types
/// answers those triggers (AI_COMMUNICATION ones answer the communication type m_StateCommunicationResponse).
/// A group is only picked when all its requisites are met.
/// </summary>
public class AIGroupDescriptor : ScriptableObject
{
	public List<AIStateStreamDescriptor> possibleStateStreams;

	[Header("Trigger")]
	public List<TriggerObject.TriggerType> triggerType;					// empty: a normal group
	public AIStateDescriptor.AICommunicationType m_StateCommunicationResponse;
	public bool overrideGroup;											// interrupts a trigger group that is waiting for its trigger
	[Range(0, 100)]
	public float chanceOfTriggerGroup = 100;							// percent chance a trigger picks this group
	[Range(0, 100)]
	public float chanceOfSelectionOnCamera = 50;						// percent chance a normal group is picked while the player looks at the monster (the rest while not)

	[Header("Requisites")]
	public AIController.AIGameState m_GameStateType;
	public List<AIStateDescriptor> preNotHappenedRequisiteStates;		// states the monster must not have done yet
	public List<AIStateDescriptor> preRequisiteStates;					// states the monster must have done
	public List<AIStateDescriptor> preRequisiteCurrentStates;			// states of which one must be the current one
	public int photosTakenRequisit;										// photos the player must have taken
}
