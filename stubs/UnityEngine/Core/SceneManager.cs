// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement): scenes are builders the host registers with StandIn.RegisterScene.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_Name;
		public string name { get { return m_Name ?? ""; } }
	}

	// LoadSceneAsync loads at the start of the next StandIn.Frame (before the BeforeUpdate hooks), as Unity
	// loads a scene in the next frame: every object that is not DontDestroyOnLoad (nor under one) is destroyed, the scene's
	// builder runs with Awake/OnEnable held until it returns, then the AsyncOperation is done. The new objects get Start and
	// Update in that same frame. A scene name that was not registered is logged as an error and nothing is loaded.
	public static class SceneManager
	{
		static Scene s_Active;
		static readonly List<KeyValuePair<string, AsyncOperation>> s_Pending = new List<KeyValuePair<string, AsyncOperation>>();

		public static Scene GetActiveScene() { return s_Active; }

		public static AsyncOperation LoadSceneAsync(string sceneName) { return Queue(sceneName); }

		static AsyncOperation Queue(string name)
		{
			if (name == null || !StandIn.s_Scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return null;
			}
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			return op;
		}

		internal static void RunPendingLoad()
		{
			while (s_Pending.Count > 0)
			{
				KeyValuePair<string, AsyncOperation> p = s_Pending[0];
				s_Pending.RemoveAt(0);
				Load(p.Key);
				p.Value.m_IsDone = true;
			}
		}

		static void Load(string name)
		{
			foreach (GameObject go in StandIn.s_GameObjects.ToArray())
				if (!go.m_Destroyed && (object)go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) StandIn.DestroyNow(go);
			s_Active = new Scene { m_Name = name };
			StandIn.BeginDefer();
			try { StandIn.s_Scenes[name](); }
			catch (Exception e) { Debug.LogException(e); }
			finally { StandIn.EndDefer(); }
		}

		internal static void ResetState()
		{
			s_Active = default;
			s_Pending.Clear();
		}
	}
}
