/*
 * Fills a lore list and tracks one selected entry. Start fetches the lore from LoreManager and
 * creates one category from the prefab for each lore item, passing it this screen. Items call
 * ItemSelected, which sends their content to LoreScreenView, and ItemCollapsed clears the content
 * when the selected item's category closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Audio;

namespace UISystem.Screens
{
    public class LoreScreen : BaseScreen
    {
        [SerializeField] private GameObject m_ItemPrefab;
        [SerializeField] private Transform m_ItemList;
        [SerializeField] private Text m_ContentTitle;
        [SerializeField] private Text m_ContentDescription;
        private List<LoreItem> m_LoreItens;
        public LoreListCategory m_LastSelectedCategory;
        private LoreListItem m_LastSelectedItem;
        List<LoreListCategory> m_ListItens;

        LoreScreenView m_ScreenView;

        public LoreScreen()
        {
        }

        // Use this for initialization
        void Start()
        {
            m_ScreenView = transform.GetComponent<LoreScreenView>();
            m_LoreItens = LoreManager.Instance.GetLore();
            m_ListItens = new List<LoreListCategory>();
            PopulateItems();
        }

        private void PopulateItems()
        {

            int totalItens = m_LoreItens.Count;

            for (int i = 0; i < totalItens; i++)
            {
                //instantiate
                GameObject item = Instantiate(m_ItemPrefab);
                // Passing false keeps the prefab's local layout under the list instead of its
                // world position.
                item.transform.SetParent(m_ItemList, false);

                //initialize itemclass
                LoreListCategory currentItem = item.GetComponent<LoreListCategory>();
                currentItem.Initialize(this, m_LoreItens[i]);
                item.SetActive(true);

                m_ListItens.Add(currentItem);
            }
        }
        public void ItemSelected(LoreListItem item)
        {
            // Only one item stays selected: the previous one is deselected before the new one is
            // stored.
            if (m_LastSelectedItem != null)
            {
                m_LastSelectedItem.Deselect();
            }
            m_LastSelectedItem = item;

            ShowContent(item);

            Audio.AudioManager.Instance.PlaySfx(AudioFMODEvents.SFX.TICKBOX_BUTTON);
        }

        //Show Content - runs on event, on item select.
        private void ShowContent(LoreListItem item)
        {
            m_ScreenView.ChangeContent(item.GetLoreType(), item.GetUnlockStatus(), item.GetTitle(), item.GetDescription(), item.GetSignature(), item.GetMainImage());
        }

        public void ItemCollapsed(LoreListCategory item)
        {
            // Collapsing a category other than the selected item's parent leaves the selection and
            // the shown content unchanged.
            if (m_LastSelectedItem != null && m_LastSelectedItem.GetParentItem().Equals(item))
            {
                m_LastSelectedItem.Deselect();
                m_LastSelectedItem = null;
                HideContent();
            }
        }

        private void HideContent()
        {
            m_ScreenView.ShowDefaultImage();
        }

    }
}
