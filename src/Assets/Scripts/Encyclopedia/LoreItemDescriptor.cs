/*
 * Describes a lore item by type, id, texts and images; LoreItemInfo tracks whether its
 * notification was viewed and its achievement notified.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Encyclopedia
{
	public class LoreItemDescriptor : ProgressionItemDescriptor
	{
		public static int LAST_ID = 0;

		public GameProgress.LoreType m_Type;
		public int 		  	  m_Id = 0;
		[FormerlySerializedAs("m_Name")]
		public string 	  m_LoreItemName;
		public string		  description;
		public string 		  signature;
		public Sprite 		  m_MainImage = null;
		public Sprite		  m_SecondaryImage = null;
		[HideInInspector]
		public bool			  m_Foldout = false;

		/// <summary>
		/// Increments the counter shared by every instance and takes its value, so from LAST_ID 0
		/// the first call gives id 1 and the next gives 2.
		/// </summary>
		public void GenerateID ()
		{
			LAST_ID++;
			m_Id = LAST_ID;
		}

	}

	public class LoreItemInfo
	{
		public bool				m_NotificationViewed = false;
		public bool				m_AchievementNotified = false;
		public LoreItemDescriptor m_LoreItemDescriptor = null;
	}
	
}
