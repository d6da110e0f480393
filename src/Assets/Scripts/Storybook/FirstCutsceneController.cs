/*
 * Scene callbacks for the first cutscene. SwitchToKidsRoom hides the lighthouse and starts the
 * listed animations and animators. PlayAudio replaces the music with the intro track, and
 * EndCutscene restores the current area's music and tells the cutscene manager the cutscene is
 * over.
 */
using UnityEngine;

public class FirstCutsceneController : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_LightHouseObject;
	[SerializeField]
	private GameObject m_KidsRoomObject;
	[SerializeField]
	private AnimationClip m_AnimationClip;
	[SerializeField]
	private Animation[] m_AnimationsToTurnOnTransition;
	[SerializeField]
	private Animator[] m_AnimatorsToTurnOnTransition;

	public void SwitchToKidsRoom()
	{
		m_LightHouseObject.SetActive(false);

		foreach (Animation anim in m_AnimationsToTurnOnTransition) 
		{
			anim.Play();
		}

		foreach (Animator anim in m_AnimatorsToTurnOnTransition) 
		{
			anim.enabled = true;
		}
		
	}

	public void EndCutscene()
	{
		AreaManager manager = MapManager.Instance.GetCurrentAreaManager();

		// Stops at once so the intro does not overlap the area music.
		Audio.AudioManager.Instance.StopMusic(FMOD.Studio.STOP_MODE.IMMEDIATE);
		Audio.AudioManager.Instance.PlayMusic(manager.m_AreaDescriptor.m_MusicAssetName);

		CutsceneManager.Instance.CutsceneEnded();
	}

	public void PlayAudio()
	{
		Audio.AudioManager.Instance.StopMusic(FMOD.Studio.STOP_MODE.IMMEDIATE);
		Audio.AudioManager.Instance.PlayMusic(Audio.AudioFMODEvents.SFX.FM_INTRO_WHOLE_AUDIO);

	}
}
