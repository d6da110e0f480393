/*
 * Implements a mask rule that is accomplished when the main AI's state, taken at the moment a
 * photo result arrives, equals the state named in the rule. The constructor subscribes to
 * photo-taken results on the camera game channel and End unsubscribes, so each instance keeps
 * receiving those results until it is ended.
 */
using Messaging;
using Messaging.EventSystem;

namespace CameraGame
{
    public class GameModeMask : GameMode
    {
        private AIStateDescriptor m_MatchState;
        /// <summary>
        /// Assigned only in PhotoTaken, so it holds the main AI state from the latest photo result.
        /// </summary>
        private AIStateDescriptor m_MonsterState;

        public GameModeMask(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_MatchState = ((RuleMaskDescriptor)m_Rule).m_MatchState;
            MessagingManager.Instance.RegisterEvent(DefaultChannels.CAMERA_GAME, GameModeEvent.PHOTO_TAKEN_RESULT, PhotoTaken);
        }

        public override bool CheckRuleAccomplished()
        {
            // Precondition: at least one photo result must have arrived first, since
            // m_MonsterState is set nowhere else.
            return m_MatchState.GetDescriptorState().Equals(m_MonsterState.GetDescriptorState());
        }

        private void PhotoTaken(SimpleEvent evt)
        {
            AIController[] aiObjects = UnityEngine.Object.FindObjectsOfType<AIController>();
            AIController mainAIObj = null;
            for (int i = 0; i < aiObjects.Length; i++)
            {
                if (aiObjects[i].m_MainAI)
                {
                    mainAIObj = aiObjects[i];
                    break;
                }
            }
            // Precondition: some AIController in the scene has m_MainAI set; the first one found
            // in FindObjectsOfType order is used.
            m_MonsterState = mainAIObj.CurrentState;
        }

        public override void End()
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.CAMERA_GAME, GameModeEvent.PHOTO_TAKEN_RESULT, PhotoTaken);
        }
    }
}
