// Stand-in for the Unity engine's Camera (UnityEngine): headless; projects points with the camera's transform as Unity does, draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize = 5f;
		public int cullingMask = -1;
		public RenderTexture targetTexture;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f; // < 0: follows the pixel size

		// Normalized viewport rectangle on the screen.
		public Rect rect { get { return m_Rect; } set { m_Rect = value; } }
		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width;
				float h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(m_Rect.x * w, m_Rect.y * h, m_Rect.width * w, m_Rect.height * h);
			}
		}
		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_Aspect = value; }
		}

		// The first enabled camera tagged "MainCamera" on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.CompareTag("MainCamera")) return c;
				return null;
			}
		}

		// Enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				return list.ToArray();
			}
		}

		// Headless: there is nothing to draw.
		public void Render() { }

		// World to camera space (Unity's camera looks down its local +z; scale is ignored). Here +z is in front.
		Vector3 ToLocal(Vector3 world) => Quaternion.Inverse(transform.rotation) * (world - transform.position);
		Vector3 ToWorld(Vector3 local) => transform.position + transform.rotation * local;

		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		Vector2 HalfView()
		{
			float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Vector2(h * aspect, h);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = ToLocal(position);
			Vector2 half = HalfView();
			if (orthographic)
				return new Vector3(0.5f + 0.5f * p.x / half.x, 0.5f + 0.5f * p.y / half.y, p.z);
			return new Vector3(0.5f + 0.5f * p.x / (p.z * half.x), 0.5f + 0.5f * p.y / (p.z * half.y), p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 half = HalfView();
			float sx = (position.x - 0.5f) * 2f * half.x, sy = (position.y - 0.5f) * 2f * half.y;
			if (!orthographic) { sx *= position.z; sy *= position.z; }
			return ToWorld(new Vector3(sx, sy, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		// The ray starts on the near plane; a perspective ray points away from the camera's position.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 origin = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 dir = orthographic ? transform.forward : origin - transform.position;
			return new Ray(origin, dir);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));
	}
}
