using UnityEngine;
using System.Collections.Generic;

using Messaging;
using Messaging.EventSystem;

using Achievements;
using Encyclopedia;
using FindingMonstersSaveManager;

/**
 * The Lore manager builds the encyclopedia's lore from its descriptor: one LoreItem per category,
 * holding the runtime info of each of its items.
 * It keeps each item's flags in the save (notification viewed, unlock achievement notified), loading them
 * with the slot and deleting them with it.
 * CheckLoreUnlock reports the unlocked items: the encyclopedia notification while the item wasn't viewed,
 * and the UNLOCK_LORE trigger once per item.
 ***/
public class LoreManager : MonoBehaviour
{
	[SerializeField]
	private LoreDescriptor m_LoreDescriptor; //Data container of editor-time lore

	private List<LoreItem> m_LoreItems; //Runtime lore, one item per category

	#region Awake Functions
	void Awake()
	{
		// The singleton is whichever LoreManager woke last, and Instance is null until one has
		// woken.
		m_Instance = this;

		// Loading or resetting the save slot reaches the per-item flags through these two
		// handlers.
		SaveManager.Instance.LoadData += this.LoadLoreInfos;
		SaveManager.Instance.ResetData += this.ResetLoreInfos;

		// GetLore and the persistence handlers need m_LoreItems built here. Every flag starts
		// false until LoadLoreInfos runs.
		Init();
	}

	void Init()
	{
		m_LoreItems = new List<LoreItem>();

		// Categories and their items keep the descriptor's order, which is the order LoreScreen
		// lists them in.
		foreach(LoreCategoryDescriptor category in m_LoreDescriptor.m_LoreCategories)
		{
			LoreCategoryInfo categoryInfo = new LoreCategoryInfo();
			categoryInfo.m_LoreCategoryDescriptor = category;

			foreach(LoreItemDescriptor item in category.m_Itens)
			{
				LoreItemInfo itemInfo = new LoreItemInfo();
				itemInfo.m_LoreItemDescriptor = item;
				categoryInfo.m_LoreItens.Add(itemInfo);
			}

			m_LoreItems.Add(new LoreItem(categoryInfo));
		}
	}
	#endregion Awake Functions

	#region Available Methods
	public List<LoreItem> GetLore()
	{
		return m_LoreItems;
	}

	public void CheckLoreUnlock()
	{
		foreach(LoreItem loreItem in m_LoreItems)
		{
			foreach(LoreItemInfo itemInfo in loreItem.m_LoreCategoryInfo.m_LoreItens)
			{
				if(UnlockableManager.RequirementsMet(itemInfo.m_LoreItemDescriptor))
				{
					// This flag is never set here, so every call reports the notification again
					// until the item is viewed elsewhere.
					if(!itemInfo.m_NotificationViewed) //Report Encyclopedia Notification, in the form LoreListItem reads back
					{
						MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EncyclopediaNotificationEvent.NEW_NOTIFICATION, new EncyclopediaNotificationEvent(EncyclopediaNotificationType.LORE, NotificationName(loreItem, itemInfo)));
					}
					// The flag is set before SaveLoreInfos, so a reload does not trigger the
					// achievement for this item again.
					if(!itemInfo.m_AchievementNotified) //Trigger Achievement once per item
					{
						AchievementsManager.Instance.DispatchTrigger(Triggers.UNLOCK_LORE, itemInfo.m_LoreItemDescriptor);
						itemInfo.m_AchievementNotified = true;
					}
				}
			}
		}

		// Writes every item's two flags on each call, even when none changed.
		SaveLoreInfos();
	}
	#endregion Available Methods

	#region Persistence Handling
	private string NotificationName(LoreItem loreItem, LoreItemInfo itemInfo)
	{
		// For example, a category named "Beasts" with an item id of 3 gives "Beasts3".
		return loreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_LoreCategoryDescriptionName + itemInfo.m_LoreItemDescriptor.m_Id.ToString();
	}

	private string NotificationViewedKey(LoreItem loreItem, LoreItemInfo itemInfo)
	{
		// Each key gets a prefix, so an item's viewed flag and its achievement flag never share a
		// key.
		return EncyclopediaNotificationType.LORE.ToString() + NotificationName(loreItem, itemInfo);
	}

	private string AchievementNotifiedKey(LoreItem loreItem, LoreItemInfo itemInfo)
	{
		return SaveTokensAchievements.ACHIEVEMENT_NOTIFIED + NotificationName(loreItem, itemInfo);
	}

	public void SaveLoreInfos()
	{
		foreach(LoreItem loreItem in m_LoreItems)
		{
			foreach(LoreItemInfo itemInfo in loreItem.m_LoreCategoryInfo.m_LoreItens)
			{
				// Flags are stored as 1 or 0 in the slot. A key that is missing loads as 0, which
				// means false.
				SaveManager.Instance.SaveInt(NotificationViewedKey(loreItem, itemInfo), itemInfo.m_NotificationViewed ? 1 : 0, SaveManager.SaveType.SLOT);
				SaveManager.Instance.SaveInt(AchievementNotifiedKey(loreItem, itemInfo), itemInfo.m_AchievementNotified ? 1 : 0, SaveManager.SaveType.SLOT);
			}
		}
	}

	public void LoadLoreInfos()
	{
		foreach(LoreItem loreItem in m_LoreItems)
		{
			foreach(LoreItemInfo itemInfo in loreItem.m_LoreCategoryInfo.m_LoreItens)
			{
				// Any stored value other than 0 reads as true.
				itemInfo.m_NotificationViewed = SaveManager.Instance.LoadInt(NotificationViewedKey(loreItem, itemInfo), 0, SaveManager.SaveType.SLOT) == 0 ? false : true;
				itemInfo.m_AchievementNotified = SaveManager.Instance.LoadInt(AchievementNotifiedKey(loreItem, itemInfo), 0, SaveManager.SaveType.SLOT) == 0 ? false : true;
			}
		}
	}

	public void ResetLoreInfos()
	{
		foreach(LoreItem loreItem in m_LoreItems)
		{
			foreach(LoreItemInfo itemInfo in loreItem.m_LoreCategoryInfo.m_LoreItens)
			{
				// Deletes the slot keys and also clears the in-memory flags, so this session
				// matches the emptied slot.
				SaveManager.Instance.DeleteKey(NotificationViewedKey(loreItem, itemInfo), SaveManager.SaveType.SLOT);
				SaveManager.Instance.DeleteKey(AchievementNotifiedKey(loreItem, itemInfo), SaveManager.SaveType.SLOT);

				itemInfo.m_NotificationViewed = false;
				itemInfo.m_AchievementNotified = false;
			}
		}
	}
	#endregion Persistence Handling

	#region Singleton
	private static LoreManager m_Instance;
	public static LoreManager Instance { get { return m_Instance; } }
	#endregion Singleton
}
