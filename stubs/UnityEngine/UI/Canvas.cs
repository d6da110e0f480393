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
	}

	// Headless: nothing is drawn, so the alpha is not kept.
	public sealed class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha) { }
	}
}

namespace UnityEngine.UI
{
	public class LayoutElement : UnityEngine.EventSystems.UIBehaviour
	{
		public float minHeight = -1f;
	}
}
