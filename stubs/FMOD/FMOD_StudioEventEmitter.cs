// Stand-in for FMOD_StudioEventEmitter, the legacy FMOD Studio Unity integration's event emitter component (with the
// game's SetVolume/SetPaused/StopWithFade additions): it drives one FMOD.Studio.EventInstance of its asset or path.
using FMOD.Studio;
using UnityEngine;

public class FMOD_StudioEventEmitter : MonoBehaviour
{
	public FMODAsset asset;
	public string path = "";
	public bool startEventOnAwake = true;

	EventInstance evt;
	bool hasStarted;

	void Start()
	{
		CacheEventInstance();

		if (startEventOnAwake)
		{
			StartEvent();
		}
	}

	void OnDestroy()
	{
		if (evt != null && evt.isValid())
		{
			if (getPlaybackState() != PLAYBACK_STATE.STOPPED)
			{
				evt.stop(STOP_MODE.IMMEDIATE);
			}

			evt.release();
		}

		evt = null;
	}

	void CacheEventInstance()
	{
		if (evt != null && evt.isValid())
		{
			return;
		}

		if (asset != null)
		{
			evt = FMOD_StudioSystem.instance.GetEvent(asset);
		}
		else if (!string.IsNullOrEmpty(path))
		{
			evt = FMOD_StudioSystem.instance.GetEvent(path);
		}
		else
		{
			Debug.LogError("FMOD: No asset or path specified for Event Emitter on " + gameObject.name);
		}
	}

	public void StartEvent()
	{
		CacheEventInstance();

		if (evt != null && evt.isValid())
		{
			evt.start();
		}
		else
		{
			Debug.LogError("FMOD: Event retrieval failed: " + (asset != null ? asset.path : path));
		}

		hasStarted = true;
	}

	public void Play()
	{
		if (evt != null)
		{
			evt.start();
		}
		else
		{
			Debug.Log("FMOD: Tried to play event without a valid instance: " + (asset != null ? asset.path : path));
		}
	}

	public void Stop()
	{
		if (evt != null)
		{
			evt.stop(STOP_MODE.IMMEDIATE);
		}
	}

	public void StopWithFade()
	{
		if (evt != null)
		{
			evt.stop(STOP_MODE.ALLOWFADEOUT);
		}
	}

	public void SetVolume(float volume)
	{
		if (evt != null)
		{
			evt.setVolume(volume);
		}
	}

	public void SetPaused(bool paused)
	{
		if (evt != null)
		{
			evt.setPaused(paused);
		}
	}

	/// <summary>False until StartEvent has been called; then true once the event has stopped or its instance is gone.</summary>
	public bool HasFinished()
	{
		if (!hasStarted)
		{
			return false;
		}

		if (evt == null || !evt.isValid())
		{
			return true;
		}

		return getPlaybackState() == PLAYBACK_STATE.STOPPED;
	}

	public PLAYBACK_STATE getPlaybackState()
	{
		if (evt == null || !evt.isValid())
		{
			return PLAYBACK_STATE.STOPPED;
		}

		PLAYBACK_STATE state;
		evt.getPlaybackState(out state);
		return state;
	}

	/// <summary>The event's parameter by name, or null when the emitter has no event instance.</summary>
	public ParameterInstance getParameter(string name)
	{
		if (evt == null || !evt.isValid())
		{
			return null;
		}

		ParameterInstance param;
		evt.getParameter(name, out param);
		return param;
	}
}
