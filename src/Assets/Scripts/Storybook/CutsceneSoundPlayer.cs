/*
 * Plays a cutscene sound when its PlaySoundClip animation event fires, by destroying the current
 * emitter, building a new one for m_AudioClip and playing it.
 */
using UnityEngine;

public class CutsceneSoundPlayer : MonoBehaviour 
{
	private FMOD_StudioEventEmitter m_StudioEmitter = null;

	public FMODAsset m_AudioClip = null;

	void Awake () 
	{
		m_StudioEmitter = GetComponent<FMOD_StudioEventEmitter>();
	}

	void PlaySoundClip()
	{
		if(m_AudioClip != null)
		{
			ConfigureAudio(m_AudioClip);
		}
	}

	void ConfigureAudio(FMODAsset audioClip)
	{
		Destroy(m_StudioEmitter);
		m_StudioEmitter = Audio.AudioManager.CreateEmitter(gameObject, m_AudioClip);

		Audio.AudioManager.Instance.PlaySfx(m_StudioEmitter);
	}
}
