// Stand-in for the Google Play Games plug-in for Unity (GooglePlayGames.PlayGamesPlatform): sign-in, achievements and
// leaderboards. An outside sign-in service, offline here: it stays signed out (Authenticate and every report answer
// false) and only records what it is told (PlayGamesPlatform.Recorded) and logs it with Debug.Log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform s_Instance;
		static readonly List<string> s_Recorded = new List<string>();

		/// <summary>Stand-in only: what the game told Google Play since the start (or the last StandIn.Reset), oldest first:
		/// "Authenticate", "ReportProgress &lt;id&gt; &lt;progress&gt;", "ReportScore &lt;board&gt; &lt;score&gt;",
		/// "ShowAchievementsUI", "ShowLeaderboardUI &lt;id&gt;".</summary>
		public static IReadOnlyList<string> Recorded { get { return s_Recorded; } }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new PlayGamesPlatform();
				}
				return s_Instance;
			}
		}

		/// <summary>Makes Google Play the active social platform; returns it.</summary>
		public static PlayGamesPlatform Activate()
		{
			// This stub only returns the instance, while the real plug-in's Activate also makes it
			// Social.Active.
			return Instance;
		}

		/// <summary>Signs in: offline here, so the callback always hears false.</summary>
		public void Authenticate(Action<bool> callback)
		{
			Record("Authenticate");
			callback(false);
		}

		public bool IsAuthenticated()
		{
			return false;
		}

		/// <summary>Reports an achievement's progress (100 unlocks it): not signed in, so the callback hears false.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Record("ReportProgress " + achievementID + " " + progress.ToString(CultureInfo.InvariantCulture));
			callback(false);
		}

		/// <summary>Posts a score on a leaderboard: not signed in, so the callback hears false.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			Record("ReportScore " + board + " " + score.ToString(CultureInfo.InvariantCulture));
			callback(false);
		}

		public void ShowAchievementsUI()
		{
			Record("ShowAchievementsUI");
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
			Record("ShowLeaderboardUI " + leaderboardId);
		}

		static void Record(string call)
		{
			s_Recorded.Add(call);
			Debug.Log("[GooglePlay stand-in] " + call);
		}

		[ModuleInitializer]
		internal static void StandInHook()
		{
			StandIn.OnReset += () => s_Recorded.Clear();
		}
	}
}
