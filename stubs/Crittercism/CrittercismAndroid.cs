// Stand-in for the Crittercism crash-reporting plug-in for Android (CrittercismAndroid): an outside service, so it
// only records what it is told (CrittercismAndroid.Recorded) and logs it with Debug.Log; nothing is ever sent.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public static class CrittercismAndroid
{
	static readonly List<string> s_Recorded = new List<string>();

	/// <summary>Stand-in only: what the game told Crittercism, oldest first ("Init <app id>").</summary>
	public static IReadOnlyList<string> Recorded { get { return s_Recorded; } }

	public static void Init(string appID)
	{
		Record("Init " + appID);
	}

	static void Record(string what)
	{
		s_Recorded.Add(what);
		Debug.Log("[Crittercism stand-in] " + what);
	}

	[ModuleInitializer]
	internal static void StandInHook()
	{
		StandIn.OnReset += () => s_Recorded.Clear();
	}
}
