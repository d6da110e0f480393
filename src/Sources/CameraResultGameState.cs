/*
 * Entering this state only asks the UI to show the camera game's photo result; it overrides no
 * exit step.
 */
using Messaging;

namespace OverGame
{
	public class CameraResultGameState : GenericStateMachine.State
	{
		public override void Enter(GenericStateMachine.GameEntity entity)
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EventSystem.UIEvent.SHOW_CAMERA_GAME_PHOTO_RESULT);
		}
	}
}
