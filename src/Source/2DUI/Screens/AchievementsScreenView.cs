/*
 * Fills the encyclopedia's achievements page each time before it shows. Entry views set in the
 * Inspector are paired by index with AchievementsManager's controllers. Each entry shows the
 * translated title and description, the progress as current over total, and a completion mark.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Achievements;

namespace Encyclopedia
{
	// The encyclopedia's achievements page: every achievement of the game with its progress and whether it is done
	public class AchievementsScreenView : EncyclopediaScreenBase
	{
		[SerializeField]
		private AchievementsScreenItemView[] m_Achievements;

		public void PopulateAchievements()
		{
			List<AchievementController> achievements = AchievementsManager.Instance.AchievementControllers;
			// Entries beyond the controller count are hidden; controllers beyond the entry count
			// get no entry.
			for (int i = 0; i < m_Achievements.Length; i++)
			{
				m_Achievements[i].gameObject.SetActive(i < achievements.Count);
				if (i < achievements.Count)
				{
					m_Achievements[i].Setup(achievements[i]);
				}
			}
		}

		public override void BeforeShowScreen()
		{
			PopulateAchievements();
		}
	}

	// An achievement's entry of the achievements page
	public class AchievementsScreenItemView : MonoBehaviour
	{
		[SerializeField]
		private Text m_Title;
		[SerializeField]
		private Text m_Description;
		[SerializeField]
		private Text m_Progress;
		[SerializeField]
		private GameObject m_CompleteMark;

		public void Setup(AchievementController achievement)
		{
			m_Title.text = FMLocalizationManager.Instance.GetTermTranslation(achievement.m_Descriptor.m_Title);
			m_Description.text = FMLocalizationManager.Instance.GetTermTranslation(achievement.m_Descriptor.m_Description);
			// Progress 3 of 10 reads "3/10".
			m_Progress.text = achievement.m_CurrentProgress + "/" + achievement.m_Descriptor.m_TotalProgress;
			m_CompleteMark.SetActive(achievement.m_Complete);
		}
	}
}
