/*
 * Drives a score-screen tooltip that shows either a plain title-and-description body or a two-row
 * checklist. It swaps which body object is active, then fires animator triggers to show or hide
 * the tooltip. The Update methods only refresh content and visibility. The Show methods call them
 * and then set "ShowTooltip", so content can change on a tooltip that is already visible without
 * replaying its intro. The invalid-photo variant writes plain text like UpdatePlainText but hides
 * the close button, so only code can dismiss it.
 */
using System;
using UnityEngine.UI;
using OverGame;
using UnityEngine;
using Messaging;
using Audio;
public class ScoreScreenTooltipView : MonoBehaviour 
{
	[Serializable]
	public class CheckListItem
	{
		public GameObject Item;
		public GameObject CheckMarkImage;
		public Text DescriptionText;
	}
	
	[SerializeField] private Animator m_animator;
	[SerializeField] private GameObject m_closeButton;
	[SerializeField] private GameObject m_plainTextObject;
	[SerializeField] private GameObject m_checkListObject;
	[SerializeField] private Text m_title;
	[SerializeField] private Text m_plainText;
	[SerializeField] private CheckListItem[] m_checkList;
	[SerializeField] private Color m_checkedColor;
	[SerializeField] private Color m_uncheckedColor;

	public void UpdatePlainText(string p_title, string p_description)
	{
		m_title.text = p_title.ToUpper();
		m_closeButton.SetActive(true);
		m_checkListObject.SetActive(false);
		m_plainTextObject.SetActive(true);
		m_plainText.text = p_description;
	}

	public void ShowPlainText(string p_title, string p_description)
	{
		UpdatePlainText(p_title, p_description);
		m_animator.SetTrigger("ShowTooltip");
	}

	/// <summary>
	/// Row 0 follows the selfie flag and row 1 the fireworks flag, so m_checkList needs at least
	/// two entries. Each row shows its check mark and takes the checked color when its flag is
	/// true, otherwise the unchecked color.
	/// </summary>
	public void UpdateCheckList(string p_title, bool p_selfie = false, bool p_fireworks = false)
	{
		m_title.text = p_title.ToUpper();
		m_closeButton.SetActive(true);
		m_checkListObject.SetActive(true);
		m_plainTextObject.SetActive(false);

		m_checkList[0].CheckMarkImage.SetActive(p_selfie);
		m_checkList[1].CheckMarkImage.SetActive(p_fireworks);

		if(p_selfie)
		{
			m_checkList[0].DescriptionText.color = m_checkedColor;
		}
		else
		{
			m_checkList[0].DescriptionText.color = m_uncheckedColor;
		}

		if(p_fireworks)
		{
			m_checkList[1].DescriptionText.color = m_checkedColor;
		}
		else
		{
			m_checkList[1].DescriptionText.color = m_uncheckedColor;
		}
	}

	public void ShowCheckList(string p_title, bool p_selfie = false, bool p_fireworks = false)
	{
		UpdateCheckList(p_title, p_selfie, p_fireworks);
		m_animator.SetTrigger("ShowTooltip");
	}

	public void ShowInvalidPhotoDescription(string p_title, string p_description)
	{
		m_title.text = p_title.ToUpper();
		m_closeButton.SetActive(false);
		m_checkListObject.SetActive(false);
		m_plainTextObject.SetActive(true);
		m_plainText.text = p_description;
		m_animator.SetTrigger("ShowTooltip");
	}

	public void CloseTooltip()
	{
		m_animator.SetTrigger("HideTooltip");
	}
}
