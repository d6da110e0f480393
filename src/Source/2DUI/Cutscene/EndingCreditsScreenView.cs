/*
 * Steps through the end credits one role per call. Each ChangeCredits call shows the current
 * company's role title, translated when a localization manager exists, and that role's names one
 * per line, then moves to the next role. When a company has no roles left, it moves to the next
 * company and calls itself again. Once every company has been shown, it tells the cutscene manager
 * that the cutscene has ended.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingCreditsScreenView : MonoBehaviour 
{
	[System.Serializable]
	public class Company
	{
		public string m_Company;
		public Sprite m_Logo;
		public Roles[] m_Roles; //For each company, there is a list of roles, and each role has its team
	}

	[System.Serializable]
	public class Roles
	{
		public string m_Role;
		public string[] m_Names;
	}

	[SerializeField] 
	private Company[] m_CompaniesList;
	[SerializeField] 
	private Text m_TextRole;
	[SerializeField] 
	private Text m_TextNames;

	private int m_CompanyIndex;
	private int m_RoleIndex;

	public void ChangeCredits()
	{
		if(m_CompanyIndex < m_CompaniesList.Length)
		{
			Company tempCompany = m_CompaniesList[m_CompanyIndex];
			if(m_RoleIndex < tempCompany.m_Roles.Length)
			{
				if( FMLocalizationManager.Instance != null)
				{
					m_TextRole.text = FMLocalizationManager.Instance.GetTermTranslation(tempCompany.m_Roles[m_RoleIndex].m_Role);
				}

				string[] tempNames = tempCompany.m_Roles[m_RoleIndex].m_Names;

				m_TextNames.text = string.Empty;
				for(int i = 0; i < tempNames.Length; i++)
				{
					if(i == 0)
					{
						m_TextNames.text = tempNames[0];
					}
					else
					{
						m_TextNames.text = m_TextNames.text + "\n" + tempNames[i];
					}
				}

				
				if(m_RoleIndex < tempCompany.m_Roles.Length)
				{
					m_RoleIndex++;
				}
			}
			else
			{
				// Recursing here means a single call still shows a role when it crosses into a new
				// company, and a company with zero roles is skipped the same way.
				m_CompanyIndex++;
				m_RoleIndex = 0;
				ChangeCredits();
			}
		}
		else
		{
			CutsceneManager.Instance.CutsceneEnded();
		}
	}
}
