/*
 * Tracks which encyclopedia screen is current and shows or hides the matching
 * EncyclopediaScreenBase from Screens. Every assignment to CurrentScreen sends a screen analytics
 * event, even when the value has not changed. Showing goes through the book's page turn, with the
 * screen's ShowScreen passed in as the callback. Hiding returns to the menu, unless an open reward
 * or monster popup on the current screen is closed first.
 */
using UnityEngine;
using UISystem.Screens;

namespace Encyclopedia
{
	public class EncyclopediaController : MonoBehaviour 
	{
		public enum ScreenName
	 	{
			None,
			Menu,
			Progress,
			Lore,
			Masks,
			Achievements
		}		

		public EncyclopediaScreen encyclopediaScreen;
		public ScreenName m_CurrentScreen;

		public ScreenName CurrentScreen
		{
			get
			{
				return m_CurrentScreen;
			}

			set
			{
				m_CurrentScreen = value;
				ChangeScreenRoutines();
			}
		}

		private void ChangeScreenRoutines()
		{
			// None keeps this default, so it is reported as the main screen.
			string analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_MAIN;

			switch( m_CurrentScreen )
			{
				case ScreenName.Menu:
					analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_MAIN;
					break;
				case ScreenName.Progress:
					analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_PROGRESS;
					break;
				case ScreenName.Lore:
					analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_LORE;
					break;
				case ScreenName.Masks:
					analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_MASKS;
					break;
				case ScreenName.Achievements:
					analyticEvent = AnalyticsEvent.ENCYCLOPEDIA_ACHIEVEMENTS;
					break;
			}
			
			Messaging.AnalyticsHelper.Instance.ScreenEvent( analyticEvent, string.Empty );
		}		
		
		public EncyclopediaScreenBase[] Screens;

		public void ShowScreen()
		{
			foreach (var screen in Screens)
			{
				if (screen.ScreenName == CurrentScreen)
				{
					screen.BeforeShowScreen();	
					if (CurrentScreen == ScreenName.Menu)
					{
						// Going back to the menu turns back a page, and any other screen turns
						// forward a page.
						encyclopediaScreen.PreviousPage(screen.ShowScreen);
					}
					else
					{
						encyclopediaScreen.NextPage(screen.ShowScreen);
					}
				}
			}			
		}

        public EncyclopediaScreenBase GetScreen( ScreenName screenName )
        {
            foreach (var screen in Screens)
            {
                if (screen.ScreenName == screenName)
                {
                    return screen;
                }
            }

            return null;
        }

		public void HideScreen()
		{
			foreach (var screen in Screens)
			{
				if (screen.ScreenName == CurrentScreen)
				{
					screen.HideScreen();
				}
			}
			// This sets the menu through the property, so a menu analytics event goes out on each
			// hide.
			CurrentScreen = ScreenName.Menu;
		}
		
		public void HideScreenOrPopup()
		{
			EncyclopediaScreenBase screen = null;

			foreach (var item in Screens)
			{
				if (item.ScreenName == CurrentScreen)
				{	
					screen = item;
				}
			}
			
			if( screen != null )
			{
				bool closedPopup = false;

				foreach( Transform child in screen.transform )
				{
					if( child.name.Equals("PopupRewardUnlockedScreen") || 
						child.name.Equals("PopupRewardLockedScreen") ||
						child.name.Equals("PopupMonsterScreen"))
					{
						// A popup counts as open when its first child is active, so each named
						// popup needs at least one child for GetChild(0). Only the first open
						// popup found gets its outro.
						if( child.transform.GetChild(0).gameObject.activeInHierarchy )
						{
							closedPopup = true;
							child.GetComponent<Animator>().SetTrigger("PlayOutro");
							break;
						}
					}
				}

				if( !closedPopup )
					HideScreen();
			}
		}
	}
}
