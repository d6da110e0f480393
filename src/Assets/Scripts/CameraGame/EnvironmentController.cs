/*
 * Runs a repeating environment event for a level while a round is active: it waits a random
 * cooldown, fades its materials' alpha up to a configured intensity, holds for an event duration,
 * then fades back to zero and starts over. Setup must be called with a descriptor first; it
 * collects the materials, particle system and optional animator from m_EnvironmentEffect and puts
 * the cycle in COOLDOWN. Update only advances the cycle while RoundStarded is true, and
 * ResetEnvironmentEvent returns it to COOLDOWN with a freshly drawn interval. Along the way it
 * dispatches messaging events for the start and end of the change and, when configured, a
 * dirty-screen event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using System;

namespace CameraGame
{
    public class EnvironmentController : MonoBehaviour
    {
        const string FADE_IN = "In";
        const string FADE_OUT = "Out";

        /// <summary>
        /// Values start at 1, so the field's default of 0 matches no case in Update until Setup or
        /// ResetEnvironmentEvent assigns COOLDOWN.
        /// </summary>
        enum EnvironmentState
        {
            COOLDOWN = 1,
            INCREASING = 2,
            ENVIRONMENT_EVENT = 3,
            DECREASING = 4,
            NONE = 5
        };

        protected CameraGameManager m_CameraGameManager;
        protected EnvironmentDescriptor            m_EnvironmentDescriptor;
        
        /// <summary>
        /// Seconds spent in COOLDOWN; compared against m_RandomInterval.
        /// </summary>
        private float                       m_TriggerTimerCount;
        /// <summary>
        /// Seconds spent in ENVIRONMENT_EVENT; drives both the screen effect delay and the event
        /// end.
        /// </summary>
        private float                       m_EventTimerCount;
        private float                       m_RandomInterval;
        /// <summary>
        /// Holds the Time.time timestamp at which the current fade started, not a duration; both
        /// fades measure elapsed time from it.
        /// </summary>
        private float                       m_EventTransitionTotalTimer;
        private bool                        m_RoundStarded;
        
        /// <summary>
        /// Last alpha computed by a fade; INCREASING and DECREASING each test it to decide when
        /// their fade is done.
        /// </summary>
        private float alpha;
        public GameObject m_EnvironmentEffect;
        private ParticleSystem m_EnvironmentParticle;
        private Animator m_EnvironmentEffectAnimator;
        private MeshRenderer[] m_MeshRenderer;
        /// <summary>
        /// Filled by Setup from every child MeshRenderer; Renderer.materials hands back
        /// per-renderer instances, so alpha changes affect only this effect.
        /// </summary>
        private List<Material> m_Materials;
        [SerializeField]
        private Transform[] m_CameraEffects;
        /// <summary>
        /// Ensures the fade-in trigger is sent once per event, not on every frame after the delay.
        /// </summary>
        private bool m_ScreenEffectStarted;

        private EnvironmentState            m_EnvironmentState;

        public bool                        RoundStarded
        {
            get { return m_RoundStarded; }
            set { m_RoundStarded = value; }
        }


        void Awake()
        {
            m_Materials = new List<Material>();
            
            // Guarantees Setup's loop has an array to walk even when nothing was assigned.
            if(m_CameraEffects == null)
            {
                m_CameraEffects = new Transform[0];
            }
        }

        /// <summary>
        /// Does nothing when no animator was found, which is the case whenever the descriptor's
        /// m_EnvironmentEffect flag is off.
        /// </summary>
        void ActivateScreenEffect(string triggerName)
        {
            if (null != m_EnvironmentEffectAnimator)
            {
                m_EnvironmentEffectAnimator.SetTrigger(triggerName);
                //Start a coroutine to reset the trigger after the excution of the animation
                StartCoroutine(ResetTrigger(triggerName));
            }
        }

        /// <summary>
        /// Clears the trigger after m_EventDuration seconds so a stale trigger cannot replay the
        /// animation on a later transition.
        /// </summary>
        IEnumerator ResetTrigger(string triggerName)
        {
            if (null != m_EnvironmentEffectAnimator)
            {
                yield return new WaitForSeconds(m_EnvironmentDescriptor.m_EventDuration);
                m_EnvironmentEffectAnimator.ResetTrigger(triggerName);
            }
        }

        /// <summary>
        /// All initialisation depends on m_EnvironmentEffect; if it is null only the descriptor is
        /// stored and the state keeps its default, so Update advances nothing. Calling Setup again
        /// appends the materials a second time.
        /// </summary>
        public virtual void Setup(EnvironmentDescriptor environmentDescriptor)
        {
            m_EnvironmentDescriptor = environmentDescriptor;

            //Initialize variables
            if (null != m_EnvironmentEffect)
            {
                m_MeshRenderer = m_EnvironmentEffect.GetComponentsInChildren<MeshRenderer>();
                m_EnvironmentParticle = m_EnvironmentEffect.GetComponentInChildren<ParticleSystem>();
                if (environmentDescriptor.m_EnvironmentEffect)
                {
                    m_EnvironmentEffectAnimator = m_EnvironmentEffect.GetComponentInChildren<Animator>();
                }
                
                foreach (MeshRenderer mesh in m_MeshRenderer)
                {
                    m_Materials.AddRange(mesh.materials);
                }

                //Start variables
                SetMaterialAlpha(0);
                // Random.Range with floats may return either bound; e.g. min 10 and max 20 gives a
                // cooldown somewhere in 10..20 seconds.
                m_RandomInterval = UnityEngine.Random.Range(m_EnvironmentDescriptor.m_minIntervalDuration, m_EnvironmentDescriptor.m_maxIntervalDuration);
                m_EnvironmentState = EnvironmentState.COOLDOWN;

                for (int index = 0; index < m_CameraEffects.Length; ++index)
                {
                    Transform effect = m_CameraEffects[index];
                    if (null != effect)
                    {
                        effect.parent = CameraController.Instance.transform;
                    }
                }
            }
        }

        void SetMaterialAlpha(float value)
        {
            foreach (Material material in m_Materials)
            {
                // The shader property every effect material is expected to expose for its fade.
                material.SetFloat("_AlphaIntensity", value);
            }
        }

        public void Update()
        {
            if (m_RoundStarded)
            {
                switch (m_EnvironmentState)
                {
                case EnvironmentState.COOLDOWN:
                    m_TriggerTimerCount += Time.deltaTime;
                    if (m_TriggerTimerCount >= m_RandomInterval)
                    {
                        
                        if (null != m_EnvironmentParticle)
                        {
                            m_EnvironmentParticle.Play();
                        }

                        // Starts the fade-in clock; the cooldown timer is zeroed so the next
                        // cooldown counts from zero.
                        m_EventTransitionTotalTimer = Time.time;
                        m_TriggerTimerCount = 0f;
                        m_EnvironmentState = EnvironmentState.INCREASING;
                    }
                    break;
                case EnvironmentState.INCREASING:
                    // Example: a transition duration of 2 and 1 second elapsed give t = 0.5, and
                    // SmoothStep(0, 0.8, 0.5) gives 0.4. SmoothStep clamps t to 0..1, so alpha
                    // lands exactly on the intensity once the duration has passed.
                    float t = (Time.time - m_EventTransitionTotalTimer) / m_EnvironmentDescriptor.m_EventTransitionDuration;
                    alpha = Mathf.SmoothStep(0, m_EnvironmentDescriptor.m_EnvironmentIntensity, t);
                    if (m_Materials.Count > 0)
                    {
                        SetMaterialAlpha(alpha);
                    }

                    // The exact landing on the intensity at t >= 1 is what lets this comparison
                    // end the fade-in.
                    if (alpha >= m_EnvironmentDescriptor.m_EnvironmentIntensity)
                    {
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.ENVIRONMENT_CHANGE_START));
                        m_EnvironmentState = EnvironmentState.ENVIRONMENT_EVENT;
                    }
                    break;
                case EnvironmentState.ENVIRONMENT_EVENT:
                    m_EventTimerCount += Time.deltaTime;
                    // The fade-in trigger waits m_ScreenEffectDelay seconds into the event.
                    if (m_EventTimerCount >= m_EnvironmentDescriptor.m_ScreenEffectDelay && !m_ScreenEffectStarted)
                    {
                        m_ScreenEffectStarted = true;
                        ActivateScreenEffect(FADE_IN);
                    }

                    // Strictly greater, so the event lasts at least m_EventDuration seconds before
                    // the fade-out begins.
                    if (m_EventTimerCount > m_EnvironmentDescriptor.m_EventDuration)
                    {
                        m_EventTimerCount = 0f;
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_MODE_TRIGGERS, CameraModeNormalTriggerEvent.CAMERA_MODE_TRIGGER_EVENT, new CameraModeNormalTriggerEvent(TriggerObject.TriggerType.ENVIRONMENT_CHANGE_END));
                        // Restarts the fade clock so DECREASING measures from the end of the
                        // event.
                        m_EventTransitionTotalTimer = Time.time;
                        m_EnvironmentState = EnvironmentState.DECREASING;
                        m_ScreenEffectStarted = false;
                        MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.START_ENVIRONMENT);
                        // Both the flag and an assigned dirty effect are required before the
                        // dirty-screen event is sent.
                        if (m_EnvironmentDescriptor.m_DirtyScreen && m_EnvironmentDescriptor.m_DirtyEffectProperties.m_DirtyEffect != null)
                        {
                            MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.MAKE_SCREEN_DIRTY, new CameraEvent(m_EnvironmentDescriptor));
                        }
                    }
                    break;
                case EnvironmentState.DECREASING:
                    // Mirror of the fade-in; with t clamped at 1 the result is exactly 0, which
                    // satisfies the check below.
                    float t1 = (Time.time - m_EventTransitionTotalTimer) / m_EnvironmentDescriptor.m_EventTransitionDuration;
                    alpha = Mathf.SmoothStep(m_EnvironmentDescriptor.m_EnvironmentIntensity, 0, t1);
                    SetMaterialAlpha(alpha);
                    // Runs every frame of the fade-out, so each frame sets the trigger again and
                    // starts another reset coroutine.
                    ActivateScreenEffect(FADE_OUT);
                    if (alpha <= 0)
                    {
                        if (null != m_EnvironmentParticle)
                        {
                            m_EnvironmentParticle.Stop();
                        }
                        ResetEnvironmentEvent();
                    }
                    break;
                case EnvironmentState.NONE:
                    SetMaterialAlpha(0);
                    break;
                }
            }
        }

        /// <summary>
        /// Clears every timer and the screen-effect flag, zeroes the material alpha and returns to
        /// COOLDOWN. END_ENVIRONMENT is only dispatched when a particle system exists. With no
        /// descriptor the interval stays 0, so the next cooldown ends on its first counted frame.
        /// </summary>
        public void ResetEnvironmentEvent()
        {
            m_TriggerTimerCount = 0f;
            m_EventTimerCount = 0f;
            m_RandomInterval = 0f;
            m_EventTransitionTotalTimer = 0f;
            m_ScreenEffectStarted = false;
            if (null != m_EnvironmentParticle)
            {
                m_EnvironmentParticle.Stop();
                MessagingManager.Instance.DispatchEvent(DefaultChannels.CAMERA_GAME, CameraEvent.END_ENVIRONMENT);
            }

            SetMaterialAlpha(0);
            if (m_EnvironmentDescriptor != null)
            {
                m_RandomInterval = UnityEngine.Random.Range(m_EnvironmentDescriptor.m_minIntervalDuration, m_EnvironmentDescriptor.m_maxIntervalDuration);
            }
            
            m_EnvironmentState = EnvironmentState.COOLDOWN;

        }
    }
}
