/*
 * Runs the camera game as a sequence of rounds, each framed by a start and an end screen. The
 * constructor reads the round count and replaces the manager's start and end delegates. Starting a
 * round shows the start screen with a one-based round number and waits for its exit event before
 * initialising the camera; ending a round advances the counter, shows the end screen, and on its
 * exit either starts the next round or finishes the game. Each exit handler is registered just
 * before its screen is dispatched and removed once it fires.
 */
using Messaging.EventSystem;
using Messaging;
using UnityEngine;
using System.Collections.Generic;

namespace CameraGame
{
    public class BestPhotosPerRound
    {
        public int m_RoundIndice;
        public List<Photo> m_BestPhotos;

        public BestPhotosPerRound()
        {
        }

        public List<Photo> SelectBestPhotos(int validPhotosPerRound)
        {
            // Clamps the count to 0..Count so GetRange never throws on range: asking for 5 from 3
            // photos returns all 3, asking for -1 returns none; m_BestPhotos must be set
            // beforehand.
            return m_BestPhotos.GetRange(0, Mathf.Clamp(validPhotosPerRound, 0, m_BestPhotos.Count));
        }
    }

    public class GameModeRound : GameMode
    {
        private int m_TotalRounds;
        private int m_CurrentRound;

        public GameModeRound(GameModeRule rule, CameraGameManager cameraGameManager) :
            base(rule, cameraGameManager)
        {
            m_TotalRounds = ((RuleRoundDescriptor)m_Rule).m_TotalRounds;
            MessagingManager.Instance.RegisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.ALL_RULES_ACCOMPLISHED, ResetRound);
            HighjackCameraGameManagerFlow();
        }

        public override void End()
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.GAME_MODE, GameModeEvent.ALL_RULES_ACCOMPLISHED, ResetRound);
        }

        private void StartRound()
        {
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIEvent.EXIT_START_ROUND_SCREEN, StartRoundGame);
            // m_CurrentRound is zero-based, so the first start screen shows 1.
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.START_ROUND_SCREEN, new SimpleEvent(m_CurrentRound + 1));
        }

        private void EndRound()
        {
            BestPhotosPerRound bestPhotos = new BestPhotosPerRound();
            bestPhotos.m_RoundIndice = m_CurrentRound;
            bestPhotos.m_BestPhotos = m_CameraGameManager.m_PhotoListController.PhotoList;
            // After this increment m_CurrentRound equals the number of finished rounds, so ending
            // round index 0 shows 1 on the end screen.
            m_CurrentRound++;
            MessagingManager.Instance.RegisterEvent(DefaultChannels.UI_EVENTS, UIEvent.EXIT_END_ROUND_SCREEN, CameraEndedNextState);
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEvent.ENDING_ROUNDS_SCREEN, new SimpleEvent(m_CurrentRound));
        }

        private void HighjackCameraGameManagerFlow()
        {
            m_CameraGameManager.StartCameraGame = StartRound;
            m_CameraGameManager.EndCameraGame = EndRound;
        }

        private void StartRoundGame(SimpleEvent evt = null)
        {
            // Unregisters only when invoked by the event; a direct call with no event has no
            // subscription to remove.
            if (evt != null)
            {
                MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIEvent.EXIT_START_ROUND_SCREEN, StartRoundGame);
            }

            m_CameraGameManager.InitCameraGame();
        }

        private void CameraEndedNextState(SimpleEvent evt)
        {
            MessagingManager.Instance.UnregisterEvent(DefaultChannels.UI_EVENTS, UIEvent.EXIT_END_ROUND_SCREEN, CameraEndedNextState);

            // With 3 total rounds, the first two end screens lead to StartRound and the third,
            // where the count reaches 3, leads to FinishGame.
            if (m_CurrentRound < m_TotalRounds)
            {
                StartRound();
            }
            else
            {
                m_CameraGameManager.FinishGame();
            }
        }

        private void ResetRound(SimpleEvent evt)
        {
        }
    }
}
