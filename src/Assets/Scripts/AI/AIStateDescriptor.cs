using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One state of a monster's AI: what the monster does (stateType), the animation it plays while doing it,
/// when the state is over (completionType and completionOfState), and how a photo of it scores (poseRarity,
/// posePartImportance, the moments of its animation and the mask the monster wears in it).
/// </summary>
public class AIStateDescriptor : ScriptableObject
{
	public enum AIState
	{
		STANDING,
		MOVEMENT,
		HIDING,
		CHASE_CAMERA,
		GAME_OVER,
		SEARCH_FOR_ITEM,
		THROW_ITEM,
		TELEPORT_TO_SNOWMAN,
		CHASE_INTERACTABLE_ITEM,
		DESTROY_ITEM
	}

	public enum CompletionType
	{
		MOVEMENT,	// over when the path to the destination is done up to completionOfState (0 to 1)
		TELEPORT,	// as MOVEMENT, the monster being warped to the destination
		TIME,		// over after completionOfState seconds
		ANIMATION	// over when the animation ends
	}

	// What a state tells the other monsters around when it ends (m_CommunicateOtherAIs), and what an AI_COMMUNICATION group responds to
	public enum AICommunicationType
	{
		NONE,
		CALL,
		ALERT,
		PLAY,
		SCARE
	}

	// Indexes into the waypoints of the monster's AIController
	public enum Destination
	{
		WAYPOINT_0,
		WAYPOINT_1,
		WAYPOINT_2,
		WAYPOINT_3,
		WAYPOINT_4,
		WAYPOINT_5,
		WAYPOINT_6,
		WAYPOINT_7,
		WAYPOINT_8,
		WAYPOINT_9
	}

	// The feedback balloon the monster shows while in this state
	[System.Serializable]
	public class StateFeedback
	{
		public MonsterFeedback.Type type = MonsterFeedback.Type.NONE;
		public float time;										// animation time at which the feedback is spawned
		public bool m_TimeoutPrevious;							// whether the previous state's feedback times out in this state
		public float m_TimeoutPreviousTime;						// animation time at which it times out
		public List<AIGroupDescriptor> positiveGroups;			// the groups that answer this feedback right (a hit), any other trigger group is a miss
	}

	[Header("State")]
	public AIState stateType;
	public CompletionType completionType;
	public float completionOfState;

	[Header("Animation")]
	public AnimationClip animation;
	public AIAnimationContainer animationContainer;
	public AnimationMoments moments;
	public bool syncedAnimation;

	[Header("Feedback")]
	public StateFeedback feedback = new StateFeedback();

	[Header("Score")]
	public MaskInfo.MaskModifier mask;
	public CameraMode.PoseScoreType poseRarity = CameraMode.PoseScoreType.COMMON;
	public List<StateBodyPartPointCombination> posePartImportance;

	[Header("Movement")]
	public Destination stateDestination;
	public int navMeshSpeed;
	public bool facePlayer;
	public bool interpolate;
	public bool m_ShouldSetHeight;
	[Range(0f, 1f)]
	public float m_HeightNormalized;
	public bool m_InstantVelocity;

	[Header("Effects")]
	public GameObject m_StateEffect;

	[Header("Communication")]
	public bool m_CommunicateOtherAIs;
	public AICommunicationType m_StateCommunicationEmission;
	public float m_CommunicationDistance;

	/// <summary>
	/// The state this descriptor describes: what the monster does and the animation it does it with.
	/// Descriptors of the same state share one state of the monster's state machine.
	/// </summary>
	public string GetDescriptorState()
	{
		return stateType.ToString() + "_" + animation.name;
	}
}
