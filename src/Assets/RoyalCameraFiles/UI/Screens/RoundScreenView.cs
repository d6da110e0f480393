using Messaging;
using Messaging.EventSystem;
using UnityEngine;
using UnityEngine.UI;

namespace UISystem.Screens
{
    /// <summary>
    /// The round game's screen before a round (the round's number) or after it (the rounds done).
    /// Its button sends the screen's exit event, on which UIManager hides it and the round game goes on.
    /// </summary>
    public class RoundScreenView : BaseScreen
    {
        [SerializeField]
        private Text m_RoundText;
        [SerializeField]
        private bool m_EndingScreen;

        public void SetRound(int round)
        {
            m_RoundText.text = round.ToString();
        }

        public void ContinueClick()
        {
            MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, m_EndingScreen ? UIEvent.EXIT_END_ROUND_SCREEN : UIEvent.EXIT_START_ROUND_SCREEN, new SimpleEvent());
        }
    }
}
