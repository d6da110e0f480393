/*
 * Singleton that starts cutscenes and idle videos and decides which game state follows a cutscene.
 * PlayCutscene records an optional level and switches to a cutscene state. CutsceneEnded then
 * moves to that level's camera game or back to exploration.
 */
using UnityEngine;
using System.Collections.Generic;
using Messaging;
using OverGame;

public class CutsceneManager : MonoBehaviour
{
    private static CutsceneManager m_Instance;

    private LevelDescriptor m_LevelToLoadAtEnd;

    [SerializeField]
    private VideoInfo m_IdleVideoWithSound;
    [SerializeField]
    private VideoInfo m_IdleVideoNoSound;

    private Dictionary<CutsceneDescriptor, VideoInfo> m_CutsceneInfoByDescriptor;

    public static CutsceneManager Instance
    {
        get { return m_Instance; }
    }

    void Awake()
    {
        // The most recently awakened instance replaces any earlier one.
        m_Instance = this;
    }

    public void PlayIdleVideo()
    {
        // The sound version plays if either effects or music are on. A missing video asset plays
        // nothing.
        if (Audio.AudioManager.Instance.SfxIsOn || Audio.AudioManager.Instance.MusicIsOn)
        {
            if (m_IdleVideoWithSound != null)
            {
                VideoPlayer.PlayVideo(m_IdleVideoWithSound.m_CutsceneDescriptor, FullScreenMovieControlMode.CancelOnInput);
            }
        }
        else
        {
            if (m_IdleVideoNoSound != null)
            {
                VideoPlayer.PlayVideo(m_IdleVideoNoSound.m_CutsceneDescriptor, FullScreenMovieControlMode.CancelOnInput);
            }
        }
    }

    public void PlayCutscene(CutsceneDescriptor cutsceneToPlay, LevelDescriptor levelToLoadAtEnd)
    {
        // Blocked cutscenes are skipped without changing state or the stored level.
        if (UnlockableManager.RequirementsMet(cutsceneToPlay))
        {
            m_LevelToLoadAtEnd = levelToLoadAtEnd;
            GameManager.Instance.ChangeState(new CutsceneState(cutsceneToPlay));
        }
    }

    #region Events
    public void CutsceneEnded()
    {
        // Unity object truthiness: no level set goes back to exploration. The field is not cleared
        // here.
        if(m_LevelToLoadAtEnd)
        {
            GameManager.Instance.ChangeState(new CameraGameState(m_LevelToLoadAtEnd));

        }
        else
        {
            GameManager.Instance.SetState(new ExplorerGameState(true));

        }
    }
    #endregion

}
