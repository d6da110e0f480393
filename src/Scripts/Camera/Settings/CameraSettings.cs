/*
 * Holds one camera configuration and keeps a static stack of them, where index 0 is the active
 * entry that GetCurrentSettings returns. Registering removes every disposable entry and then
 * pushes the new settings to the front. Unregistering removes an entry and falls back to the next
 * one, or to the default settings once the stack is empty. FollowPosition and LookAtPosition use a
 * bound transform's live position in place of a stored value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraSettings
{

	public int m_Id;
	public static List<CameraSettings> m_CameraSettingsStack = new List<CameraSettings>();
	private static CameraSettings m_CameraSettingsCurrent = new CameraSettings();
	private static CameraSettings m_CameraSettingsDefault = new CameraSettings();
	
	private Vector3 m_FollowPosition = Vector3.zero;
	private Vector3 m_LookAtPosition = Vector3.zero;
	
	public Transform m_FollowTransform;
	public Transform m_LookAtTransform;
	/// <summary>
	/// Stores horizontal rotation, vertical rotation and distance, the order in which CameraTrigger
	/// fills it.
	/// </summary>
	public Vector3 m_CamPositionHVD = new Vector3(-45f, 45f, 30f);
	public Vector3 m_Offset = Vector3.zero;
	public CameraTrigger m_CameraTrigger;
	
	public float m_Damp = 2f;
	
	public bool m_Disposable;
	
	public bool m_FollowPath;
	public float m_PathSegmentStart;
	public float m_PathSegmentEnd;
	public float m_PathSegmentDurationTime;
	public float m_PathSegmentDelayTime;
	public bool m_PathUnregisterAfterCompletion;

	public Vector3 FollowPosition
	{
		get
		{
			if(m_FollowTransform != null)
			{
				m_FollowPosition = m_FollowTransform.position;
			}
			return m_FollowPosition;
		}
		// While a transform is bound, the assigned value is ignored and the transform's position
		// is cached instead.
		set
		{
			if(m_FollowTransform != null)
			{
				m_FollowPosition = m_FollowTransform.position;
			}
			else
			{
				m_FollowPosition = value;
			}

		}
	}

	public Vector3 LookAtPosition
	{
		get
		{
			if(m_LookAtTransform != null)
			{
				m_LookAtPosition = m_LookAtTransform.position;
			}
			return m_LookAtPosition;
		}
		set
		{
			if(m_LookAtTransform != null)
			{
				m_LookAtPosition = m_LookAtTransform.position;
			}
			else
			{
				m_LookAtPosition = value;
			}
		}
	}
	
	public static void RegisterSettings(CameraSettings settings)
	{
		var disposableSettings = m_CameraSettingsStack.FindAll(delegate (CameraSettings item) { 
			return item.m_Disposable == true; 
		});
		foreach(var disposable in disposableSettings)
		{
			UnregisterSettings(disposable);
		}

		// Settings that are already on the stack stay where they are and are not moved to the
		// front.
		if(!m_CameraSettingsStack.Contains(settings))
		{
			m_CameraSettingsStack.Insert(0, settings);
			m_CameraSettingsCurrent = settings;
		}
	}

	public static void UnregisterSettings(CameraSettings settings)
	{
		if(settings != null && settings.m_CameraTrigger != null)
		{
			settings.m_CameraTrigger.m_Active = false;
		}

		m_CameraSettingsStack.Remove(settings);
		if(m_CameraSettingsStack.Count > 0)
		{
			m_CameraSettingsCurrent = m_CameraSettingsStack[0];
		}
		else
		{
			m_CameraSettingsCurrent = m_CameraSettingsDefault;
		}
	}
	
	public static void ClearStack() {
		// Iterates over a copy because UnregisterSettings removes items from the list.
		foreach(CameraSettings item in m_CameraSettingsStack.ToArray())
			UnregisterSettings(item);
	}

	public static void SetDefaultSettings(CameraSettings defaultCameraSettings)
	{
		// This also replaces the current settings, even while the stack still holds entries.
		m_CameraSettingsCurrent = m_CameraSettingsDefault = defaultCameraSettings;
	}

	public static CameraSettings GetCurrentSettings()
	{
		return m_CameraSettingsCurrent;
	}

	public static CameraSettings GetDefaultSettings()
	{
		return m_CameraSettingsDefault;
	}


}
