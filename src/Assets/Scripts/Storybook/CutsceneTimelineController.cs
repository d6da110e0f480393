/*
 * Plays a cutscene as a sequence of acts. Awake caches the three FMOD emitters, stops all running
 * audio, then starts act 0 and the ambience loop. Each frame CanAdvanceAct decides whether the
 * current act is done; if so the index moves on and PlayAct starts the next act's clips and its
 * special music and sfx. A pair flagged for the final photo renders the camera into the RawImage,
 * and a pair flagged to end stops the audio and notifies the cutscene manager.
 */
using UnityEngine;
using System.Collections.Generic;
using FMOD.Studio;

public class CutsceneTimelineController : MonoBehaviour 
{
	//Used in screenshot
	public UnityEngine.UI.RawImage 	m_FinalPhoto = null;
	public Camera 			m_RenderCamera = null;

	public GameObject 		m_SpecialMusicEmitter = null;
	private FMOD_StudioEventEmitter	m_SpecialMusicEmitterComponent = null;

	public GameObject 		m_SpecialSfxEmitter = null;
	private FMOD_StudioEventEmitter	m_SpecialSfxEmitterComponent = null;

	public GameObject 		m_AmbienceLoop = null;
	private FMOD_StudioEventEmitter	m_AmbienceLoopComponent = null;

	public List<CutsceneAct> m_Acts;
	/// <summary>
	/// Index into m_Acts; once it reaches Count, CanAdvanceAct returns false and PlayAct does
	/// nothing.
	/// </summary>
	private int 			 m_CurrentActIndice = 0;

	void Awake()
	{
		m_SpecialMusicEmitterComponent = m_SpecialMusicEmitter.GetComponent<FMOD_StudioEventEmitter>();
		m_SpecialSfxEmitterComponent = m_SpecialSfxEmitter.GetComponent<FMOD_StudioEventEmitter>();
		m_AmbienceLoopComponent = m_AmbienceLoop.GetComponent<FMOD_StudioEventEmitter>();

		Audio.AudioManager.Instance.StopAllSounds();
		Audio.AudioManager.Instance.StopAllSfx(FMOD.Studio.STOP_MODE.IMMEDIATE);

		PlayAct();
		Audio.AudioManager.Instance.PlaySfx(m_AmbienceLoopComponent);
	}

	void Update () 
	{
		if(CanAdvanceAct())
		{
			AdvanceAct();
			PlayAct();
		}
	}

	/// <summary>
	/// The act is held while any clip with m_BypassOnClick unset and no looping is still playing.
	/// Once none is, it advances at once if no clip loops or waits for input, or else on the first
	/// key or click. Example: a looping idle clip makes the act wait for input, while an act of
	/// one-shot clips ends when they stop.
	/// </summary>
	bool CanAdvanceAct()
	{
		bool clickToAdvance = false;
		bool playerIsWaitingForInput = false;

		bool currentAnimationIsSkipable = false;

		if(Input.anyKeyDown)
		{
			clickToAdvance = true;
		}

		if(m_CurrentActIndice < m_Acts.Count)
		{
			foreach(CutsceneAnimationClipPair pair in m_Acts[m_CurrentActIndice].m_ClipsToPlay)
			{
				// Pairs without a clip neither hold the act nor make it wait.
				if(pair.m_Clip == null)
					continue;

				if(pair.m_BypassOnClick == false
				   && pair.m_Clip.wrapMode != WrapMode.Loop
				   && pair.m_Animation.IsPlaying(pair.m_Clip.name))
				{
					currentAnimationIsSkipable = true;
				}

				if(pair.m_Clip.wrapMode == WrapMode.Loop || pair.m_WaitInput == true)
				{
					playerIsWaitingForInput = true;
				}

			}
			
			if((clickToAdvance && playerIsWaitingForInput && !currentAnimationIsSkipable)
			   || (!playerIsWaitingForInput && !currentAnimationIsSkipable ) )
			{
				return true;
			}
		}
		
		return false;
	}


	void PlayAct()
	{
		if(m_CurrentActIndice < m_Acts.Count)
		{
			foreach(CutsceneAnimationClipPair pair in m_Acts[m_CurrentActIndice].m_ClipsToPlay)
			{
				CutsceneAct act =  m_Acts[m_CurrentActIndice];

				if(pair.m_FinalPhoto)
				{
					GenerateScreenshot();
					Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.CAMERA_PERFECT_SHOOT);
				}
				else
				{	
					if(pair.m_EndCutscene)
					{
						if(null != m_SpecialMusicEmitterComponent)
						{
							m_SpecialMusicEmitterComponent.StopWithFade();
						}

						if(null != m_SpecialSfxEmitterComponent)
						{
							m_SpecialSfxEmitterComponent.Stop();
						}

						m_AmbienceLoopComponent.Stop();

						CutsceneManager.Instance.CutsceneEnded();
					
						// Skips the act's remaining pairs, but the act's special sounds below
						// still start.
						break;
					}
					else
					{
	
						if(pair.m_AudioClip != null)
						{
							// Adds the time-0 PlaySoundClip event only when missing, so replaying
							// a clip does not stack duplicate events.
							if(!System.Array.Exists(pair.m_Clip.events, e => e.functionName == "PlaySoundClip"))
							{
								AnimationEvent evt = new AnimationEvent();
								evt.time = 0.0f;
								evt.functionName = "PlaySoundClip";
								pair.m_Clip.AddEvent(evt);
							}

							// The animation event calls PlaySoundClip on the animated object's
							// components, so a CutsceneSoundPlayer is made sure of there and given
							// the pair's sound.
							CutsceneSoundPlayer soundPlayer = pair.m_Animation.gameObject.GetComponent<CutsceneSoundPlayer>();
							if(soundPlayer == null)
							{
								soundPlayer = pair.m_Animation.gameObject.AddComponent<CutsceneSoundPlayer>();
							}

							soundPlayer.m_AudioClip = pair.m_AudioClip;
						}

						pair.m_Animation.Play(pair.m_Clip.name);
					}
				}
			}

			PlaySpecialSoundEvents(m_Acts[m_CurrentActIndice]);
		}
	}

	private void PlaySpecialSoundEvents(CutsceneAct act)
	{
		if(act.m_MusicEvent != null)
		{

			//stop previous audio
			if(m_SpecialMusicEmitterComponent != null && m_SpecialMusicEmitterComponent.asset != null)
			{
				// Stops the old asset's running event with fade-out and releases it before the
				// emitter is replaced.
				EventInstance audio = FMOD_StudioSystem.instance.GetEvent(m_SpecialMusicEmitterComponent.asset);
				if (audio != null)
				{
					audio.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					audio.release();
				}

				m_SpecialMusicEmitterComponent.StopWithFade();
			}

			Destroy(m_SpecialMusicEmitterComponent);
			m_SpecialMusicEmitterComponent = Audio.AudioManager.CreateEmitter(m_SpecialMusicEmitter, act.m_MusicEvent);
			Audio.AudioManager.Instance.PlaySfx(m_SpecialMusicEmitterComponent);
		}

		if(act.m_SfxEvent != null)
		{
			
			//stop previous audio
			if(m_SpecialSfxEmitterComponent != null && m_SpecialSfxEmitterComponent.asset != null)
			{

				EventInstance audio = FMOD_StudioSystem.instance.GetEvent(m_SpecialSfxEmitterComponent.asset);
				if (audio != null)
				{
					audio.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
					audio.release();
				}

				m_SpecialSfxEmitterComponent.StopWithFade();
			}

			Destroy(m_SpecialSfxEmitterComponent);
			m_SpecialSfxEmitterComponent = Audio.AudioManager.CreateEmitter(m_SpecialSfxEmitter, act.m_SfxEvent);
			Audio.AudioManager.Instance.PlaySfx(m_SpecialSfxEmitterComponent);

			
		}
	}

	public void AdvanceAct()
	{
		m_CurrentActIndice++;
	}

	public void GenerateScreenshot()
	{
		// Renders the camera once into a screen-sized texture with a 24-bit depth buffer and
		// copies it to a CPU texture with ReadPixels. It then restores the camera target and the
		// active texture before destroying the render texture.
		RenderTexture screenshotRenderTexture = new RenderTexture(Screen.width, Screen.height, 24);
		Texture2D screenshotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

		m_RenderCamera.targetTexture = screenshotRenderTexture;
		m_RenderCamera.Render();
		RenderTexture.active = screenshotRenderTexture;
		screenshotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshotTexture.Apply();
		
		m_RenderCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(screenshotRenderTexture);

		m_FinalPhoto.texture = screenshotTexture;
	}

}
