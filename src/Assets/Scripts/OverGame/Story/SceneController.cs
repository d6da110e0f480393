/*
 * Switches the game to a level when a token asks for it. Start registers three handlers on the
 * explorer channel: state enter, state exit and the token load-level message. Exiting the state
 * unregisters all three. A load-level message changes the game manager to a CameraGameState for
 * that level's descriptor.
 */
using UnityEngine;

using Messaging;
using Messaging.EventSystem;

using OverGame;

public class SceneController : MonoBehaviour
{
	private void Start ()
	{
		MessagingManager.Instance.RegisterEvent (DefaultChannels.EXPLORER, SimpleEvent.ENTER_STATE, OnEnterState);
		MessagingManager.Instance.RegisterEvent (DefaultChannels.EXPLORER, SimpleEvent.EXIT_STATE, OnExitState);

		MessagingManager.Instance.RegisterEvent (DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, LoadLevel);
	}

	private void OnEnterState (SimpleEvent evt)
	{

	}
		
	private void OnExitState (SimpleEvent evt)
	{
		MessagingManager.Instance.UnregisterEvent (DefaultChannels.EXPLORER, SimpleEvent.ENTER_STATE, OnEnterState);
		MessagingManager.Instance.UnregisterEvent (DefaultChannels.EXPLORER, SimpleEvent.EXIT_STATE, OnExitState);

		MessagingManager.Instance.UnregisterEvent (DefaultChannels.EXPLORER, TokenController.LOAD_LEVEL_MESSAGE, LoadLevel);
	}

	private void LoadLevel (SimpleEvent evt)
	{
		// Events sent under LOAD_LEVEL_MESSAGE must be LoadLevelEvent, or this cast throws.
		LoadLevelEvent loadLevelEvent = (LoadLevelEvent)evt;
		GameManager.Instance.ChangeState (new CameraGameState (loadLevelEvent.m_LevelInfo.LvlDescriptor));
	}
}
