/*
 * One selectable lore row inside a category. It shows the translated title, a lock icon when
 * unlock requirements are unmet, and a badge when the lore notification list holds this item's
 * key. Selecting it reports to the parent category, highlights the row and disables its button. On
 * first view it also removes the key, marks the entry viewed, refreshes the parent's badge and
 * saves lore data. Deselect restores the normal look.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Encyclopedia;


public class LoreListItem : MonoBehaviour {
    [SerializeField]
    private Button m_Title;
    [SerializeField]
    private Text m_TitleText;
    [SerializeField]
    private Color m_NormalColor;
    [SerializeField]
    private Color m_SelectedColor;
    [SerializeField]
    private GameObject m_NotificationAlert;

    private LoreListCategory m_ParentItem;
    private LoreItemInfo m_LoreItem;
    private List<string> m_NotificationList;
    private bool m_isUnlocked;

    [SerializeField]
    private Image m_lockImage;

    public LoreListCategory GetParentItem()
    {
        return m_ParentItem;
    }

    public string GetTitle()
    {
        return m_LoreItem.m_LoreItemDescriptor.m_LoreItemName;
    }

    public string GetDescription()
    {
        return m_LoreItem.m_LoreItemDescriptor.description;
    }

    public string GetSignature()
    {
        return m_LoreItem.m_LoreItemDescriptor.signature;
    }

    public bool GetUnlockStatus()
    {
        return UnlockableManager.RequirementsMet(m_LoreItem.m_LoreItemDescriptor);
    }
    
    public Sprite GetMainImage()
    {
        return m_LoreItem.m_LoreItemDescriptor.m_MainImage;
    }

    public GameProgress.LoreType GetLoreType()
    {
        return m_LoreItem.m_LoreItemDescriptor.m_Type;
    }

    public void Initialize(LoreListCategory parentItem, LoreItemInfo loreItem)
    {
        m_NotificationList = EncyclopediaNotificationManager.Instance.GetNotificationList(EncyclopediaNotificationType.LORE);
        m_ParentItem = parentItem;
        m_LoreItem = loreItem;
        m_TitleText.text = FMLocalizationManager.Instance.GetTermTranslation(GetTitle());
        // Unlock state is read once here; the lock icon does not update later.
        m_isUnlocked = GetUnlockStatus();

        m_lockImage.gameObject.SetActive(!m_isUnlocked);

        CheckNotification();
    }

    private void CheckNotification()
    {
        // The key is the parent category's description name followed by this item's id, e.g. a
        // name Forest and id 3 give Forest3. The parent must already hold its LoreItem.
        if (m_NotificationList.Count > 0 && m_NotificationList.Contains(m_ParentItem.m_LoreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_LoreCategoryDescriptionName + m_LoreItem.m_LoreItemDescriptor.m_Id.ToString()))
        {
            ShowNotificationAlert();
            m_ParentItem.ChildHasNotification();
        }
    }

    public void Click()
    {
        Select();
    }

    private void Select()
    {
        // Reported to the parent first, then the row is highlighted locally.
        m_ParentItem.ItemSelected(this);
        m_TitleText.color = m_SelectedColor;
        // Disabling the button prevents re-selecting the row until Deselect.
        m_Title.interactable = false;
        if (m_NotificationList.Contains(m_ParentItem.m_LoreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_LoreCategoryDescriptionName + m_LoreItem.m_LoreItemDescriptor.m_Id.ToString()))
        {
            HideNotificationAlert();
            m_NotificationList.Remove(m_ParentItem.m_LoreItem.m_LoreCategoryInfo.m_LoreCategoryDescriptor.m_LoreCategoryDescriptionName + m_LoreItem.m_LoreItemDescriptor.m_Id.ToString());
            m_LoreItem.m_NotificationViewed = true;
            // The parent checks after this row's badge is hidden, so it clears its own badge when
            // this was the last one.
            m_ParentItem.ChildViewedNotification();
            LoreManager.Instance.SaveLoreInfos();
        }
    }

    public void Deselect()
    {
        m_TitleText.color = m_NormalColor;
        m_Title.interactable = true;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    public bool IsShowingNotification()
    {
        return m_NotificationAlert.activeSelf;
    }

    public void ShowNotificationAlert()
    {
        m_NotificationAlert.SetActive(true);
    }

    public void HideNotificationAlert()
    {
        m_NotificationAlert.SetActive(false);
    }
}
