// Stand-in for the Unity engine's UI controls (UnityEngine.UI Selectable, Button, Toggle, ToggleGroup, Slider): they hold state and fire their events.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public Animator animator { get { return GetComponent<Animator>(); } }

		// As in Unity: not interactable if switched off, or if a CanvasGroup above it (up to one that ignores its parents) is.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g == null || !g.enabled) continue;
				if (!g.interactable) return false;
				if (g.ignoreParentGroups) break;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A click (the host's, on this button) reaches onClick only if the button is active and interactable, as in Unity.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group
		{
			get { return m_Group; }
			set
			{
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null) { m_Group.RegisterToggle(this); if (m_IsOn) m_Group.NotifyToggleOn(this); }
			}
		}

		// Setting isOn fires onValueChanged once, only when the value changes; turning on switches the rest of its group off.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				if (!value && m_Group != null && !m_Group.allowSwitchOff && m_Group.IsOnlyOn(this)) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyToggleOn(this);
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}

		protected virtual void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
		protected virtual void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		readonly List<Toggle> m_Toggles = new List<Toggle>();

		internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
		internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }
		internal bool IsOnlyOn(Toggle toggle) { foreach (Toggle t in m_Toggles) if (t != toggle && t.isOn) return false; return true; }

		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in m_Toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}
	}
}
