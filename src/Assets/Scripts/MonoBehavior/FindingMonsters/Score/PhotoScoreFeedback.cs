/*
 * Shows a grade label for a photo score and keeps it positioned over a world-space anchor.
 * Populate looks up the grade's text and colours, which are configured in the inspector, and
 * styles the label. When p_isMonster is set, it also enlarges the label and shows a tinted monster
 * icon. SetAnchorPosition caches the anchor and the parent's rect size, which Update uses every
 * frame to turn the anchor's viewport position into an anchored position. Remove dispatches a
 * REMOVE_FEEDBACK event carrying this instance on the camera game channel.
 */
using Messaging;
using Messaging.EventSystem;
using System;
using UnityEngine;
using UnityEngine.UI;

public class PhotoScoreFeedback : MonoBehaviour
{

	[Serializable]
	public class GradeInfo
	{
		public m_Grade GradeType;
		public string GradeText;
		public Color GradeColor;
		public Color GradeShadow;
	}

	public enum m_Grade
	{
		Good,
		Great,
		Awesome,
		Repeated
	}


	[SerializeField]
	private GradeInfo[] m_GradeInfoList;

	[SerializeField]
	private Text m_GradeText;

	[SerializeField]
	private Image m_MonsterIcon;

	private Transform m_AnchorTransform;

	private float m_ParentWidth;

	private float m_ParentHeight;

	/// <summary>
	/// The font size is reset to 60 on each call, so a reused instance drops the 120 size from an
	/// earlier monster call. The monster icon is never deactivated here.
	/// </summary>
	public void Populate(m_Grade p_grade, bool p_isMonster = false)
	{
		PhotoScoreFeedback.GradeInfo gradeInfo = this.GetGradeInfo(p_grade);
		this.m_GradeText.text = FMLocalizationManager.Instance.GetTermTranslation(gradeInfo.GradeText).ToUpper();
		this.m_GradeText.fontSize = 60;
		this.m_GradeText.color = gradeInfo.GradeColor;
		this.m_GradeText.transform.GetComponent<Shadow>().effectColor = gradeInfo.GradeShadow;
		this.m_GradeText.transform.GetComponent<Outline>().effectColor = gradeInfo.GradeShadow;
		if (p_isMonster)
		{
			this.m_GradeText.fontSize = 120;
			this.m_MonsterIcon.gameObject.SetActive(true);
			this.m_MonsterIcon.color = gradeInfo.GradeColor;
			this.m_MonsterIcon.transform.GetComponent<Shadow>().effectColor = gradeInfo.GradeShadow;
			this.m_MonsterIcon.transform.GetComponent<Outline>().effectColor = gradeInfo.GradeShadow;
		}
	}

	/// <summary>
	/// Linear search that returns the first entry with a matching grade, or null. Populate reads
	/// the result without a check, so every grade it is given needs an entry in m_GradeInfoList.
	/// </summary>
	private GradeInfo GetGradeInfo(m_Grade p_grade)
	{
		GradeInfo[] gradeInfoList = this.m_GradeInfoList;
		for (int i = 0; i < gradeInfoList.Length; i++)
		{
			GradeInfo gradeInfo = gradeInfoList[i];
			if (gradeInfo.GradeType == p_grade)
			{
				return gradeInfo;
			}
		}
		return null;
	}

	public void Remove()
	{
		Messaging.MessagingManager.Instance.DispatchEvent(Messaging.DefaultChannels.CAMERA_GAME, Messaging.EventSystem.PhotoScoreFeedbackEvent.REMOVE_FEEDBACK, new Messaging.EventSystem.PhotoScoreFeedbackEvent(this));
	}

	/// <summary>
	/// The parent's size is sampled only here, so a later resize of the parent is not seen until
	/// this is called again.
	/// </summary>
	public void SetAnchorPosition(Transform anchorPosition)
	{
		this.m_AnchorTransform = anchorPosition;
		this.m_ParentWidth = base.transform.parent.GetComponent<RectTransform>().rect.width;
		this.m_ParentHeight = base.transform.parent.GetComponent<RectTransform>().rect.height;
	}

	public Transform GetAnchorPosition()
	{
		return this.m_AnchorTransform;
	}

	private void Update()
	{
		if (this.m_AnchorTransform != null)
		{
			// The viewport coordinates run from 0 to 1 and are scaled by the parent's size. For
			// example, viewport (0.5, 0.25) in an 800x600 parent gives (400, 150).
			Vector2 viewportPoint = CameraController.Instance.camera.WorldToViewportPoint(this.m_AnchorTransform.position);
			base.GetComponent<RectTransform>().anchoredPosition = new Vector2(viewportPoint.x * this.m_ParentWidth, viewportPoint.y * this.m_ParentHeight);
		}
	}
}
