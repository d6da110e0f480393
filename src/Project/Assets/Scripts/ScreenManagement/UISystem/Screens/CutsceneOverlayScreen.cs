/*
 * Lets the player skip the first cutscene with two presses when a queued overlay message allows
 * it. Init finds the FirstCutsceneController and reads the overlay flag from the cutscene overlay
 * queue. Update shows the overlay on the first key press; a second press while it is still active
 * queues a skip message and ends the cutscene. HideOverlay clears the active flag, so the next
 * press shows the overlay again instead of skipping.
 */
using UnityEngine;
using OverGame;
using UISystem;
using Messaging;
using Messaging.EventSystem;

namespace UISystem.Screens
{
    public class CutsceneOverlayScreen : BaseScreen
    {

        #region private variables
        [SerializeField]
        private Animator m_Overlay = null;
        private bool m_OverlayActive = false;

        private bool m_ShouldShowOverlay = false;

        private FirstCutsceneController m_CutsceneController = null;
        #endregion

        #region monobehaviour methods

        public override void Init()
        {
            base.Init();
            m_CutsceneController = (FirstCutsceneController)FindObjectOfType(typeof(FirstCutsceneController));
            // With no queued message m_ShouldShowOverlay stays false and Update ignores all input.
            if (MessagingManager.Instance.HasQueueItems(CutsceneState.CUTSCENE_OVERLAY_CHANNEL))
            {
                QueuedMessage.CutsceneOverlayMessage cutsceneMessage = (QueuedMessage.CutsceneOverlayMessage)MessagingManager.Instance.DequeueMessage(CutsceneState.CUTSCENE_OVERLAY_CHANNEL);
                m_ShouldShowOverlay = cutsceneMessage.m_Overlay;
            }
        }

        /// <summary>
        /// Updates the cutscene overlay.
        /// </summary>
        void Update()
        {
            if (Input.anyKeyDown && m_ShouldShowOverlay)
            {
                if (!m_OverlayActive)
                {
                    m_OverlayActive = true;
                    m_Overlay.Play("Intro");

                }
                else
                {
                    AnalyticsSkipCinematic();

                    ExitCutscene();
                }
            }
        }
        #endregion

        #region private methods
        private void AnalyticsSkipCinematic()
        {
            // An empty SimpleMessage on CUTSCENE_CHANNEL is the whole signal; it carries no data.
            MessagingManager.Instance.QueueMessage(
                CutsceneState.CUTSCENE_CHANNEL,
                new QueuedMessage.SimpleMessage());
        }

        private void ExitCutscene()
        {
            m_CutsceneController.EndCutscene();

        }
        #endregion

        #region event methods
        /// <summary>
        /// Hides the overlay.
        /// </summary>
        public void HideOverlay()
        {
			m_OverlayActive = false;
        }
        #endregion
    }
}
