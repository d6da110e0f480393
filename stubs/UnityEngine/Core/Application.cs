// Stand-in for the Unity engine's Application, Screen, SleepTimeout and their enums (UnityEngine): a headless player the host configures through StandIn.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
		French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
		Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
	}

	public class Application
	{
		internal static bool s_Quit;

		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }   // this is the Android game
		public static SystemLanguage systemLanguage { get { return StandIn.SystemLanguage; } }

		// StandIn.PersistentDataPath, created on first use.
		public static string persistentDataPath
		{
			get
			{
				Directory.CreateDirectory(StandIn.PersistentDataPath);
				return StandIn.PersistentDataPath;
			}
		}

		public static void Quit()
		{
			if (s_Quit) return;
			s_Quit = true;
			Debug.Log("Application.Quit");
			StandIn.SendMessageToAll("OnApplicationQuit");
		}

		static readonly List<string> s_OpenedURLs = new List<string>();

		/// <summary>Stand-in only: the URLs opened since the start (or the last StandIn.Reset), oldest first.</summary>
		public static IReadOnlyList<string> OpenedURLs { get { return s_OpenedURLs; } }

		// There is no browser or store app: the URL is recorded and logged.
		public static void OpenURL(string url)
		{
			s_OpenedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void StandInHook() { StandIn.OnReset += () => s_OpenedURLs.Clear(); }

		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		internal static void RaiseLog(string condition, string stackTrace, LogType type) { logMessageReceived?.Invoke(condition, stackTrace, type); }

		// Unity 4's scene loading, as SceneManager does it.
		public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManagement.SceneManager.LoadSceneAsync(levelName); }
	}

	public struct Resolution
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// The screen is 1280x720 unless the host (or the game) calls SetResolution.
	public sealed class Screen
	{
		static int s_Width = 1280, s_Height = 720;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = s_Width, height = s_Height }; } }

		// The stand-in's screen has no window, so fullscreen changes nothing.
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			s_Width = width;
			s_Height = height;
		}

		internal static void ResetState()
		{
			s_Width = 1280; s_Height = 720;
			sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
}
