/*
 * Each time the screen is shown, starts the DialogueController with the level descriptor of the
 * map's current active token, and unpauses the game when the dialogue exits.
 */
using UnityEngine;
using OverGame;
using Messaging;
using Messaging.EventSystem;

namespace UISystem.Screens
{
    public class DialogueScreen : BaseScreen
    {
        private DialogueController m_DialogueController;

        public override void OnShow()
        {
            base.OnShow();
            m_DialogueController = GetComponent<DialogueController>();
            m_DialogueController.Init(MapManager.Instance.GetCurrentActiveTokenInfo().LvlDescriptor);
        }

        internal void OnDialogueExit()
        {
            GameManager.Instance.UnPause();
        }
    }

}
