/*
 * Holds tunable camera-mode settings set in the inspector and exposes the most recently awakened
 * instance through Instance for other code to read.
 */
using UnityEngine;

public class CameraModeConfigs : MonoBehaviour 
{
	public static CameraModeConfigs m_Instance;

	public static CameraModeConfigs Instance
	{
		get{return m_Instance;}
	}

	public GameObject m_ShutterPrefab;
	public float m_VerticalSpeed = 10.0f;
	public float m_HorizontalSpeed = 8.0f;
	public float m_LowPassFilterFactor = 6.0f;
	public float m_FieldOfViewZoomVariation = 20.0f;
	public float m_VerticalAngleLimitSuperior = 40.0f;
	public float m_VerticalAngleLimitInferior = 40.0f;
	public float m_RepeatedPhotoCooldown = 9999.0f;

	// Use this for initialization
	void Awake () 
	{
		m_Instance = this;
	}
}
