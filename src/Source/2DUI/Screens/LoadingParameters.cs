using UnityEngine;
using System.Collections.Generic;

namespace Loading
{
	/// <summary>
	/// What the loading screen shows for an area or a level: its art and the hints it picks from.
	/// </summary>
	[System.Serializable]
	public class LoadingParameters
	{
		[WeakLink(typeof(GameObject))]
		public string m_LoadingAssets = string.Empty;

		// localization terms of the hints
		public List<string> m_LoadingTexts = new List<string>();

		public bool HasData()
		{
			return !string.IsNullOrEmpty(m_LoadingAssets);
		}

		public string GetRandomText()
		{
			if (m_LoadingTexts.Count == 0)
			{
				return string.Empty;
			}

			return FMLocalizationManager.Instance.GetTermTranslation(m_LoadingTexts[Random.Range(0, m_LoadingTexts.Count)]);
		}
	}
}
