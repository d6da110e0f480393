// Stand-in for the Unity engine's serializer (UnityEngine): which fields are serialized, the defaults it gives them, and the deep copy Instantiate makes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class SerializedData
	{
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
				|| t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(GameObject);
		}

		// Unity's rule: public or [SerializeField], not static/const/readonly/[NonSerialized], of a serializable type.
		// Stand-in engine types keep their whole state in fields, so all their fields of serializable types count.
		internal static FieldInfo[] Fields(Type type)
		{
			if (s_Fields.TryGetValue(type, out FieldInfo[] found)) return found;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					bool standIn = StandIn.IsStandInType(t);
					if (!standIn && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
					if (IsSerializableType(f.FieldType)) list.Add(f);
				}
			return s_Fields[type] = list.ToArray();
		}

		internal static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 ? t.GetElementType() : null;
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		internal static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer || t.IsGenericTypeDefinition) return false;
			Type e = ElementType(t);
			if (e != null) return ElementType(e) == null && IsSerializableType(e);
			if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;
			if (t.IsAbstract) return false;
#pragma warning disable SYSLIB0050 // the [Serializable] flag is what Unity reads
			return StandIn.IsStandInType(t) || (t.Attributes & TypeAttributes.Serializable) != 0;
#pragma warning restore SYSLIB0050
		}

		internal static object New(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// What Unity's serializer leaves in a freshly serialized object: no null strings, lists, arrays or [Serializable] class fields.
		internal static void FillDefaults(object obj, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				if (StandIn.IsStandInType(f.DeclaringType)) continue;
				Type t = f.FieldType;
				if (typeof(Object).IsAssignableFrom(t)) continue;
				object v = f.GetValue(obj);
				if (v == null)
				{
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (ElementType(t) != null) v = Activator.CreateInstance(t);
					else if (!t.IsValueType && depth < 7) v = New(t);
					else continue;
					f.SetValue(obj, v);
				}
				if (!t.IsValueType && t != typeof(string) && ElementType(t) == null) FillDefaults(v, depth + 1);
			}
		}

		// Deep copy of src's serialized fields into dst; references to Objects found in map are replaced by their clones.
		internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string) return v;
			if (v is Object o) return map != null && map.TryGetValue(o, out Object clone) ? clone : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum) return v;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (v is IList list && ElementType(t) != null)
			{
				IList nl = (IList)Activator.CreateInstance(t);
				foreach (object x in list) nl.Add(CopyValue(x, map, depth));
				return nl;
			}
			if (depth >= 10) return t.IsValueType ? v : null;
			object n = t.IsValueType ? v : New(t);   // a boxed struct is already a copy: only its references need copying
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}

	// Instantiate: clones a GameObject tree (or an asset) as Unity does.
	internal static class StandInClone
	{
		internal static Object Clone(Object original, bool hasPose, Vector3 position, Quaternion rotation)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
			if ((object)srcGo == null) return CloneAsset(original);

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			Transform st = srcGo.transform;
			Vector3 wp = st.position, ws = st.lossyScale;
			Quaternion wr = st.rotation;
			GameObject clone;
			StandIn.BeginDefer();
			try
			{
				clone = CloneTree(srcGo, null, map, sources);
				clone.name = srcGo.name + "(Clone)";
				foreach (Component c in sources) SerializedData.CopyFields(c, map[c], map, 0);
				Transform ct = clone.transform;
				if (hasPose) { ct.position = position; ct.rotation = rotation; }
				else if ((object)st.m_Parent != null)
				{
					ct.rotation = wr;
					ct.position = wp;
					ct.SetLossyScale(ws);
				}
			}
			finally { StandIn.EndDefer(); }
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parentClone, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			map[src] = go;
			Transform t = src.transform.GetType() == typeof(Transform) ? go.transform : (Transform)go.AddComponent(src.transform.GetType());
			map[src.transform] = t;
			sources.Add(src.transform);
			t.m_LocalPosition = src.transform.m_LocalPosition;
			t.m_LocalRotation = src.transform.m_LocalRotation;
			t.m_LocalScale = src.transform.m_LocalScale;
			if ((object)parentClone != null) { t.m_Parent = parentClone; parentClone.m_Children.Add(t); }
			foreach (Component c in src.m_Components.ToArray())
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = go.AddComponentRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
				StandIn.ComponentAdded(nc);
				map[c] = nc;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.m_Children.ToArray()) CloneTree(child.m_GameObject, t, map, sources);
			return go;
		}

		static Object CloneAsset(Object original)
		{
			Object n = (Object)SerializedData.New(original.GetType());
			SerializedData.CopyFields(original, n, null, 0);
			n.name = original.name + "(Clone)";
			if (n is ScriptableObject so) ScriptableObject.Register(so);
			return n;
		}
	}
}
