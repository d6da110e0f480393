/*
 * Encyclopedia screen for choosing a mask. Before showing, it fills its item views in order from
 * the mask manager's list, skipping the bare-face entry and marking the one that matches the
 * current mask. Clicking an unlocked item selects it, or clears the selection if it was already
 * selected. It then saves the current mask and the viewed mask and removes that mask from the
 * notification list. After the intro animation, items whose mask type is in the notification list
 * show an alert.
 */
using System.Collections.Generic;
using MapSystem;
using UnityEngine;
using System;
using System.Linq;

namespace Encyclopedia
{
	public class MasksScreenView : EncyclopediaScreenBase
	{
	    [SerializeField]
		private MasksScreenItemView[] m_Masks;
		[SerializeField]
		private Sprite[] m_StarSprites;

		private MasksScreenItemView m_SelectedItem;

	    private void Awake()
	    {
	        m_NotificationList = new List<string>();
	    }

	    public void PlayItemsAnimationIntroSound()
        {
            Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.ITEMS_ANIMATION_INTRO);
        }

        public void PlayItemsAnimationOutSound()
        {
            Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.ITEMS_ANIMATION_OUT);

            if(m_SelectedItem != null)
            {
                m_SelectedItem.Deselect();
            }

            foreach (MasksScreenItemView item in m_Masks)
            {
                item.HideNotificationAlert();
            }
        }

		public void PopulateMasks()
		{
			var masks = MaskManager.Instance.m_MaskUnlockableInfos;
			// i counts only masks that are not bare face, so view slots fill without gaps and slot
			// i holds the i-th shown mask.
			var i = 0;
			foreach (var itemInfo in masks)
			{
				if(itemInfo.m_MaskUnlockableDescriptor.m_MaskType.Equals(MaskUnlockableDescriptor.MaskType.BARE_FACE))
					continue;

				var item = m_Masks[i]; // View
				item.Setup(itemInfo, m_StarSprites);

				// data from MaskManager is the selected one ?
				if (MaskManager.Instance.CurrentMask != null && item.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_MaskType.Equals(
					MaskManager.Instance.CurrentMask.m_MaskUnlockableDescriptor.m_MaskType))
				{
					item.Select();
					// m_SelectedItem is the one view showing the selected marker; SelectItem and
					// the outro sound handler deselect it through this field.
					m_SelectedItem = item;
				}
				
				++i;
			}
		}
		
		public void SelectItem(MasksScreenItemView item)
		{
			// Clicking an empty slot or a mask whose requirements are not met does nothing, not
			// even a sound.
			if (item.m_MaskUnlockableInfo == null || 
			    !UnlockableManager.RequirementsMet(item.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor))
			{
				return;
			}

			if(m_SelectedItem != null)
			{
				m_SelectedItem.Deselect();

				// Clicking the mask that is already selected turns it off and stores a null mask
				// as the selection.
				if(item.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_MaskType.Equals(m_SelectedItem.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_MaskType))
				{
					m_SelectedItem = null;
					MaskUnlockableInfo info = null;
					MaskManager.Instance.SetSelectedMask(info);
				}else
				{
					ConfirmSelection(item);
				}
			}else
			{
				ConfirmSelection(item);
			}

			item.HideNotificationAlert();
			// Saving runs after both selecting and clearing, once the manager's selection has been
			// updated.
			MaskManager.Instance.SaveCurrentMask();
			MaskManager.Instance.SaveMaskViewed(item);
			
			var maskUnlockableName = item.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor.m_MaskType.ToString();

            if (m_NotificationList.Contains(maskUnlockableName))
            {
                m_NotificationList.Remove(maskUnlockableName);
            }

            Audio.AudioManager.Instance.PlaySfx(Audio.AudioFMODEvents.SFX.GRAY_BUTTONS);
		}

		private void ConfirmSelection(MasksScreenItemView item)
		{
			item.Select();
			m_SelectedItem = item;
			MaskManager.Instance.SetSelectedMask(item.m_MaskUnlockableInfo);
			Achievements.AchievementsManager.Instance.DispatchTrigger(Achievements.Triggers.ENCYCLOPEDIA_CHANGE_MASK, m_SelectedItem.m_MaskUnlockableInfo.m_MaskUnlockableDescriptor);
		}

		public override void BeforeShowScreen()
		{
			PopulateMasks();
		}

        public override void IntroAnimationFinished()
        {
            base.IntroAnimationFinished();
            CheckNotifications();
        }

        protected override void CheckNotifications()
        {
            // The list is replaced by the manager's current list on every call. Entries are parsed
            // back to mask types by name, which is why SelectItem removes them by the type's
            // ToString.
            m_NotificationList = EncyclopediaNotificationManager.Instance.GetNotificationList(EncyclopediaNotificationType.MASK);

			for(int i = 0; i < m_NotificationList.Count; i++)
            {
				MaskUnlockableDescriptor.MaskType type = (MaskUnlockableDescriptor.MaskType)System.Enum.Parse(typeof(MaskUnlockableDescriptor.MaskType), m_NotificationList[i]);

                if(type == MaskUnlockableDescriptor.MaskType.BARE_FACE)
                    continue;

				for(int j = 0; j < m_Masks.Length; j++)
                {
                    MasksScreenItemView item = m_Masks[j];
					MaskUnlockableInfo info = m_Masks[j].m_MaskUnlockableInfo;

					if(info != null && info.m_MaskUnlockableDescriptor.m_MaskType == type)
                    {
                        item.ShowNotificationAlert();
                    }
                }
            }
        }

		public override void ShowScreen()
		{
			base.ShowScreen();
		}

		public override void DisableScreen()
		{
			base.DisableScreen();
		}
	}
}
