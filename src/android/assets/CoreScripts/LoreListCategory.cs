/*
 * Represents one collapsible lore category in the lore screen, building a row per lore item and
 * passing item selection on to the screen. Expanding a category first collapses the screen's last
 * selected category if it is still open. A notification badge stays on while any child row shows
 * its own alert; rows report through ChildHasNotification and ChildViewedNotification.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Encyclopedia;
using UISystem.Screens;
using Audio;

public class LoreListCategory : MonoBehaviour {
    [SerializeField]
    private Text m_TitleText;
    [SerializeField]
    private RectTransform m_Arrow;
    [SerializeField]
    private GameObject m_ItemList;
    [SerializeField]
    private GameObject m_Separator;

    [SerializeField]
    private GameObject m_ItemPrefab;
    [SerializeField]
    private GameObject m_ItemLastPrefab;

    [SerializeField]
    private GameObject m_NotificationAlert;
    private bool m_IsExpanded;
    public List<LoreItemInfo> m_LoreItems;
    public LoreScreen m_LoreScreen;
    public LoreItem m_LoreItem;
    private List<LoreListItem> m_LoreListItems;

    public void Initialize(LoreScreen loreScreen, LoreItem loreItem)
    {
        m_LoreListItems = new List<LoreListItem>();
        m_LoreScreen = loreScreen;
        m_LoreItem = loreItem;
        // The category name is a localization key, translated here.
        m_TitleText.text = FMLocalizationManager.Instance.GetTermTranslation(m_LoreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_LoreCategoryDescriptionName);
        m_LoreItems = m_LoreItem.m_LoreCategoryInfo.m_LoreItens;
        PopulateItens();
    }

    /// <summary>
    /// The final entry uses a separate prefab: with one entry only that prefab is used, and with
    /// none nothing is added.
    /// </summary>
    private void PopulateItens()
    {
        int count = m_LoreItems.Count;
        for (int i = 0; i < count - 1; i++)
        {
            AddItem(m_LoreItems[i], m_ItemPrefab);
        }
        if (count > 0)
        {
            AddItem(m_LoreItems[count - 1], m_ItemLastPrefab);
        }
    }

    private void AddItem(LoreItemInfo loreItem, GameObject prefab)
    {
        var item = Instantiate(prefab);

        // Passing false keeps the prefab's local layout instead of its world position.
        item.transform.SetParent(m_ItemList.transform, false);

        var loreListItem = item.GetComponent<LoreListItem>();
        loreListItem.Initialize(this, loreItem);

        item.SetActive(true);
        m_LoreListItems.Add(loreListItem);
    }

    public void Click()
    {
        if (m_IsExpanded)
        {
            Collapse();
        }
        else
        {
            // The previously opened category is collapsed before this one expands and becomes the
            // last selected.
            if (m_LoreScreen.m_LastSelectedCategory != null && m_LoreScreen.m_LastSelectedCategory.m_IsExpanded)
            {
                m_LoreScreen.m_LastSelectedCategory.Collapse();
            }
            Expand();
            m_LoreScreen.m_LastSelectedCategory = this;
        }
        AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.TICKBOX_BUTTON);
    }

    public void Expand()
    {
        m_IsExpanded = true;
        // The arrow is turned 180 degrees while expanded and reset on collapse.
        m_Arrow.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
        m_ItemList.SetActive(true);
        m_Separator.SetActive(false);
    }

    public void Collapse()
    {
        // The screen is told about the collapse before this category's state and visuals change.
        m_LoreScreen.ItemCollapsed(this);
        m_IsExpanded = false;
        m_Arrow.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        m_ItemList.SetActive(false);
        m_Separator.SetActive(true);
    }

    public void ItemSelected(LoreListItem item)
    {
        m_LoreScreen.ItemSelected(item);
    }

    public void ShowNotificationAlert()
    {
        if (!m_NotificationAlert.activeSelf)
        {
            m_NotificationAlert.SetActive(true);
        }
    }

    public void HideNotificationAlert()
    {
        m_NotificationAlert.SetActive(false);
    }

    public void ChildHasNotification()
    {
        ShowNotificationAlert();
    }

    /// <summary>
    /// The badge is hidden only once no row still shows its own alert.
    /// </summary>
    public void ChildViewedNotification()
    {
        foreach (LoreListItem item in m_LoreListItems)
        {
            if (item.IsShowingNotification())
            {
                return;
            }
        }
        
        HideNotificationAlert();
    }
}
