// Stand-in for the Unity engine's GameObject (UnityEngine): headless, runs the game's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A headless game object keeps a component list whose first entry is its Transform, walks
	/// parent and child Transforms for activity checks, component searches and path lookups, and
	/// reports its creation, added components and changes in activity to StandIn. Messages by name
	/// reach its components only while it is active in the hierarchy and not part of a prefab
	/// template.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_Template;          // part of a prefab asset: not in a scene, gets no messages
		internal bool m_DontDestroyOnLoad;
		internal string m_Tag = "Untagged";

		/// <summary>
		/// In this stub, layer takes any int; Unity's layer property accepts only 0 to 31 and logs
		/// an error otherwise.
		/// </summary>
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			m_Name = name;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			StandIn.GameObjectCreated(this);
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; (object)t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (!m_Destroyed && was != activeInHierarchy) StandIn.ActiveChanged(this, !was);
		}

		/// <summary>
		/// In this stub, any string is stored as the tag and CompareTag is a plain string
		/// comparison; Unity throws when a tag that is not defined in the Tag Manager is set.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		// ---- components ----
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + componentType);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (m_Transform.GetType() == componentType) return null;
				return ReplaceTransform(componentType);
			}
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			Component c = AddComponentRaw(componentType);
			SerializedData.FillDefaults(c, 0);
			StandIn.ComponentAdded(c);
			return c;
		}

		internal Component AddComponentRaw(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			return c;
		}

		// A RectTransform (or other Transform subclass) takes the place of the Transform, keeping its place in the hierarchy.
		Transform ReplaceTransform(Type type)
		{
			Transform old = m_Transform;
			Transform t = (Transform)Activator.CreateInstance(type, true);
			t.m_GameObject = this;
			t.m_LocalPosition = old.m_LocalPosition;
			t.m_LocalRotation = old.m_LocalRotation;
			t.m_LocalScale = old.m_LocalScale;
			t.m_Parent = old.m_Parent;
			if ((object)t.m_Parent != null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
			t.m_Children.AddRange(old.m_Children);
			foreach (Transform child in t.m_Children) child.m_Parent = t;
			old.m_Children.Clear();
			old.m_Destroyed = true;
			m_Components[0] = t;
			m_Transform = t;
			StandIn.ComponentAdded(t);
			return t;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			GetComponents(found);
			return found.ToArray();
		}

		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (Component c in m_Components) if (!c.m_Destroyed && c is T t) results.Add(t);
		}

		// Self first, then the children depth first; objects inactive in the hierarchy only with includeInactive.
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			if (includeInactive || activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_Transform.m_Children)
			{
				Component c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> found)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in m_Transform.m_Children) child.m_GameObject.CollectInChildren(type, includeInactive, found);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c); }

		public Component GetComponentInParent(Type type, bool includeInactive = false)
		{
			for (Transform t = m_Transform; (object)t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
				Component c = t.m_GameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		public T GetComponentInParent<T>(bool includeInactive = false) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }

		// ---- Unity 4 shortcuts ----
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public void SampleAnimation(AnimationClip clip, float time) { clip.SampleAnimation(this, time); }

		// ---- messages by name: every component of this object (disabled ones too); nothing is sent to an inactive object ----
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy && !m_Template)
				foreach (Component c in m_Components.ToArray())
					if (!c.m_Destroyed && StandIn.Send(c, methodName, value, true)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		// ---- finding scene objects (active ones only) ----
		// A name with '/' is a path through the hierarchy ("/Root/Child" anchors at a root object).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			bool rooted = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in StandIn.s_GameObjects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				Transform t = go.m_Transform;
				int i = parts.Length - 1;
				while (i >= 0 && (object)t != null && t.m_GameObject.m_Name == parts[i]) { t = t.m_Parent; i--; }
				if (i < 0 && (!rooted || (object)t == null)) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in StandIn.s_GameObjects) if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}
}
