/*
 * Asset holding build settings: bundle identifier, one version entry per store, target store,
 * Android keystore data, output location and a list of texture compression types.
 * BuildVersionPerStore pairs a store with its version name and version code.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildInfo : ScriptableObject
{
	#region variables
	// General
	public string m_BundleIdentifier;

	/// <summary>
	/// BuildInfoController.GetBuildVersion searches this list for the entry whose store equals
	/// m_StoreType.
	/// </summary>
	public List<BuildVersionPerStore> m_StoreVersions;
	public StoreType m_StoreType;
	public bool m_SplitBinary;
	public bool m_Development;

	// Android Keystore
	public string m_KeystoreLocation;
	public string m_KeystoreAlias;
	public string m_KeystorePassword;
	public string m_KeystoreAliasPassword;

	// Package name
	public string m_BuildLocation;

	// Compression size
	public List<CompressionType> m_Compressions;
    #endregion
    #region enums
    public enum CompressionType
	{
		ETC2 = 0,
		ASTC,
		PVRTC,
		ATC,
		NONE,
		/// <summary>
		/// COUNT is not a format; its value, 5, equals the number of entries before it.
		/// </summary>
		COUNT
	}

	public enum StoreType
	{
		GOOGLE_PLAY_STORE = 0,
		GALAXY_APPS_STORE
	}
    #endregion
}

[System.Serializable]
public class BuildVersionPerStore
{
    public BuildInfo.StoreType m_Store;
    public string m_BuildVersion;
    public int m_CodeVersion;
}
