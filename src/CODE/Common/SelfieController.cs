/*
 * Spawns the saved character under the camera's rotation parent and toggles a selfie mode on
 * SELFIE_CLICK UI events. Entering selfie mode locks the camera, tweens it to the character's
 * camera holder, shows the character and turns it to its final angle before unlocking. Leaving
 * selfie mode reverses these steps. UpdateTransforms, called from elsewhere, keeps the character
 * facing the camera while following is on. It plays a walk clip when the camera turns fast and
 * random poses when it is still. Both transitions share the tween name "selfieTween" so either can
 * stop the other's running tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Inventory;

public class SelfieController : MonoBehaviour
{
    /// <summary>
    /// Indices into the list from GetCharAnimations, so their order must match that list.
    /// </summary>
    private const int ANIM_IDLE = 0;
    private const int ANIM_POSE_A = 1;
    private const int ANIM_POSE_B = 2;
    private const int ANIM_POSE_C = 3;
    private const int ANIM_WALK = 4;

    /// <summary>
    /// Lerp rate per second; at 60 fps, 16 * (1/60) covers about 27% of the remaining angle each
    /// frame.
    /// </summary>
    float m_DampRotation = 16.0f;
    
    public GameObject m_ModelGirl;
    public GameObject m_ModelBoy;
    private CharControllerSelfie m_SelectedSelfieChar;
    private float m_YRotation;

    private List<string> m_CharAnimations = new List<string>();    

    [HideInInspector]
    public bool m_SelfieModeEnabled;
    [HideInInspector]
    public bool m_Locked = true;

    private bool m_FollowCameraRotation;
    private int m_CurrentAnimation;
    public float m_RandomAnimTimeMin = 5.0f;
    public float m_RandomAnimTimeMax = 10.0f;
    /// <summary>
    /// Time.time after which a random pose may start.
    /// </summary>
    private float m_NextRandomTime;

    /// <summary>
    /// Saved choice: 0 spawns m_ModelBoy, any other value m_ModelGirl.
    /// </summary>
    private int selectedChar;

    // Use this for initialization
    void Start()
    {
        // Registered in Start and removed in OnDestroy, so toggling only works while this object
        // exists.
        Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.CameraEvent.SELFIE_CLICK, ToggleSelfie);            
        Init();
    }

    void OnDestroy()
    {
        Messaging.MessagingManager.Instance.UnregisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.CameraEvent.SELFIE_CLICK, ToggleSelfie);
    }

    private void Init()
    {
        selectedChar = FindingMonstersSaveManager.SaveManager.Instance.LoadInt("CharacterSelected", 0, FindingMonstersSaveManager.SaveManager.SaveType.SLOT, FindingMonstersSaveManager.SaveManager.EncryptType.NONE);
        GameObject go = Instantiate((selectedChar == 0 ? m_ModelBoy : m_ModelGirl));
        go.transform.parent = CameraController.Instance.m_CameraRotationParent;

        // With no rotation parent the controller's world position is used, otherwise the pivot's
        // local position; the height is always set to 0.
        Vector3 pointPos = (CameraController.Instance.m_CameraRotationParent == null) ? CameraController.Instance.transform.position : CameraController.Instance.m_CameraRotationPivot.localPosition;
        go.transform.localPosition = new Vector3(pointPos.x, 0, pointPos.z);

        m_SelectedSelfieChar = go.GetComponent<CharControllerSelfie>();

        // A mask is applied only when a current mask exists and both its boy and girl asset names
        // are non-empty. The asset that is loaded matches the selected character, and a failed
        // load leaves the character without a mask.
        if (MaskManager.Instance.CurrentMask != null && !string.IsNullOrEmpty(MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskBoy) && !string.IsNullOrEmpty(MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskGirl))
        {
            GameObject mask = null;
            if (selectedChar == 0)
            {
                mask = (GameObject)WeakLinkHelper.LoadAsset(MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskBoy, typeof(GameObject));
            }
            else
            {
                mask = (GameObject)WeakLinkHelper.LoadAsset(MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskGirl, typeof(GameObject));
            }

            if (mask != null)
                m_SelectedSelfieChar.SetMask(mask);
        }
        // Hidden until SetSelfieOn reaches its halfway point.
        m_SelectedSelfieChar.SetVisible(false);
        m_CharAnimations = m_SelectedSelfieChar.GetCharAnimations();
        m_CurrentAnimation = ANIM_IDLE;
        m_Locked = false;
        MaskManager.Instance.SetMaskInUse(true);
    }

    private void ToggleSelfie(Messaging.EventSystem.SimpleEvent e)
    {
        // Each coroutine locks the camera synchronously at its start and unlocks it at its end, so
        // clicks during a transition are ignored.
        if (!CameraController.Instance.m_Locked)
        {
            if (!m_SelfieModeEnabled)
            {
                if(selectedChar == 0)
                {
                    Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.LVL_LIAM_ENTER_SELFIE_MODE);
                }
                else
                {
                    Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.LVL_TESS_ENTER_SELFIE_MODE);
                }
                PhotoScoreController.Instance.SetSelfieActive(true);
                StartCoroutine(SetSelfieOn());
            }
            else
            {
                Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.TICKBOX_BUTTON);
                PhotoScoreController.Instance.SetSelfieActive(false);
                StartCoroutine(SetSelfieOff());
            }
        }
    }

    public Vector3 GetHolderPosition()
    {
        return m_SelectedSelfieChar.m_CameraHolder.position;
    }

    public void UpdateTransforms(Vector3 rotation)
    {
        if (m_Locked)
            return;

        // Update child GameObjects position based on current model.            
        m_SelectedSelfieChar.UpdateTransforms();

        // Following is enabled only once the entry rotation tween has finished, so the lerp never
        // fights that tween.
        if (m_FollowCameraRotation)
        {
            // The target yaw is the camera yaw minus the character's final offset, e.g. 90 - 180
            // gives -90.
            m_YRotation = rotation.y - m_SelectedSelfieChar.m_CharacterRotationFinal;
            m_SelectedSelfieChar.transform.rotation = Quaternion.Lerp(m_SelectedSelfieChar.transform.rotation, Quaternion.Euler(0, m_YRotation, 0), Time.deltaTime * m_DampRotation);
        }

        // Half the camera's rotation speed. Above 0.3 in magnitude the walk clip plays at the
        // negated value, e.g. speed 1.0 gives walk speed -0.5, so the turn direction sets the play
        // direction.
        float deltaRotation = CameraController.Instance.GetRotationSpeed() / 2.0f;

        if (Mathf.Abs(deltaRotation) > 0.3f)
        {
            // While turning, the pose timer keeps being pushed forward, so a pose starts only
            // after 5–10 s (defaults) of stillness.
            m_NextRandomTime = Time.time + Random.Range(m_RandomAnimTimeMin, m_RandomAnimTimeMax);
            if (m_CurrentAnimation != ANIM_WALK)
            {
                m_CurrentAnimation = ANIM_WALK;
            }
            m_SelectedSelfieChar.animation[m_CharAnimations[m_CurrentAnimation]].speed = deltaRotation * -1.0f;
        }
        else
        {
            if (m_CurrentAnimation.Equals(ANIM_WALK))
            {
                m_CurrentAnimation = ANIM_IDLE;
            }
            if (Time.time > m_NextRandomTime)
            {
                // The integer Random.Range excludes its upper bound, so this picks 0, 1 or 2.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        m_CurrentAnimation = ANIM_POSE_A;
                        break;
                    case 1:
                        m_CurrentAnimation = ANIM_POSE_B;
                        break;
                    case 2:
                        m_CurrentAnimation = ANIM_POSE_C;
                        break;
                }
                // The next pose waits for this clip's length plus a fresh random delay.
                m_NextRandomTime = Time.time + m_SelectedSelfieChar.animation[m_CharAnimations[m_CurrentAnimation]].length + Random.Range(m_RandomAnimTimeMin, m_RandomAnimTimeMax);
                // Rewound so the pose replays from its first frame at normal speed.
                m_SelectedSelfieChar.animation.Rewind(m_CharAnimations[m_CurrentAnimation]);
                m_SelectedSelfieChar.animation[m_CharAnimations[m_CurrentAnimation]].speed = 1f;
            }
        }

        // Cross-fades every call, so idle, walk and poses all blend into each other.
        m_SelectedSelfieChar.animation.CrossFade(m_CharAnimations[m_CurrentAnimation]);
    }

    IEnumerator SetSelfieOn()
    {
        CameraController.Instance.Lock();
            
        CameraController.Instance.ResetVerticalRotation();

        iTween.StopByName("selfieTween");

        // The first random pose comes no sooner than m_RandomAnimTimeMax after entering.
        m_NextRandomTime = Time.time + m_RandomAnimTimeMax;
        
        // Rotate char to face camera direction
        m_YRotation = CameraController.Instance.transform.eulerAngles.y - m_SelectedSelfieChar.m_CharacterRotationInitial;
        m_SelectedSelfieChar.transform.rotation  = Quaternion.Euler(0, m_YRotation, 0);
        m_SelectedSelfieChar.UpdateTransforms();
        CameraController.Instance.ResetVerticalRotation();

        iTween.MoveTo(CameraController.Instance.gameObject,
                      iTween.Hash("name", "selfieTween",
                                  "position", m_SelectedSelfieChar.m_CameraHolder.position,
                                  "time", .5f,
                                  "easetype", iTween.EaseType.easeInOutSine));
        
        // This wait matches the 0.5 s move tween.
        yield return new WaitForSeconds(0.5f);
        m_SelectedSelfieChar.SetVisible(true);


        m_SelfieModeEnabled = true;

        // Stops the move tween in case it has not quite finished before the rotation tween reuses
        // the name.
        iTween.StopByName("selfieTween");

        // Rotates from the initial offset to the final offset relative to the camera yaw.
        float deltaAngle = (CameraController.Instance.transform.eulerAngles.y - m_SelectedSelfieChar.m_CharacterRotationFinal);

        iTween.RotateTo(m_SelectedSelfieChar.gameObject,
                      iTween.Hash("name", "selfieTween",                                  
                                  "rotation", new Vector3(0, deltaAngle, 0),
                                  "time", .5f,
                                  "easetype", iTween.EaseType.easeInOutSine));

        yield return new WaitForSeconds(0.5f);
        
        m_FollowCameraRotation = true;
        CameraController.Instance.Unlock();

        // Entering dispatches both a camera-mode trigger and the animation-ended UI event.
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new Messaging.EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.SELFIE_ACTIVATED, null));
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.CameraEvent.SELFIE_ANIMATION_ENDED, null);
    }

    IEnumerator SetSelfieOff()
    {
        CameraController.Instance.Lock();
        
        CameraController.Instance.ResetVerticalRotation();

        // Following stops before the rotation tween so UpdateTransforms does not fight it.
        m_FollowCameraRotation = false;

        iTween.StopByName("selfieTween");

        float deltaAngle = (CameraController.Instance.transform.eulerAngles.y - m_SelectedSelfieChar.m_CharacterRotationInitial);
                
        iTween.RotateTo(m_SelectedSelfieChar.gameObject,
                      iTween.Hash("name", "selfieTween",                                  
                                  "rotation", new Vector3(0, deltaAngle, 0),
                                  "time", .5f,
                                  "easetype", iTween.EaseType.easeInOutSine));

        yield return new WaitForSeconds(0.5f);
        
        m_SelectedSelfieChar.SetVisible(false);

        m_SelfieModeEnabled = false;
        m_FollowCameraRotation = false;

        // This return tween is unnamed and in local space, back to the pivot's local position, so
        // StopByName("selfieTween") does not stop it.
        iTween.MoveTo(CameraController.Instance.gameObject,
                      iTween.Hash("position", CameraController.Instance.m_CameraRotationPivot.localPosition, "islocal", true,
                                  "time", .5f,
                                  "easetype", iTween.EaseType.easeInOutSine));

        yield return new WaitForSeconds(0.5f);
        CameraController.Instance.Unlock();
        
        // Leaving sends only the UI event, with no camera-mode trigger.
        Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.CameraEvent.SELFIE_ANIMATION_ENDED, null);
    }
}
