/*
 * Variant of AchievementController for one dare in a level's dare list. Its progress stays in
 * memory, and only the complete flag is saved, under a key of its own. On completion it raises
 * COMPLETE_DARE through AchievementsManager, saves, and queues a DareAchievementMessage on the
 * DARE_LIST channel.
 */
using UnityEngine;
using System.Collections.Generic;
using Messaging;
using Messaging.EventSystem;
using Messaging.QueuedMessage;
using FindingMonstersSaveManager;
using Achievements;

namespace Achievements 
{
	public class DareListController : AchievementController 
	{
		/// <summary>
		/// Position of this dare's descriptor in the DareListSet, as set by DareListManager.
		/// </summary>
		public int m_CurrentIndex;
		
		public DareListController(AchievementDescriptor descriptor, int index) : base(descriptor)
		{
			m_Descriptor 		= descriptor;
			m_Complete			= false;

			m_CurrentIndex = index;
			m_TriggeredTagList = new List<string>();
		}

		public override void ProgressUp()
		{
			m_CurrentProgress += m_Descriptor.m_StepProgress;
			UpdateDare();
		}

		/// <summary>
		/// Unlike the base version, this does not save, since dare progress is never stored.
		/// </summary>
		public override void ResetProgress()
		{
			m_CurrentProgress = 0;
			m_TriggeredTagList.Clear();
		}

		private void UpdateDare()
		{
			if(m_CurrentProgress >= m_Descriptor.m_TotalProgress)
			{
				Complete();
			}
		}

		public void Complete()
		{
			m_Complete = true;
			// The dare's descriptor is passed as the trigger argument, so regular achievements can
			// test for a specific dare.
			AchievementsManager.Instance.DispatchTrigger(Triggers.COMPLETE_DARE, m_Descriptor);
			SaveDareListAchievement();

			MessagingManager.Instance.QueueMessage(DefaultChannels.DARE_LIST, new DareAchievementMessage(this));
		}

		/// <summary>
		/// specificSlot is passed to LoadInt as given, with -1 as the default.
		/// </summary>
		public void LoadDareListAchievement(int specificSlot = -1)
		{
			string progressKey = "DareListAchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			m_Complete = System.Convert.ToBoolean(SaveManager.Instance.LoadInt(progressKey, 0,  SaveManager.SaveType.SLOT, specificSlot));
		}
		
		public void SaveDareListAchievement()
		{
			string progressKey = "DareListAchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.SaveInt(progressKey, System.Convert.ToInt32(m_Complete), SaveManager.SaveType.SLOT);
		}
		
		public void ResetDareListAchievement()
		{
			string progressKey = "DareListAchievementComplete" + m_Descriptor.m_Title.Replace(" ", string.Empty);
			SaveManager.Instance.DeleteKey(progressKey, SaveManager.SaveType.SLOT);
		}
	}	
}
