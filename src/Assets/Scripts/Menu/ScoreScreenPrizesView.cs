using UnityEngine;
using UnityEngine.UI;

// The bonus prizes of a picture on the score screen: the selfie and the fireworks, checked when the picture has them,
// and a note while the bonus is still locked.
public class ScoreScreenPrizesView : MonoBehaviour
{
	[SerializeField] private GameObject m_SelfieCheckMark;
	[SerializeField] private Text m_SelfieText;
	[SerializeField] private GameObject m_FireworksCheckMark;
	[SerializeField] private Text m_FireworksText;
	[SerializeField] private Color m_CheckedColor;
	[SerializeField] private Color m_UncheckedColor;
	[SerializeField] private GameObject m_BonusLockedNote;

	public void ShowBonusLockedNote(bool show)
	{
		m_BonusLockedNote.SetActive(show);
	}

	/// <summary>
	/// Each prize's check mark and text colour both follow the same flag on the photo.
	/// </summary>
	public void UpdateTags(Photo photo)
	{
		// The locked note depends only on MapManager's bonus state, not on the photo.
		ShowBonusLockedNote(!MapManager.Instance.IsBonusUnlocked());

		m_SelfieCheckMark.SetActive(photo.m_Selfie);
		m_SelfieText.color = photo.m_Selfie ? m_CheckedColor : m_UncheckedColor;

		m_FireworksCheckMark.SetActive(photo.m_Fireworks);
		m_FireworksText.color = photo.m_Fireworks ? m_CheckedColor : m_UncheckedColor;
	}
}
