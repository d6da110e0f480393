/*
 * Scene object that survives scene loads, loads the BuildInfo asset from Resources in Awake and
 * returns the version string for the configured store.
 */
using UnityEngine;

public class BuildInfoController : MonoBehaviour
{
	private static BuildInfoController m_Instance;

	public static BuildInfoController Instance { get { return m_Instance; }
		// The setter discards any value, so only Awake sets the instance, and each Awake
		// overwrites it with the latest object.
		set { }
	}

	[HideInInspector]
	public BuildInfo m_BuildInfo;

	private void Awake()
	{
		m_Instance = this;

		m_BuildInfo = Resources.Load<BuildInfo>("BuildInfo/BuildInfo");

		DontDestroyOnLoad(gameObject);
	}

	public string GetBuildVersion()
	{
        // Find returns null when no entry matches m_StoreType, so the configured store needs an
        // entry in m_StoreVersions.
        return m_BuildInfo.m_StoreVersions.Find((BuildVersionPerStore Item) =>
        {
            return Item.m_Store == m_BuildInfo.m_StoreType;
        }).m_BuildVersion;
    }
}
