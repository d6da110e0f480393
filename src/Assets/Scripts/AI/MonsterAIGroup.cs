/*
 * Groups the alternative AI streams built from one group descriptor, decides whether the group may
 * run now, and starts one of its streams at random. SetupGroup must run first because it stores
 * the controller and builds one MonsterAIStream per descriptor stream, and the other methods rely
 * on that list and controller. A caller can check AllRequirementsMet or
 * WasSelectedByCameraRandomChance, then call StartStream, which picks a stream that is not on
 * cooldown and restarts it from its first state. Interrupts and animation-end notices go to the
 * stream that was started last.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterAIGroup {

	public AIGroupDescriptor groupDescriptor;
	
	public List<MonsterAIStream> streamsOnThisGroup;
	/// <summary>
	/// Stream most recently started by StartStream; it receives the interrupt and animation-end
	/// calls.
	/// </summary>
	private MonsterAIStream m_CurrentStream;

	private AIController m_AIController;
	
	public MonsterAIGroup ()
	{
	}

	/// <summary>
	/// Replaces any previous stream list, so calling it again discards the cooldown timers of the
	/// old streams.
	/// </summary>
	public void SetupGroup(AIGroupDescriptor group, AIController manager)
	{
		m_AIController = manager;
		groupDescriptor = group;

		streamsOnThisGroup = new List<MonsterAIStream>();

		foreach (AIStateStreamDescriptor stream in group.possibleStateStreams)
		{
			streamsOnThisGroup.Add( new MonsterAIStream(stream, manager) );
		}
	}

	/// <summary>
	/// The pick is random, but the answer is not: it is false only when every stream is on
	/// cooldown. StartStream picks again, so it may choose a different stream than this check saw.
	/// </summary>
	public bool HasAvailableStream()
	{
		MonsterAIStream selectedStream = PickNextStreamInGroup();

		if(selectedStream != null)
		{
			return true;	
		}
			
		return false;
	}

	public void StartStream()
	{
		MonsterAIStream selectedStream = PickNextStreamInGroup();

		if (selectedStream != null)
		{
			m_CurrentStream = selectedStream;

			m_CurrentStream.RestartStream();
			m_CurrentStream.StartStreamStep();
		}

		else
		{
			// When every stream is cooling down, the group reports itself finished at once instead
			// of leaving the controller waiting.
			m_AIController.StreamFinished();
		}
	}

	/// <summary>
	/// Draws random indices without replacement. A stream found on cooldown is removed from the
	/// copy and another is drawn. Example with streams A, B and C where only C is ready: drawing 0
	/// hits A, which is cooling, and leaves [B, C]; drawing 1 then returns C. The copy leaves
	/// streamsOnThisGroup unchanged.
	/// </summary>
	MonsterAIStream PickNextStreamInGroup()
	{
		int streamIndex = Random.Range(0, streamsOnThisGroup.Count);
		MonsterAIStream selectedStream = streamsOnThisGroup[streamIndex];

		List<MonsterAIStream> remainingStreams = new List<MonsterAIStream>(streamsOnThisGroup);

		while(selectedStream != null && selectedStream.IsOnCoolDown())
		{
			remainingStreams.RemoveAt(streamIndex);

			if (remainingStreams.Count == 0)
			{
				selectedStream = null;
				break;
			}

			streamIndex = Random.Range(0, remainingStreams.Count);
			selectedStream = remainingStreams[streamIndex];
		}
		return selectedStream;
	}

	/// <summary>
	/// Every check runs even after one fails, since each one only clears the flag. The result is
	/// true only if a stream is free and all checks pass.
	/// </summary>
	public bool AllRequirementsMet()
	{
		bool requirementsMet = HasAvailableStream();
		
		if( groupDescriptor.m_GameStateType != CameraGame.CameraGameManager.Instance.m_CurrentState)
		{
			requirementsMet = false;
		}
		
		if(groupDescriptor.preNotHappenedRequisiteStates != null)
		{
			foreach(AIStateDescriptor requisite in groupDescriptor.preNotHappenedRequisiteStates)
			{
				if ( m_AIController.mStatesPerformed.Contains( requisite ) )
				{
					requirementsMet = false;
				}
			}
		}

		if(groupDescriptor.preRequisiteStates != null)
		{
			foreach(AIStateDescriptor requisite in groupDescriptor.preRequisiteStates)
			{
				if ( ! m_AIController.mStatesPerformed.Contains( requisite ) )
				{
					requirementsMet = false;
				}
			}
		}

		if(groupDescriptor.preRequisiteCurrentStates != null)
		{
			bool currentStateOk = false;
			foreach(AIStateDescriptor requisite in groupDescriptor.preRequisiteCurrentStates)
			{
				if( m_AIController.CurrentState == requisite )
				{
					currentStateOk = true;
				}
			}

			// An empty list of allowed current states sets no limit. A non-empty list requires the
			// controller's current state to be one of them.
			if(groupDescriptor.preRequisiteCurrentStates.Count > 0 && !currentStateOk)
			{
				requirementsMet = false;
			}
		}
		
		if( CameraGame.CameraGameManager.Instance != null)
		{
			if( CameraGame.CameraGameManager.Instance.GetPhotosTakenCount() < groupDescriptor.photosTakenRequisit)
			{
				requirementsMet = false;
			}
		}
		
		// Camera zoom and photo triggers only count while the player is looking at this monster.
		if(groupDescriptor.triggerType != null)
		{
			if (groupDescriptor.triggerType.Contains(TriggerObject.TriggerType.ON_CAMERA_ZOOM_IN) ||
			    groupDescriptor.triggerType.Contains(TriggerObject.TriggerType.ON_CAMERA_ZOOM_OUT)||
			    groupDescriptor.triggerType.Contains(TriggerObject.TriggerType.PICTURE_TAKEN))
			{
				if ( ! MonsterManager.Instance.IsPlayerLookingAtMonster( m_AIController.gameObject ) )
				{
					requirementsMet = false;
				}
			}
		}
		return requirementsMet;
	}

	/// <summary>
	/// Same membership test as in AllRequirementsMet, but it returns false when the list is null or
	/// empty.
	/// </summary>
	public bool HasOngoingCurrentRequisit()
	{
		if(groupDescriptor.preRequisiteCurrentStates != null)
		{
			foreach(AIStateDescriptor requisite in groupDescriptor.preRequisiteCurrentStates)
			{
				if( m_AIController.CurrentState == requisite )
				{
					return true;
				}
			}
		}

		return false;
	}
	
	
	public bool InterruptGroup()
	{
		if ( m_CurrentStream != null )
		{
			return m_CurrentStream.InterruptStream();
		}

		return true; // this group isnt getting interrupted
	}
	
	
	public void NotifyAnimationEnded()
	{
		if(m_CurrentStream != null)
		{
			m_CurrentStream.NotifyAnimationEnded();
		}
	}

	/// <summary>
	/// Splits one random value between the looking and not-looking cases. With
	/// chanceOfSelectionOnCamera at 0.3, a value of 0.2 selects the group only while the player
	/// looks at the monster, and a value of 0.7 only while the player does not.
	/// </summary>
	public bool WasSelectedByCameraRandomChance ( float chosenCameraRandomValue, bool isPlayerLookingAtMe)
	{
		if( isPlayerLookingAtMe )
		{
			return ( chosenCameraRandomValue < groupDescriptor.chanceOfSelectionOnCamera );
		}

		else
		{
			return ( chosenCameraRandomValue >= groupDescriptor.chanceOfSelectionOnCamera );
		}
		
	}
	
	
	void Start () {
	
	}
	
	
	void Update () {
	
	}
}
