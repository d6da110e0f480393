/*
 * Serializable cutscene data: an act holds clip pairs plus optional music and sfx events, and each
 * pair names an animation, clip, sound and flags for skipping, waiting, ending or a final photo.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class CutsceneAnimationClipPair
{
	public string		m_Name = null;
	public Animation 	m_Animation = null;
	public AnimationClip m_Clip = null;
	public FMODAsset	m_AudioClip = null;
	public bool			m_BypassOnClick = false;
	public bool			m_WaitInput = false;
	public bool 		m_EndCutscene = false;
	public bool			m_FinalPhoto = false;
}

[System.Serializable]
public class CutsceneAct
{
	public string	m_ActName = null;
	public List<CutsceneAnimationClipPair> m_ClipsToPlay = null;

	public FMODAsset m_MusicEvent = null;
	public FMODAsset m_SfxEvent = null;
}
