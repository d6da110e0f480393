using System;
using UnityEngine;
using UnityEngine.UI;

namespace UISystem.Screens
{
	// The credits page of the settings screen: every company with its roles and their team, rolling up the page.
	public class CreditsScreenView : MonoBehaviour
	{
		[SerializeField]
		private EndingCreditsScreenView.Company[] m_CompaniesList;

		[SerializeField]
		private Text m_CreditsText;

		//The content that rolls up, the credits text in it
		[SerializeField]
		private RectTransform m_Content;

		[SerializeField]
		private float m_RollSpeed = 60.0f;

		//Called to close the credits page (set by the settings screen)
		public Action HideScreen;

		private Vector2 m_StartPosition;
		private bool m_Rolling;

		private void Awake()
		{
			// Captured once. Every PopulateCredits call and every wrap restarts from this layout
			// position.
			m_StartPosition = m_Content.anchoredPosition;
		}

		//Writes the credits in the current language and rolls them from the top
		public void PopulateCredits()
		{
			string credits = string.Empty;

			foreach (EndingCreditsScreenView.Company company in m_CompaniesList)
			{
				// Layout: the company, a blank line, then for each role its translated name, the
				// people one per line, and a blank line.
				credits += company.m_Company + "\n\n";

				foreach (EndingCreditsScreenView.Roles role in company.m_Roles)
				{
					// Role names are localization terms. Company and people names are written as
					// they are.
					credits += FMLocalizationManager.Instance.GetTermTranslation(role.m_Role) + "\n";
					credits += string.Join("\n", role.m_Names) + "\n\n";
				}
			}

			m_CreditsText.text = credits;
			m_Content.anchoredPosition = m_StartPosition;
			m_Rolling = true;
		}

		//Stops the roll
		public void Hide()
		{
			m_Rolling = false;
		}

		//Back button of the credits page
		public void BackClick()
		{
			// HideScreen must be set before the back button is used.
			HideScreen();
		}

		private void Update()
		{
			if (m_Rolling)
			{
				// At 60 units per second and 30 frames per second, the content moves 2 units per
				// frame.
				m_Content.anchoredPosition += Vector2.up * m_RollSpeed * Time.deltaTime;

				//Once all the credits went by, start over
				if (m_Content.anchoredPosition.y - m_StartPosition.y > m_Content.rect.height)
				{
					m_Content.anchoredPosition = m_StartPosition;
				}
			}
		}
	}
}
