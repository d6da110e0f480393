/*
 * Turns a trigger volume into a camera change. When the main character's root bone enters a
 * collider-type trigger, Init registers this trigger's CameraSettings on the shared stack and
 * switches CameraControllerOverworld to path or default mode. Exit, or disabling the component,
 * unregisters those settings, and Exit then starts any queued next trigger. The static
 * m_LastActiveTrigger lets an active trigger block the others listed in its m_IgnoreTriggers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraTrigger : MonoBehaviour
{

	public enum CameraTriggerType {
		Collider = 0,
		Animation = 1,
	}
	
	public CameraTriggerType triggerType;
	
	[HideInInspector]
	public bool m_Active;

	[Header("Ignore when Active")]
	public List<CameraTrigger> m_IgnoreTriggers;
	
	[Header("Default Properties")]
	public Transform m_CameraFollow;
	public Transform m_CameraLookAt;
	public bool m_LookAtCollider;
	public bool m_FollowCollider;
	public bool m_IgnoreOnTriggerExit;
	public bool m_Disposable;
	public float m_Distance;
	public float m_RotationVertical;
	public float m_RotationHorizontal;
	public float m_DurationTime = 1.0f;
	public bool m_IgnoreLerpOnInit = false;
	
	[Header("Path Properties")]
	public bool m_EnableCameraPath;
	public float m_PathInitialPosition;
	public float m_PathFinalPosition;
	public float m_DelayTime;
    public bool m_UnregisterAfterCompletion;
	
	public static CameraTrigger m_LastActiveTrigger;

	public CameraSettings m_CameraSettings;
	
	private CameraTrigger m_NextTrigger;

	
	void Awake()
	{
		// Any renderer on the trigger is hidden so that only its collider has an effect.
		Renderer renderer = GetComponent<Renderer>();
		if(renderer != null)
		{
			renderer.enabled = false;
		}
		
		m_CameraSettings = null;
		m_Active = false;
	}

	void OnTriggerEnter(Collider collider)
	{
		if(!m_Active && triggerType.Equals(CameraTriggerType.Collider) && collider.CompareTag(Tags.CharacterRoot) && IsMainChar(collider))
		{
			Init(collider.transform);
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(m_Active)
		{
			if(!m_IgnoreOnTriggerExit && triggerType.Equals(CameraTriggerType.Collider) && IsMainChar(collider))
			{
				Exit ();
			}
			else if(!CameraSettings.m_CameraSettingsStack.Contains(m_CameraSettings))
			{
				m_Active = false;
			}
		}
	}

	public void SetNextTrigger(CameraTrigger cameraTrigger)
	{
		m_NextTrigger = cameraTrigger;
	}

	bool IsMainChar(Collider collider)
	{
		return OverworldCharacterManager.instance.GetMainCharacter().m_AnimationController.m_RootBone == collider.transform;
	}

	public void Init(Transform t = null)
	{
		// If the last active trigger is still active and lists this one as ignored, Init returns
		// without changing anything.
		if(m_LastActiveTrigger != null && m_LastActiveTrigger.m_Active && m_LastActiveTrigger.m_IgnoreTriggers.Contains(this))
		{
			return;
		}

		m_LastActiveTrigger = this;
		m_Active = true;

		// Only OnTriggerEnter passes a transform; a trigger chained from Exit gets none, so its
		// look-at and follow targets stay as they are.
		if(t != null)
		{
			if(m_LookAtCollider)
				m_CameraLookAt = t;
			if(m_FollowCollider)
				m_CameraFollow = t;
		}

		// Settings are built on the first Init only and reused afterwards, so later changes to
		// these fields do not reach them.
		if (m_CameraSettings == null)
		{
			m_CameraSettings = new CameraSettings();

			m_CameraSettings.m_Id = GetInstanceID();
			m_CameraSettings.m_CameraTrigger = this;
			
			if(m_EnableCameraPath)
			{
				m_CameraSettings.m_FollowPath = m_EnableCameraPath;
				m_CameraSettings.m_PathSegmentStart = m_PathInitialPosition;
				m_CameraSettings.m_PathSegmentEnd = m_PathFinalPosition;
				m_CameraSettings.m_PathSegmentDurationTime = m_DurationTime;
				m_CameraSettings.m_PathSegmentDelayTime = m_DelayTime;
                m_CameraSettings.m_PathUnregisterAfterCompletion = m_UnregisterAfterCompletion;
			}
			else
			{
			
				m_CameraSettings.m_LookAtTransform = m_CameraLookAt;
				m_CameraSettings.m_FollowTransform = m_CameraFollow;
				m_CameraSettings.m_CamPositionHVD = new Vector3(m_RotationHorizontal, m_RotationVertical, m_Distance);
			}
			
			m_CameraSettings.m_Disposable = m_Disposable;
		}

		CameraSettings.RegisterSettings(m_CameraSettings);


		if(m_EnableCameraPath)
			CameraControllerOverworld.instance.SetCameraPath();
		else {
			CameraControllerOverworld.instance.SetCameraDefault();
			
			if(m_IgnoreLerpOnInit) {
				CameraControllerOverworld.instance.SetCameraDefaultImmediate();
			}
		}
	}

	public void Exit()
	{
		m_Active = false;
		CameraSettings.UnregisterSettings(m_CameraSettings);

		if(m_NextTrigger != null)
		{
			// The queued trigger runs once and is then cleared.
			m_NextTrigger.Init();
			m_NextTrigger = null;
		}
	}

	public void OnDisable() {
		CameraSettings.UnregisterSettings(m_CameraSettings);
	}

	void OnDrawGizmos()
	{
		if(m_Active){
			CameraSettings settings = CameraSettings.GetCurrentSettings();
			// Drawn green when these settings are current, with the ignored triggers in red, and
			// blue when the trigger is active but other settings are on top.
			if(settings.Equals(m_CameraSettings)) {
				DrawCollider(transform, new Color(0f, 1f, 0f, 0.3f));
				foreach(CameraTrigger trigger in m_IgnoreTriggers){
					if(trigger != null && trigger.collider != null)
						DrawCollider(trigger.transform, new Color(1f, 0f, 0f, 0.2f));
				}
			} else {
				DrawCollider(transform, new Color(0f, 0f, 1, 0.2f));
			}
		}
	}

	void DrawCollider(Transform t, Color color)
	{
		SphereCollider sCollider = t.GetComponent<SphereCollider>();
		if(sCollider != null){
			Gizmos.color = color;
			// Sphere colliders are drawn with their bounds' x extent as the radius; any other
			// collider gets a fixed radius of 1.
			Gizmos.DrawSphere(sCollider.bounds.center, sCollider.bounds.extents.x);
		}
		else if(t.collider != null)
		{
			Gizmos.color = color;
			Gizmos.DrawSphere(t.collider.bounds.center, 1.0f);
		}
	}
	
	
}
