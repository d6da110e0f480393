/*
 * Moves this object every frame along the line between the overworld camera's reference position
 * and its look-at reference. It is placed at their midpoint, but never farther than m_FixValue
 * plus the offset from the look-at point. Update waits until both camera references exist, caches
 * their transforms, and only then starts positioning. Each CHARACTER_MOVEMENT_ENDED message
 * replaces the offset with the value from the current level descriptor.
 */
using Messaging;
using Messaging.EventSystem;
using UnityEngine;

public class OverworldAudioListenerDistance : MonoBehaviour
{
    private Transform m_CameraPosition;
    private Transform m_LookAtPosition;

    [SerializeField]
    private float m_OffSetFromCameraLookTarget;

    [SerializeField]
    private float m_FixValue = 20.0f;

    private bool init;

    private void Awake()
    {
        MessagingManager.Instance.RegisterEvent(DefaultChannels.AUDIO, AudioEvent.CHARACTER_MOVEMENT_ENDED, SetNewOffSetCameraValue);
    }

    private void SetNewOffSetCameraValue(SimpleEvent evt)
    {
       AudioEvent data = (AudioEvent)evt;
       m_OffSetFromCameraLookTarget = data.m_LevelInfo.LvlDescriptor.m_OffSetFromCameraLookTarget;
    }

    void Update()
    {
        if (!init)
        {
            if (CameraControllerOverworld.instance.m_CamRefPosition != null
                && CameraControllerOverworld.instance.m_CamRefLookAt != null)
            {
                m_CameraPosition = CameraControllerOverworld.instance.m_CamRefPosition.transform;
                m_LookAtPosition = CameraControllerOverworld.instance.m_CamRefLookAt.transform;
                init = true;
            }
            // It also returns on the frame the references are cached, so positioning begins on the
            // following frame.
            return;
        }

        Vector3 positionToAttach = (m_CameraPosition.position + m_LookAtPosition.position) / 2.0f; 
        Vector3 directionFromLookAtToCamera = (m_LookAtPosition.position - m_CameraPosition.position).normalized;
        float distance = Vector3.Distance(positionToAttach, m_LookAtPosition.position);

        // Example: with the camera 100 units from the look-at point, the midpoint is 50 away; with
        // m_FixValue 20 and offset 5 the limit is 25, so the object is placed 25 units from the
        // look-at point toward the camera.
        if (distance >= m_FixValue + m_OffSetFromCameraLookTarget)
        {
            positionToAttach = m_LookAtPosition.position - (directionFromLookAtToCamera * (m_FixValue + m_OffSetFromCameraLookTarget));
        }

        gameObject.transform.position = positionToAttach;

    }

    private void OnDrawGizmos()
    {
        // The transforms are unset before init, so nothing is drawn until then.
        if (!init)
        {
            return;
        }

        Gizmos.DrawSphere(m_CameraPosition.position, 1);
        Gizmos.DrawSphere(m_LookAtPosition.position, 1);
        Gizmos.DrawSphere(gameObject.transform.position, 1);
    }

    private void OnDestroy()
    {
        MessagingManager.Instance.UnregisterEvent(DefaultChannels.AUDIO, AudioEvent.CHARACTER_MOVEMENT_ENDED, SetNewOffSetCameraValue);
    }
}
