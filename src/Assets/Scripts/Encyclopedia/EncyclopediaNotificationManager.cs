/*
 * Keeps one list of item names per encyclopedia notification type. Awake builds an empty list for
 * each type and subscribes to new-notification UI events and to the save manager's reset. Each
 * incoming event adds its item name to that type's list, a reset empties every list, and other
 * code reads a list through GetNotificationList.
 */
using UnityEngine;
using Messaging.EventSystem;
using System.Collections.Generic;
using FindingMonstersSaveManager;

namespace Encyclopedia
{
	public class EncyclopediaNotificationManager : MonoBehaviour 
	{
		private static EncyclopediaNotificationManager m_Instance = null;

		private Dictionary<EncyclopediaNotificationType, List<string>> m_EncyclopediaNotificationList = null; 

		/// <summary>
		/// Looks up the scene instance on first access and keeps it; while none exists it returns
		/// null and searches again on the next access.
		/// </summary>
		public static EncyclopediaNotificationManager Instance{

			get{

				if(null == m_Instance){

					m_Instance = FindObjectOfType<EncyclopediaNotificationManager>();
				}

				return m_Instance;
			}
		}

		void Awake(){

			CreateDictionary();

			Messaging.MessagingManager.Instance.RegisterEvent(Messaging.DefaultChannels.UI_EVENTS, Messaging.EventSystem.EncyclopediaNotificationEvent.NEW_NOTIFICATION, OnNewNotification);

			FindingMonstersSaveManager.SaveManager.Instance.ResetData += ResetEncyclopediaNotification;
		}

		void ResetEncyclopediaNotification(){

			ClearDictionary();
		}

		public void ClearDictionary(){

			foreach(KeyValuePair<EncyclopediaNotificationType, List<string>> pair in m_EncyclopediaNotificationList)
			{
				pair.Value.Clear();
			}
		}

		private void CreateDictionary(){

			m_EncyclopediaNotificationList = new Dictionary<EncyclopediaNotificationType, List<string>>();

			// Adds a list for each enum value from 0 up to, but not including, COUNT, so lookups
			// by any of those types find a list.
			for(int i = 0; i < (int)EncyclopediaNotificationType.COUNT; i++)
			{
				m_EncyclopediaNotificationList.Add((EncyclopediaNotificationType) i, new List<string>());
			}
		}			

		void OnNewNotification(Messaging.EventSystem.SimpleEvent evt){

			EncyclopediaNotificationEvent eEvent = (EncyclopediaNotificationEvent) evt;

			List<string> notificationList = null;

			notificationList = m_EncyclopediaNotificationList[eEvent.m_EncyclopediaNotification];

			// Skips names already present, so each item appears at most once per type.
			if(!notificationList.Contains(eEvent.m_EncyclopediaItemName)){

				notificationList.Add(eEvent.m_EncyclopediaItemName);
			}
		}

		public List<string> GetNotificationList(EncyclopediaNotificationType notification){

			return m_EncyclopediaNotificationList [notification];
		}
	}

}
