/*
 * Runs when a value changes in the inspector and moves the camera object itself onto the position
 * path with iTween.PutOnPath. It then turns the camera toward the matching point on the look-at
 * path, so designers can scrub along the route.
 */
using UnityEngine;

public class CameraPathControllerDesign : MonoBehaviour
{        
    public Transform m_GameObjectLookAt;
    public GameObject m_Camera;
    public iTweenPath m_PositionPath;
    public iTweenPath m_LookAtPath;
    public float m_PositionValue;
    [HideInInspector]
    public Vector3 m_LookAtPosition = Vector3.zero;
    public Vector3 m_LookAtPositionLast = Vector3.zero;

    private void OnValidate()
    {
        UpdatePosition();
    }

    /// <summary>
    /// Expects m_Camera and both paths to be assigned. A value such as 150 is clamped to 100, which
    /// is the end of both paths.
    /// </summary>
    public void UpdatePosition()
    {
        m_PositionValue = Mathf.Clamp(m_PositionValue, 0.0f, 100.0f);
        
        iTween.PutOnPath(m_Camera, m_PositionPath.GetPath(), m_PositionValue / 100.0f);
        m_LookAtPosition = iTween.PointOnPath(m_LookAtPath.GetPath(), m_PositionValue / 100.0f);

        m_Camera.transform.LookAt(m_LookAtPosition);
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(m_LookAtPosition, 1.0f); 
    }

    void Start()
    {
        
    }
    
    void Update()
    {
    }
}
