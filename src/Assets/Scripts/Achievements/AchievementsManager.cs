using UnityEngine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using AchievementEventSystem;
using FindingMonstersSaveManager;
using Encyclopedia;

namespace Achievements
{
	/**
	 * The Achievements manager owns the game's achievement set and one controller per achievement.
	 * The controllers are loaded when a slot is loaded and reset with the slot (SaveManager's LoadData/ResetData).
	 * A trigger goes to every controller that accepts it; a completed achievement shows its notification
	 * and adds its entry to the encyclopedia notifications.
	 **/
	public class AchievementsManager : MonoBehaviour
	{
		[SerializeField]
		private AchievementSet m_AchievementSet; //Data container of editor-time achievements

		private List<AchievementController> m_AchievementControllers; //Runtime progress of each achievement

		public List<AchievementController> AchievementControllers { get { return m_AchievementControllers; } }

		#region Awake Functions
		void Awake()
		{
			m_Instance = this;

			SaveManager.Instance.LoadData += this.LoadAchievements;
			SaveManager.Instance.ResetData += this.ResetAchievements;

			MessagingManager.Instance.RegisterEvent(DefaultChannels.ACHIEVEMENTS, AchievementEvent.ACHIEVEMENT_COMPLETE, OnAchievementComplete);

			CreateControllers();
		}

		void OnDestroy()
		{
			MessagingManager.Instance.UnregisterEvent(DefaultChannels.ACHIEVEMENTS, AchievementEvent.ACHIEVEMENT_COMPLETE, OnAchievementComplete);
		}

		private void CreateControllers()
		{
			m_AchievementControllers = new List<AchievementController>();

			foreach(AchievementDescriptor descriptor in m_AchievementSet.m_Achievements)
			{
				m_AchievementControllers.Add(new AchievementController(descriptor));
			}
		}
		#endregion Awake Functions

		#region Triggers
		public void DispatchTrigger(Triggers trigger, object argument = null)
		{
			foreach(AchievementController controller in m_AchievementControllers)
			{
				if(controller.TestAchievementCompletion(trigger, argument))
				{
					controller.ProgressUp();
				}
			}
		}

		/// <summary>
		/// Starts again the progress of the incomplete achievements counted by this trigger (a sequence that was broken).
		/// </summary>
		public void ResetTrigger(Triggers trigger)
		{
			foreach(AchievementController controller in m_AchievementControllers)
			{
				if(controller.m_Descriptor.m_Trigger == trigger && !controller.m_Complete)
				{
					controller.ResetProgress();
				}
			}
		}
		#endregion Triggers

		#region Callbacks
		private void OnAchievementComplete(SimpleEvent evt)
		{
			AchievementController controller = ((AchievementEvent)evt).m_AchievementController;

			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UIEventAchievementNotification.SHOW_ACHIEVEMENT_NOTIFICATION, new UIEventAchievementNotification(controller.m_Descriptor));
			NotifyEncyclopedia(controller);

			AnalyticsHelper.Instance.HitEvent(AnalyticsEvent.ACHIEVEMENT_COMPLETE, controller.m_Descriptor.m_Title);
		}

		private void NotifyEncyclopedia(AchievementController controller)
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EncyclopediaNotificationEvent.NEW_NOTIFICATION, new EncyclopediaNotificationEvent(EncyclopediaNotificationType.ACHIEVEMENT, controller.m_Descriptor.m_Title));
		}
		#endregion Callbacks

		#region Save Manager Utility Methods
		public void LoadAchievements()
		{
			foreach(AchievementController controller in m_AchievementControllers)
			{
				controller.LoadAchievement();

				//A completed achievement not yet seen in the encyclopedia keeps its notification
				if(controller.m_Complete && !controller.m_NotificationViewed)
				{
					NotifyEncyclopedia(controller);
				}
			}
		}

		public void ResetAchievements()
		{
			foreach(AchievementController controller in m_AchievementControllers)
			{
				controller.ResetAchievement();
			}

			CreateControllers();
		}
		#endregion Save Manager Utility Methods

		#region Singleton
		private static AchievementsManager m_Instance;
		public static AchievementsManager Instance { get { return m_Instance; } }
		#endregion Singleton
	}
}
