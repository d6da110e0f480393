using UnityEngine;
using UnityEngine.UI;

// The level's dare list on the score screen: each dare's description, checked when it was completed.
public class DareListView : MonoBehaviour
{
	[System.Serializable]
	public class DareListItem
	{
		public GameObject CheckMarkImage;
		public Text DescriptionText;
	}

	[SerializeField] private DareListItem[] m_DareListItems;
	[SerializeField] private Color m_CheckedColor;
	[SerializeField] private Color m_UncheckedColor;

	public void PopulateDareList(int index, bool p_check, string p_description)
	{
		// Indices past the slot array are ignored, so only as many dares as there are slots are
		// shown.
		if (index < m_DareListItems.Length)
		{
			// p_description is a localization term that is translated here.
			m_DareListItems[index].DescriptionText.text = FMLocalizationManager.Instance.GetTermTranslation(p_description);
			m_DareListItems[index].CheckMarkImage.SetActive(p_check);
			m_DareListItems[index].DescriptionText.color = p_check ? m_CheckedColor : m_UncheckedColor;
		}
	}
}
