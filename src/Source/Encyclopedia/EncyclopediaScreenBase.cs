/*
 * Base class for encyclopedia screens. ShowScreen activates the object and plays the intro
 * trigger, and HideScreen plays the outro trigger and the back sound. OpenMenu disables this
 * screen and has the controller show the menu. The empty virtual hooks let subclasses fill in
 * content before showing and respond after the intro.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Encyclopedia
{
	public class EncyclopediaScreenBase : MonoBehaviour
	{
		public EncyclopediaController Controller;
		public EncyclopediaController.ScreenName ScreenName;
		public Animator ScreenAnimator;
		[SerializeField]
		public EncyclopediaNotificationType m_EncyclopediaType;

		protected List<string> m_NotificationList;

		public virtual void BeforeShowScreen() { }

		public virtual void IntroAnimationFinished() { }

		protected virtual void CheckNotifications() { }

		public virtual void ShowScreen()
		{
			this.transform.gameObject.SetActive(true);
			ScreenAnimator.SetTrigger("PlayIntro");
		}

		public virtual void HideScreen()
		{
			ScreenAnimator.SetTrigger("PlayOutro");
			Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.BACK_BUTTON);
		}

		public virtual void DisableScreen()
		{
			this.transform.gameObject.SetActive(false);
		}

		public void OpenMenu()
		{
			DisableScreen();
			Controller.CurrentScreen = EncyclopediaController.ScreenName.Menu;
			Controller.ShowScreen();
		}
	}
}
