using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scoring settings of the camera game: the bonus a photo gets for fireworks and for a selfie (a fraction of its score),
/// and the medals a photo's pose, environment and bonus earn, each from the least score that MedalScoreInfo gives it.
/// </summary>
public class ScoreManager : MonoBehaviour
{
	public enum MedalType
	{
		NONE,
		BRONZE,
		SILVER,
		GOLD
	}

	private static ScoreManager m_Instance;
	public static ScoreManager Instance
	{
		get { return m_Instance; }
	}

	[Header("Bonus")]
	public float m_FireworksBonusPercentage;
	public float m_SelfieBonusPercentage;

	[Header("Medals")]
	public List<MedalScoreInfo> m_PoseMedalScores = new List<MedalScoreInfo>();
	public List<MedalScoreInfo> m_EnvironmentMedalScores = new List<MedalScoreInfo>();
	public List<MedalScoreInfo> m_BonusMedalScores = new List<MedalScoreInfo>();	// scored by the bonus elements a photo uses

	void Awake()
	{
		m_Instance = this;
	}

	public MedalType GetPoseMedalAtScore(int score)
	{
		return GetMedalAtScore(m_PoseMedalScores, score);
	}

	public MedalType GetEnvironmentMedalAtScore(int score)
	{
		return GetMedalAtScore(m_EnvironmentMedalScores, score);
	}

	public MedalType GetBonusMedalAtScore(int score)
	{
		return GetMedalAtScore(m_BonusMedalScores, score);
	}

	// The medal of the highest minimum score reached; NONE below them all
	private MedalType GetMedalAtScore(List<MedalScoreInfo> medalScores, int score)
	{
		MedalType medal = MedalType.NONE;
		int reached = int.MinValue;
		foreach (MedalScoreInfo info in medalScores)
		{
			if (score >= info.m_score && info.m_score >= reached)
			{
				reached = info.m_score;
				medal = info.m_MedalType;
			}
		}
		return medal;
	}
}
