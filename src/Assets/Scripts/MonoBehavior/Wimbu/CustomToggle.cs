using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// An on/off switch (the sound, music and policy settings). A tap slides it over and tells its owner through onValueChanged.
// Init and SetIsOn only move the switch: they never call the owner back.
public class CustomToggle : Selectable, IPointerClickHandler
{
	public Toggle.ToggleEvent onValueChanged = new Toggle.ToggleEvent();

	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private bool m_IsOn;

	public bool isOn
	{
		get { return m_IsOn; }
	}

	//Shows the starting value at once
	public void Init(bool value)
	{
		SetIsOn(value, false);
	}

	//Shows the value, sliding the switch over when animate, else at once
	public void SetIsOn(bool value, bool animate)
	{
		m_IsOn = value;

		string state = value ? "On" : "Off";

		if (animate)
		{
			m_Animator.SetTrigger(state);
		}
		else
		{
			m_Animator.Play(state, 0, 1.0f);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!IsActive() || !IsInteractable())
			return;

		SetIsOn(!m_IsOn, true);
		onValueChanged.Invoke(m_IsOn);
	}
}
