/*
 * Makes this object follow m_Target one frame behind: LateUpdate stores the target's pose and the
 * next Update applies it. The object destroys itself when the target is gone, and disables itself
 * if no target is set at Start.
 */
using UnityEngine;

public class MoveParticlesAfterLateUpdate : MonoBehaviour
{
    public Transform m_Target;

    private Vector3 m_LastFramePos;
    private Quaternion m_LastFrameRot;

    private void Start()
    {
        if(m_Target == null){
            enabled = false;
            return;
        }
        m_LastFramePos = m_Target.position;
        m_LastFrameRot = m_Target.rotation;
    }

    void Update(){
        transform.position = m_LastFramePos;
        transform.rotation = m_LastFrameRot;
    }

    void LateUpdate()
    {
        if(m_Target == null){
            Destroy(gameObject);
            return;
        }

        m_LastFramePos = m_Target.position;
        m_LastFrameRot = m_Target.rotation;
    }
}
