/*
 * Singleton bridge between game messages and one EnvironmentController. On entering the camera
 * game state it passes the level's environment descriptor to the controller's Setup. The
 * countdown-ended and end-game notifications switch the controller's round flag on and off.
 * Leaving the state resets the controller and unregisters all five handlers registered in Awake.
 */
using UnityEngine;
using Messaging;
using Messaging.EventSystem;

namespace CameraGame
{
    public class EnvironmentManager : MonoBehaviour
    {
        public static EnvironmentManager Instance;
        EnvironmentDescriptor m_CurrentEnvironmentDescriptor;
        [SerializeField]
        public EnvironmentController m_CurrentEnvironment;

        void Awake()
        {
            Instance = this;
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, Setup);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED, OnStartRound);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.SHOW_END_GAME_NOTIFICATION, OnEndRound);
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, EnvironmentEventFinished);
        }

        public void Setup(SimpleEvent evt)
        {
            // The explicit cast throws InvalidCastException if ENTER_STATE ever carries an event
            // that is not a CameraEvent.
            CameraEvent cameraEvent = (CameraEvent)evt;
            // Levels without an environment leave the controller unconfigured, so its Update cycle
            // never starts.
            if (null != cameraEvent.m_LevelDescriptor.m_Environment)
            {
                m_CurrentEnvironmentDescriptor = cameraEvent.m_LevelDescriptor.m_Environment;
                m_CurrentEnvironment.Setup(m_CurrentEnvironmentDescriptor);
            }            
        }

        public void OnExitState(SimpleEvent evt)
        {
            // The round flag is lowered before the reset so Update cannot advance the cycle from
            // the freshly reset state.
            m_CurrentEnvironment.RoundStarded = false;
            m_CurrentEnvironment.ResetEnvironmentEvent();

            // Awake is the only place these are registered, so after this call the object no
            // longer reacts to later state changes.
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.ENTER_STATE, Setup);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, SimpleEvent.EXIT_STATE, OnExitState);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIEvent.COUNTDOWN_ENDED, OnStartRound);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UICameraEvent.SHOW_END_GAME_NOTIFICATION, OnEndRound);
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, CameraEvent.END_ENVIRONMENT, EnvironmentEventFinished);
        }

        public void OnStartRound(SimpleEvent evt)
        {
            m_CurrentEnvironment.RoundStarded = true;
        }

        public void OnEndRound(SimpleEvent evt)
        {
            // Same shutdown as leaving the state, but the handlers stay registered for the next
            // round.
            m_CurrentEnvironment.RoundStarded = false;
            m_CurrentEnvironment.ResetEnvironmentEvent();
        }

        public void EnvironmentEventFinished(SimpleEvent evt)
        {
            m_CurrentEnvironment.ResetEnvironmentEvent();
        }
    }
}
