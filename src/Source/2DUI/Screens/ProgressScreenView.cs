using UnityEngine;
using UnityEngine.UI;
using Messaging;
using Messaging.EventSystem;

namespace Encyclopedia
{
	// The encyclopedia's progress page: the levels of every area, each with its best score and its cogs.
	// A level's entry opens its popup (PopupMonsterScreen), whose fast travel takes the player to the level's token.
	public class ProgressScreenView : EncyclopediaScreenBase
	{
		[SerializeField]
		private ProgressScreenItemView[] m_Levels;

		public void PopulateLevels()
		{
			int i = 0;
			foreach (AreaManager area in MapManager.Instance.GetAllAreaManagers())
			{
				foreach (LevelInfo level in area.m_AreaLevelInfos)
				{
					if (i < m_Levels.Length && !IsWayOut(level.LvlDescriptor))
					{
						m_Levels[i++].Setup(level);
					}
				}
			}

			for (; i < m_Levels.Length; i++)
			{
				m_Levels[i].gameObject.SetActive(false);
			}
		}

		// the ways between the areas are no levels of the page
		public static bool IsWayOut(LevelDescriptor level)
		{
			return level.m_TokenNumberOnScene == TokenController.TokenNumber.TRANSITION_NEXT || level.m_TokenNumberOnScene == TokenController.TokenNumber.TRANSITION_PREV;
		}

		public override void BeforeShowScreen()
		{
			PopulateLevels();
		}
	}

	// A level's entry of the progress page
	public class ProgressScreenItemView : MonoBehaviour
	{
		[SerializeField]
		private Text m_LevelName;
		[SerializeField]
		private Text m_BestScore;
		[SerializeField]
		private Image[] m_Cogs;

		public LevelInfo m_LevelInfo;

		public void Setup(LevelInfo level)
		{
			m_LevelInfo = level;
			gameObject.SetActive(true);
			m_LevelName.text = FMLocalizationManager.Instance.GetTermTranslation(level.LvlDescriptor.m_LevelDisplayName);
			m_BestScore.text = level.m_Score.ToString();

			int cogs = level.CheckCogsOnLevel(true);
			for (int i = 0; i < m_Cogs.Length; i++)
			{
				m_Cogs[i].enabled = i < cogs;
			}
		}

		//The entry's button: the level's popup
		public void Click()
		{
			MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, EncyclopediaEvent.SHOW_POPUP_MONSTER, new EncyclopediaEvent(m_LevelInfo));
		}
	}
}
