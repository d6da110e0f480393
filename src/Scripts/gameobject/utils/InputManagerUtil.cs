/*
 * Static input helpers: detect a finished touch tap, switch the current UI event system off or on
 * to block input, and report its state. The component's Update turns the Escape key into a
 * back-button UI event unless the rate-me screen is shown.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UISystem;
using Messaging;
using Messaging.EventSystem;

public class InputManagerUtil : MonoBehaviour {

	#region public fields

	public static UnityEngine.EventSystems.EventSystem m_CurrentEventSystem;

	#endregion public fields

	private void Awake() {
	}

	public static bool TapHappened(){
		bool hasTap;
		hasTap = false;

		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended && Input.touches[0].tapCount > 0){
				hasTap = true;
		}
		return hasTap;
	}

	public static void LockTouchInput(){
		LockInput(true);
	}

	public static void UnlockTouchInput(){
		LockInput(false);
	}

	/// <summary>
	/// Caches EventSystem.current when there is one and otherwise falls back to the last cached
	/// system.
	/// </summary>
	private static void LockInput(bool locked){
		if(UnityEngine.EventSystems.EventSystem.current != null){
			m_CurrentEventSystem = UnityEngine.EventSystems.EventSystem.current;
		}

		if (m_CurrentEventSystem != null){
			m_CurrentEventSystem.enabled = !locked;
		}
	}

	/// <summary>
	/// Returns true while input is unlocked; with no cached event system it returns false, the same
	/// as when locked.
	/// </summary>
	public static bool CurrentInputLockStatus(){
		if (m_CurrentEventSystem != null){
			return m_CurrentEventSystem.enabled;
		}
		else{
			return false;
		}
	}

	private void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)) {
			if(UIManager.Instance != null){
				if(!UIManager.Instance.IsRateMeScreen()){
					MessagingManager.Instance.DispatchEvent(DefaultChannels.UI_EVENTS, UICameraEvent.ON_BACK_BUTTON_PRESSED, null);
				}
			}
		}
	}
}
