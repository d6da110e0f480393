/*
 * Main menu state. Enter lets the screen sleep, plays menu music, announces the menu, shows the
 * start screen, sends INVENTORY EXIT_STATE, resets ExplorerGameState.firstTime, and clears
 * encyclopedia notifications. Exit sends MAIN_MENU EXIT_STATE and INVENTORY ENTER_STATE.
 */
using Messaging;
using FindingMonstersSaveManager;
using Encyclopedia;
using Audio;

namespace OverGame
{
	public class MainMenuGameState :  GenericStateMachine.State
	{
		public MainMenuGameState()
        {
		}

		public override void Enter( GenericStateMachine.GameEntity entity )
		{
            // Allow this scene to sleep
            UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.SystemSetting;
            AudioManager.Instance.PlayMusic( AudioFMODEvents.Menu.ASSET_NAME );
            MessagingManager.Instance.DispatchEvent( DefaultChannels.MAIN_MENU, EventSystem.SimpleEvent.ENTER_STATE );

			MessagingManager.Instance.DispatchEvent( 
													DefaultChannels.UI_EVENTS,
													EventSystem.UIEvent.SHOW_START_SCREEN
													);

			// The inventory is told to exit while the menu is shown and to enter again in Exit,
			// the reverse of the menu's own events.
			MessagingManager.Instance.DispatchEvent( DefaultChannels.INVENTORY, EventSystem.SimpleEvent.EXIT_STATE);


			// reseting the value of the first time when coming to main menu
			ExplorerGameState.firstTime = true;
			// Empties the notification manager's dictionary on each return to the menu.
			EncyclopediaNotificationManager.Instance.ClearDictionary();
		}

		public override void Update(GenericStateMachine.GameEntity entity)
		{
		}

		public override void Exit(GenericStateMachine.GameEntity entity)
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.MAIN_MENU, EventSystem.SimpleEvent.EXIT_STATE );
			MessagingManager.Instance.DispatchEvent( DefaultChannels.INVENTORY, EventSystem.SimpleEvent.ENTER_STATE); 
		}

		
	}


}
