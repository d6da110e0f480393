/*
 * Shows one of three images per slot: marking hides all three and enables the chosen one, and
 * marking a state already shown does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoyaleCollectibleItemSlot : MonoBehaviour {

	public Image m_Empty;
	public Image m_Player;
	public Image m_Monster;

	internal void MarkPlayer() {
		Mark(m_Player);
	}

	internal void MarkMonster() {
		Mark(m_Monster);
	}

	private void Mark(Image image) {
		if(image.enabled) return;

		Clear();
		Show(image);
	}

	private void Show(Image image) {
		image.enabled = true;
	}

	private void Clear() {
		m_Empty.enabled = false;
		m_Player.enabled = false;
		m_Monster.enabled = false;
	}
}
