// Stand-in for the Unity engine's Resources and JsonUtility (UnityEngine): ScriptableObjects from JSON, prefabs the host registers, blank placeholder art, text assets; an object's fields from JSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	// What Load(path, type) gives, looked up under StandIn.ResourcesPath:
	// - a prefab registered with StandIn.RegisterPrefab(path, ...): its template GameObject (or the template's component when a
	//   Component type is asked for). The template is an asset: it gets no messages; Instantiate clones it into the scene.
	// - <path>.json holding a ScriptableObject: {"$type": "Namespace.Class", "m_Field": ...}. "$type" may be left out when the
	//   caller asks for the ScriptableObject type. Fields are set by name (public and [SerializeField] ones, base classes too,
	//   [FormerlySerializedAs] names too); enums by name or number; [Serializable] classes and Unity structs as objects
	//   ({"x":1,"y":2}); arrays and Lists as arrays; a field of an Object type holds the asset's path and is loaded with Load.
	// - TextAsset: the text of <path>.json/.csv (a .json without "$type" is a TextAsset, as in Unity).
	// - Sprite, Texture2D, AudioClip, AnimationClip, Material, ...: a blank placeholder named after the file, when a file
	//   <path>.<any extension> exists.
	// Otherwise null. Loaded assets are cached by path: the same path gives the same object until UnloadAsset.
	public sealed class Resources
	{
		static readonly Dictionary<string, List<Object>> s_Cache = new Dictionary<string, List<Object>>(StringComparer.OrdinalIgnoreCase);
		static readonly string[] s_TextExtensions = { ".json", ".csv" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			Type type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			if (s_Cache.TryGetValue(path, out List<Object> cached))
				foreach (Object o in cached)
				{
					if (o == null) continue;
					if (type.IsInstanceOfType(o)) return o;
					if (o is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
				}
			Object asset = Create(path, type);
			if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
			return asset;
		}

		public static ResourceRequest LoadAsync(string path, Type type)
		{
			return new ResourceRequest { m_Asset = Load(path, type), m_IsDone = true };
		}

		// The asset is forgotten: the next Load of its path makes a new one.
		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is GameObject || assetToUnload is Component)
			{
				Debug.LogError("UnloadAsset may only be used on individual assets and can not be used on GameObject's / Components / AssetBundles or GameManagers");
				return;
			}
			Forget(assetToUnload);
		}

		internal static void Forget(Object asset)
		{
			foreach (List<Object> list in s_Cache.Values) list.RemoveAll(o => ReferenceEquals(o, asset));
		}

		internal static void Clear()
		{
			foreach (List<Object> list in s_Cache.Values)
				foreach (Object o in list) if (o is GameObject g) StandIn.DestroyNow(g);
			s_Cache.Clear();
		}

		static void Remember(string path, Object asset)
		{
			if (!s_Cache.TryGetValue(path, out List<Object> list)) s_Cache[path] = list = new List<Object>();
			list.Add(asset);
		}

		static Object Create(string path, Type type)
		{
			string file = Path.Combine(StandIn.ResourcesPath, path);
			string name = Path.GetFileName(path);
			if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && StandIn.s_Prefabs.TryGetValue(path, out Func<GameObject> builder))
			{
				GameObject template = StandIn.BuildPrefab(builder);
				Remember(path, template);
				return template;
			}
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) return null;

			if ((type == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(type)) && File.Exists(file + ".json"))
			{
				ScriptableObject so = LoadScriptableObject(path, file + ".json", type);
				if (so != null || type != typeof(Object)) return so;
			}

			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in s_TextExtensions)
					if (File.Exists(file + ext))
					{
						TextAsset text = new TextAsset(File.ReadAllText(file + ext)) { name = name };
						Remember(path, text);
						return text;
					}

			string dir = Path.GetDirectoryName(file);
			string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(file) + ".*") : new string[0];
			if (files.Length == 0) return null;
			Type made = type == typeof(Object) || type == typeof(Texture) ? typeof(Texture2D) : type;
			if (made.IsAbstract || typeof(ScriptableObject).IsAssignableFrom(made) || typeof(Component).IsAssignableFrom(made) || made == typeof(GameObject)) return null;
			Object blank = (Object)SerializedData.New(made);
			blank.name = name;
			if (blank is Texture2D texture) ReadImageSize(files[0], texture);
			if (blank is Sprite sprite) sprite.m_Texture = Load(path, typeof(Texture2D)) as Texture2D;
			Remember(path, blank);
			return blank;
		}

		// A placeholder texture has the size written in its PNG header (1x1 for other files).
		static void ReadImageSize(string file, Texture2D texture)
		{
			byte[] head = new byte[24];
			using (FileStream f = File.OpenRead(file)) if (f.Read(head, 0, 24) < 24 || head[1] != 'P' || head[2] != 'N' || head[3] != 'G') return;
			texture.m_Width = (head[16] << 24) | (head[17] << 16) | (head[18] << 8) | head[19];
			texture.m_Height = (head[20] << 24) | (head[21] << 16) | (head[22] << 8) | head[23];
		}

		// ---- ScriptableObjects from JSON ----
		static ScriptableObject LoadScriptableObject(string path, string file, Type requested)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			JsonElement root = doc.RootElement;
			Type type = requested;
			if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out JsonElement typeName))
			{
				type = FindType(typeName.GetString());
				if (type == null) { Debug.LogError("Resources.Load: unknown type '" + typeName.GetString() + "' in " + file); return null; }
			}
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract || !requested.IsAssignableFrom(type)) return null;
			ScriptableObject so = (ScriptableObject)SerializedData.New(type);
			so.name = Path.GetFileName(path);
			Remember(path, so);
			SerializedData.FillDefaults(so, 0);
			ReadFields(so, root, 0);
			ScriptableObject.Register(so);
			return so;
		}

		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		static Type FindType(string name)
		{
			if (name == null) return null;
			if (s_Types.TryGetValue(name, out Type found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				found = a.GetType(name);
				if (found != null) break;
			}
			if (found == null)
				foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type[] types;
					try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, t => t != null); }
					found = Array.Find(types, t => t.Name == name);
					if (found != null) break;
				}
			return s_Types[name] = found;
		}

		internal static void ReadFields(object target, JsonElement obj, int depth)
		{
			if (obj.ValueKind != JsonValueKind.Object) return;
			FieldInfo[] fields = SerializedData.Fields(target.GetType());
			foreach (JsonProperty p in obj.EnumerateObject())
			{
				if (p.Name == "$type") continue;
				FieldInfo f = Array.Find(fields, x => x.Name == p.Name)
					?? Array.Find(fields, x => Array.Exists((Serialization.FormerlySerializedAsAttribute[])x.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false), a => a.oldName == p.Name))
					?? Array.Find(fields, x => string.Equals(x.Name, p.Name, StringComparison.OrdinalIgnoreCase));
				if (f != null) f.SetValue(target, ReadValue(p.Value, f.FieldType, depth));
				else if (StandIn.IsStandInType(target.GetType()) && target.GetType().GetProperty(p.Name) is PropertyInfo prop && prop.CanWrite)
					prop.SetValue(target, ReadValue(p.Value, prop.PropertyType, depth));
				else Debug.LogWarning("Resources.Load: " + target.GetType().Name + " has no serialized field '" + p.Name + "'");
			}
		}

		static object ReadValue(JsonElement e, Type t, int depth)
		{
			if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (t.IsEnum)
				return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, e.GetInt64()) : Enum.Parse(t, e.GetString(), true);
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.Number ? e.GetDouble() != 0 : e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.GetBoolean();
			if (t.IsPrimitive)
			{
				if (t == typeof(char)) return e.GetString()[0];
				double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
				return Convert.ChangeType(d, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			if (typeof(Object).IsAssignableFrom(t)) return e.ValueKind == JsonValueKind.String ? Load(e.GetString(), t) : null;
			Type element = SerializedData.ElementType(t);
			if (element != null)
			{
				List<object> items = new List<object>();
				if (e.ValueKind == JsonValueKind.Array) foreach (JsonElement x in e.EnumerateArray()) items.Add(ReadValue(x, element, depth));
				if (t.IsArray)
				{
					Array a = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				}
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object x in items) list.Add(x);
				return list;
			}
			object value = SerializedData.New(t);
			if (depth < 10)
			{
				SerializedData.FillDefaults(value, depth + 1);
				ReadFields(value, e, depth + 1);
			}
			return value;
		}
	}

	// An object's serialized fields from JSON, read as Resources reads a ScriptableObject's (the host reads a prefab's data with it)
	public static class JsonUtility
	{
		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
			Resources.ReadFields(objectToOverwrite, doc.RootElement, 0);
		}
	}

	public class TextAsset : Object
	{
		readonly string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; }
		public string text { get { return m_Text; } }
		public override string ToString() { return m_Text; }
	}
}
