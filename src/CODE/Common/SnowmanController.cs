/*
 * Game entity that starts in the hidden state and switches between SnowmanHiddenState and
 * SnowmanActiveState. Taps reach the active state through the SnowmanTapped action, which that
 * state subscribes to while it is current. When m_IsYetiHere is set, showing adds a looping shiver
 * effect and floor tracks. Breaking that snowman dispatches a timeout or discovered trigger and
 * invokes RightSnowmanBroken. Each HideSnowman spawns the destroy effect.
 */
using UnityEngine;
using System;

/// <summary>
/// Shows, hides and destroys the snowman, forwarding taps to its current state.
/// </summary>
public class SnowmanController : GenericStateMachine.GameEntity
{
    public FloorTrackController m_Tracks;

    /// <summary>
    /// Read by the active state when it is entered; the third tap breaks the snowman by default.
    /// </summary>
    public int m_TapsToBreak = 3;
    /// <summary>
    /// Added to the active state's remaining timer on each tap.
    /// </summary>
    public float m_SecondsAddedPerTap = 1.0f;

    /// <summary>
    /// Seconds the active state counts down, and only while m_IsYetiHere is true.
    /// </summary>
    public float m_Timeout = 3.0f;

    public GameObject m_TapEffect;
    public GameObject m_DestroyEffect;

    public GameObject m_ShiverEffect;
    private GameObject m_ShiverEffectInstance;

    [HideInInspector]
    public bool m_IsYetiHere = false;

    /// <summary>
    /// Subscribed by SnowmanActiveState in Enter and removed in Exit.
    /// </summary>
    public Action SnowmanTapped;

    public Action RightSnowmanBroken;

    #region State Machine Overrides
    public override void Awake()
    {
        base.Awake();
        SetState(new SnowmanHiddenState());
    }
    #endregion //State Machine Overrides

    public void HideSnowman()
    {
        SetState(new SnowmanHiddenState());
        
        // Destroys the shiver instance created in ShowSnowman.
        if (null != m_ShiverEffect)
            Destroy(m_ShiverEffectInstance);        

        // Spawned on each hide, including a break.
        SpawnSingleShotFX(m_DestroyEffect);
    }

    public void ShowSnowman()
    {
        SetState(new SnowmanActiveState());

        // The shiver effect and tracks appear only on the snowman the yeti is at.
        if (m_IsYetiHere)
        {
            m_ShiverEffectInstance = Instantiate(m_ShiverEffect);
            m_ShiverEffectInstance.transform.SetParent(transform);
            m_ShiverEffectInstance.transform.localPosition = Vector3.zero;
            m_ShiverEffectInstance.particleSystem.Play();

            if (m_Tracks != null)
            {
                SetTracks(true);
            }
        }       
    }

    public void SetTracks(bool active)
    {
        if (m_Tracks != null)
        {
            if (active)
            {
                m_Tracks.ActivateFootsteps();
            }
            else
            {
                m_Tracks.DeactivateFootsteps();
            }
        }
    }

    public void BreakSnowman(bool timeout)
    {
        // Only the yeti's snowman raises triggers and RightSnowmanBroken; any other snowman is
        // just hidden.
        if (m_IsYetiHere)
        {
            if (timeout)
            {
                Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new Messaging.EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.SNOWMAN_TIMEOUT, null));
            }
            else
            {
                Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_MODE_TRIGGERS, Messaging.EventSystem.CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new Messaging.EventSystem.CameraModeNormalTriggerEvent(TriggerObject.TriggerType.SNOWMAN_DISCOVERED, null));
            }

            if (RightSnowmanBroken != null)
            {
                RightSnowmanBroken();
            }
        }

        // Hidden after the events have been dispatched.
        HideSnowman();
    }

    /// <summary>
    /// Tap the snowman to add time and fling the snow off it
    /// </summary>
    public void RegisterSnowmanTap()
    {
        // With no subscriber, for example while hidden, a tap plays no effect and no sound.
        if (SnowmanTapped != null)
        {
            SpawnSingleShotFX(m_TapEffect);
            SnowmanTapped();
            Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.SNOWMAN_TAP);
        }
    }

    private void SpawnSingleShotFX(GameObject fx)
    {
        // The effect is parented at the snowman's origin; nothing here destroys it.
        GameObject myfx = Instantiate(fx);
        myfx.transform.SetParent(transform);
        myfx.transform.localPosition = Vector3.zero;
        myfx.particleSystem.Play();
    }
}
