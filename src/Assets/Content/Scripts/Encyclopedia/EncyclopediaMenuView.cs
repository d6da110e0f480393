/*
 * Drives the encyclopedia's main menu page. It shows a badge for each notification category that
 * has pending entries, opens a sub-screen when a category is clicked and closes the book on
 * request. The back button is shared: while the menu is enabled it closes the book, and a category
 * click registers a second handler that steps back from the sub-screen instead. A category click
 * sets the screen on the controller, which logs it, then triggers the page animation;
 * ShowSelectedScreen hands the actual showing to the controller.
 */
using Messaging;
using Messaging.EventSystem;
using System;
using UnityEngine;

namespace Encyclopedia
{
	public class EncyclopediaMenuView : EncyclopediaScreenBase
	{
		[SerializeField]
		private GameObject m_ProgressNotification;
		[SerializeField]
		private GameObject m_LoreNotification;
		[SerializeField]
		private GameObject m_ItemsNotification;
		[SerializeField]
		private GameObject m_AchievementsNotification;

		private const int NotificationTypeCount = 4;

		protected override void CheckNotifications ()
		{
			base.BeforeShowScreen();

			// The loop casts 0 through 3 to EncyclopediaNotificationType, so only the categories
			// with those values are checked. A badge is shown when its list holds any entry.
			for (int i = 0; i < NotificationTypeCount; i++)
			{
				var list = EncyclopediaNotificationManager.Instance.GetNotificationList((EncyclopediaNotificationType)i);

				switch ((EncyclopediaNotificationType)i)
				{
					case EncyclopediaNotificationType.PROGRESS:	
						m_ProgressNotification.SetActive(list.Count > 0);
						break;
					case EncyclopediaNotificationType.ACHIEVEMENT:
						m_AchievementsNotification.SetActive(list.Count > 0);
						break;
					case EncyclopediaNotificationType.MASK:
						m_ItemsNotification.SetActive(list.Count > 0);
						break;
					case EncyclopediaNotificationType.LORE:
						m_LoreNotification.SetActive(list.Count > 0);
						break;
				}
			}	
		}

		/// <summary>
		/// Badges are refreshed here, after the intro, and not when the menu is enabled.
		/// </summary>
		public void IntroMenuAnimationFinished()
		{
			CheckNotifications();
		}

		public void OutroMenuAnimationFinished()
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.UI_EVENTS, UICameraEvent.FINISHED_ENCYCLOPEDIA_BOOK_OUTRO_ANIMATION );
		}

		public void HideNotifications()
		{
			m_ProgressNotification.SetActive(false);
			m_AchievementsNotification.SetActive(false);
			m_ItemsNotification.SetActive(false);
			m_LoreNotification.SetActive(false);
		}

		public void EncyclopediaItensFall()
		{
			Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.BOOK_MAIN_MENU_FALL);
		}

		public void EncyclopediaItensAnimationStick()
		{
			Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.BOOK_MENU_ANIMATION_STICK);
		}

		public void ProgressClickHandler()
		{
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, 
													 UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													 OnBackPressedScreen );
			
			// The Progress click leaves the badges on, while the other three category clicks hide
			// them.
			Controller.CurrentScreen = EncyclopediaController.ScreenName.Progress;
			ScreenAnimator.SetTrigger("ChangePage");
		}

		public void LoreClickHandler()
		{
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, 
													 UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													 OnBackPressedScreen );
			
			Controller.CurrentScreen = EncyclopediaController.ScreenName.Lore;
			ScreenAnimator.SetTrigger("ChangePage");

			HideNotifications();
		}

		public void ItemsClickHandler()
		{
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, 
													 UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													 OnBackPressedScreen );

			Controller.CurrentScreen = EncyclopediaController.ScreenName.Masks;
			ScreenAnimator.SetTrigger("ChangePage");

			HideNotifications();
		}

		public void AchievementsClickHandler()
		{	
			MessagingManager.Instance.RegisterEvent( DefaultChannels.UI_EVENTS, 
													 UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													 OnBackPressedScreen );

			Controller.CurrentScreen = EncyclopediaController.ScreenName.Achievements;
			ScreenAnimator.SetTrigger("ChangePage");

			HideNotifications();
		}

		/// <summary>
		/// Touch input is locked while the outro plays, and every badge is hidden.
		/// </summary>
		public void CloseClickhandler()
		{
			ScreenAnimator.SetTrigger("PlayOutro");
			InputManagerUtil.LockTouchInput();	

			MessagingManager.Instance.DispatchEvent( DefaultChannels.AUDIO, AudioEvent.RED_BUTTON_CLICKED );
			
			HideNotifications();
		}

		public void ShowSelectedScreen()
		{
			Controller.ShowScreen();
			DisableScreen();
		}

		public void OnShowMenu()
		{
			MessagingManager.Instance.DispatchEvent( DefaultChannels.ENCYCLOPEDIA, EncyclopediaEvent.ON_ENCYCLOPEDIA_SHOW );
		}

		private void OnEnable()
		{
			// The sub-screen handler is dropped first, so once back on the menu a back press
			// closes the book instead of stepping back from a screen.
			MessagingManager.Instance.UnregisterEvent( DefaultChannels.UI_EVENTS, 
													   UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													   OnBackPressedScreen );

			MessagingManager.Instance.RegisterSingleEvent( DefaultChannels.UI_EVENTS, 
														   UICameraEvent.ON_BACK_BUTTON_PRESSED, 
														   OnBackPressed );
		}

		private void OnDisable()
		{
			MessagingManager.Instance.UnregisterEvent ( DefaultChannels.UI_EVENTS, 
													    UICameraEvent.ON_BACK_BUTTON_PRESSED, 
													    OnBackPressed );
		}
		
		private void OnBackPressed( SimpleEvent evt )
		{
			CloseClickhandler();
        }

		private void OnBackPressedScreen( SimpleEvent evt )
		{
			// Only Progress checks for an open popup before hiding; the other screens go straight
			// back to the menu.
			if( Controller.CurrentScreen == EncyclopediaController.ScreenName.Progress )
			{
				Controller.HideScreenOrPopup();				
			}
			else
			{
				Controller.HideScreen();
			}
		}
	}
}
