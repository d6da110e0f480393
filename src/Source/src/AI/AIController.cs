/*
 * Drives one monster's AI by choosing among configured behaviour groups and switching its state
 * machine between their states. Initialisation builds one group per descriptor plus a default
 * group, creates one state object per distinct state name, and sorts groups into normal,
 * trigger-keyed and communication-keyed lists before subscribing to trigger events. On the game's
 * late-enter event a normal group is chosen at random; each finished stream chooses again, and
 * incoming triggers may interrupt the current group, either at once or through a queue that
 * HandleSyncedStateInterrupt drains. States report back through ChangeState and StateFinished,
 * which keep the current descriptor and the list of performed states.
 */
using UnityEngine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using System;

public class AIController : MonoBehaviour
{
	public enum AIGameState
	{
		GAME,
		PRE_GAME,
		POST_GAME
	}

	/// <summary>
	/// Number of trigger and communication keys pre-filled in the lookup dictionaries; integers 0
	/// to 36 and 0 to 4 are cast to the enums, so these counts must cover every value used as a
	/// key.
	/// </summary>
	private const int TRIGGER_TYPE_COUNT = 37;
	private const int COMMUNICATION_TYPE_COUNT = 5;

	public bool m_MainAI;
	
	/// <summary>
	/// Counts group picks since the last LateUpdate, which resets it, so it measures picks within
	/// one frame.
	/// </summary>
	private StateWatchDog m_WatchDog;
	public int m_PickedGroupFrameID;
	[HideInInspector] public MonsterController m_MonsterController;
	[SerializeField] private List<Transform> mAiWaypoints;
	private MonsterAIGroup mDefaultGroup;
	public AIDescriptor m_MonsterAi;
	[HideInInspector] public InteractiveObjects.InteractiveTriggerObject mLatestTriggerObject;

	private MonsterAIEntity mMonsterFSM;
	private List<MonsterAIGroup> mAiGroups;
	private List<MonsterAIGroup> mPreGameGroups;
	private List<MonsterAIGroup> mNormalGroups;
	private List<MonsterAIGroup> mPostGameGroups;

	/// <summary>
	/// Filled with an empty list for every key before groups are sorted, so indexing by any counted
	/// trigger type never throws; one group may sit in several lists.
	/// </summary>
	private Dictionary<TriggerObject.TriggerType, List<MonsterAIGroup>> mTriggerGroups;
	/// <summary>
	/// Holds groups answering AI_COMMUNICATION triggers, keyed by each group's communication
	/// response rather than by trigger type.
	/// </summary>
	private Dictionary<AIStateDescriptor.AICommunicationType, List<MonsterAIGroup>> mCommunicationGroups;

	/// <summary>
	/// Each descriptor that finished while current is appended, so repeats appear once per
	/// completion.
	/// </summary>
	[HideInInspector] public List<AIStateDescriptor> mStatesPerformed;

	private List<MonsterAIStateGeneric> mFsmStates;
	/// <summary>
	/// Triggers that arrived while the current group could not be interrupted at once; only the
	/// first is ever replayed.
	/// </summary>
	private List<TriggerQueue> m_QueuedTriggers;

	/// <summary>
	/// Null until StartAI runs, and ProcessTrigger ignores triggers while it is null.
	/// </summary>
	private MonsterAIGroup m_CurrentGroup;
	private bool mGameOverStateUp;
	private AIStateDescriptor mCurrentStateDescriptor;

	public AIController()
	{
	}

	public bool GameOverStateUp
	{
		get { return mGameOverStateUp; }
		set { mGameOverStateUp = value; }
	}

	public AIStateDescriptor CurrentState
	{
		get { return mCurrentStateDescriptor; }
	}

	/// <summary>
	/// With getAvailable true this returns descriptors of normal groups whose requirements are met;
	/// with false, those whose requirements are not.
	/// </summary>
	public List<AIGroupDescriptor> GetNormalGroups(bool getAvailable)
	{
		List<AIGroupDescriptor> groups = new List<AIGroupDescriptor>();
		if (mNormalGroups != null)
		{
			foreach(MonsterAIGroup group in mNormalGroups)
			{
				if(group.AllRequirementsMet() == getAvailable)
				{
					groups.Add(group.groupDescriptor);
				}
			}
		}
		
		return groups;
	}

	/// <summary>
	/// Walks every trigger key from 0 to TRIGGER_TYPE_COUNT - 1 and filters by requirements as
	/// GetNormalGroups does; communication-only groups are not included.
	/// </summary>
	public List<AIGroupDescriptor> GetTriggerGroups(bool getAvailable)
	{
		List<AIGroupDescriptor> groups = new List<AIGroupDescriptor>();

		for (int i=0; i<TRIGGER_TYPE_COUNT; i++)
		{
			if (mTriggerGroups != null)
			{
				foreach(MonsterAIGroup group in mTriggerGroups[(TriggerObject.TriggerType)i])
				{
					if(group.AllRequirementsMet() == getAvailable)
					{
						groups.Add(group.groupDescriptor);
					}
				}
			}
		}

		return groups;
	}

	/// <summary>
	/// Returns a copy, so callers can change the list without altering the recorded history.
	/// </summary>
	public List<AIStateDescriptor> GetDoneStates()
	{
		List<AIStateDescriptor> states = new List<AIStateDescriptor>();

		if (mStatesPerformed != null)
		{
			states.AddRange(mStatesPerformed);
		}

		return states;
	}

	/// <summary>
	/// The enum value is used directly as an index, so the inspector waypoint list must be ordered
	/// to match the Destination values.
	/// </summary>
	public Transform GetAIWaypoint(AIStateDescriptor.Destination waypoint)
	{
		return mAiWaypoints[(int)waypoint];
	}

	public List<Transform> GetAIWaypoints()
	{
		return mAiWaypoints;
	}

	private bool IsPlayerLooking()
	{
        return MonsterManager.Instance != null && MonsterManager.Instance.IsPlayerLookingAtMonster(gameObject);
	}

	/// <summary>
	/// Matches on the descriptor's state string, so two descriptors with the same string count as
	/// one state.
	/// </summary>
	private bool HasState(string stateType)
	{
		foreach(MonsterAIStateGeneric state in mFsmStates)
		{
			if(state.m_StateDescriptor.GetDescriptorState().Equals(stateType))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first state whose descriptor string matches, or null when none does.
	/// </summary>
	public MonsterAIStateGeneric GetStateOfType(string type)
	{
		MonsterAIStateGeneric result = null;
		foreach (MonsterAIStateGeneric state in mFsmStates)
		{
			if(state.m_StateDescriptor.GetDescriptorState().Equals(type))
			{
				result = state;
				break;
			}
		}
		return result;
	}

	// Use this for initialization
	private void Start()
	{
		// Registered before InitAI, but StartAI depends on the groups InitAI builds; both run here
		// in the same call, so initialisation finishes before any later late-enter event is
		// handled.
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.LATE_ENTER_STATE, GameLateEnter);
		m_WatchDog = new StateWatchDog();
		InitAI();
	}

	private void InitAI() // Taking initizliation out of the start
	{
		mMonsterFSM = GetComponent<MonsterAIEntity>();
		m_MonsterController = GetComponent<MonsterController>();
		m_QueuedTriggers = new List<TriggerQueue>();
		mNormalGroups = new List<MonsterAIGroup>();
		mTriggerGroups = new Dictionary<TriggerObject.TriggerType, List<MonsterAIGroup>>();
		mCommunicationGroups = new Dictionary<AIStateDescriptor.AICommunicationType, List<MonsterAIGroup>>();
		mFsmStates = new List<MonsterAIStateGeneric>();
		mStatesPerformed = new List<AIStateDescriptor>();

		mAiGroups = new List<MonsterAIGroup>();
		CreateAIGroups();
		SortTriggerAndNormalGroups();
		
		// Trigger handlers are subscribed only after the group lists exist, because every handler
		// reads them.
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeInteractiveTriggerEvent.INTERACTIVE_OBJECT_EVENT, HandleInteractiveTriggerEvent);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, HandleNormalTriggerEvent);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeCommunicationTriggerEvent.AI_COMMUNICATION_EVENT, HandleCommunicationTriggerEvent);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.EXIT_STATE, OnExitState);
	}

	private void StartAI()
	{
		// PickNewNormalGroup returns only groups whose requirements are met, or null; null falls
		// back to the default group.
		MonsterAIGroup group = PickNewNormalGroup();
		if(group == null)
		{
			group = mDefaultGroup;
			StartNewGroup(group);
		}
		else if(group.AllRequirementsMet())
		{
			StartNewGroup(group);
		}
	}

	public void GameLateEnter(SimpleEvent evt = null)
	{	
		StartAI();
	}

	/// <summary>
	/// The default group is built separately and is not added to mAiGroups, so it is neither sorted
	/// nor ticked in Update, yet its states are still created.
	/// </summary>
	private void CreateAIGroups()
	{
		foreach (AIGroupDescriptor groupDescriptor in m_MonsterAi.aiGroups)
		{
			MonsterAIGroup group = new MonsterAIGroup();
			group.SetupGroup(groupDescriptor, this);
			mAiGroups.Add(group);
			CreateUniqueStates(groupDescriptor);
		}

		mDefaultGroup = new MonsterAIGroup();
		mDefaultGroup.SetupGroup(m_MonsterAi.aiDefaultGroup, this);
		CreateUniqueStates(mDefaultGroup.groupDescriptor);
	}

	/// <summary>
	/// Only the first descriptor seen for a given state string gets an instance; later descriptors
	/// with the same string share that instance and its first descriptor.
	/// </summary>
	private void CreateUniqueStates(AIGroupDescriptor group)
	{
		foreach (AIStateStreamDescriptor stream in group.possibleStateStreams)
		{
			foreach (AIStateDescriptor state in stream.stateStream)
			{
				if (!HasState(state.GetDescriptorState()))
				{
					MonsterAIStateGeneric inst = CreateState(state.stateType);
					inst.m_StateDescriptor = state;
					mFsmStates.Add(inst);
				}
			}
		}
	}

	private void SortTriggerAndNormalGroups()
	{
		for(int i = 0; i < TRIGGER_TYPE_COUNT; i++)
		{
			mTriggerGroups.Add((TriggerObject.TriggerType)i, new List<MonsterAIGroup>());
		}
		for(int i = 0; i < COMMUNICATION_TYPE_COUNT; i++)
		{
			mCommunicationGroups.Add((AIStateDescriptor.AICommunicationType)i, new List<MonsterAIGroup>());
		}
		foreach (MonsterAIGroup group in mAiGroups)
		{
			// A group with no trigger types is a normal group; one with any trigger types is
			// reachable only through triggers.
			if (group.groupDescriptor.triggerType != null && group.groupDescriptor.triggerType.Count > 0)
			{
				foreach(TriggerObject.TriggerType type in group.groupDescriptor.triggerType)
				{
					if(type != TriggerObject.TriggerType.AI_COMMUNICATION)
					{
						mTriggerGroups[type].Add(group);
					}
					else
					{
						// AI_COMMUNICATION is not stored under the trigger key; the group goes
						// into the list for the communication type it responds to.
						mCommunicationGroups[group.groupDescriptor.m_StateCommunicationResponse].Add(group);
					}
				}
			}
			else
			{
				mNormalGroups.Add(group);
			}
		}
	}

	/// <summary>
	/// Maps each AIState value to its state class and wires the controller and MonsterController
	/// into it; unlisted values yield null.
	/// </summary>
	private MonsterAIStateGeneric CreateState(AIStateDescriptor.AIState type)
	{
		MonsterAIStateGeneric state = null;
		switch (type)
		{
		case AIStateDescriptor.AIState.STANDING:
			state = new MonsterAIStateIdle();
			break;
		case AIStateDescriptor.AIState.MOVEMENT:
			state = new MonsterAIStateWalk();
			break;
		case AIStateDescriptor.AIState.HIDING:
			state = new MonsterAIStateHide();
			break;
		case AIStateDescriptor.AIState.CHASE_CAMERA:
			state = new MonsterAIStateChaseCamera();
			break;
		case AIStateDescriptor.AIState.GAME_OVER:
			state = new MonsterAIStateGameOver();
			break;
		case AIStateDescriptor.AIState.SEARCH_FOR_ITEM:
			state = new MonsterAIStateAquireInteractObject();
			break;
		case AIStateDescriptor.AIState.THROW_ITEM:
			state = new MonsterAIStateThrowItem();
			break;
		case AIStateDescriptor.AIState.TELEPORT_TO_SNOWMAN:
			state = new MonsterAIStateTeleportToSnowman();
			break;
		case AIStateDescriptor.AIState.CHASE_INTERACTABLE_ITEM:
			state = new MonsterAIStateChaseItem();
			break;
		case AIStateDescriptor.AIState.DESTROY_ITEM:
			state = new MonsterAIStateDestroyItem();
			break;
		default:
			break;
		}

		if (state != null)
		{
			state.m_AIController = this;
			state.m_MonsterController = GetComponent<MonsterController>();
		}

		return state;
	}

	/// <summary>
	/// Unsubscribes the four handlers from InitAI but leaves the late-enter subscription, which
	/// only OnDestroy removes.
	/// </summary>
	private void OnExitState(SimpleEvent obj)
	{
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.EXIT_STATE, OnExitState);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeInteractiveTriggerEvent.INTERACTIVE_OBJECT_EVENT, HandleInteractiveTriggerEvent);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, HandleNormalTriggerEvent);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeCommunicationTriggerEvent.AI_COMMUNICATION_EVENT ,HandleCommunicationTriggerEvent);
	}

	public void NotifyAnimationEnded()
	{
		m_CurrentGroup.NotifyAnimationEnded();
	}

	public void StateFinished()
	{
		if (mCurrentStateDescriptor != null)
		{
			mStatesPerformed.Add(mCurrentStateDescriptor);
		}
	}

	public void ChangeState(MonsterAIStateGeneric state)
	{
		// The dare-list trigger fires only when the descriptor actually changes, so re-entering
		// the same state does not report it again.
		if(mCurrentStateDescriptor != state.m_StateDescriptor)
		{
			MapManager.Instance.m_CurrentLevelPlayed.m_DareListManager.DispatchTrigger(Achievements.Triggers.TRIGGER_AI_STATE, state.m_StateDescriptor);
		}
		mCurrentStateDescriptor = state.m_StateDescriptor;
		// Check state effect Game object and instantiate it, it will have the logic to self destruct if finishes
		if (mCurrentStateDescriptor.m_StateEffect != null)
		{
			GameObject g = Instantiate(mCurrentStateDescriptor.m_StateEffect);
			g.transform.parent = transform;
			g.transform.localPosition = Vector3.zero;
		}
		mMonsterFSM.SetState(state);
	}

	/// <summary>
	/// Called when a stream ends to start another group; the default group is used when no normal
	/// group qualifies.
	/// </summary>
	public void StreamFinished()
	{
		MonsterAIGroup group = PickNewNormalGroup();
		if(group == null)
		{
			group = mDefaultGroup;
		}

		m_WatchDog.m_PickedTimes++;
		// More than five picks in one frame forces the default group; for example, the sixth
		// StreamFinished call before LateUpdate resets the count ignores the random pick.
		if(m_WatchDog.m_PickedTimes > 5)
		{
			group = mDefaultGroup;
		}
		StartNewGroup(group);
	}

	private void StartNewGroup(MonsterAIGroup newGroup)
	{
        // The event name is made unique per monster by appending the controller object's instance
        // ID before hashing, so only listeners for this monster receive the group change.
        MessagingManager.Instance.DispatchEvent(DefaultChannels.MONSTER_ANIMATION_EVENTS,
            MessagingManager.Hash(MonsterAnimationEvent.AI_GROUP_CHANGE_NAME + m_MonsterController.gameObject.GetInstanceID().ToString()), new MonsterAnimationEvent(newGroup.groupDescriptor, m_MonsterController));
        m_CurrentGroup = newGroup;
		m_CurrentGroup.StartStream();
	}

	public void HandleCommunicationTriggerEvent(SimpleEvent evt)
	{
		CameraModeCommunicationTriggerEvent e = evt as CameraModeCommunicationTriggerEvent;
		// A monster ignores its own communication, and other monsters react only within the
		// sender's range; at 8 units apart with a range of 10 the trigger is processed, at 12 it
		// is not.
		bool validCommunicationEvent = !e.m_SourceMonsterController.Equals(m_MonsterController);
		if(validCommunicationEvent)
		{
			float distance = (e.m_SourceMonsterController.transform.position - transform.position).magnitude;
			validCommunicationEvent = distance <= e.m_CommunicationDistance;
			if(validCommunicationEvent)
			{
				ProcessTrigger(TriggerObject.TriggerType.AI_COMMUNICATION, null, e.m_AICommunicationType);
			}
		}
	}

	public void HandleNormalTriggerEvent(SimpleEvent evt)
	{
		CameraModeNormalTriggerEvent e = evt as CameraModeNormalTriggerEvent;
		// A trigger with no target monster is broadcast to every controller; a targeted one
		// reaches only the matching controller.
		bool broadcastedTrigger = e.m_TargetMonster == null;
		bool targetedTrigger = e.m_TargetMonster != null && e.m_TargetMonster.Equals(m_MonsterController);
		
		if(broadcastedTrigger || targetedTrigger)
		{
			ProcessTrigger(e.m_TriggerType);
		}
	}

	private void HandleInteractiveTriggerEvent(SimpleEvent evt)
	{
		CameraModeInteractiveTriggerEvent e = evt as CameraModeInteractiveTriggerEvent;
		// The object's trigger is disabled before the group is chosen, whether or not a group is
		// started for it.
		e.m_InteractedObject.DisableTrigger();
		ProcessTrigger(e.m_InteractedObject.mTriggerType, e.m_InteractedObject);
	}

	private void HandleTrigger(TriggerObject.TriggerType type)
	{
		ProcessTrigger(type);
	}

	/// <summary>
	/// Replays only the oldest queued trigger and drops the rest, so several triggers queued during
	/// one interrupt collapse into one.
	/// </summary>
	public void HandleSyncedStateInterrupt()
	{
		if(m_QueuedTriggers.Count > 0)
		{
			TriggerQueue queue = m_QueuedTriggers[0];
			m_QueuedTriggers.Clear();
			ProcessTrigger(queue.m_TriggerType, null, queue.m_CommunicationType);
		}
	}

	private void ProcessTrigger(TriggerObject.TriggerType triggerType, InteractiveObjects.InteractiveTriggerObject triggerObject = null, AIStateDescriptor.AICommunicationType aiCommunicationType = AIStateDescriptor.AICommunicationType.NONE)
	{
		if(!mGameOverStateUp && m_CurrentGroup != null)
		{
			MonsterAIGroup triggerGroup = PickNewTriggerGroup(triggerType, aiCommunicationType);
			// If the current group was started by a trigger, only a group flagged as override may
			// replace it.
			bool waitingForTrigger = m_CurrentGroup.groupDescriptor.triggerType != null && m_CurrentGroup.groupDescriptor.triggerType.Count > 0;
			if(triggerGroup != null)
			{
				if(!waitingForTrigger || triggerGroup.groupDescriptor.overrideGroup)
				{
					if(triggerGroup.AllRequirementsMet())
					{
						mLatestTriggerObject = triggerObject;
						bool changedImmediately = true;
						if (m_CurrentGroup != null)
							changedImmediately = m_CurrentGroup.InterruptGroup();
						if(changedImmediately)
						{
							StartNewGroup(triggerGroup);
						}
						else
						{
							m_QueuedTriggers.Add(new TriggerQueue(triggerType, aiCommunicationType));
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Draws random normal groups until one meets its requirements and passes the camera roll.
	/// Groups that fail requirements are removed, while groups that only lose the roll stay and may
	/// be drawn again. When one group remains and meets its requirements it is taken without the
	/// roll, and null is returned once none are left.
	/// </summary>
	private MonsterAIGroup PickNewNormalGroup()
	{
		float criteria = 0;
		bool playerLooking = IsPlayerLooking();

		List<MonsterAIGroup> possibleGroups = new List<MonsterAIGroup>(mNormalGroups);

		int groupIndex = UnityEngine.Random.Range(0, mNormalGroups.Count);
		MonsterAIGroup selectedGroup = possibleGroups.Count > 0 ? possibleGroups[groupIndex] : null;
		bool needToPickNewGroup = selectedGroup == null;

		while(!needToPickNewGroup)
		{
			// The integer overload of Random.Range is used, giving whole numbers from 0 to 100.
			criteria = UnityEngine.Random.Range(0, 101); //( 0 - 100 ) 101 being exclusive last number is the fixed number.
			bool requirementsMeet = selectedGroup.AllRequirementsMet();
			bool selectedByCamera = selectedGroup.WasSelectedByCameraRandomChance(criteria, playerLooking);
			if(requirementsMeet && (selectedByCamera || possibleGroups.Count == 1))
			{
				needToPickNewGroup = true;
			}
			else
			{
				if(!requirementsMeet)
					possibleGroups.RemoveAt(groupIndex);
				if(possibleGroups.Count > 0)
				{
					groupIndex = UnityEngine.Random.Range(0, possibleGroups.Count);
					selectedGroup = possibleGroups[groupIndex];
				}
				else
				{
					selectedGroup = null;
					needToPickNewGroup = true;
				}
			}
		}

		return selectedGroup;
	}

	/// <summary>
	/// A communication type other than NONE selects the communication list; otherwise the list for
	/// the trigger type is used.
	/// </summary>
	private MonsterAIGroup PickNewTriggerGroup(TriggerObject.TriggerType triggerType, AIStateDescriptor.AICommunicationType aiCommunicatoinType = AIStateDescriptor.AICommunicationType.NONE)
	{
		List<MonsterAIGroup> triggerGroups = null;
		if(aiCommunicatoinType != AIStateDescriptor.AICommunicationType.NONE && mCommunicationGroups.ContainsKey(aiCommunicatoinType))
		{
			triggerGroups = mCommunicationGroups[aiCommunicatoinType];
		}
		else
		{
			triggerGroups = mTriggerGroups[triggerType];
		}

		List<MonsterAIGroup> groupsWithReleventTrigger = GetGroupsWithCurrentRequisitOngoing(triggerGroups);
		List<MonsterAIGroup> possibleGroups = null;

		// Groups with an ongoing requisite and a free stream take priority; only when there are
		// none is the whole list considered.
		if(groupsWithReleventTrigger.Count > 0)
		{
			possibleGroups = groupsWithReleventTrigger;
		}
		else
		{
			possibleGroups = new List<MonsterAIGroup>(triggerGroups);
		}

		MonsterAIGroup newGroup = null;

		while(possibleGroups.Count > 0 && newGroup == null)
		{
			int groupIndex = UnityEngine.Random.Range(0, possibleGroups.Count);
			newGroup = possibleGroups[groupIndex];

			float randomCriteria = UnityEngine.Random.Range(0, 101); //( 0 - 100 ) 101 being exclusive last number is the fixed number.
            bool requirementsMeet = newGroup.AllRequirementsMet();
			// A group passes when the roll does not exceed its chance; with a chance of 30, a roll
			// of 30 passes and 45 fails. Every failed draw removes that group, so the loop runs at
			// most once per candidate and returns null when all fail.
			bool outOfRandomCriteria = randomCriteria > newGroup.groupDescriptor.chanceOfTriggerGroup;

			if(!requirementsMeet || outOfRandomCriteria)
			{
				newGroup = null;
				possibleGroups.RemoveAt(groupIndex);
			}
		}

		return newGroup;
	}

	private List<MonsterAIGroup> GetGroupsWithCurrentRequisitOngoing(List<MonsterAIGroup> selectedTriggerGroups)
	{
		List<MonsterAIGroup> groups = new List<MonsterAIGroup>();

		foreach(MonsterAIGroup group in selectedTriggerGroups)
		{
			if(group.HasOngoingCurrentRequisit() && group.HasAvailableStream())
			{
				groups.Add(group);
			}
		}

		return groups;
	}

	/// <summary>
	/// Streams of every sorted group are ticked each frame, not only those of the current group.
	/// </summary>
	private void Update()
	{
		if (mAiGroups != null)
		{
			foreach(MonsterAIGroup mainGroup in mAiGroups)
			{
				foreach(MonsterAIStream stream in mainGroup.streamsOnThisGroup)
				{
					stream.Update();
				}
			}
		}
	}

	private void LateUpdate()
	{
		m_WatchDog.m_PickedTimes = 0;
	}

	/// <summary>
	/// Removes the late-enter subscription, then reuses OnExitState to remove the other four.
	/// </summary>
	private void OnDestroy()
	{
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.LATE_ENTER_STATE, GameLateEnter);
		OnExitState(null);
	}

	/// <summary>
	/// The string must exactly match a TriggerType name, since Enum.Parse throws ArgumentException
	/// otherwise; the event is then sent targeted at this monster's own controller.
	/// </summary>
	public void FireTrigger(string trigger)
	{
		TriggerObject.TriggerType triggerType = (TriggerObject.TriggerType) Enum.Parse(typeof(TriggerObject.TriggerType), trigger);
		
		MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(triggerType, m_MonsterController));
	}

	private class StateWatchDog
	{
		public int m_PickedTimes;
	}

	private class TriggerQueue
	{
		public TriggerObject.TriggerType m_TriggerType;
		public AIStateDescriptor.AICommunicationType m_CommunicationType;

		public TriggerQueue(TriggerObject.TriggerType triggerType, AIStateDescriptor.AICommunicationType communicationType)
		{
			m_TriggerType = triggerType;
			m_CommunicationType = communicationType;
		}
	}
}
