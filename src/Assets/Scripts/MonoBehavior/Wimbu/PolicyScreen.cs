/*
 * Mirrors the saved PolicySetting onto a toggle while the screen is enabled. OnEnable loads it,
 * defaulting to 1, so the toggle is on when nothing is saved. OnDisable writes the toggle back and
 * sets analytics enablement to match it.
 */
using UnityEngine;

public class PolicyScreenView : MonoBehaviour
{
	public CustomToggle m_PolicyToggle;

	private void OnEnable()
	{
		LoadPolicy();
	}

	private void OnDisable()
	{
		SavePolicy();
	}

	private void LoadPolicy()
	{
		bool value = IntToBool(
			FindingMonstersSaveManager.SaveManager.Instance.LoadInt("PolicySetting", 1,
			FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL, -1));

		m_PolicyToggle.SetIsOn(value, false);
	}

	private void SavePolicy()
	{
		FindingMonstersSaveManager.SaveManager.Instance.SaveInt("PolicySetting", BoolToInt(m_PolicyToggle.isOn),
			FindingMonstersSaveManager.SaveManager.SaveType.GLOBAL, -1);
		AnalyticsModule.Analytics.Instance.IsAnalyticsEnable = m_PolicyToggle.isOn;
	}

	/// <summary>
	/// Any non-zero saved value counts as true.
	/// </summary>
	private bool IntToBool(int value)
	{
		return !(value == 0);
	}

	private int BoolToInt(bool value)
	{
		return value ? 1 : 0;
	}
}
