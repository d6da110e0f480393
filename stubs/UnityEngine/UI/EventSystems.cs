// Stand-in for the Unity engine's UI event system (UnityEngine.EventSystems): EventSystem.current, pointer data, handler interfaces.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook() { StandIn.OnReset += () => s_Enabled.Clear(); }

		// The most recently enabled EventSystem that is still enabled; null when none is (e.g. the game disabled it to lock input).
		public static EventSystem current { get { return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null; } }

		// Nothing in the game or the host selects a UI object.
		public GameObject currentSelectedGameObject { get { return null; } }

		protected virtual void OnEnable() { s_Enabled.Remove(this); s_Enabled.Add(this); }
		protected virtual void OnDisable() { s_Enabled.Remove(this); }
	}

	// What the host passes to a control's OnPointerClick (null will do too).
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position { get; set; }
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
