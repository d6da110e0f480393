// Stand-in for the Unity engine's UI graphics (UnityEngine.UI Graphic, Text, Image, RawImage, Shadow, Outline): they hold what they would draw.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual void SetNativeSize() { }

		// Sizes this graphic's RectTransform to a picture's pixel size.
		internal void SetSize(float width, float height)
		{
			RectTransform rt = rectTransform;
			if (rt == null) return;
			rt.anchorMax = rt.anchorMin;
			rt.sizeDelta = new Vector2(width, height);
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

		public override void SetNativeSize()
		{
			if (sprite != null) SetSize(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;

		public override void SetNativeSize()
		{
			if (texture != null) SetSize(texture.width, texture.height);
		}
	}

	public class Shadow : UIBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow { }
}
