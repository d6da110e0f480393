/*
 * Tracks the scene's monster AIs and answers camera-relative questions about them for the photo
 * game. On enable it caches every AIController, splits them into main and secondary lists and
 * clears the monster animation event channel. The camera checks read CameraController's main
 * camera and compare a direction's dot product with a threshold derived from field of view. The
 * sum methods total the current state of each main AI through ScoreTypeReader for photo scoring.
 * Camera-game state events clear the photo score on enter, and an exit unregisters both handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;

public class MonsterManager : MonoBehaviour {
    private AIDescriptor currentMonsterAI;
	private AIController[] m_AllAis;
    [HideInInspector]
    public List<AIController> m_MainAIs;
    [HideInInspector]
    public List<AIController> m_SecondaryAIs;
	private GameObject currentMonster;

	/// <summary>
	/// Set lazily by Instance and overwritten in OnEnable; both look up a scene object named
	/// "MonsterManager".
	/// </summary>
	private static MonsterManager instance;
	public static MonsterManager Instance {
		get {
			if (instance == null) {
				instance = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
			}
			return instance;
		}
	}

	void Start(){
		// Both handlers stay registered until the first EXIT_STATE, after which OnEnterState no
		// longer runs.
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState);
		MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
	}

	void OnEnterState(SimpleEvent evt)
	{
		PhotoScoreController.Instance.Clear();
	}

	void OnEnable()
	{
		instance = GameObject.Find("MonsterManager").GetComponent<MonsterManager>();
		MessagingManager.Instance.ClearChannel(DefaultChannels.MONSTER_ANIMATION_EVENTS);
		// Each controller lands in exactly one list, chosen by its m_MainAI flag; the lists are
		// rebuilt from scratch on every enable.
		m_AllAis = FindObjectsOfType<AIController>();
        m_MainAIs = new List<AIController>();
        m_SecondaryAIs = new List<AIController>();
        foreach(AIController ai in m_AllAis)
        {
            if(ai.m_MainAI)
            {
                m_MainAIs.Add(ai);
            }
            else
            {
                m_SecondaryAIs.Add(ai);
            }
        }
    }
	
	void LateUpdate () {

	}

	private bool CalculatePlayerLookingAtMonster(GameObject monster) {
		if (CameraController.Instance.mainCamera != null) {
			Vector3 dir = monster.transform.position - CameraController.Instance.mainCamera.transform.position;
			dir.Normalize();
			// For a 60-degree field of view minDot is 1 - 60/180 ≈ 0.667, so the dot (cosine of
			// the angle off the camera's forward) passes only when the monster is within about 48
			// degrees of straight ahead. A missing camera gives false.
			float minDot = (1.0f-CameraController.Instance.mainCamera.fieldOfView/180);
			float dot =  Vector3.Dot(CameraController.Instance.mainCamera.transform.forward, dir);
			return dot > minDot;
		}
		return false;
	}

	// true - Left Side, false - Right Side
	public bool IsMonsterAtLeft(GameObject monster)
	{
		// The monster's position in the camera's local space; a negative x means left of the view,
		// and x exactly 0 counts as right.
		Vector3 relativeVector = CameraController.Instance.mainCamera.transform.InverseTransformPoint(monster.transform.position);		
		if (relativeVector.x < 0.0f)
			return true;
		else
			return false;
	}
	
	public float AngleCameraToMonster() {
		// Starts at 180, the top of Atan2's range, so it is returned unchanged when there are no
		// main AIs.
		float angle = 180f;
        foreach (AIController ai in m_MainAIs)
        {
            Vector3 relativeVector = CameraController.Instance.mainCamera.transform.InverseTransformPoint(ai.transform.position);
            // Signed yaw of the AI around the camera, negative to the left; the loop keeps the
            // smallest signed value, so angles -30 and 20 give -30, not the one closest to center.
            float monsterAngle = Mathf.Atan2 (relativeVector.x, relativeVector.z) * Mathf.Rad2Deg;
            if (monsterAngle < angle) {
                angle = monsterAngle;
            }
        }
        return angle;
	}

	public bool IsPlayerLookingAtMonster(GameObject monster) {
		return CalculatePlayerLookingAtMonster(monster);
	}

	public bool IsMonsterOnCenter(GameObject monster) {
		Vector3 dir = monster.transform.position - CameraController.Instance.mainCamera.transform.position;
		dir.Normalize();
		// Dividing the field of view by 3 narrows the cone: for 60 degrees minDot ≈ 0.889, about
		// 27 degrees off center. Unlike the looking check, the camera is not null-checked.
		float minDot = (1.0f-CameraController.Instance.mainCamera.fieldOfView/180/3);
		float dot =  Vector3.Dot(CameraController.Instance.mainCamera.transform.forward, dir);
		return dot > minDot;
	}

	public Vector3 FindCameraSweetSpot(GameObject monster) {
		// This algorithm is meant to find a good position for you to stand at.
		// Everything is flattened to Y = 0.

		// We have the main camera's position. We will use its looking vector and define a plane.
		Vector3 cameraVector = CameraController.Instance.mainCamera.transform.forward;
		cameraVector.y = 0.0f;
		cameraVector.Normalize();

		// Now we know how far it is from the monster
		Vector3 dir = monster.transform.position - CameraController.Instance.mainCamera.transform.position;
		dir.y = 0.0f;

		Vector3 pos = CameraController.Instance.mainCamera.transform.position;
		pos.y = 0.0f;

		// Then we can predict a good position to put our camera at
		return pos + (cameraVector * (dir.magnitude));
	}
    
    public int GetSumOfPoseRarity()
    {
        int sum = 0;
        for (int i = 0; i < m_MainAIs.Count; i++)
        {
            // Each main AI's current pose rarity is mapped to points by ScoreTypeReader and added
            // up.
            sum += ScoreTypeReader.Instance.GetPoseScoreValue(m_MainAIs[i].m_MonsterController.GetCurrentStatePoseRarity());
        }
        return sum;
    }

    public int GetSumStateMoment()
    {
        int sum = 0;
        for(int i = 0; i < m_MainAIs.Count; i++)
        {
            sum += ScoreTypeReader.Instance.GetMomentScoreValue(m_MainAIs[i].m_MonsterController.GetCurrentStateMoment());
        }
        return sum;
    }

    public List<CameraMode.ElementScoreType> GetSumStateImportantParts()
    {
        List<CameraMode.ElementScoreType> list = new List<CameraMode.ElementScoreType>();
        for (int i = 0; i < m_MainAIs.Count; i++)
        {
            // Parts from all main AIs are concatenated, so duplicates across monsters are kept.
            list.AddRange(m_MainAIs[i].m_MonsterController.GetCurrentStateImportantParts());
        }
        return list;
    }

    void OnExitState(SimpleEvent evt)
    {
        // Removes both registrations made in Start, so later camera-game events are ignored by
        // this instance.
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, OnEnterState);
		MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
    }
}
