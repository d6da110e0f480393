/*
 * Drives one monster's navmesh movement, facing, height and animation speed from the current AI
 * state, and reports camera visibility to camera mode. AI code calls SetNavmeshSpeed and SetTarget
 * when a state begins. SetTarget projects the target to the floor, builds the path, records its
 * length as the baseline for GetPathCompletion, and passes height or teleport orders to
 * MonsterHeightController. Each Update advances the on-camera and off-camera timers, sends change
 * and timed camera triggers, turns the monster along its velocity and scales the animation to the
 * agent's speed. The event subscriptions made in Awake are dropped when the exit-state event
 * arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Audio;
using Messaging;

/// <summary>
///  Class that wraps up the Monster Navigation and Monster gameobject
/// </summary>
public class MonsterController : MonoBehaviour {

	/// <summary>
	/// Assigned in the inspector; Awake reads it, so it must be set before play.
	/// </summary>
	public UnityEngine.NavMeshAgent mMonsterNavmeshAgent;
	public float m_FaceRotationLerp = 10.0f;
	/// <summary>
	/// A world-space point the monster looks at, not a rotation; Init seeds it one unit ahead and
	/// FaceVelocityVector eases it toward position plus velocity.
	/// </summary>
	private Vector3 m_FaceRotation = Vector3.zero;
	private SkinnedMeshRenderer m_MonsterRenderer;
	public MonsterHeightController m_HeightController;

	/// <summary>
	/// Full length of the path built by SetTarget; GetPathCompletion divides the remaining distance
	/// by it.
	/// </summary>
	private float mTotalPathDistance;
	/// <summary>
	/// Looking statuses from the previous frame; Update runs its timers on them before
	/// CheckPlayerLookingStatus refreshes them.
	/// </summary>
	private bool mLastPlayerLookingStatus;
	private bool mLastPlayerLookingCentralizedStatus;
	/// <summary>
	/// Longest continuous on-camera stretch in seconds, taken from the non-wrapping
	/// m_OnCameraTimeCurrent; nothing shown resets it.
	/// </summary>
	private float m_OnCameraTimeMaximum;
	private float m_OnCameraTimeCurrent;
	/// <summary>
	/// Seconds on or off camera, wrapped back to 11 once past 16; the int copies hold last frame's
	/// whole second so CallCameraTimeTriggers reacts once per change.
	/// </summary>
	private float mOnCameraTime;
	private int mLastOnCameraTime;
	private float mOffCameraTime;
	private int mLastOffCameraTime;
	private int m_FloorLayerMask;
	[HideInInspector]
	public AIController m_AIController;
	private Vector3 m_TargetGizmoPos;
	/// <summary>
	/// Distance per second the current state's animation covers at playback speed 1; set by
	/// SetNavmeshSpeed and divided into the agent's speed to scale playback.
	/// </summary>
	private float m_OriginalVelocity;

	/// <summary>
	/// Film objects, removed again when the player captures one.
	/// </summary>
	public List<GameObject> m_CollidingFilms;
	public List<ElementScoreInfo> m_ElementScoreInfoList;

	[HideInInspector]
	public MonsterAnimationController mMonsterAnimationController;

	[HideInInspector]
	public MonsterSoundController m_MonsterSoundController;
	private GroundSoundController m_GroundSoundController;

	private void Awake()
	{
		m_CollidingFilms = new List<GameObject>();
		// Facing is set by FaceVelocityVector and the rotate methods, so the agent must not turn
		// the transform itself.
		mMonsterNavmeshAgent.updateRotation = false;
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME,EventSystem.SimpleEvent.LATE_ENTER_STATE, OnLateEnterState);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.FilmEvent.PLAYER_CAPTURE_FILM, RemoveFilm);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME,EventSystem.SimpleEvent.EXIT_STATE,OnExitState);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS,EventSystem.UIEvent.COUNTDOWN_ENDED,CountdownEnded);
		mOnCameraTime = 0f;
		mOffCameraTime = 0f;
		gameObject.AddComponent<MonsterAIEntity>();
		m_MonsterRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		// Mask for the single navmesh-collider layer, used by SetTarget's downward raycast.
		m_FloorLayerMask = 1 << LayerMask.NameToLayer(Layers.NavMeshCollider);
		m_MonsterSoundController = gameObject.GetComponent<MonsterSoundController>();
		// Sounds stay off until CountdownEnded enables and sets them up.
		if(null != m_MonsterSoundController)
		    m_MonsterSoundController.enabled = false;
        else
            Debug.LogWarning("The monster " + gameObject.name + " has no Monster Sound Controller attached.");
	}

	void CountdownEnded(EventSystem.SimpleEvent obj)
	{
	    if(null != m_MonsterSoundController)
	    {
	       m_MonsterSoundController.enabled = true;
	       m_MonsterSoundController.SetupMonsterSounds();
	       // Ground sounds are tied to the agent only once the countdown has ended.
	       m_GroundSoundController = gameObject.GetComponent<GroundSoundController>();
	       if (m_GroundSoundController != null)
	       {
	           m_GroundSoundController.Setup(mMonsterNavmeshAgent, m_MonsterSoundController);
	       }
       }
	}

	void Start()
	{
		mMonsterAnimationController = GetComponent<MonsterAnimationController>();
		m_AIController = GetComponent<AIController>();
		PopulateElementScoreInfoList();

		Init();
	}

	public void Init()
	{
		// Seeds the look point one unit ahead so the first FaceVelocityVector lerp starts from the
		// current facing and not from the world origin.
		m_FaceRotation = transform.position + transform.forward;
	}

	/// <summary>
	/// Collects ElementScoreInfo components on this object and its children, keeping only those not
	/// flagged as environment.
	/// </summary>
	private void PopulateElementScoreInfoList()
	{
		m_ElementScoreInfoList = GetComponentsInChildren<ElementScoreInfo>().Where(es => es.m_Environment == false).ToList<ElementScoreInfo>();
	}

	public void HideMonster()
	{
		m_MonsterRenderer.enabled = false;
	}

	public void ShowMonster()
	{
		m_MonsterRenderer.enabled = true;
	}

	public void FacePlayer()
	{
		// Stops any running turn so only one RotateMonsterTowards runs, then turns toward the
		// camera position as it is at this call.
		StopMovementCoroutine();
		StartCoroutine("RotateMonsterTowards", CameraController.Instance.mainCamera.transform.position);
	}


	/// <summary>
	/// Records the state's animation ground speed for AjustAnimationVelocityWithNavmesh: a clip
	/// that moves 4 units in 2 seconds gives 2, and a state with no displacement uses 1 so there is
	/// no zero divisor. States flagged for instant velocity also set the agent's velocity at once,
	/// so the monster starts at full speed along its facing.
	/// </summary>
	public void SetNavmeshSpeed(int speed)
	{
		// need for the speed p in each state to map to the corresponding gait.
		if(m_AIController.CurrentState.moments.m_AnimationDisplacement == 0)
		{
			m_OriginalVelocity = 1.0f;
		}
		else
		{
			m_OriginalVelocity = m_AIController.CurrentState.moments.m_AnimationDisplacement / m_AIController.CurrentState.animation.length;
		}
		mMonsterNavmeshAgent.speed = speed;
		if(m_AIController.CurrentState.m_InstantVelocity == true)
		{
			mMonsterNavmeshAgent.velocity = transform.forward * speed;
		}
	}

	public void FaceTarget(Vector3 directionToFace)
	{
		StopMovementCoroutine();
		StartCoroutine("RotateMonsterTowards", directionToFace);
	}

	/// <summary>
	/// Takes one step of at most 0.1 radians, about 5.7 degrees, toward the point on the horizontal
	/// plane; callers repeat it to finish the turn.
	/// </summary>
	public void RotateMonster(Vector3 directionToFace)
	{
		// the direction the game wants the monster to face
		Vector3 monsterTargetDirection = directionToFace - transform.position;
		monsterTargetDirection.y = 0;
		monsterTargetDirection.Normalize();
		Vector3 fowardZeroY = new Vector3(transform.forward.x, 0, transform.forward.z);
		fowardZeroY.Normalize();
		transform.forward = Vector3.RotateTowards(fowardZeroY, monsterTargetDirection, 0.1F, 0.1F);
	}

	/// <summary>
	/// Applies the same 0.1-radian step each frame until the facing is within about 8 degrees (dot
	/// 0.99) of the flattened direction. Started by name so StopMovementCoroutine can stop it.
	/// </summary>
	IEnumerator RotateMonsterTowards(Vector3 directionToFace) {
		// the direction the game wants the monster to face
		var monsterTargetDirection = directionToFace - transform.position;
		monsterTargetDirection.y = 0;
		monsterTargetDirection.Normalize();
		while (Vector3.Dot(transform.forward, monsterTargetDirection) < 0.99f)
		{
			Vector3 fowardZeroY = new Vector3(transform.forward.x, 0, transform.forward.z);
			fowardZeroY.Normalize();
			transform.forward = Vector3.RotateTowards(fowardZeroY, monsterTargetDirection, 0.1F, 0.1F);

			yield return null;
		}
	}

	public void SetDestination(Vector3 target)
	{
		mMonsterNavmeshAgent.SetDestination(target);
	}

	/// <summary>
	/// Projects the target straight down onto the floor layer, up to 1000 units, and keeps the raw
	/// point if nothing is hit. It then sends the agent there and records the path length. Height
	/// comes from the unprojected target.y only when chasing an interactable item; other
	/// height-setting states use their normalized height. Teleport states then snap the height and
	/// warp to the destination.
	/// </summary>
	public void SetTarget(Vector3 target)
	{
		SetTargetGizmoPosition(target);

		RaycastHit hit;
		Vector3 targetPosOnFloor = target;
		if(Physics.Raycast(target, Vector3.down, out hit, 1000f, m_FloorLayerMask))
		{
			targetPosOnFloor = hit.point;
		}

		// The path is computed and assigned to the agent, so mTotalPathDistance measures the same
		// path the agent follows.
		var Path = new UnityEngine.NavMeshPath();
		mMonsterNavmeshAgent.CalculatePath(targetPosOnFloor, Path);
		mMonsterNavmeshAgent.SetDestination(targetPosOnFloor);
		mMonsterNavmeshAgent.path = Path;

		mTotalPathDistance = CalculateRemainingPath(Path);

		if(m_AIController.CurrentState.m_ShouldSetHeight == true)
		{
			if(m_AIController.CurrentState.stateType == AIStateDescriptor.AIState.CHASE_INTERACTABLE_ITEM) {
				m_HeightController.SetHeight(target.y);
			}
			else
			{
				m_HeightController.SetHeightNormalized(m_AIController.CurrentState.m_HeightNormalized);
			}
		}

		if(m_AIController.CurrentState.completionType == AIStateDescriptor.CompletionType.TELEPORT)
		{
			if(m_AIController.CurrentState.m_ShouldSetHeight == true)
			{
				m_HeightController.TeleportToHeight();
			}
			WarpToTarget();
		}
	}

	private void StopMovementCoroutine(){
		StopCoroutine("RotateMonsterTowards");
	}

	/// <summary>
	/// Cancels any turn coroutine and halts the agent on its current path.
	/// </summary>
	public void StopMonsterMovement()
	{
		StopMovementCoroutine();
		mMonsterNavmeshAgent.Stop();
	}

	public void WarpToTarget()
	{
		// Jumps to the destination set by SetTarget without walking.
		mMonsterNavmeshAgent.Warp(mMonsterNavmeshAgent.destination);
	}

	/// <summary>
	/// Eases the look point toward position plus velocity at a rate of deltaTime times
	/// m_FaceRotationLerp, then looks at it. Skipped in states that face the player and while the
	/// agent is still, so the rotate coroutines are not overridden then.
	/// </summary>
	private void FaceVelocityVector()
	{
		if(m_AIController.CurrentState != null && !m_AIController.CurrentState.facePlayer)
		{
			if(mMonsterNavmeshAgent.velocity.sqrMagnitude > 0)
			{
				if(mMonsterNavmeshAgent.velocity.magnitude > 0)
				{
					Vector3 lookPoint = mMonsterNavmeshAgent.velocity;
					m_FaceRotation = Vector3.Lerp(m_FaceRotation, lookPoint + transform.position, Time.deltaTime * m_FaceRotationLerp);
					transform.LookAt(m_FaceRotation);
				}
			}
		}
	}

	/// <summary>
	/// Drops the point's height to 0 before asking the agent for a path, and returns only whether
	/// one was found; the path is discarded.
	/// </summary>
	public bool IsPointReachableForMonster(Vector3 point)
	{
		var reachablePoint = new Vector3(point.x,0,point.z);

		UnityEngine.NavMeshPath path = new UnityEngine.NavMeshPath();
		var reachable = mMonsterNavmeshAgent.CalculatePath(reachablePoint, path);

		return reachable;
	}

	/// <summary>
	/// Sums the lengths between consecutive corners, walking backward: corners (0,0,0), (3,0,0),
	/// (3,0,4) give 3 + 4 = 7, and fewer than two corners give 0.
	/// </summary>
	private float CalculateRemainingPath(UnityEngine.NavMeshPath path)
	{
		var remainingDistance = 0f;
		for (int i = path.corners.Length - 1; i > 0; i--)
			remainingDistance += (path.corners[i] - path.corners[i - 1]).magnitude;

		return remainingDistance;
	}

	/// <summary>
	/// Reports 0 for states ended by time or animation or with synced animation, and while the path
	/// is still pending or has no finite length; otherwise path progress.
	/// </summary>
	public float StateCompletion()
	{
		if(m_AIController.CurrentState.completionType == AIStateDescriptor.CompletionType.TIME || m_AIController.CurrentState.completionType == AIStateDescriptor.CompletionType.ANIMATION ||m_AIController.CurrentState.syncedAnimation)
			return 0f;

		if(mMonsterNavmeshAgent.pathPending || mMonsterNavmeshAgent.remainingDistance == Mathf.Infinity)
			return 0f;

		return GetPathCompletion();
	}

	public bool MonsterFinishedItsPath()
	{
		return (GetPathCompletion() >= 1.0f);
	}

	/// <summary>
	/// Returns 1 once within the agent's stopping distance; otherwise the fraction travelled, e.g.
	/// 5 units left of 20 gives 1 - 5/20 = 0.75.
	/// </summary>
	public float GetPathCompletion()
	{		
			float completion = 0f;
			if(mMonsterNavmeshAgent.remainingDistance <= mMonsterNavmeshAgent.stoppingDistance)
				completion = 1.0f;
			else{
				completion = 1f - mMonsterNavmeshAgent.remainingDistance / mTotalPathDistance;
			}
			return completion;
	}

	public float GetMaximumCameraLookTime()
	{
		return m_OnCameraTimeMaximum;
	}

	/// <summary>
	/// Lists the score types of the body parts marked important in the current state; empty when
	/// the state defines none.
	/// </summary>
	public List<CameraMode.ElementScoreType> GetCurrentStateImportantParts()
	{
		var list = new List<CameraMode.ElementScoreType>();
		if(m_AIController.CurrentState.posePartImportance != null)
		{
			foreach(StateBodyPartPointCombination bodyPartImportanceCombination in m_AIController.CurrentState.posePartImportance)
			{
				if(bodyPartImportanceCombination.mImportant)
					{
						list.Add(bodyPartImportanceCombination.mElementScoreType);
					}
			}
		}

		return list;
	}

	public CameraMode.PoseScoreType GetCurrentStatePoseRarity()
	{
		return m_AIController.CurrentState.poseRarity;
	}

	/// <summary>
	/// Falls back to NORMAL and logs an error when the state's animation has no moment data;
	/// otherwise looks up the moment at the current animation time.
	/// </summary>
	public CameraMode.MomentScoreType GetCurrentStateMoment()
	{
		float time = mMonsterAnimationController.GetAnimationTime();
		CameraMode.MomentScoreType momentScoreType = CameraMode.MomentScoreType.NORMAL;
		if(m_AIController.CurrentState.moments == null)
		{
			Debug.LogError("FM ERROR: Animation: " + m_AIController.CurrentState.animation.name + " in Prefab: " + gameObject.name + " is missing moments! Please run the Moment Tool generator in Black River>Animation Moment Editor");
		}
		else{
			momentScoreType = m_AIController.CurrentState.moments.GetMomentAtTime(time);
		}

		return momentScoreType;
	}

	/// <summary>
	/// Same lookup as GetCurrentStateMoment but returns the moment's index, or -1 when moment data
	/// is missing.
	/// </summary>
	public int GetCurrentMomentID()
	{
		float time = mMonsterAnimationController.GetAnimationTime();
		if(m_AIController.CurrentState.moments == null)
		{
			Debug.LogError("FM ERROR: Animation: " + m_AIController.CurrentState.animation.name + " in Prefab: " + gameObject.name + " is missing moments! Please run the Moment Tool generator in Black River>Animation Moment Editor");
			return -1;
		}
		return m_AIController.CurrentState.moments.GetMomentIndexAtTime(time);
	}

	/// <summary>
	/// Sends the on or off trigger only when the status differs from the stored one, so each change
	/// fires once; the stored value is updated through the ref.
	/// </summary>
	private void CheckPlayerLookingStatus(bool currentLookingStatus, ref bool lastStatus, TriggerObject.TriggerType onTrigger, TriggerObject.TriggerType offTrigger)
	{
		if(currentLookingStatus != lastStatus)
		{
			if(currentLookingStatus)
			{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(onTrigger, this));
			}
			else{
				MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(offTrigger, this));
			}
		}
		lastStatus = currentLookingStatus;
	}

	public void Update()
	{
		// Timers use last frame's stored statuses, and either status counts as looking. Past 16
		// seconds a timer drops to 11, so its whole second cycles from 11 to 16: the 3, 5 and 10
		// triggers fire once per stretch, while the 15 trigger recurs about every 5 seconds.
		if(!mLastPlayerLookingStatus && !mLastPlayerLookingCentralizedStatus)
		{
			mOnCameraTime = 0f;
			m_OnCameraTimeCurrent = 0f;
			mOffCameraTime += Time.deltaTime;
			if(mOffCameraTime > 16f)
				mOffCameraTime = 11f;
		}
		else
		{
			mOffCameraTime = 0f;
			mOnCameraTime += Time.deltaTime;
			m_OnCameraTimeCurrent += Time.deltaTime;
			if(mOnCameraTime > 16f)
				mOnCameraTime = 11f;
		}

		// m_OnCameraTimeCurrent never wraps, so this maximum can exceed 16.
		if(m_OnCameraTimeCurrent > m_OnCameraTimeMaximum)
		m_OnCameraTimeMaximum = m_OnCameraTimeCurrent;

		CheckPlayerLookingStatus(MonsterManager.Instance.IsPlayerLookingAtMonster(this.gameObject), ref mLastPlayerLookingStatus, TriggerObject.TriggerType.ON_CAMERA, TriggerObject.TriggerType.OFF_CAMERA);
		CheckPlayerLookingStatus(MonsterManager.Instance.IsMonsterOnCenter(this.gameObject), ref mLastPlayerLookingCentralizedStatus, TriggerObject.TriggerType.ON_CAMERA_CENTER, TriggerObject.TriggerType.OFF_CAMERA_CENTER);
		CheckCameraTimeTriggers();

		// Stored after the trigger check so the next frame compares against this frame's whole
		// second.
		mLastOnCameraTime = (int) mOnCameraTime;
		mLastOffCameraTime = (int) mOffCameraTime;

		FaceVelocityVector();

		AjustAnimationVelocityWithNavmesh();
	}

	/// <summary>
	/// Resets playback to speed 1. For states that end on movement, it then sets playback to agent
	/// speed over m_OriginalVelocity, divided by the x scale: a clip covering 2 units per second
	/// with the agent at 3 gives 1.5, or 0.75 at scale 2. A NaN or infinite result, e.g. before
	/// SetNavmeshSpeed has set m_OriginalVelocity, leaves the speed at 1.
	/// </summary>
	private void AjustAnimationVelocityWithNavmesh()
	{
		if(m_AIController.CurrentState != null && !m_AIController.CurrentState.syncedAnimation)
		{
			mMonsterAnimationController.animation[m_AIController.CurrentState.animation.name].speed = 1;
			if(m_AIController.CurrentState != null && m_AIController.CurrentState.completionType == AIStateDescriptor.CompletionType.MOVEMENT)
			{
				var navmeshVelocity = mMonsterNavmeshAgent.velocity.magnitude;
				var animationSpeed = navmeshVelocity / m_OriginalVelocity;

				// ajust animation playback speed relative to the monster's scale
				animationSpeed /= transform.localScale.x;

				if(float.IsNaN(animationSpeed) == false && float.IsInfinity(animationSpeed) == false)
					mMonsterAnimationController.animation[m_AIController.CurrentState.animation.name].speed = animationSpeed;
			}
		}
	}

	/// <summary>
	/// Runs the same threshold check on the on-camera and off-camera timers, each against its
	/// previous whole second.
	/// </summary>
	private void CheckCameraTimeTriggers()
	{
		CallCameraTimeTriggers(mLastOnCameraTime, (int) mOnCameraTime,
			TriggerObject.TriggerType.ON_CAMERA_TIME_3, TriggerObject.TriggerType.ON_CAMERA_TIME_5,
			TriggerObject.TriggerType.ON_CAMERA_TIME_10, TriggerObject.TriggerType.ON_CAMERA_TIME_15);
		CallCameraTimeTriggers(mLastOffCameraTime, (int) mOffCameraTime,
			TriggerObject.TriggerType.OFF_CAMERA_TIME_3, TriggerObject.TriggerType.OFF_CAMERA_TIME_5,
			TriggerObject.TriggerType.OFF_CAMERA_TIME_10, TriggerObject.TriggerType.OFF_CAMERA_TIME_15);
	}

	private void PauseNavmeshPath()
	{
		mMonsterNavmeshAgent.Stop();
	}

	private void ResumeNavmeshPath()
	{
		mMonsterNavmeshAgent.Resume();
	}

	/// <summary>
	/// Fires only on a frame where the truncated time changes to exactly 3, 5, 10 or 15; other
	/// values send nothing.
	/// </summary>
	private void CallCameraTimeTriggers(int lastCameraTime, int cameraTime, TriggerObject.TriggerType trigger3Seconds, TriggerObject.TriggerType trigger5Seconds, TriggerObject.TriggerType trigger10Seconds, TriggerObject.TriggerType trigger15Seconds)
	{
		if(cameraTime != lastCameraTime)
		{
			switch(cameraTime)
			{
				case 3:
					MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(trigger3Seconds, this));
				break;
				case 5:
					MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(trigger5Seconds, this));
				break;
				case 10:
					MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(trigger10Seconds, this));
				break;
				case 15:
					MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(trigger15Seconds, this));
				break;
				default:
				break;
			}
		}
	}

	/// <summary>
	/// Reinitialises the animation controller when the camera game reports a late state entry.
	/// </summary>
	private void OnLateEnterState(EventSystem.SimpleEvent evt = null)
	{
		mMonsterAnimationController.Init();
	}

	private void FilmCollideExit(EventSystem.SimpleEvent evt)
	{
		GameObject film = (GameObject)evt.data;
		m_CollidingFilms.Remove(film);
	}

	/// <summary>
	/// The event arrives as a SimpleEvent and is cast to FilmEvent to reach the captured film;
	/// removing an object not in the list leaves it unchanged.
	/// </summary>
	private void RemoveFilm(EventSystem.SimpleEvent evt)
	{
		var filmEvent = (EventSystem.FilmEvent)evt;
		m_CollidingFilms.Remove(filmEvent.m_Film.gameObject);
	}

	// These send messages to the camera controller FSM about when the monster is tapped.
	// The first is for camera mode ever tapping a monster and the second is for
	// camera mode looking and getting close to a tapped monster
	public void SendTapMessage()
	{
		// For camera mode future use
		MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, EventSystem.CameraEvent.MONSTER_TAP_INTERACTION, null);
		// For camera mode trigger
		MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.MONSTER_TAP, this));
		// For ballon popped by tap only
		MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, MessagingManager.Hash(EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_BALLON_POP_TRIGGER_EVENT_NAME + this.gameObject.GetInstanceID().ToString()), new EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.MONSTER_TAP, this));
	}

	/// <summary>
	/// Drops all four subscriptions made in Awake, this handler included, so the monster stops
	/// reacting to camera-game and countdown events after an exit-state event.
	/// </summary>
	private void OnExitState(EventSystem.SimpleEvent obj)
	{
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.FilmEvent.PLAYER_CAPTURE_FILM, RemoveFilm);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.EXIT_STATE, OnExitState);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, EventSystem.SimpleEvent.LATE_ENTER_STATE, OnLateEnterState);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, EventSystem.UIEvent.COUNTDOWN_ENDED,CountdownEnded);

	}

    /// <summary>
    /// Records the position drawn as a yellow sphere of radius 1 in the editor scene view.
    /// </summary>
    public void SetTargetGizmoPosition(Vector3 pos)
    {
        m_TargetGizmoPos = pos;
    }

    //called by Unity Editor
    void OnDrawGizmos()
    {
        DrawTargetGizmo();
    }

    void DrawTargetGizmo()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(m_TargetGizmoPos, 1f);
    }
}
