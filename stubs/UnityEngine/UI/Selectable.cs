// Stand-in for the Unity engine's UI controls (UnityEngine.UI Selectable, Button, Toggle): they hold state and fire their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;

		public Animator animator { get { return GetComponent<Animator>(); } }

		// As in Unity: not interactable if switched off, or if a CanvasGroup above it is.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g == null || !g.enabled) continue;
				if (!g.interactable) return false;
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

		// Setting isOn fires onValueChanged once, only when the value changes.
		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}
}
