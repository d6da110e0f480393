/*
 * Turns the player camera each frame in LateUpdate. It builds target Euler angles from the gyro
 * attitude, or from keyboard axes when the gyro is off, then adds swipe and mouse input, wraps and
 * clamps the pitch, and eases the transform toward that target with a quaternion Lerp. Pinch zoom
 * is a message round trip: two touches dispatch GET_HUD_STATUS, the RESPOND_HUD_STATUS reply
 * reaches ProcessZoom and CalculatePinchZoom, which dispatches ON_PINTCH, and ApplyZoom sets the
 * field of view. MakeScreenDirty shows a lens-dirt effect, which a phone shake or a timer clears
 * in LateUpdate. Awake must run first: it sets the static instance, reads the saved settings,
 * registers the zoom handler and calls Init.
 */
using CameraGame;
using FindingMonstersSaveManager;
using Messaging;
using Messaging.EventSystem;
using System.Collections.Generic;
using UISystem;
using UISystem.Screens;
using UnityEngine;

//This class is responsible for manage the Player camera
public class CameraController : MonoBehaviour
{
    // parameters
    public bool m_UnityRemoteTest = false;
    
    /// <summary>
    /// Set after each pinch zoom; LateUpdate counts the timer down, and a new two-finger request is
    /// only sent once it drops below zero.
    /// </summary>
    private float m_ZoomCooldown = 0.5f;
    private float m_ZoomCooldownTimer;

    public EnvironmentDescriptor m_EnvironmentDescriptor;

    /// <summary>
    /// This default and the one on the next line are replaced by CameraModeConfigs in
    /// GetCameraConfigs.
    /// </summary>
    private float m_VerticalSpeed = 10.0f;          // for the touch function
    private float m_HorizontalSpeed = 8.0f;        // for the touch function
    private readonly Quaternion baseIdentity = Quaternion.Euler(-90, 0, 0);		// rotate to landscape left
    /// <summary>
    /// Added to the pitch only inside the final Lerp and only in gyro mode, so it is never stored
    /// in m_EulerTarget.
    /// </summary>
    private float m_VerticalRotationDefault = -16.0f;

    /// <summary>
    /// True while the dirt effect is shown; it gates the shake and timer check at the end of
    /// LateUpdate.
    /// </summary>
    private bool m_ScreenDirty = false;

    /// <summary>
    /// ApplyZoom multiplies this by m_ZoomValue and subtracts the result from 50: with 20 and zoom
    /// 1 the field of view becomes 30.
    /// </summary>
    private float m_FieldOfViewZoomVariation = 20;
    /// <summary>
    /// Pitch values below 180 are capped at the inferior limit; values at or above 180 are raised
    /// to the superior limit when below it.
    /// </summary>
    private  float m_VerticalAngleLimitSuperior = 40.0f;    // axis X - for the touch and gyro function
    private float m_VerticalAngleLimitInferior = 40.0f;    // axis X - for the touch and gyro function

    /// <summary>
    /// Offset roration is for the touch function after that set to newEulerRotation.
    /// Smooth position and rotation is newEulerRotation with smooth.
    /// </summary>
    private Vector3 m_OffsetTouchRotation = new Vector3();
    /// <summary>
    /// m_Euler holds the smoothed angles applied to the transform, and m_EulerTarget holds the raw
    /// angles it moves toward.
    /// </summary>
    private Vector3 m_Euler;
    private Vector3 m_EulerTarget;

    /// <summary>
    /// Accumulated squared acceleration; m_CanShake re-arms once this falls below 6, so each shake
    /// above 20 cleans only once.
    /// </summary>
    private float m_ShakeMagnitude = 0;
    private bool m_CanShake = false;

    [HideInInspector]
    public Transform m_CameraRotationPivot;
    [HideInInspector]
    public Transform m_CameraRotationParent;
    /// <summary>
    /// Captured just before the new rotation is applied, so GetRotationSpeed compares two frames.
    /// </summary>
    private Quaternion m_LastRotation;


    /// <summary>
    /// Read from localPosition in Init; RestoreInitialPosition writes it back.
    /// </summary>
    private Vector3 m_CameraInitialPosition;
		  /// <summary>
		  /// Seconds between automatic vertical resets, counted from m_LastTap.
		  /// </summary>
		  private float m_ResetOffSetPositionTime = 10.0f;
    /// <summary>
    /// CalculatePinchZoom sets only 0 or 1; ApplyZoom takes whatever value the event carries.
    /// </summary>
    private float m_ZoomValue = 0;

    /// <summary>
    /// Compared with the sum of both touches' squared per-frame movement, in pixels squared.
    /// </summary>
    private float m_PinchZoomSensibility = 5.0f;
    [HideInInspector]
    public bool mZoomEnable = true;


    // new implementation of camera with gyro
    private bool m_CameraGyroEnabled = true;
    private bool m_CameraSwipeEnabled = true;
    /// <summary>
    /// Multiplied by unscaled delta time to give the Lerp factor, so larger values follow the
    /// target faster.
    /// </summary>
    private float m_LowPassFilterFactor;
    private bool m_ResetAutomatically = false;
    /// <summary>
    /// This and m_DownLimit are rewritten by the pitch clamp each frame and decide which vertical
    /// swipes are accepted.
    /// </summary>
    private bool m_UpLimit = false;
    private bool m_DownLimit = false;
    /// <summary>
    /// Awake reads the saved value and then forces it to false.
    /// </summary>
    private bool m_InvertSwipe = true;

    /// <summary>
    /// a short update on camera properties.
    /// 
    /// the Vector m_Euler store all radians on camera gyro, you can set touch radians
    /// with a offSet but after this you need add the radians storage on a target with smoooth
    /// to avoid shakes on gyro.
    /// </summary>

    // Because we don't have DI to inject components :(...
    [HideInInspector]
    public Camera mainCamera = null;
    /// <summary>
    /// Set in both Awake and OnEnable, so the controller enabled last is the one returned.
    /// </summary>
    static private CameraController instance = null;

    /// <summary>
    /// Holds the prefab taken from the configs until Init replaces it with the spawned instance.
    /// </summary>
    private GameObject m_ShutterPrefab;

    /// <summary>
    /// Serialized so the inspector can fill Ride's fields; it runs at the end of every LateUpdate.
    /// </summary>
    [SerializeField]
    private Ride m_Ride;

    /// <summary>
    /// Only written by the automatic reset branch.
    /// </summary>
    private float m_LastTap;

    public bool IsZoomed
    {
        // Any positive zoom value counts as zoomed.
        get { return m_ZoomValue > 0; }
    }

    public static CameraController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;

        // Defaults to BOTH when nothing is saved; the GLOBAL save type is used.
        int cameraSetting = SaveManager.Instance.LoadInt( "CameraSetting", (int)SettingsScreen.CameraControl.BOTH, SaveManager.SaveType.GLOBAL );
        m_InvertSwipe = (SaveManager.Instance.LoadInt("InvertSwipe", 0, SaveManager.SaveType.GLOBAL) == 1);


        // Overrides the value just loaded.
        m_InvertSwipe = false;

        // BOTH enables the gyro and swipe alike; GYRO or SWIPE enables just one of them.
        m_CameraGyroEnabled = (cameraSetting == (int)SettingsScreen.CameraControl.GYRO || cameraSetting == (int)SettingsScreen.CameraControl.BOTH);
        m_CameraSwipeEnabled = (cameraSetting == (int)SettingsScreen.CameraControl.SWIPE || cameraSetting == (int)SettingsScreen.CameraControl.BOTH);

        // Removed in OnDestroy; without that, the manager would keep calling a destroyed
        // component.
        MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, UICameraEvent.RESPOND_HUD_STATUS, ProcessZoom );

        // Called last because Init reads m_CameraGyroEnabled.
        Init();
    }

    private void ProcessZoom( SimpleEvent evt )
    {
        // Events that are not CameraEvent, or that come outside normal game, are ignored.
        CameraEvent cameraEvent = evt as CameraEvent;
        if( cameraEvent != null && cameraEvent.m_normalGame )
        {
            CalculatePinchZoom();
        }       
    }

    void Init()
    {
        m_SelfieController = GetComponent<SelfieController>();

		    Input.gyro.enabled = m_CameraGyroEnabled;
	 
        m_ZoomValue = 0;

        if( m_CameraGyroEnabled )
        {
            // Starting the target at the current attitude avoids a jump on the first frame; offset
            // y is set to minus the yaw, so target yaw becomes 0 whatever the device heading.
            m_Euler = m_EulerTarget = ConvertRotationToLeftHand(baseIdentity * Input.gyro.attitude ).eulerAngles;
            m_OffsetTouchRotation.y = -m_Euler.y;
        }
        else
        {
            m_Euler = m_EulerTarget = transform.localEulerAngles;
        }

        // Must run before the Instantiate below, because it assigns m_ShutterPrefab.
        GetCameraConfigs();
        
        // The instance is parented to the camera with zero local offset and rotation.
        m_ShutterPrefab = Instantiate( m_ShutterPrefab );
        m_ShutterPrefab.transform.parent = transform;
        m_ShutterPrefab.transform.localPosition = Vector3.zero;
        m_ShutterPrefab.transform.localRotation = Quaternion.identity;

        // Filled in MakeScreenDirty.
        m_CameraDirtyEffectIndexedAnimations = new List<AnimationState>();

        // Needs the camera to have a parent; a null parent makes the next line throw.
        m_CameraRotationPivot = transform.parent;
        m_CameraRotationParent = m_CameraRotationPivot.parent;
        m_CameraInitialPosition = transform.localPosition;
    }
    
    void OnEnable()
    {
        instance = this;
        // Set camera
        mainCamera = GetComponent<Camera>();
    }

    /// <summary>
    /// Returns degrees per frame, not per second. Quaternion.Angle gives the unsigned angle and
    /// DeltaAngle on yaw gives the sign: last yaw 10, current yaw 350, same pitch gives Angle 20,
    /// DeltaAngle -20, result -20.
    /// </summary>
    public float GetRotationSpeed()
    {
        Quaternion currentRotation = transform.localRotation;
        Quaternion referenceRotation = m_LastRotation;

        if (currentRotation.eulerAngles.y > 270 && referenceRotation.eulerAngles.y < 90)
        {
            referenceRotation = Quaternion.Euler(referenceRotation.eulerAngles + new Vector3(0, 360, 0));
        }
        else
        {
            if (currentRotation.eulerAngles.y < 90 && referenceRotation.eulerAngles.y > 270)
            {
                currentRotation = Quaternion.Euler(currentRotation.eulerAngles + new Vector3(0, 360, 0));
            }
        }

        float speed = Quaternion.Angle(currentRotation, referenceRotation);
        int direction = Mathf.DeltaAngle(referenceRotation.eulerAngles.y, currentRotation.eulerAngles.y) < 0 ? -1 : 1;
        speed *= direction;
        return speed;
    }

    /// <summary>
    /// Copies the tunables from the CameraModeConfigs singleton over the field defaults.
    /// </summary>
    void GetCameraConfigs()
    {
    	m_ShutterPrefab = CameraModeConfigs.Instance.m_ShutterPrefab;
    	m_VerticalSpeed = CameraModeConfigs.Instance.m_VerticalSpeed;
    	m_HorizontalSpeed = CameraModeConfigs.Instance.m_HorizontalSpeed;
    	m_LowPassFilterFactor = CameraModeConfigs.Instance.m_LowPassFilterFactor;
        m_FieldOfViewZoomVariation = CameraModeConfigs.Instance.m_FieldOfViewZoomVariation;
    	m_VerticalAngleLimitSuperior = CameraModeConfigs.Instance.m_VerticalAngleLimitSuperior;
    	m_VerticalAngleLimitInferior = CameraModeConfigs.Instance.m_VerticalAngleLimitInferior;
    }
    
    ///<summary>
    ///Add a rotation to camera. This method is used because can change the euler rotation with gyro.
    ///</summary>
    ///<param name="rotation"></param>/
    public void AddRotation(Vector3 rotation)
    {
        // In gyro mode the offset persists and is added every frame; without the gyro, LateUpdate
        // adds it once and then zeroes it.
        m_OffsetTouchRotation += rotation;
    }
    
    ///<summary>
    ///Main loop to camera
    ///</summary>
    void LateUpdate()
    {
        m_ZoomCooldownTimer -= Time.deltaTime;

        // controller of gyro on/off.
        if (!m_Locked)
        {
            if (m_CameraGyroEnabled)
            {
                // The target is rebuilt from the attitude every frame, which is why the touch
                // offset must be added again each frame.
                m_EulerTarget = ConvertRotationToLeftHand(baseIdentity * Input.gyro.attitude).eulerAngles;
            }
            else
            {
                float speedControl = 1.0f;

                // Holding either Shift key triples the keyboard speed.
                if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
                    speedControl = 3.0f;
                        
                m_EulerTarget += new Vector3(-Input.GetAxis("Vertical"), Input.GetAxis("Horizontal"), 0) * speedControl;
            }

        // update the euler to the gyro.
        // if touch is NOT disable, and user is not touching a button.
        if( UIManager.Instance == null || !UIManager.Instance.IsOverUIElement() )
        {
            if (Input.touchCount > 0)
            {
                if (m_CameraSwipeEnabled && Input.touchCount == 1)
                {
                    // 1 - horizontal   
                    float deltaPosition = Input.GetTouch(0).deltaPosition.y;
                    
                    if(m_InvertSwipe)
                    {
                        deltaPosition *=-1.0f;
                    }
                    // At a limit, a swipe is allowed only if -delta*speed is on the proper side of
                    // offset.x: at the down limit with offset.x 0 and speed 10, delta -1 gives 10
                    // > 0, so it is accepted.
                    bool validRotation = !m_UpLimit && !m_DownLimit || m_UpLimit && -deltaPosition * m_VerticalSpeed < m_OffsetTouchRotation.x || m_DownLimit && -deltaPosition * m_VerticalSpeed > m_OffsetTouchRotation.x;
                    
                    if (validRotation)
                    {
                        // Vertical finger motion changes pitch and horizontal motion changes yaw
                        // (negated), both scaled by frame time.
                        m_OffsetTouchRotation += new Vector3(deltaPosition * m_VerticalSpeed, -Input.GetTouch(0).deltaPosition.x * m_HorizontalSpeed, 0) * Time.deltaTime;
                    }
                }
                
                // This only asks the HUD; the zoom itself is worked out in ProcessZoom when the
                // reply arrives.
                if (Input.touchCount == 2 && mZoomEnable && m_ZoomCooldownTimer < 0)
                {
                    MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UICameraEvent.GET_HUD_STATUS, null );
                }
            }
            else
            {
                if( Input.GetMouseButton( 0 ) )
                {
                    // A mouse drag changes the target directly, not the offset, and is not scaled
                    // by frame time.
                    m_EulerTarget += new Vector3( Input.GetAxis("Mouse Y") * m_VerticalSpeed, -Input.GetAxis("Mouse X") * m_HorizontalSpeed, 0);
                }
            }
            
            //if Camera is ON whait x seconds to reset the camera automatically
            if(m_ResetAutomatically && Time.time - m_LastTap >= m_ResetOffSetPositionTime)
            {
            	// reset vertical rotation only.
            	ResetVerticalRotation();
            	m_LastTap = Time.time;
            }
        }

        // The offset is added after all input, so gyro mode keeps the swipe adjustment on top of
        // the attitude.
        m_EulerTarget += m_OffsetTouchRotation;
        if( !m_CameraGyroEnabled )
        {
            // Without the gyro the target carries over between frames, so keeping the offset would
            // add it again every frame.
            m_OffsetTouchRotation = Vector3.zero;
        }

        // Wraps each angle into the 0 to 360 range, e.g. -10 becomes 350, so the clamp below can
        // split on 180.
        m_EulerTarget.x = Mathf.Repeat( m_EulerTarget.x, 360 );
        m_EulerTarget.y = Mathf.Repeat( m_EulerTarget.y, 360 );
        m_EulerTarget.z = Mathf.Repeat( m_EulerTarget.z, 360 );

        // verify if the radians change and follow limits
        // this is important to bottom limits
        // smart lock system based on bool variables
        if (m_EulerTarget.x < 180)
        {
            m_DownLimit = m_EulerTarget.x > m_VerticalAngleLimitInferior;

            if( m_EulerTarget.x > m_VerticalAngleLimitInferior )
            {
                m_EulerTarget.x = m_VerticalAngleLimitInferior;
            }
        }
        else
        {
            m_UpLimit = m_EulerTarget.x < m_VerticalAngleLimitSuperior;

            if( m_EulerTarget.x < m_VerticalAngleLimitSuperior )
            {
                m_EulerTarget.x = m_VerticalAngleLimitSuperior;
            }
        }
        }
      
        m_LastRotation = transform.localRotation;
        // Lerping quaternions avoids the jumps that lerping raw angles would give across 0/360; a
        // factor of 10 at 60 fps gives t ≈ 0.17 per frame.
        m_Euler = Quaternion.Lerp( Quaternion.Euler( m_Euler ), Quaternion.Euler( m_EulerTarget + new Vector3( m_CameraGyroEnabled ? m_VerticalRotationDefault : 0.0f, 0, 0 ) ), Time.unscaledDeltaTime * m_LowPassFilterFactor).eulerAngles;
        transform.localEulerAngles = m_Euler;

        // update selfie controller
        if( m_SelfieController != null && m_SelfieController.m_SelfieModeEnabled )
        {
            // In selfie mode the position comes from the selfie holder after the rotation is set.
            m_SelfieController.UpdateTransforms( transform.eulerAngles );
            transform.position = m_SelfieController.GetHolderPosition();
        }

        // Runs after rotation and selfie placement, so its height change is applied last.
        m_Ride.LateUpdate(transform);

        if (m_ScreenDirty)
        {
            m_CleanLensTimer -= Time.unscaledDeltaTime;

            // Squared device acceleration builds up and SmoothStep decays it toward zero every
            // frame.
            m_ShakeMagnitude += Input.acceleration.sqrMagnitude;
            m_ShakeMagnitude = Mathf.SmoothStep(m_ShakeMagnitude, 0, Time.unscaledDeltaTime * 20);
            
            if (m_ShakeMagnitude < 6f)
                m_CanShake = true;

            // Clean by shake
            if ((m_ShakeMagnitude > 20 && m_CanShake) || m_CleanLensTimer <= 0)
            {
                m_CanShake = false;
                CleanCamera();
            }
        }
    }

    /// <summary>
    /// Eases the camera's local height toward a reference transform's local height.
    /// </summary>
    [System.Serializable]
    private class Ride
    {
        public bool m_AddReferenceHeight;
        public Transform reference;
        public float m_RotationDamp = 5.0f;
        public float m_HeightDamp = 5.0f;

        private float lerpY;
        private Vector3 lastLocalPosition;
        private Quaternion rotation;

        internal void LateUpdate(Transform transform)
        {
            if (m_AddReferenceHeight)
            {
                // With height following on but no reference set, nothing happens.
                if (reference == null)
                {
                    return;
                }

                // lerpY starts at 0, so the first frames ease up from zero height.
                lerpY = Mathf.Lerp(lerpY, reference.localPosition.y, Time.deltaTime * m_HeightDamp);
                lastLocalPosition = transform.localPosition;
                lastLocalPosition.y = lerpY;
                transform.localPosition = lastLocalPosition;
            }
        }
    }

    /// <summary>
    /// Resets the vertical rotation.
    /// </summary>
    public void ResetVerticalRotation()
    {
    	// In gyro mode the pitch comes from the attitude, so only the touch pitch offset is
    	// cleared; otherwise the target pitch itself is zeroed.
    	if( m_CameraGyroEnabled )
    	{
            m_OffsetTouchRotation.x = 0f;
    	}
    	else
    	{
    		m_EulerTarget.x = 0;
    	}
    }

    /// <summary>
    /// Set through Lock and Unlock; it stops input and clamping in LateUpdate.
    /// </summary>
    [HideInInspector]
    public bool m_Locked = false;
    
	//Make the screen Dirty
    public void MakeScreenDirty(CameraEvent evt)
    {
        // Stored even when the player is not looking at the monster.
        m_EnvironmentDescriptor = evt.m_EnvironmentDescriptor;

        // only if player looks the monster the screen is dirty
        if (MonsterManager.Instance.IsPlayerLookingAtMonster(EnvironmentManager.Instance.m_CurrentEnvironment.m_EnvironmentEffect.transform.gameObject))
        {
            // destroy last
            if (m_CameraDirtyEffect)
                Destroy(m_CameraDirtyEffect);

            m_ScreenDirty = true;

            // The effect clears on its own once this interval runs out in LateUpdate.
            m_CleanLensTimer = m_EnvironmentDescriptor.m_IntervalToCleanScreen;

            // instantiate to dirty
            m_CameraDirtyEffect = Instantiate(m_EnvironmentDescriptor.m_DirtyEffectProperties.m_DirtyEffect);
            m_CameraDirtyEffectAnimation = m_CameraDirtyEffect.GetComponent<Animation>();
            m_CameraDirtyEffect.transform.parent = transform;
            // Half a unit in front of the camera.
            m_CameraDirtyEffect.transform.localPosition = new Vector3(0, 0, 0.5f);
            m_CameraDirtyEffect.transform.localRotation = Quaternion.identity;

            // in this part, i check the camera Transform if is not null and look direction o dirty effect to main Camera
            if (mainCamera != null)
                m_CameraDirtyEffect.transform.LookAt(mainCamera.transform.position);

            m_CameraDirtyEffectIndexedAnimations.Clear();

            // The clips are kept in enumeration order: index 0 is the dirtying clip and
            // CleanCamera plays index 1, so the effect needs at least two clips.
            foreach (AnimationState state in m_CameraDirtyEffectAnimation)
            {
                m_CameraDirtyEffectIndexedAnimations.Add(state);
            }

            m_CameraDirtyEffectAnimation.Play(m_CameraDirtyEffectIndexedAnimations[0].name);
        }
    }

    //Destroy the dirty effect
    public void DestroyDirtyEffect()
    {
        // Clears the flag first, so LateUpdate stops the shake and timer check even if no effect
        // exists.
        m_ScreenDirty = false;
        
        if (m_CameraDirtyEffect)
            Destroy(m_CameraDirtyEffect);
    }

    //Clean the camera
    void CleanCamera()
    {
        // Plays the second clip instead of destroying the effect; the object stays until
        // DestroyDirtyEffect or the next MakeScreenDirty.
        m_CameraDirtyEffectAnimation.Play(m_CameraDirtyEffectIndexedAnimations[1].name);
        m_ScreenDirty = false;

        Achievements.AchievementsManager.Instance.DispatchTrigger( Achievements.Triggers.CLEAN_LENSES, null );
    }

    //Convert the rotation axis of Unity to us
    Quaternion ConvertRotationToLeftHand(Quaternion q)
    {
        // Negates z and w to bring the gyro attitude into Unity's left-handed coordinates.
        return new Quaternion(q.x, q.y, -q.z, -q.w);
    }

    /// <summary>
    /// Reads touches 0 and 1, so two touches must still be active when the HUD reply arrives.
    /// </summary>
    void CalculatePinchZoom()
    {
        //Get the 2 touchs
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        //Get the last touch location
        Vector2 lastTouchZeroPosition = (touchZero.position - touchZero.deltaPosition);
        Vector2 lastTouchOnePosition = (touchOne.position - touchOne.deltaPosition);

        //Get the magnitude between the last touchs
        float lastDistance = (lastTouchZeroPosition - lastTouchOnePosition).magnitude;

        //Get the magnitude between the actual touchs
        float currentDistance = (touchZero.position - touchOne.position).magnitude;

        //Get the dist (normalized)
        float distance = (lastDistance - currentDistance) / currentDistance;

        //Get the sum of the squared moves
        float magnitude = touchZero.deltaPosition.sqrMagnitude + touchOne.deltaPosition.sqrMagnitude;

        // Example: fingers moving from 100 to 120 pixels apart give (100-120)/120 ≈ -0.17, which
        // zooms in if the camera is not zoomed.
        if (magnitude > m_PinchZoomSensibility)
        {
            if (distance < 0 && !IsZoomed)
            {
                m_ZoomValue = 1;
                // Both zoom branches restart the cooldown, so the next pinch waits 0.5 s.
                m_ZoomCooldownTimer = m_ZoomCooldown;
                MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UICameraEvent.ON_PINTCH, new UICameraEvent( m_ZoomValue ) );
            }
            else if (distance > 0 && IsZoomed)
            {
                m_ZoomValue = 0;
                m_ZoomCooldownTimer = m_ZoomCooldown;
                MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UICameraEvent.ON_PINTCH, new UICameraEvent( m_ZoomValue ) );
            }
        }
    }

    //Apply the zoom
    public void ApplyZoom(SimpleEvent uiEvent)
    {
        if (mZoomEnable)
        {
            // The cast throws if the event is not a UICameraEvent.
            m_ZoomValue = ( ( UICameraEvent )uiEvent ).zoomValue;
            
            if (m_ZoomValue == 0 )
            {
                MessagingManager.Instance.DispatchEvent( DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new Messaging.EventSystem.CameraModeNormalTriggerEvent( TriggerObject.TriggerType.ON_CAMERA_ZOOM_OUT ) );
            }
            else
            {
                MessagingManager.Instance.DispatchEvent( DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new Messaging.EventSystem.CameraModeNormalTriggerEvent( TriggerObject.TriggerType.ON_CAMERA_ZOOM_IN ) );
            }

            // Zoom 1 with a variation of 20 sets the field of view to 50 - 20 = 30; zoom 0 sets it
            // back to 50.
            float finalZoomValue = m_ZoomValue * m_FieldOfViewZoomVariation;

            if (mainCamera != null)
            {
                mainCamera.fieldOfView = 50 - finalZoomValue;
            }
        }
    }

    //Apply some vibration
    public void ApplyVibration(Vector3 rotationVibrated)
    {
        // Added on top of the current rotation; the next LateUpdate overwrites it with m_Euler.
        transform.localEulerAngles += rotationVibrated;
    }

    /// <summary>
    ///Height of camera is a correct distance from Player
    /// </summary>
    /// <returns></returns>
    public float GetCameraHeight()
    {
        // World-space height, not local.
        return transform.position.y;
    }
			
	//Set a new offSet Height
	public void SetCameraHeight(float newHeight)
	{
		Vector3 newPosition = transform.position;
		newPosition.y = newHeight;
		transform.position = newPosition;
	}

	//Add a height offSet
	public void AddCameraHeight(float heightToAdd)
	{
		Vector3 newPosition = transform.position;
		newPosition.y += heightToAdd;
		transform.position = newPosition;
	}

	//Restore Initial Position
 	public void RestoreInitialPosition()
 	{
 		// Local position, matching how Init captured it.
 		transform.localPosition = m_CameraInitialPosition;
 	}

 	//Get Initial Position - Note: overrided in cinematic
  public Vector3 GetInitialPosition()
  {
    return m_CameraInitialPosition;
  }

	public void Lock()
	{
		m_Locked = true;
	}

	public void Unlock()
	{
		m_Locked = false;
	}

    void OnDestroy()
    {
        MessagingManager.Instance.UnregisterEvent( DefaultChannels.UI_EVENTS, UICameraEvent.RESPOND_HUD_STATUS, ProcessZoom );
    }

    #region Dirty effect

    //particle
    public GameObject m_CameraDirtyEffect;
    
    //dirty effect properties
    float m_CleanLensTimer;

    //controller
    SelfieController m_SelfieController;

    /// <summary>
    /// Filled by MakeScreenDirty from the effect's Animation component.
    /// </summary>
    List<AnimationState> m_CameraDirtyEffectIndexedAnimations;
    Animation m_CameraDirtyEffectAnimation;

    #endregion
}
