/*
 * First timed state. Enter announces the logo, shows the logo screen and starts the menu music.
 * Update then counts down two seconds of frame time before switching to SplashGameState.
 */
using UnityEngine;
using Audio;
using Messaging;

namespace OverGame
{
	public class LogoGameState :  GenericStateMachine.State
	{
		private float duration;
		
		public LogoGameState()
        {
		}

		public override void Enter( GenericStateMachine.GameEntity entity )
		{
			// Reset on each Enter; at 60 frames per second the countdown ends after about 120
			// frames.
			duration = 2.0f;
			MessagingManager.Instance.DispatchEvent( DefaultChannels.LOGO, EventSystem.SimpleEvent.ENTER_STATE );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, EventSystem.UIEvent.SHOW_LOGO_SCREEN, new EventSystem.UIEvent() );	

			AudioManager.Instance.PlayMusic( AudioFMODEvents.Menu.ASSET_NAME);
		}
		public override void Update(GenericStateMachine.GameEntity entity)
		{
			duration -= Time.deltaTime;
			// The last frame usually overshoots zero, so the check uses <= rather than an exact
			// match.
			if( duration <= 0.0f )
			{
				GameManager.Instance.ChangeState( new SplashGameState() );
			}
		}

		public override void Exit(GenericStateMachine.GameEntity entity)
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.LOGO, EventSystem.SimpleEvent.EXIT_STATE );
		}
	}
}
