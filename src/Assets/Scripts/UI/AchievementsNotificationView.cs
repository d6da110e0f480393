using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Achievements;
using Audio;
using Messaging;
using Messaging.EventSystem;
using UISystem;

namespace Cambrian
{
	// The banner UIManager shows when an achievement is unlocked: the achievement's title, description and icon,
	// for a while, then it hides itself again.
	public class AchievementsNotificationView : BaseScreen
	{
		[SerializeField]
		private Text m_Title;

		[SerializeField]
		private Text m_Description;

		[SerializeField]
		private Image m_Icon;

		//Seconds the notification stays on screen
		[SerializeField]
		private float m_ShowTime = 3.0f;

		public void Populate(AchievementDescriptor achievement)
		{
			m_Title.text = FMLocalizationManager.Instance.GetTermTranslation(achievement.m_Title);
			m_Description.text = FMLocalizationManager.Instance.GetTermTranslation(achievement.m_Description);
			m_Icon.sprite = achievement.m_Icon;
		}

		public override void OnShow()
		{
			base.OnShow();

			AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.UNLOCKED_ACHIEVEMENT);

			StartCoroutine(HideAfterTime());
		}

		IEnumerator HideAfterTime()
		{
			yield return new WaitForSeconds(m_ShowTime);

			BeforeHide();
			gameObject.SetActive(false);
			OnHide();

			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEventAchievementNotification.ON_HIDE_ACHIEVEMENT_NOTIFICATION);
		}
	}
}
