// Stand-in for FMOD_StudioSystem, the legacy FMOD Studio Unity integration's system object: a MonoBehaviour singleton
// on a GameObject named "FMOD_StudioSystem", made when first asked for; it hands out event instances (no banks, no sound).
using System.Runtime.CompilerServices;
using FMOD.Studio;
using UnityEngine;

public class FMOD_StudioSystem : MonoBehaviour
{
	static FMOD_StudioSystem sInstance;

	public static FMOD_StudioSystem instance
	{
		get
		{
			if (sInstance == null)
			{
				GameObject go = new GameObject("FMOD_StudioSystem");
				sInstance = go.AddComponent<FMOD_StudioSystem>();
				DontDestroyOnLoad(go);
			}

			return sInstance;
		}
	}

	void Awake()
	{
		// One placed in a scene by the host serves as the singleton too.
		if (sInstance == null)
		{
			sInstance = this;
		}
	}

	/// <summary>A new instance of the asset's event (each call makes another one, as FMOD does).</summary>
	public EventInstance GetEvent(FMODAsset asset)
	{
		return GetEvent(asset.path);
	}

	/// <summary>A new instance of the event named by its path ("event:/...", "snapshot:/...").</summary>
	public EventInstance GetEvent(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			Debug.LogError("FMOD: Empty event path!");
			return null;
		}

		return new EventInstance(path);
	}

	[ModuleInitializer]
	internal static void StandInHook()
	{
		StandIn.OnReset += () =>
		{
			sInstance = null;
			EventInstance.ClearLive();
		};
	}
}
