// Stand-in for the Unity engine's device and platform services (UnityEngine Handheld, FullScreenMovieControlMode, AndroidJavaClass, AndroidJavaObject, LightmapSettings, LightmapData, GUI): there is no device, no Java and no screen to draw on.
namespace UnityEngine
{
	public enum FullScreenMovieControlMode { CancelOnInput = 2 }

	public static class Handheld
	{
		// Unity blocks until the movie ends; here there is no screen, so the movie is logged and over at once.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ")");
			return true;
		}
	}

	// There is no Java VM: objects are made but calls reach nothing, and every call or field read gives the type's default.
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public void CallStatic(string methodName, params object[] args) { }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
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

	// Immediate-mode GUI draws nothing, so no GUI button is ever clicked.
	public static class GUI
	{
		public static Color color = Color.white;
		public static bool Button(Rect position, string text) { return false; }
	}
}
