/*
 * Shows the medal, points and repeated markers for a photo's pose, environment and bonus scores.
 * UpdateTags passes one Photo through three pickers. Each picker writes its point text when
 * assigned, hides every icon in its list, then activates the first icon whose medal type equals
 * the one ScoreManager reports; if none matches, no icon is lit. The repeated markers follow the
 * photo's flags, and an optional prizes view receives the same photo. AlphaOnIcons fades only
 * icons that are active in the hierarchy, so it affects the shown medals only after UpdateTags has
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class MedalIcon
{
	public GameObject m_Icon;
	/// <summary>
	/// Defaults to BRONZE when the inspector leaves it unset.
	/// </summary>
	public ScoreManager.MedalType m_MedalType = ScoreManager.MedalType.BRONZE;
}

public class PhotoTagsController : MonoBehaviour
{
	[SerializeField]
	private List<MedalIcon> m_PoseMedalIcons;
	public Text m_PosePointText;

	[SerializeField]
	private List<MedalIcon> m_EnvironmentMedalIcons;
	public Text m_EnvironmentPointText;
	
	public GameObject m_BonusLockIcon;
	[SerializeField]
	private List<MedalIcon> m_BonusMedalIcons;	
	public Text m_BonusPointText;

	public GameObject m_RepeatedPose;
	public GameObject m_RepeatedEnvironment;

	public void UpdateTags(Photo photo, ScoreScreenPrizesView prizesView = null)
	{
		PoseIconPicker(photo.m_PoseTotalScore);
		EnvironmentIconPicker(photo.m_EnvironmentScore);
		BonusPicker(photo);

		RepeatedPoseIconPicker(photo.m_MonsterRepeated);
		RepeatedEnvironmentIconPicker(photo.m_EnvironmentRepeated);

		if (prizesView != null)
		{
			prizesView.UpdateTags(photo);
		}

	}

	private void RepeatedPoseIconPicker(bool repeated)
	{
		if (m_RepeatedPose != null)
		{
			m_RepeatedPose.SetActive(repeated);
		}
	}

	private void RepeatedEnvironmentIconPicker(bool repeated)
	{
		if (m_RepeatedEnvironment != null)
		{
			m_RepeatedEnvironment.SetActive(repeated);
		}
	}

	private void PoseIconPicker(int score)
	{
		if (m_PosePointText != null)
		{
			m_PosePointText.text = score.ToString();
		}

		foreach (MedalIcon t in m_PoseMedalIcons)
		{
			t.m_Icon.SetActive(false);
		}

		// List.Find returns the first match. ScoreManager is queried again for each element
		// tested.
		MedalIcon medalIcon = m_PoseMedalIcons.Find(delegate(MedalIcon Item) {
			return Item.m_MedalType == ScoreManager.Instance.GetPoseMedalAtScore(score);
		});
		if (medalIcon != null) medalIcon.m_Icon.SetActive(true);
	}

	private void EnvironmentIconPicker(int score)
	{
		if (m_EnvironmentPointText != null)
		{
			m_EnvironmentPointText.text = score.ToString();
		}

		foreach (MedalIcon t in m_EnvironmentMedalIcons)
		{
			t.m_Icon.SetActive(false);
		}

		MedalIcon medalIcon = m_EnvironmentMedalIcons.Find(delegate(MedalIcon Item) {
			return Item.m_MedalType == ScoreManager.Instance.GetEnvironmentMedalAtScore(score);
		});
		if (medalIcon != null) medalIcon.m_Icon.SetActive(true);
	}

	private void BonusPicker(Photo photo)
	{
		if (m_BonusLockIcon != null)
		{
			// The lock icon stays visible while MapManager reports the bonus as locked.
			m_BonusLockIcon.SetActive(!MapManager.Instance.IsBonusUnlocked());
		}

		if (m_BonusPointText != null)
		{
			m_BonusPointText.text = photo.m_BonusScore.ToString();
		}

		foreach (MedalIcon t in m_BonusMedalIcons)
		{
			t.m_Icon.SetActive(false);
		}

		MedalIcon medalIcon = m_BonusMedalIcons.Find(delegate(MedalIcon Item) {
			// The medal is chosen from the number of bonus elements used, not from the
			// m_BonusScore value shown in the text.
			return Item.m_MedalType == ScoreManager.Instance.GetBonusMedalAtScore(photo.BonusElementsUsed());
		});
		if (medalIcon != null) medalIcon.m_Icon.SetActive(true);
	}

	public void AlphaOnIcons(float value)
	{
		foreach (MedalIcon icons in m_EnvironmentMedalIcons)
		{
			UpdateAlpha(icons.m_Icon, value);
		}

		foreach (MedalIcon icons in m_PoseMedalIcons)
		{
			UpdateAlpha(icons.m_Icon, value);
		}

		foreach (MedalIcon icons in m_BonusMedalIcons)
		{
			UpdateAlpha(icons.m_Icon, value);
		}
	}

	private void UpdateAlpha(GameObject target, float value)
	{
		// Inactive icons are skipped, so hidden medals keep their previous alpha.
		if (target.activeInHierarchy)
		{
			target.transform.GetComponent<CanvasRenderer>().SetAlpha(value);
		}
	}
}
