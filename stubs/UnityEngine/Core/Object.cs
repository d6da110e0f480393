// Stand-in for the Unity engine's Object (UnityEngine.Object): identity, the "destroyed object == null" rule, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextInstanceID;
		internal readonly int m_InstanceID = ++s_NextInstanceID;
		internal bool m_Destroyed;
		internal string m_Name = "";

		// A component's name is its GameObject's name, as in Unity.
		public string name
		{
			get { return this is Component c && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set
			{
				if (this is Component c && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value;
				else m_Name = value;
			}
		}

		public int GetInstanceID() { return m_InstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && m_Destroyed; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// ---- Instantiate ----
		public static Object Instantiate(Object original) { return StandInClone.Clone(original, false, default, default); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return StandInClone.Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }

		// ---- Destroy: at the end of the current frame (or after t seconds of game time) ----
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { StandIn.ScheduleDestroy(obj, t); }

		// Marks the object's root GameObject (and so its whole tree) to survive scene loads.
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// A non-root object is skipped silently here, while Unity logs a warning for it.
			if (IsNull(go) || (object)go.transform.m_Parent != null) return;   // as in Unity, only a root object is kept
			go.m_DontDestroyOnLoad = true;
		}

		// ---- Find: components on active scene objects (disabled behaviours included), active GameObjects, live ScriptableObjects ----
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject))
			{
				foreach (GameObject go in StandIn.s_GameObjects) if (!go.m_Destroyed && go.activeInHierarchy) found.Add(go);
			}
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
			{
				foreach (ScriptableObject so in StandIn.s_ScriptableObjects) if (type.IsInstanceOfType(so)) found.Add(so);
			}
			else
			{
				foreach (Component c in StandIn.s_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c) && c.m_GameObject.activeInHierarchy) found.Add(c);
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}
}
