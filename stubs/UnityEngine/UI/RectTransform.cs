// Stand-in for the Unity engine's RectTransform (UnityEngine): a Transform with anchors, pivot and size; rect and anchoredPosition follow Unity's layout rule.
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		// Size = sizeDelta plus the part of the parent's rect spanned by the anchors; the rect is placed around the pivot.
		// A root canvas covers the screen, as Unity makes it; another RectTransform without a RectTransform parent spans the screen's rect.
		public Rect rect
		{
			get
			{
				float w, h;
				if (!(parent is RectTransform) && GetComponent<Canvas>() != null) { w = Screen.width; h = Screen.height; }
				else
				{
					Rect pr = ParentRect();
					w = sizeDelta.x + (anchorMax.x - anchorMin.x) * pr.width;
					h = sizeDelta.y + (anchorMax.y - anchorMin.y) * pr.height;
				}
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		Rect ParentRect()
		{
			RectTransform p = parent as RectTransform;
			return p != null ? p.rect : new Rect(0f, 0f, Screen.width, Screen.height);
		}

		// The point in the parent's local space that anchoredPosition is measured from.
		Vector2 AnchorReference()
		{
			if (!(parent is RectTransform)) return new Vector2(0f, 0f);
			Rect pr = ParentRect();
			float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
			float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
			return new Vector2(pr.x + pr.width * ax, pr.y + pr.height * ay);
		}

		public Vector2 anchoredPosition
		{
			get { Vector3 p = localPosition; Vector2 r = AnchorReference(); return new Vector2(p.x - r.x, p.y - r.y); }
			set { Vector3 p = localPosition; Vector2 r = AnchorReference(); localPosition = new Vector3(r.x + value.x, r.y + value.y, p.z); }
		}
	}
}
