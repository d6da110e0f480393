/*
 * Fills a row of star images as a score rises: the current star fills in proportion to the score
 * over its threshold, and once reached it shows full with the unlocked sprite while the next
 * threshold takes over.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CameraMode;

public class NormalScoreController : MonoBehaviour {
	[SerializeField] private List<Image> m_StarImages;
	private float m_Score;
	private List<int> m_StarScores;
	[SerializeField] private Sprite m_UnlockedStarSprite;
	[SerializeField] private Color m_UnlockedColor;
	private int m_StarIndex;
	private float m_StarScore;
	private int m_StarCount;
	
	public void Init(List<int> starScores) {
		m_StarScores = new List<int>(starScores);
		m_StarCount = m_StarScores.Count;
		m_StarIndex = 0;
		m_StarScore = m_StarScores[0];
		m_Score = 0;
		Set(m_Score);
	}

	/// <summary>
	/// Recursion passes every threshold crossed by one call. Thresholds are absolute scores, e.g.
	/// 100 and 200 with a score of 150 unlock star 0 and fill star 1 to 0.75. A lower score never
	/// re-locks a star.
	/// </summary>
	public void Set(float score) {
		m_Score = score;
		if (m_Score >= m_StarScore) {
			if (m_StarIndex < m_StarCount) {
				m_StarImages[m_StarIndex].fillAmount = 1;
				UnlockStar(m_StarImages[m_StarIndex]);
				m_StarIndex++;
				if (m_StarIndex < m_StarCount) {
					m_StarScore = m_StarScores[m_StarIndex];
					Set(score);
				}
			}
		} else {
			m_StarImages[m_StarIndex].fillAmount = m_Score / m_StarScore;
		}
	}

	private void UnlockStar(Image star) {
		star.sprite = m_UnlockedStarSprite;
		star.SetNativeSize();
		star.color = m_UnlockedColor;
	}
}
