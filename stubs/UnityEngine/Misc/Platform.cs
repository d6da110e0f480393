// Stand-in for the Unity engine's device and platform services (UnityEngine Handheld, FullScreenMovieControlMode, AndroidJavaClass, AndroidJavaObject, LightmapSettings, LightmapData, GUI): there is no device, no Java and no screen to draw on: what the game asks of them is recorded.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	public static class Handheld
	{
		static readonly List<string> s_Recorded = new List<string>();

		/// <summary>Stand-in only: the movies played since the start (or the last StandIn.Reset), oldest first.</summary>
		public static IReadOnlyList<string> Recorded { get { return s_Recorded; } }

		// Unity blocks until the movie ends; here there is no screen, so the movie is recorded, logged and over at once.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			s_Recorded.Add(path);
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
			return true;
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook() { StandIn.OnReset += () => s_Recorded.Clear(); }
	}

	// There is no Java VM: objects are made, each call is recorded and logged, and reaches nothing: it gives the type's
	// default. The device's permissions (the game's plug-in calls Has<Kind>Permissions, Request<Kind>Permissions) are the
	// one state kept: a request shows the system's dialog, where the player allows it, and the game gets the focus back
	// (OnApplicationFocus) at the next frame.
	public class AndroidJavaObject : System.IDisposable
	{
		static readonly List<string> s_Recorded = new List<string>();
		static readonly HashSet<string> s_Granted = new HashSet<string>();
		static bool s_DialogShown;
		readonly string m_ClassName;

		/// <summary>Stand-in only: the calls made since the start (or the last StandIn.Reset), oldest first: "Class.method(args)".</summary>
		public static IReadOnlyList<string> Recorded { get { return s_Recorded; } }

		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		/// <summary>
		/// Unlike the calls, reading a static field is neither recorded nor logged.
		/// </summary>
		public T GetStatic<T>(string fieldName) { return default(T); }
		// the Java reference released: recorded and logged as a call
		public void Dispose() { Answer<object>("Dispose", new object[0]); }

		T Answer<T>(string methodName, object[] args)
		{
			List<string> shown = new List<string>();
			foreach (object arg in args) shown.Add(arg is byte[] bytes ? "byte[" + bytes.Length + "]" : arg is string text ? "\"" + text + "\"" : arg == null ? "null" : arg.ToString());
			string call = m_ClassName + "." + methodName + "(" + string.Join(", ", shown) + ")";
			s_Recorded.Add(call);
			Debug.Log("AndroidJavaObject: " + call);
			if (!methodName.EndsWith("Permissions")) return default(T);
			if (methodName.StartsWith("Request"))
			{
				s_Granted.Add(methodName.Substring("Request".Length));
				s_DialogShown = true;
			}
			// A request grants its kind: after RequestXPermissions, HasXPermissions gives true.
			// All other methods give the default.
			return methodName.StartsWith("Has") && s_Granted.Contains(methodName.Substring("Has".Length)) ? (T)(object)true : default(T);
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook()
		{
			StandIn.BeforeUpdate += () =>
			{
				// Several requests in one frame still send only one OnApplicationFocus.
				if (!s_DialogShown) return;
				s_DialogShown = false;
				StandIn.SendMessageToAll("OnApplicationFocus", true);
			};
			StandIn.OnReset += () => { s_Recorded.Clear(); s_Granted.Clear(); s_DialogShown = false; };
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	public sealed class LightmapData
	{
		public Texture2D lightmapFar;
		public Texture2D lightmapNear;
	}

	public static class LightmapSettings
	{
		static LightmapData[] s_Lightmaps = new LightmapData[0];
		public static LightmapData[] lightmaps { get { return s_Lightmaps; } set { s_Lightmaps = value ?? new LightmapData[0]; } }

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook() { StandIn.OnReset += () => s_Lightmaps = new LightmapData[0]; }
	}

	// Immediate-mode GUI draws nothing. Each frame, after LateUpdate, the components' OnGUI runs once; a button answers
	// true in the pass after the host pressed its label (GUI.Press).
	public static class GUI
	{
		public static Color color = Color.white;
		static string s_Pressed;
		static List<string> s_Drawn = new List<string>(), s_Shown = new List<string>();

		/// <summary>Stand-in only: the labels of the buttons the last OnGUI pass drew.</summary>
		public static IReadOnlyList<string> Shown { get { return s_Shown; } }

		/// <summary>Stand-in only: a tap on the button of that label, read by the next OnGUI pass.</summary>
		public static void Press(string label) { s_Pressed = label; }

		public static bool Button(Rect position, string text)
		{
			s_Drawn.Add(text);
			// Every button drawn with the pressed label in this pass answers true, because the
			// press is cleared only after the pass.
			return text == s_Pressed;
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook()
		{
			StandIn.AfterLateUpdate += () =>
			{
				s_Drawn.Clear();
				foreach (Component c in StandIn.s_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed && c.m_Started && StandIn.IsEnabled(c) && c.m_GameObject.activeInHierarchy) StandIn.Send(c, "OnGUI");
				// A press lasts one pass. The swap leaves this pass's labels in Shown and reuses
				// the old list.
				s_Pressed = null;
				(s_Shown, s_Drawn) = (s_Drawn, s_Shown);
			};
			StandIn.OnReset += () => { s_Pressed = null; s_Drawn.Clear(); s_Shown.Clear(); color = Color.white; };
		}
	}
}
