using UnityEngine;
using GooglePlayGames;
using Achievements;

/// <summary>
/// The game's wrapper around Google Play Games: sign-in, achievements and leaderboards.
/// </summary>
public class FMGooglePlayServicesManager
{
	private static FMGooglePlayServicesManager m_Instance;

	public static FMGooglePlayServicesManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FMGooglePlayServicesManager();
			}
			return m_Instance;
		}
	}

	private FMGooglePlayServicesManager()
	{
		PlayGamesPlatform.Activate();
	}

	public bool IsSingedInPlayServices()
	{
		return PlayGamesPlatform.Instance.IsAuthenticated();
	}

	/// <summary>
	/// Signs in to Google Play; once signed in, opens the leaderboard given, if any.
	/// </summary>
	public void Login(string leaderboardID)
	{
		PlayGamesPlatform.Instance.Authenticate((bool success) =>
		{
			Debug.Log("[GooglePlay] Sign-in " + (success ? "succeeded" : "failed"));

			if (success && !string.IsNullOrEmpty(leaderboardID))
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
			}
		});
	}

	public void OpenGooglePlayWindow()
	{
		PlayGamesPlatform.Instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Tells Google Play about an achievement completed on this device (on load: completed while signed out).
	/// </summary>
	public void SyncAchievement(AchievementController achievement)
	{
		if (achievement.m_Complete)
		{
			CompleteAchievement(GetGoogleAchievement(achievement));
		}
	}

	/// <summary>
	/// The Google Play id of the game's achievement.
	/// </summary>
	public string GetGoogleAchievement(AchievementController achievement)
	{
		return achievement.m_Descriptor.m_AchievementID;
	}

	public void CompleteAchievement(string achievementID)
	{
		PlayGamesPlatform.Instance.ReportProgress(achievementID, 100.0, (bool success) =>
		{
			Debug.Log("[GooglePlay] Achievement " + achievementID + (success ? " reported" : " not reported"));
		});
	}

	public void PostOnLeaderboard(string leaderboardID, float score)
	{
		PlayGamesPlatform.Instance.ReportScore((long)score, leaderboardID, (bool success) =>
		{
			Debug.Log("[GooglePlay] Score " + (long)score + " on " + leaderboardID + (success ? " posted" : " not posted"));
		});
	}

	/// <summary>
	/// Opens the leaderboard, signing in first when needed.
	/// </summary>
	public void OpenLeaderboardWindow(string leaderboardID)
	{
		if (IsSingedInPlayServices())
		{
			PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
		}
		else
		{
			Login(leaderboardID);
		}
	}
}
