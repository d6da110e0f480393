// Stand-in for the Unity engine's asset types (UnityEngine ScriptableObject, Sprite, AnimationClip, AudioClip, Material, Shader, Font, Mesh): blank placeholders holding only what the scripts read and write.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		// A new or loaded ScriptableObject gets Awake and OnEnable, as in Unity.
		internal static void Register(ScriptableObject so)
		{
			StandIn.s_ScriptableObjects.Add(so);
			StandIn.Send(so, "Awake");
			StandIn.Send(so, "OnEnable");
		}
	}

	// A placeholder sprite shows the whole of its (blank) texture.
	public sealed class Sprite : Object
	{
		internal Texture2D m_Texture;
		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return (object)m_Texture != null ? new Rect(0f, 0f, m_Texture.width, m_Texture.height) : new Rect(0f, 0f, 1f, 1f); } }
	}

	public sealed class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];

		// Events are kept in time order, as Unity does.
		public void AddEvent(AnimationEvent evt)
		{
			List<AnimationEvent> list = new List<AnimationEvent>(events) { evt };
			list.Sort((a, b) => a.time.CompareTo(b.time));
			events = list.ToArray();
		}

		// A placeholder clip has no curves, so sampling it leaves the object as it is.
		public void SampleAnimation(GameObject go, float time) { }
	}

	public sealed class AudioClip : Object
	{
		public float length;
	}

	public sealed class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public sealed class Font : Object { }

	// A material keeps the shader properties set on it (floats, colours, vectors, texture offsets) as 4-vectors by name.
	public class Material : Object
	{
		public Shader shader;
		[SerializeField] List<string> m_PropertyNames = new List<string>();
		[SerializeField] List<Vector4> m_PropertyValues = new List<Vector4>();

		internal Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_PropertyNames.AddRange(source.m_PropertyNames);
			m_PropertyValues.AddRange(source.m_PropertyValues);
		}

		void Set(string property, Vector4 value)
		{
			int i = m_PropertyNames.IndexOf(property);
			if (i < 0) { m_PropertyNames.Add(property); m_PropertyValues.Add(value); }
			else m_PropertyValues[i] = value;
		}

		Vector4 Get(string property, Vector4 fallback)
		{
			int i = m_PropertyNames.IndexOf(property);
			return i < 0 ? fallback : m_PropertyValues[i];
		}

		public void SetFloat(string property, float value) { Set(property, new Vector4(value, 0f, 0f, 0f)); }
		public float GetFloat(string property) { return Get(property, new Vector4(0f, 0f, 0f, 0f)).x; }
		public void SetVector(string property, Vector4 value) { Set(property, value); }

		public Color color
		{
			get { Vector4 v = Get("_Color", new Vector4(1f, 1f, 1f, 1f)); return new Color(v.x, v.y, v.z, v.w); }
			set { Set("_Color", new Vector4(value.r, value.g, value.b, value.a)); }
		}

		// Unity keeps a texture's scale and offset in "<name>_ST" (scale in xy, offset in zw).
		public void SetTextureOffset(string property, Vector2 offset)
		{
			Vector4 st = Get(property + "_ST", new Vector4(1f, 1f, 0f, 0f));
			Set(property + "_ST", new Vector4(st.x, st.y, offset.x, offset.y));
		}
	}

	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public int[] triangles = new int[0];

		// The box around the vertices.
		public Bounds bounds
		{
			get
			{
				if (vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
				Vector3 min = vertices[0], max = vertices[0];
				foreach (Vector3 v in vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Each vertex normal is the normalized sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
				Vector3 face = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			normals = n;
		}

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			triangles = new int[0];
		}
	}
}
