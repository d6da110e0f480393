/*
 * Timed state between the logo and the main menu. It shows the loading screen on Enter and
 * switches to MainMenuGameState after two seconds of frame time; Exit does nothing.
 */
using UnityEngine;
using Messaging;

namespace OverGame
{
	public class SplashGameState :  GenericStateMachine.State
	{
		private float duration;

		public SplashGameState()
        {

		}

		
		public override void Enter( GenericStateMachine.GameEntity entity )
		{
			// Reset on each Enter, so re-entering waits the full two seconds again.
			duration = 2.0f;
			MessagingManager.Instance.DispatchEvent( 
				DefaultChannels.UI_EVENTS,
				EventSystem.UIEvent.SHOW_LOADING_SCREEN
				);
		}
		
		
		public override void Update( GenericStateMachine.GameEntity entity )
		{
			duration -= Time.deltaTime;

			if( duration <= 0.0f )
			{
				GameManager.Instance.ChangeState( new MainMenuGameState() );
			}
		}

		public override void Exit( GenericStateMachine.GameEntity entity )
		{
		}
		
		
	}


}
