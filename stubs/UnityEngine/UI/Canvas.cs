// Stand-in for the Unity engine's canvas components (UnityEngine Canvas, CanvasGroup, CanvasRenderer; UnityEngine.UI LayoutElement): state only.
namespace UnityEngine
{
	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public Camera worldCamera;
	}

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool ignoreParentGroups;
	}

	// The alpha the UI system draws an element with (times Graphic.color's).
	public sealed class CanvasRenderer : Component
	{
		float m_Alpha = 1f;
		public void SetAlpha(float alpha) { m_Alpha = alpha; }
		public float GetAlpha() { return m_Alpha; }
	}
}

namespace UnityEngine.UI
{
	public class LayoutElement : UnityEngine.EventSystems.UIBehaviour
	{
		public float minWidth = -1f;
		public float minHeight = -1f;
	}
}
