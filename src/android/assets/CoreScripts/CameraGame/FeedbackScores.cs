/// <summary>
/// A grade of the photo score feedback and the least score that earns it.
/// </summary>
[System.Serializable]
public class FeedbackScores
{
	public int m_ScoreValue;
	public PhotoScoreFeedback.m_Grade m_ScoreGrade;
}
