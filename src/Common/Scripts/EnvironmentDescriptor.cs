/*
 * Asset holding the settings for an environment event: the interval range between events, the
 * event's duration and transition time, its light intensity, the screen-dirt timings and flags,
 * and the dirt effect properties.
 */
using UnityEngine;

namespace CameraGame
{
    public class EnvironmentDescriptor : ScriptableObject
    {
        public float m_minIntervalDuration;

        public float m_maxIntervalDuration;

        /*Time life*/
        public float m_EventDuration;

        /*Light factor*/
        public float m_EnvironmentIntensity;        
        
        public float m_EventTransitionDuration;        

        public float m_IntervalToCleanScreen;

        public float m_ScreenEffectDelay;

        /*Dirty Cam*/
        public bool m_DirtyScreen;

        public bool m_EnvironmentEffect;
        public DirtyEffectProperties m_DirtyEffectProperties;      
    }
}
