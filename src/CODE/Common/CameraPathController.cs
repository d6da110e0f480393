/*
 * Samples a camera point and a look-at point from two iTween paths at the same fraction. When
 * previewing is on, it also places m_Camera there, aimed at the look-at point. Awake publishes the
 * component through the static Instance. Inspector edits (OnValidate) and SetPathPosition both
 * recalculate, and the gizmos draw the last computed pair. Other code reads that pair through the
 * getters.
 */
using UnityEngine;

public class CameraPathController : MonoBehaviour
{
    public GameObject m_Camera;
    public iTweenPath m_PositionPath;
    public iTweenPath m_LookAtPath;
    public float m_PositionValue;
    public bool m_PreviewCameraOnPath;

    /// <summary>
    /// Assigned in Awake, so it holds whichever instance awoke last and is null before any has.
    /// </summary>
    public static CameraPathController Instance;

    private Vector3 m_CameraPosition = Vector3.zero;
    private Vector3 m_LookAtPosition = Vector3.zero;

    
    private void Awake()
    {
        Instance = this;
        // Preview is switched off on Awake, so at run time CalculatePosition moves m_Camera only
        // if the flag is set again afterwards.
        m_PreviewCameraOnPath = false;
    }
    
    private void OnValidate()
    {
        CalculatePosition();
    }

    public void OnDrawGizmos()
    {
        Gizmos.DrawSphere(m_LookAtPosition, 1.0f);
        Gizmos.DrawWireCube(m_CameraPosition, Vector3.one);
        Gizmos.DrawLine(m_CameraPosition, m_LookAtPosition);
    }

    /// <summary>
    /// Value represents the position in the path from 0 - 100.
    /// </summary>
    public void SetPathPosition(float value)
    {
        m_PositionValue = value;
        // A negative value is stored but not applied; the next CalculatePosition clamps it to 0.
        if (m_PositionValue >= 0.0f)
        {
            CalculatePosition();
        }
    }

    public void CalculatePosition()
    {
        // Without both paths nothing is updated and the getters keep returning the previous
        // points.
        if (m_PositionPath == null || m_LookAtPath == null)
            return;
        // The 0–100 value becomes a path fraction, e.g. 25 -> 0.25 along both paths.
        m_PositionValue = Mathf.Clamp(m_PositionValue, 0.0f, 100.0f);
        m_CameraPosition = iTween.PointOnPath(m_PositionPath.GetPath(), m_PositionValue / 100.0f);
        m_LookAtPosition = iTween.PointOnPath(m_LookAtPath.GetPath(), m_PositionValue / 100.0f);
        
        // Preview, just put the camera on the path:
        if (m_PreviewCameraOnPath && m_Camera != null)
        {
            m_Camera.transform.position = m_CameraPosition;
            m_Camera.transform.LookAt(m_LookAtPosition);
        }
    }

    public Vector3 GetCameraPosition()
    {
        return m_CameraPosition;
    }

    public Vector3 GetLookAtPosition()
    {
        return m_LookAtPosition;
    }
}
