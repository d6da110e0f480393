/*
 * Moves the overworld camera every LateUpdate according to a state. In Default it builds a target
 * pose from the current CameraSettings (yaw, pitch and distance around a follow point, plus an
 * offset) and eases the camera toward it. In Path it reads positions from CameraPathController
 * while an iTween named "CameraPath" advances the path value. In Token it eases toward a point
 * given to SetCameraTokenTravel. Two helper GameObjects made in Start hold the target pose and
 * look-at point, so CreateCameraDefault and any state change must come after Start.
 */
using UnityEngine;

public class CameraControllerOverworld : MonoBehaviour {

	public enum CameraState
	{
		Default, 
		Path,
		Token,
		None
	}

	/// <summary>
	/// Set in Awake, so it refers to the most recently awakened controller.
	/// </summary>
	public static CameraControllerOverworld instance;

	public OverworldCharacterManager m_CharacterManager;
	public float m_CameraDamp = 2.0f;

	public Transform m_FollowTranform;
	public Transform m_LookAtTransform;

	public float m_Distance = 1.0f;

	[Range(-90,90)]
	public float m_RotationVertical = 0;
	public float m_RotationHorizontal = 0;
	public Vector3 m_OffsetTransform = Vector3.zero;

	public ZMapController m_ZMapController;
	public LayerMask m_CameraColliderLayer;
	public float m_CameraDistanceLimit = 50;

	public Transform m_CameraCenterReference;
	
	/// <summary>
	/// In Default this is the last computed target position; in Token it is the travel target.
	/// GetCurrentPosition returns it.
	/// </summary>
	private Vector3 m_CurrentFollow;

	[HideInInspector]
	public GameObject m_CamRefPosition;

	[HideInInspector]
	public GameObject m_CamRefLookAt;
	
	private GameObject m_DragTranform;
	private Vector3 m_DragTouchInitial;
	private Vector3 m_DragOffset;
	
	private float m_ZHeightCurrent;
	private Vector3 m_NearestValidPoint;

	[SerializeField]
	public GameObject m_AudioListenerHolder;

	private CameraState m_CurrentCameraState;

	/// <summary>
	/// Token state reads its damp value, so CreateCameraDefault must run before entering Token.
	/// </summary>
	private CameraSettings m_CameraSettingsDefault;

	public CameraState GetCameraState()
	{
		return m_CurrentCameraState;
	}

	public bool CameraStateIsDefault () {
		return m_CurrentCameraState == CameraState.Default;
	}

	void Awake ()
	{
		instance = this;
		ClearStack();
	}
	
	void Start()
	{
		m_CamRefPosition = new GameObject ("MainCameraPosition");
		m_CamRefLookAt = new GameObject ("MainCameraTarget");
		// None makes LateUpdate do nothing until a state is chosen.
		m_CurrentCameraState = CameraState.None;
	}

	public void ClearStack () {
		CameraSettings.ClearStack();
	}

	public void CreateCameraDefault () {
		m_CameraSettingsDefault = new CameraSettings();
		// The main character's root bone is both followed and looked at.
		Transform charPositionTransform = m_CharacterManager.GetMainCharacter().m_AnimationController.m_RootBone.transform;
		
		m_CameraSettingsDefault.m_FollowTransform = charPositionTransform;
		m_CameraSettingsDefault.m_LookAtTransform = charPositionTransform;
		
		// Packed as x = horizontal (yaw), y = vertical (pitch), z = distance;
		// CalculateCameraPosition swaps x and y into Euler order.
		m_CameraSettingsDefault.m_CamPositionHVD = new Vector3(m_RotationHorizontal, m_RotationVertical, m_Distance);
		m_CameraSettingsDefault.m_Damp = m_CameraDamp;
		m_CameraSettingsDefault.m_Offset = m_OffsetTransform;
				
		CameraSettings.SetDefaultSettings(m_CameraSettingsDefault);
		
		SetCameraDefaultImmediate();
	}

	public void SetCameraToken (TokenController token)
	{
		// Only tokens with a camera trigger object move the camera here, and they place it at once
		// without easing.
		if (token.m_CameraTrigger != null && token.m_CameraTrigger) {
			CameraTrigger camTrigger = token.m_CameraTrigger.GetComponent <CameraTrigger>();
			if (camTrigger.m_CameraSettings == null) {
				return;
			}
			
			camTrigger.Init (null);

			if (camTrigger.m_CameraSettings.m_FollowPath) {
				CalculateCameraPath (camTrigger.m_CameraSettings, false);
			} else {
				CalculateCameraPosition (camTrigger.m_CameraSettings, false);
			}
		}
	}

	public void SetCameraDefaultImmediate ()
	{
		SetCameraDefault();
		// The state is set first so LateUpdate keeps following; the position is then computed
		// without lerp, so the camera snaps.
		CalculateCameraPosition (CameraSettings.GetDefaultSettings(), false);
	}

	public void SetCameraDefault ()
	{		
		SetCameraState(CameraState.Default);
	}

	public void SetCameraPath ()
	{		
		SetCameraState(CameraState.Path);
	}
	
	public void SetCameraTokenTravel (Vector3 newTargetPosition)
	{
		// Set position and state
		m_CurrentFollow = newTargetPosition;
		// SetCameraState builds the Token pose from m_CurrentFollow, so the target must be stored
		// first.
		SetCameraState (CameraState.Token);
	}

	/// <summary>
	/// iTween calls this by name with the tweened value each step. Setting the state here means a
	/// running tween returns the camera to Path even after Lock.
	/// </summary>
	private void UpdatePath (float value)
	{
		m_CurrentCameraState = CameraState.Path;
		CameraPathController.Instance.SetPathPosition (value);
	}

	/// <summary>
	/// iTween completion callback. It receives the settings that were current when the tween
	/// started. If no unregistering is asked for, or the next settings also follow a path, the
	/// state stays Path.
	/// </summary>
	private void CompletePath (CameraSettings settings)
	{
		iTween.StopByName ("CameraPath");
		if (settings.m_PathUnregisterAfterCompletion) {
			// Previous multisegment camera settings
			CameraSettings.UnregisterSettings (settings);

			// If the next camera settings are not camera path one: get default camera back
			if (!CameraSettings.GetCurrentSettings().m_FollowPath) {
				SetCameraDefault(); 
			}
		}
	}

	private void SetCameraState(CameraState state)
	{		
		// Kill old tween
		iTween.StopByName ("CameraPath");
		
		switch (state) {
		case CameraState.Default:
			break;
		case CameraState.Path:
			// Applies the segment start at once, so during the tween delay the camera already sits
			// at the start.
			UpdatePath (CameraSettings.GetCurrentSettings ().m_PathSegmentStart);
			iTween.ValueTo (this.gameObject, iTween.Hash (
				"name", "CameraPath",
				"from", CameraSettings.GetCurrentSettings ().m_PathSegmentStart, 
				"to", CameraSettings.GetCurrentSettings ().m_PathSegmentEnd, 
				"time", CameraSettings.GetCurrentSettings ().m_PathSegmentDurationTime, 
				"delay", CameraSettings.GetCurrentSettings ().m_PathSegmentDelayTime, 
				"easetype", iTween.EaseType.linear, 
				"onupdate", "UpdatePath", "onupdatetarget", this.gameObject,
                "oncomplete", "CompletePath", "oncompleteparams", CameraSettings.GetCurrentSettings()));
			
			m_CurrentCameraState = CameraState.Path;
			break;
		case CameraState.Token:
			m_CamRefPosition.transform.rotation = Quaternion.identity;
			m_CamRefPosition.transform.eulerAngles = new Vector3 (m_RotationVertical, m_RotationHorizontal, 0);
			// Example: vertical 30, horizontal 0, distance 10 gives forward (0, -0.5, 0.866). The
			// camera sits at the follow point + (0, 5, -8.66) + offset.
			m_CamRefPosition.transform.position = m_CurrentFollow + m_CamRefPosition.transform.forward * -m_Distance + m_OffsetTransform;
			break;
		default:
			break;
		}
		
		// Whatever the switch did, the state ends up as requested.
		m_CurrentCameraState = state;
	}

	/// <summary>
	/// LateUpdate runs after every Update, so the camera uses the character's final position for
	/// the frame.
	/// </summary>
	void LateUpdate()
	{
		switch (m_CurrentCameraState) {
		case CameraState.Default:
			{
				CalculateCameraPosition (CameraSettings.GetCurrentSettings(), true);
			}
			break;
		case CameraState.Path:
			{
				CalculateCameraPath (CameraSettings.GetCurrentSettings(), true);
			}
			break;
		case CameraState.Token:
			{
				// Lerp by deltaTime × damp eases toward the target. Example: damp 2 at 0.016 s
				// covers 3.2% of the remaining distance per frame; Lerp clamps at 1, so a large
				// frame time snaps.
				transform.position = Vector3.Lerp (transform.position, m_CamRefPosition.transform.position, Time.deltaTime * m_CameraSettingsDefault.m_Damp);
				m_CamRefLookAt.transform.position = Vector3.Lerp (m_CamRefLookAt.transform.position, m_CurrentFollow + m_OffsetTransform, Time.deltaTime * m_CameraSettingsDefault.m_Damp);
				transform.LookAt (m_CamRefLookAt.transform.position);
			}
			break;
		default:
			break;
		}
	}

	private void CalculateCameraPosition (CameraSettings cameraSettings, bool lerpTarget)
	{
		m_CamRefPosition.transform.eulerAngles = new Vector3 (cameraSettings.m_CamPositionHVD.y, cameraSettings.m_CamPositionHVD.x, 0);
		// Same construction as the Token pose, using the settings' angles, distance and offset.
		m_CamRefPosition.transform.position = cameraSettings.FollowPosition + cameraSettings.m_Offset + m_CamRefPosition.transform.forward * -cameraSettings.m_CamPositionHVD.z;
		
		m_CamRefLookAt.transform.position = lerpTarget ? Vector3.Lerp (m_CamRefLookAt.transform.position, cameraSettings.LookAtPosition + cameraSettings.m_Offset, Time.deltaTime * cameraSettings.m_Damp) : cameraSettings.LookAtPosition + cameraSettings.m_Offset;
		transform.position = lerpTarget ?Vector3.Lerp (transform.position, m_CamRefPosition.transform.position, Time.deltaTime * cameraSettings.m_Damp) : m_CamRefPosition.transform.position;
		transform.LookAt (m_CamRefLookAt.transform.position);
		
		m_CurrentFollow = m_CamRefPosition.transform.position;
	}

	private void CalculateCameraPath (CameraSettings cameraSettings, bool lerpTarget)
	{
		// These are the positions last set through UpdatePath.
		Vector3 cameraPosition = CameraPathController.Instance.GetCameraPosition ();
		Vector3 lookAtPosition = CameraPathController.Instance.GetLookAtPosition ();
		
		m_CamRefLookAt.transform.position = lerpTarget ? Vector3.Lerp (m_CamRefLookAt.transform.position, lookAtPosition, Time.deltaTime * cameraSettings.m_Damp) : lookAtPosition;
		transform.position = lerpTarget ? Vector3.Lerp (transform.position, cameraPosition, Time.deltaTime * cameraSettings.m_Damp) : cameraPosition;
		transform.LookAt (m_CamRefLookAt.transform.position);
	}
	
	void OnValidate()
	{		
	}

	public Vector3 GetCurrentPosition() {
		return m_CurrentFollow;
	}

	public void Lock()
	{
		// Stops LateUpdate from moving the camera; Unlock resumes Default rather than the previous
		// state.
		m_CurrentCameraState = CameraState.None;
	}

	public void Unlock()
	{
		m_CurrentCameraState = CameraState.Default;
	}
}
