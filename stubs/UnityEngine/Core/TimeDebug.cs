// Stand-in for the Unity engine's Time and Debug (UnityEngine): time advanced by StandIn.Frame; Debug.Log* written to the console.
using System;

namespace UnityEngine
{
	public class Time
	{
		static float s_TimeScale = 1f;
		static float s_DeltaTime, s_Time, s_UnscaledDeltaTime, s_UnscaledTime;
		internal static bool s_InFixedUpdate;

		// During FixedUpdate deltaTime is fixedDeltaTime, as in Unity.
		public static float deltaTime { get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; } }
		public static float time { get { return s_Time; } }
		public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
		// The stand-in's real time is the sum of the frames' unscaled deltas, so runs are deterministic.
		public static float realtimeSinceStartup { get { return s_UnscaledTime; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get; internal set; }
		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static void Advance(float unscaled)
		{
			s_UnscaledDeltaTime = unscaled;
			s_UnscaledTime += unscaled;
			s_DeltaTime = unscaled * s_TimeScale;
			s_Time += s_DeltaTime;
		}

		internal static void ResetState()
		{
			s_TimeScale = 1f;
			s_DeltaTime = s_Time = s_UnscaledDeltaTime = s_UnscaledTime = 0f;
			s_InFixedUpdate = false;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}

	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public class Debug
	{
		internal static void Write(LogType type, string message, string stackTrace = "")
		{
			string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
			Console.WriteLine(prefix + message + (type == LogType.Exception && stackTrace.Length > 0 ? "\n" + stackTrace : ""));
			Application.RaiseLog(message, stackTrace, type);
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }

		public static void Log(object message) { Write(LogType.Log, Text(message)); }
		public static void Log(object message, Object context) { Write(LogType.Log, Text(message)); }
		public static void LogWarning(object message) { Write(LogType.Warning, Text(message)); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, Text(message)); }
		public static void LogError(object message) { Write(LogType.Error, Text(message)); }
		public static void LogError(object message, Object context) { Write(LogType.Error, Text(message)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }

		// Lines are drawn in the Editor's Scene view only and Break pauses the Editor only: a player has neither.
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void Break() { }
	}
}
